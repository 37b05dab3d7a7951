/*
 * Filters a string parameter value before it is used in SQL. CheckParamValue maps null to an empty
 * string and rejects values containing select, delete, update or insert in any case. It then drops
 * quotes, % and _, turns < and > into HTML entities, and checks the result again. Utility has the
 * same logic as public methods; here the helpers are private.
 */
using System;
using System.Data.Common;
using cylerel.common;

namespace cylerel.dal
{
    /// <summary>
    /// 参数值校验（防止sql注入）
    /// </summary>
    public static class ParamValidation
    {
        /// <summary>
        /// 参数值校验（是否为空、是否是sql关键字、是否有非法字符型）
        /// </summary>
        /// <param name="strValue">值</param>
        /// <returns>过滤后的值</returns>
        public static string CheckParamValue(string strValue)
        {
            if (strValue == null) return "";
            ValidParamValue(strValue);

            return CleanInvalidChar(strValue);
        }

        /// <summary>
        /// 清除无效的关键字符
        /// </summary>
        /// <param name="strValue">值</param>
        /// <returns></returns>
        private static string CleanInvalidChar(string strValue)
        {
            if (strValue == null || strValue.Length == 0) return "";

            System.Text.StringBuilder s = new System.Text.StringBuilder();

            for (int i = 0; i < strValue.Length; i++)
            {
                char c = strValue.ToCharArray(i, 1)[0];
                switch (c)
                {
                    case '\'':
                    case '%':
                    case '"':
                    case '_':
                        break;
                    case '<':
                        s.Append("&lt;");
                        break;
                    case '>':
                        s.Append("&gt;");
                        break;
                    default:
                        s.Append(c);
                        break;
                }
            }

            string ss = s.ToString();

            // The second check catches keywords formed by removal: ins'ert becomes insert and
            // throws.
            ValidParamValue(ss);

            return ss;
        }

        /// <summary>
        /// 校验参数是否含有数据库禁用的字符
        /// </summary>
        /// <param name="strValue"></param>
        private static void ValidParamValue(string strValue)
        {
            string val = strValue.ToLower();

            // Any substring hit throws a plain Exception, so ordinary words such as "selection"
            // are rejected as well.
            if (val.IndexOf("select") >= 0 ||
                val.IndexOf("delete") >= 0 ||
                val.IndexOf("update") >= 0 ||
                val.IndexOf("insert") >= 0)
            {
                throw new Exception("参数值中含有数据库禁用的字符");
            }
        }
    }
 
}
