/*
 * Static helpers for a WinForms application. They cover Chinese digits, weekday names and
 * uppercase RMB amounts, month and week arithmetic, and full-width/half-width conversion. Other
 * helpers update controls across threads, open MDI child forms, filter parameter text by keyword,
 * build paths beside the executable, pad strings and deep-copy objects through binary
 * serialization. The rest handle time-of-day windows that may cross midnight, lenient primitive
 * parsing, first-letter codes for Chinese text and regex format checks. Most methods stand alone:
 * NumToRMB relies on PositiveIntegerToRMB, and CheckParamValue chains ValidParamValue and
 * CleanInvalidChar.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Data.OleDb;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;
using System.Drawing;

namespace cylerel.common
{
    public static class Utility
    {
        /// <summary>
        /// The index equals the digit from 0 to 10, so GetChineseByDigit indexes it directly.
        /// </summary>
        private static string[] sChineseForDigit = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十"};
        /// <summary>
        /// Uppercase financial digits indexed 0 to 9 by digit value.
        /// </summary>
        private static string[] sChineseRMB = new string[] { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
        /// <summary>
        /// Unit for each position counted from the right: index 0 is the ones place, 4 the
        /// ten-thousand unit and 8 the hundred-million unit, and the pattern repeats every 8
        /// positions for up to 24 digits.
        /// </summary>
        private static string[] sChineseRMBUnit = new string[] { "", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿", "拾", "佰", "仟", "万", "拾", "佰", "仟" };
        /// <summary>
        /// Indexed by the numeric DayOfWeek value with Sunday as 0; index 7 also holds Sunday, so a
        /// caller passing 7 for Sunday gets the same name.
        /// </summary>
        private static string[] sChineseWeekDay = new string[] { "日", "一", "二", "三", "四", "五", "六", "日" };

        public static string GetChineseByDigit(int num)
        {
            // Only 0 to 10 match the table; anything else throws ArgumentException before the
            // array is indexed.
            if (num > 10 || num < 0) throw new ArgumentException("int num, 无效的参数值！");
            return sChineseForDigit[num];
        }

        #region --- 得到人民币的金额 ---
        /// <summary>
        /// 解析出正整数部分的RMB大写
        /// </summary>
        private static string PositiveIntegerToRMB(string strNum)
        {
            string strRMB = "";             //返回值
            bool isZero = false;            //用于判断零的使用(连续只取一个零)
            bool hasUnit = false;           // 小数点前的整数是否用过单位
            // Each character is turned into a digit by subtracting 48, the code of '0', so strNum
            // must hold only decimal digits; NumToRMB passes a non-negative long.
            int NumLen = strNum.Length;     //获取位数

            for (int i = 0; i < NumLen; i++)
            {
                //当前位数值
                int iNum = ((int)strNum[i]) - 48;

                //当前位的权重
                int iUnit = NumLen - 1 - i;

                if (iNum != 0)//取出的数不为0
                {
                    // hasUnit was set by the previous digit when it was a zero off a 4-position
                    // boundary, so one 零 is inserted before a nonzero digit that follows zeros:
                    // 1005 gives 壹仟零伍, and 10001 gives 壹万零壹.
                    if (hasUnit)//小数点前第一次使用单位
                    {
                        strRMB += sChineseRMB[0];
                    }

                    //加上数字
                    strRMB += sChineseRMB[iNum];

                    //加上位权(单位:十 百 千 万 亿)
                    strRMB += sChineseRMBUnit[NumLen - 1 - i];//加上权值

                    //还原零的辨识,
                    isZero = true;
                }
                else//取出数为0
                {
                    // Zeros add no digit. The hundred-million unit is always written at position
                    // 8. The ten-thousand unit is written at position 4 only if a nonzero digit
                    // has appeared since the last 8-position reset, so 100000 gives 壹拾万 while
                    // 100000000 gives just 壹亿.
                    if (iUnit == 8 || (iUnit == 4 && isZero))
                    {
                        strRMB += sChineseRMBUnit[NumLen - 1 - i];
                    }
                }

                ////还原每个阶段(9999亿)的零辨析
                if (iUnit % 8 == 0)
                {
                    // At positions 0, 8 and 16 the flag resets, so a group that is all zeros below
                    // 亿 does not emit a stray 万.
                    isZero = false;
                }

                //Y IF条件判断 决定hasUnit的boolean值
                hasUnit = (iNum == 0 && iUnit % 4 != 0) ? true : false;
            }
            //如果第一位数值为0
            if (strRMB.Length == 0)
            {
                // Only an all-zero input produces no text, since every nonzero digit emits itself,
                // so 0 reads 零.
                return sChineseRMB[0];
            }
            else
            {
                return strRMB;
            }
        }

        /// <summary>
        /// 将数字转换成大写人民币
        /// </summary>
        public static string NumToRMB(double val)
        {
            // Values above 100000000000 return a message instead of an amount; this check runs
            // before the sign is removed.
            if (val > 100000000000)
            {
                return "数字过大！";
            }

            string strRMB = "";         //返回结果的弟宝典   
            string strTail = "";        //小数后面的字符串      

            double val2 = 0;            //记录小数点后面的金额
            long posVal = 0;            // 整数部分的数值

            //如果是负数
            if (val < 0)
            {
                //变为正数，加个负号
                val = -val;
                // The sign becomes a leading 负 and the remaining steps work on the absolute value.
                strRMB = "负";
            }

            //分离正整数值和小数点后的数字部分
            val = Math.Round(val, 2);
            // Subtracting val % 1 drops the fraction: 123.45 gives 123.
            posVal = Convert.ToInt64(val - (val % 1));
            // The amount is rounded to two places before the integer part is taken, so 1.999
            // becomes 2 with no jiao or fen.
            val2 = Math.Round((val % 1), 2);

            //处理小数点后面的数字：角和分
            int i = 0, j = 0;
            // j is the fen digit and i the jiao digit: for 0.45, val2 * 100 is 45, j = 5 and i =
            // (45 - 5) / 10 = 4. Convert.ToInt32 rounds to the nearest integer rather than
            // truncating.
            j = Convert.ToInt32(val2 * 100 % 10);
            i = Convert.ToInt32((val2 * 100 - j) / 10);

            // No jiao and no fen end the amount with 整, e.g. 100 gives 壹佰元整.
            if (i == 0 && j == 0)
            {
                strTail = "整";
            }
            else
            {
                // The tail starts with the jiao digit even when it is 零, so 1.05 reads 壹元零伍分,
                // keeping the zero between 元 and the fen.
                strTail = sChineseRMB[i];
                // With no whole yuan and no jiao the leading 零 is dropped, so 0.05 gives 零元伍分,
                // while 0.5 gives 零元伍角.
                if (i != 0) strTail += "角";

                // 处理正整数部分为0的情况
                if (posVal == 0 && i == 0)
                    strTail = "";

                // Fen is appended only when nonzero, so 1.50 ends at 伍角.
                if (j != 0)
                    strTail = strTail + sChineseRMB[j] + "分";
            }

            // 合并整数和小数
            return strRMB + PositiveIntegerToRMB(posVal.ToString()) + "元" + strTail;
        }
        #endregion

        #region --- 求两个日期相差天数 ---
        /// <summary>
        /// 求两个日期相差天数
        /// </summary>
        /// <param name="StartDate">起始日期</param>
        /// <param name="EndDate">结束日期</param>
        /// <returns>起始日期与结束日期相差的天数</returns>
        private static decimal MonthDiff(DateTime StartDate, DateTime EndDate)
        {
            // Duration makes the result independent of argument order; Days counts whole days
            // only, so a gap of 23 hours gives 0.
            TimeSpan ts = (StartDate - EndDate).Duration();
            return Convert.ToDecimal(ts.Days);
        }

        private static int DateDiff(DateTime StartDate, DateTime EndDate)
        {
            int days = 0;
            // Wrapping each date's ticks in a TimeSpan and subtracting gives the same span as
            // subtracting the dates; Duration takes its absolute value.
            TimeSpan TSS = new TimeSpan(StartDate.Ticks);
            TimeSpan TSE = new TimeSpan(EndDate.Ticks);
            TimeSpan TS = TSS.Subtract(TSE).Duration();
            days = TS.Days;

            return days;
        }
        #endregion

        #region --- 转换星期几为中文 ---
        public static string ConvertDayOfWeekToChinese(DayOfWeek dw)
        {
            // ToString("D") formats the enum as its number, e.g. Monday as "1", which then serves
            // as the table index.
            return sChineseWeekDay[((System.Enum)dw).ToString("D").ToInt32()];
        }

        public static string ConvertDayOfWeekToChinese(int intDayOfWeek)
        {
            // There is no range check: values outside 0 to 7 make the array index throw.
            return sChineseWeekDay[intDayOfWeek];
        }
        #endregion

        #region --- 得到下个月与上个月 ---
        /// <summary>
        /// December rolls over to January of the next year; months outside 1 to 12 are not checked.
        /// </summary>
        public static void CacleNextMonth(int currYear, int currMonth, out int outYear, out int outMonth)
        {
            if (currMonth == 12)
            {
                outYear = currYear + 1;
                outMonth = 1;
            }
            else
            {
                outYear = currYear;
                outMonth = currMonth + 1;
            }
        }
        
        /// <summary>
        /// January rolls back to December of the previous year; other months just step back by one.
        /// </summary>
        public static void CaclePrevMonth(int currYear, int currMonth, out int outYear, out int outMonth)
        {
            if (currMonth == 1)
            {
                outYear = currYear - 1;
                outMonth = 12;
            }
            else
            {
                outYear = currYear;
                outMonth = currMonth - 1;
            }
        }
        #endregion

        #region --- 取当月周数 ---
        /// <summary>
        /// Collects the distinct week-of-year numbers that the month's days fall in, in calendar
        /// order, with weeks starting on Monday and the CalendarWeekRule.FirstDay rule.
        /// </summary>
        public static List<int> GetWeeksByYearMonth(int intYear, int intMonth)
        {
            List<int> weeks = new List<int> ();
            System.Globalization.GregorianCalendar gc   = new System.Globalization.GregorianCalendar();
            int daysInMonth = DateTime.DaysInMonth(intYear, intMonth);

            for (int i = 1; i <= daysInMonth; i++)
            {
                // The date is built by parsing year-month-day text with Convert.ToDateTime under
                // the current culture.
                DateTime dt = Convert.ToDateTime(intYear + "-" + intMonth + "-" + i);
                int weekNo = gc.GetWeekOfYear(dt, System.Globalization.CalendarWeekRule.FirstDay, System.DayOfWeek.Monday);

                // Consecutive days share a week number, so the Contains check keeps each week
                // once; a month yields 4 to 6 entries.
                if (weeks.Contains(weekNo) == false)
                {
                    weeks.Add(weekNo);
                }
            }
            return weeks;
        }
        #endregion

        #region --- 全角转半角 BCS半角转全角 ---
        /// <summary>
        /// 全角转半角
        /// </summary>
        public static string SBCToDBC(string input)
        {
            char[] c = input.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // 12288 is the ideographic space U+3000, mapped to the ASCII space 32.
                if (c[i] == 12288)
                {
                    c[i] = (char)32;
                    continue;
                }
                // Full-width forms 65281 to 65374 sit exactly 65248 above ASCII 33 to 126, so
                // full-width A (65313) becomes 'A' (65); other characters pass through.
                if (c[i] > 65280 && c[i] < 65375)
                    c[i] = (char)(c[i] - 65248);
            }
            return new String(c);
        }

        /// <summary>
        /// 半角转全角
        /// </summary>
        public static string DBCToSBC(string input)
        {
            char[] c = input.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // The ASCII space becomes the ideographic space 12288.
                if (c[i] == 32)
                {
                    c[i] = (char)12288;
                    continue;
                }
                // Printable ASCII 33 to 126 shifts up by 65248 into the full-width range; control
                // and non-ASCII characters are left as they are.
                if (c[i] < 127 && c[i] > 32)
                    c[i] = (char)(c[i] + 65248);
            }
            return new string(c);
        }

        #endregion

        /// <summary>
        /// 获取错误信息体
        /// </summary>
        public static string GetExceptionString(string s)
        {
            // Extracts the message text after the exception type name, up to the first newline or
            // inner-exception marker; if the newline is missing, Remove receives -1 and throws,
            // while a missing inner-exception marker returns the remaining text.
            string text;
            if (s.Contains("System.Exception:"))
            {
                // 17 is the length of "System.Exception:", so the text starts right after the
                // colon.
                text = s.Substring(s.IndexOf("System.Exception:") + 17);
                return text.Remove(text.IndexOf("\n"));
            }
            else if (s.Contains("SoapException"))
            {
                // "SoapException:" is 14 characters, so the offset of 15 also skips the one
                // character after the colon.
                text = s.Substring(s.IndexOf("SoapException:") + 15);
                int markIndex = text.IndexOf("--->");
                return markIndex >= 0 ? text.Remove(markIndex) : text;
            }

            // Strings with neither marker are returned unchanged.
            return s;
        }

        #region --- 多线程下，设置控件值 ---
        /// <summary>
        /// 多线程下，控件值被修改时的回调
        /// </summary>
        public delegate void SetValueCallBackForMultiThread(Control control, string property, object value);

        /// <summary>
        /// 多线程下，设置控件值
        /// </summary>
        /// <param name="control"></param>
        /// <param name="property"></param>
        /// <param name="value"></param>
        public static void SetControlValueForMultiThread(Control control, string property, object value)
        {
            /* 如果是跨线程的调用,InvokeRequired 属性,设置是则改变*/
            if (control.InvokeRequired)
            {
                // Invoke runs this same method on the control's UI thread and blocks until it
                // returns; there InvokeRequired is false and the else branch applies.
                control.Invoke(new SetValueCallBackForMultiThread(SetControlValueForMultiThread), new object[] { control, property, value });
            }
            else
            {
                // The property is found by its public name, and Convert.ChangeType converts the
                // value to the property's type, e.g. an int for Text becomes a string; an unknown
                // name leaves pi null and SetValue then throws.
                PropertyInfo pi = control.GetType().GetProperty(property);
                pi.SetValue(control, Convert.ChangeType(value, pi.PropertyType), null);
                // DoEvents processes pending window messages so the new value can repaint before
                // the caller continues.
                Application.DoEvents();
            }
        }

        #endregion

        #region --- 创建窗体实例 ---
        /// <summary>
        /// 创建窗体实例
        /// </summary>
        /// <param name="frmMdi"></param>
        /// <param name="strFormClassName"></param>
        /// <returns></returns>
        public static Form CreateFormInstanc(Form frmMdi, string strFormClassName)
        {
            Form form = null;

            // An open MDI child with the same full type name is reused and activated instead of
            // opening a second copy.
            foreach (Form f in frmMdi.MdiChildren)
            {
                if (f.GetType().FullName == strFormClassName)
                {
                    form = f;
                    break;
                }
            }

            if (form != null)
            {
                form.Activate();
            }
            else
            {
                // The entry assembly is searched first, then Type.GetType, which needs an
                // assembly-qualified name for types outside the calling assembly and mscorlib.
                Type type = Assembly.GetEntryAssembly().GetType(strFormClassName);
                if (type == null)
                {
                    type = Type.GetType(strFormClassName);
                    if (type == null) throw new NullReferenceException("错误：试图查找的窗体不存在！");
                }
                // The form type needs a parameterless constructor; the new form becomes an MDI
                // child of frmMdi and is shown.
                form = (Form)Activator.CreateInstance(type);
                form.MdiParent = frmMdi;
                form.Show();
            }

            return form;
        }
        #endregion

        #region --- 防字符串检索型sql注入 ---
        /// <summary>
        /// 参数值校验（是否为空、是否是sql关键字、是否有非法字符型），防止sql注入
        /// </summary>
        /// <param name="strValue">值</param>
        /// <returns>过滤后的值</returns>
        public static string CheckParamValue(string strValue)
        {
            // Null maps to an empty string; the keyword check runs on the raw value and again
            // inside CleanInvalidChar on the filtered value.
            if (strValue == null) return "";
            ValidParamValue(strValue);
            return CleanInvalidChar(strValue);
        }

        /// <summary>
        /// 清除无效的关键字符
        /// </summary>
        /// <param name="strValue">值</param>
        /// <returns></returns>
        public static string CleanInvalidChar(string strValue)
        {
            if (strValue == null || strValue.Length == 0) return "";

            System.Text.StringBuilder s = new System.Text.StringBuilder();

            for (int i = 0; i < strValue.Length; i++)
            {
                char c = strValue.ToCharArray(i, 1)[0];
                // Quotes, % and _ are dropped, angle brackets become HTML entities, and every
                // other character is kept, so O'Brien_% becomes OBrien.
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
            // The result is checked again because removing characters can join a keyword: sel'ect
            // becomes select and throws.
            ValidParamValue(ss);
            return ss;
        }

        /// <summary>
        /// 校验参数是否含有数据库禁用的字符
        /// </summary>
        /// <param name="strValue"></param>
        public static void ValidParamValue(string strValue)
        {
            string val = strValue.ToLower();
            // The match is a case-insensitive substring search, so any value containing these
            // words, such as "updated", throws a plain Exception.
            if (val.IndexOf("select") >= 0 || val.IndexOf("delete") >= 0 || val.IndexOf("update") >= 0 || val.IndexOf("insert") >= 0)
            {
                throw new Exception("参数值中含有数据库禁用的字符");
            }
        }
        #endregion

        #region --- 路径处理 ---
        public static string ExecutablePath
        {
            get
            {
                // The directory of the running executable, which this property always returns with
                // a trailing backslash.
                string path = Path.GetDirectoryName(Application.ExecutablePath);
                path = path.EndsWith("\\") ? path : path + "\\";
                return path;
            }
        }

        public static string GetAbsPath(string relPath)
        {
            // Path.Combine returns relPath unchanged when it is rooted, so absolute paths pass
            // through.
            return Path.Combine(ExecutablePath, relPath);
        }

        public static string GetAbsPath(string relPath, string relSubPathOrFile)
        {
            return Path.Combine(Path.Combine(ExecutablePath, relPath), relSubPathOrFile);
        }

        public static string GetAbsPath(string relPath, string relSubPath, string fileName)
        {
            return Path.Combine(Path.Combine(Path.Combine(ExecutablePath, relPath), relSubPath), fileName);
        }
        #endregion

        #region 末尾填充指定字符
        public static string FillTail(string v, int len, char fillChar)
        {
            if (v == null) v = "";
            // A value longer than len throws, and an equal length adds nothing; ("ab", 5, '*')
            // gives "ab***".
            if (v.Length > len) throw new ArgumentException();

            return FillTail(v, fillChar, len - v.Length);
        }

        public static string FillTail(string v, char fillChar, int fillCount)
        {
            if (v == null) v = "";
            var sb = new StringBuilder(v);

            for (int i = 0; i < fillCount; i++)
            {
                sb.Append(fillChar);
            }

            return sb.ToString();
        }
        #endregion

        #region 头部填充指定字符
        public static string FillHead(string v, char fillChar, int fillCount)
        {
            if (v == null) v = "";
            var sb = new StringBuilder(v);

            for (int i = 0; i < fillCount; i++)
            {
                // Inserting at position 0 each time prepends the characters; since every inserted
                // character is the same, the order does not matter.
                sb.Insert(0, fillChar);
            }

            return sb.ToString();
        }

        public static string FillHead(string v, int len, char fillChar)
        {
            if (v == null) v = "";
            // A value longer than len throws; ("7", 3, '0') gives "007".
            if (v.Length > len) throw new ArgumentException();

            return FillHead(v, fillChar, len - v.Length);
        }
        #endregion

        #region FillHeadTail
        public static string FillHeadTail(string v, char fillChar, int fillCount)
        {
            if (v == null) v = "";
            // The head gets the smaller half when fillCount is odd: ("ab", '-', 3) gives "-ab--".
            var ht = fillCount / 2;
            v = FillHead(v, fillChar, ht);
            return FillTail(v, fillChar, fillCount - ht);
        }

        public static string FillHeadTail(string v, int len, char fillChar)
        {
            if (v == null) v = "";
            // Unlike FillHead and FillTail, a value longer than len is returned as it is instead
            // of throwing.
            if (v.Length > len) return v;

            return FillHeadTail(v, fillChar, len - v.Length);
        }
        #endregion
        #region 克隆对象
        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <param name="source">被克隆的对象</param>
        public static object Clone(Object source)
        {
            try
            {
                // BinaryFormatter makes a deep copy, so source and every object it references must
                // be serializable; any failure is rethrown as a plain Exception carrying only the
                // message.
                MemoryStream MemStream = new MemoryStream();
                BinaryFormatter Formatter = new BinaryFormatter();
                Formatter.Serialize(MemStream, source); //序列化对象到内存 
                // Rewinding lets Deserialize read from the start of what was just written.
                MemStream.Position = 0;
                object obj = Formatter.Deserialize(MemStream); //复制对象 
                return obj;
            }
            catch (System.Exception t)
            {
                throw new Exception(t.Message);
            }
        }
        #endregion
        #region --- 时间段判断 ---
        public static bool IsInTimeRange(string currTime, string startTime, string endTime)
        {
            // Times are compared as strings, so all three must use the same zero-padded HH:mm:ss
            // form for text order to match clock order. When start is later than end, the range
            // crosses midnight: 22:00:00 to 06:00:00 contains 23:30:00 and 05:00:00 but not
            // 12:00:00.
            if (startTime.CompareTo(endTime) > 0)
            {
                if ((currTime.CompareTo(startTime) >= 0) && (currTime.CompareTo("23:59:59") <= 0))
                {
                    return true;
                }
                if ((currTime.CompareTo("00:00:00") >= 0) && (currTime.CompareTo(endTime) <= 0))
                {
                    return true;
                }
            }
            else
            {
                // Both bounds are inclusive within the same day.
                if ((currTime.CompareTo(startTime) >= 0) && (currTime.CompareTo(endTime) <= 0))
                {
                    return true;
                }
            }
            return false;
        }

        public static DateTime BuildStartDateTime(DateTime currDateTime, string startTime, string endTime)
        {
            string stud2 = currDateTime.ToString("HH:mm:ss");
            // In a range that crosses midnight, a current time after the start means the range
            // began today; otherwise, including exactly at the start, it began yesterday. At 05:00
            // with 22:00 to 06:00 the start is yesterday at 22:00; BuildDateTime keeps only the
            // date, so passing currDateTime without .Date gives the same result.
            if (startTime.CompareTo(endTime) > 0)
            {
                if (stud2.CompareTo(startTime) > 0)
                    return BuildDateTime(currDateTime.Date, startTime);
                else
                    return BuildDateTime(currDateTime.Add(TimeSpan.FromDays(-1)), startTime);
            }
            else
            {
                // In a same-day range the start always falls on the current date.
                return BuildDateTime(currDateTime.Date, startTime);
            }
        }

        public static DateTime BuildEndDateTime(DateTime currDateTime, string startTime, string endTime)
        {
            string stud2 = currDateTime.ToString("HH:mm:ss");
            if (startTime.CompareTo(endTime) > 0)
            {
                // In a wrapped range, a current time after the start means the end falls on the
                // next day; otherwise the end falls today.
                if (stud2.CompareTo(startTime) > 0)
                    return BuildDateTime(currDateTime.Add(TimeSpan.FromDays(1)), endTime);
                else
                    return BuildDateTime(currDateTime.Date, endTime);
            }
            else
            {
                // In a same-day range the end always falls on the current date.
                return BuildDateTime(currDateTime.Date, endTime);
            }
        }

        public static DateTime BuildDateTime(DateTime date, string time)
        {
            // The date is formatted as yyyy-MM-dd and parsed back together with the time text, so
            // time must be parseable, e.g. 06:00:00.
            return Convert.ToDateTime(date.ToString("yyyy-MM-dd") + " " + time);
        }
        #endregion

        #region 字符串与基元类型转换
        public static bool ConvertToBoolean(object v)
        {
            if (v == null) return false;
            return ConvertToBoolean(v.ToString());
        }

        public static bool ConvertToBoolean(string v)
        {
            if (v == null || v == "") return false;

            // Only "1" and "true" in any case count as true after trimming; everything else,
            // including "yes", is false.
            if (v.Trim() == "1") return true;
            if (v.Trim().ToLower() == "true") return true;

            return false;
        }

        public static int ConvertToInt(object v)
        {
            if (v == null) return 0;

            return ConvertToInt(v.ToString());
        }

        public static int ConvertToInt(string v)
        {
            if (v == null) return 0;

            int val = 0;
            // Unparseable text, including decimals such as "3.5" and values beyond the int range,
            // gives 0 instead of throwing.
            if (int.TryParse(v, out val)) return val;

            return 0;
        }

        public static double ConvertToDouble(string v)
        {
            // The float literal 0f widens to double 0; failed parses also return 0, so 0 and
            // invalid input look the same to callers.
            if (v == null) return 0f;

            double val = 0f;
            if (double.TryParse(v, out val)) return val;

            return 0f;
        }
        #endregion

        #region --- 字符与ASCII转换 ---
        public static string HexStringToAsciiString(string hexString)
        {
            if (hexString == null || hexString.Length == 0) return null;
            // Empty or odd-length input returns null; each pair of hex digits becomes one char, so
            // "4142" gives "AB", and non-hex digits make Convert.ToInt16 throw.
            if (hexString.Length % 2 != 0) return null;

            string valString = "";
            for (int i = 0; i < hexString.Length; i = i + 2)
            {
                valString = valString + ((char)Convert.ToInt16(hexString.Substring(i, 2), 16));
            }

            return valString;
        }
        #endregion

        public static Color GetColorFromString(string color)
        {
            // Expects at least three comma-separated parts such as "255,0,0"; fewer parts throw
            // IndexOutOfRangeException.
            string[] ss = color.Split(',');
            return Color.FromArgb(ss[0].ToInt32(), ss[1].ToInt32(), ss[2].ToInt32());
        }

        #region --- 获取汉字拼音 ---
        /// <summary>
        /// 获取汉字字符串对应的首字母拼音
        /// </summary>
        public static string GetChineseSpell(string strText)
        {
            int len = strText.Length;
            string myStr = "";
            for (int i = 0; i < len; i++)
            {
                // Characters are mapped one at a time and the results concatenated.
                myStr += GetSpell(strText.Substring(i, 1));
            }
            return myStr;
        }

        private static string GetSpell(string cnChar)
        {
            // Encoding.Default is the system's ANSI code page; a character that encodes to a
            // single byte is returned unchanged.
            byte[] arrCN = Encoding.Default.GetBytes(cnChar);
            if (arrCN.Length > 1)
            {
                int area = (short)arrCN[0];
                int pos = (short)arrCN[1];
                // The first two bytes form a 16-bit code with the first byte high.
                int cnChar2 = area << 8 | pos;

                int[] cnCodes = new int[] {
                    45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614,
                    48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622,
                    50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980,
                    53689, 54481
                };

                // The code is looked up against ascending range bounds, and range i yields the
                // letter with code 65 + i, 'A' through 'Z'; the last range ends at 55290.
                for (int i = 0; i < 26; i++)
                {
                    int max = 55290;
                    if (i != 25) max = cnCodes[i + 1];
                    if (cnCodes[i] <= cnChar2 && cnChar2 < max)
                    {
                        return Encoding.Default.GetString(new byte[] { (byte)(65 + i) });
                    }
                }
                // Codes outside every range, including those below the first bound, map to "Z".
                return "Z";
            }
            else return cnChar;
        }
        #endregion

        #region --- 常用功能函数 ---
        #region --- 检查字符串是不是电话号码 ---
        /// <summary>
        /// 检查字符串是不是电话号码
        /// </summary>
        public static bool CheckStrIsTelephone(string str_telephone)
        {
            // An optional 3 to 4 digit area code with a hyphen, then 6 to 8 digits, anchored at
            // both ends.
            return Regex.IsMatch(str_telephone, @"^(\d{3,4}-)?\d{6,8}$");
        }
        #endregion

        #region --- 检查字符串是不是手机号码 ---
        /// <summary>
        /// 检查字符串是不是手机号码
        /// </summary>
        public static bool CheckStrIsMobil(string str_handset)
        {
            // Anchored only at the start: one or more 1s, one or more of 3, 4, 5, 7, 8 or a comma,
            // then 9 digits, and any trailing text is accepted.
            return Regex.IsMatch(str_handset, @"^[1]+[3,4,5,7,8]+\d{9}");
        }
        #endregion

        #region --- 检查字符串是不是身份证号码 ---
        /// <summary>
        /// 检查字符串是不是身份证号码
        /// </summary>
        public static bool CheckStrIsIDcard(string str_idcard)
        {
            // Exactly 15 or exactly 18 digits; any non-digit character fails.
            return Regex.IsMatch(str_idcard, @"(^\d{18}$)|(^\d{15}$)");
        }
        #endregion

        #region --- 检查字符串是不是数字 ---
        /// <summary>
        /// 检查字符串是不是数字
        /// </summary>
        public static bool CheckStrIsNumber(string str_number)
        {
            // The * quantifier accepts the empty string, while signs and decimal points do not
            // match.
            return Regex.IsMatch(str_number, @"^[0-9]*$");
        }
        #endregion

        #region --- 检查字符串是不是邮政编码 ---
        /// <summary>
        /// 检查字符串是不是邮政编码
        /// </summary>
        public static bool CheckStrIsPostalcode(string str_postalcode)
        {
            // Exactly six digits and nothing else.
            return Regex.IsMatch(str_postalcode, @"^\d{6}$");
        }
        #endregion

        #region --- 检查字符串是不是EMAIL地址 ---
        /// <summary>
        /// 检查字符串是不是EMAIL地址
        /// </summary>
        public static bool CheckStrIsEmail(string str_Email)
        {
            return Regex.IsMatch(str_Email, @"\w{1,}@\w{1,}\.\w{1,}");
        }
        #endregion
        #endregion
    }
}
