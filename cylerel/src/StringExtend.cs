using System;

public static class StringExtend
{
    /// <summary>
    /// 丢弃空值
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string DropNull(this string s)
    {
        // A null string becomes an empty string, so callers can chain string methods without a
        // null check.
        if (null == s) return "";
        return s;
    }

    /// <summary>
    /// 丢弃空白
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static string DropNullAndEmpty(this string s)
    {
        // Null gives an empty string; otherwise leading and trailing whitespace is trimmed.
        if (null == s) return "";
        return s.Trim();
    }

    /// <param name="s"></param>
    /// <returns></returns>
    public static int ToInt32(this string s)
    {
        // Null gives 0, but text that is not a number still throws from Convert.ToInt32.
        if (s == null) return 0;

        return Convert.ToInt32(s);
    }

    /// <summary>
    /// 判断空串，或者null
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static bool IsEmptyOrNull(this string s)
    {
        return string.IsNullOrEmpty(s);
    }

    /// <summary>
    /// 生成异常
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static Exception ToException(this string s)
    {
        return new Exception(s);
    }

    /// <summary>
    /// 截取 元素内的文本
    /// </summary>
    /// <param name="s"></param>
    /// <param name="startElementString"></param>
    /// <param name="endElementString"></param>
    /// <returns></returns>
    public static string Cut(this string s, string startElementString, string endElementString)
    {
        string tempStr;
        // Returns the text between the first start marker and the next end marker after it. For
        // example, "<a>x</a>" with "<a>" and "</a>" gives "x".
        int startIndex = s.IndexOf(startElementString);
        if (startIndex != -1)
        {
            tempStr = s.Substring(startIndex + startElementString.Length);

            // If the end marker is missing, IndexOf returns -1, which is raised to 0, so the
            // result is empty rather than an error.
            int endIndex = Math.Max(tempStr.IndexOf(endElementString), 0);
            tempStr = tempStr.Substring(0, endIndex);
        }
        else
        {
            tempStr = "";
        }
        return tempStr;
    }


    /// <summary>
    /// 字符串是否在数组中
    /// </summary>
    /// <param name="ss"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public static bool Contain(this string[] ss, string target)
    {
        // Uses ordinal string equality. A null array throws, and a null target only matches a null
        // entry.
        foreach (string s in ss)
        {
            if (s == target) return true;
        }
        return false;

    }


}
