/*
 * Builds an SQL insert statement for one log entry into the configured log table. Text fields go
 * through CleanInvalidChar before being placed between quotes, and priority is inserted as a bare
 * number. The timestamp is the time of formatting, not a value taken from the log item.
 */
using System;
using System.Text;

using cylerel.config;
using cylerel.log;

namespace cylerel.log
{
    /// <summary>
    /// 数据库存储的格式描述
    /// </summary>
    public class RecordFormat: ILogFormat
	{
        public string Format(LogItem log)
        {

            StringBuilder sql = new StringBuilder();
            sql.Append(" insert into " + ConfigFactory.LogConfig.LogTableName);
            sql.Append(" ( Category, MachineName, Message, Priority, ");
            sql.Append("  Severity, TimeStamp )");
            sql.Append(" values(");
            sql.Append(" '" + CleanInvalidChar(log.Category) + "',");
            sql.Append(" '" + CleanInvalidChar(log.MachineName) + "',");
            sql.Append(" '" + CleanInvalidChar(log.Message) + "',");
            sql.Append("  " + log.Priority + ",");
            sql.Append(" '" + log.Severity.ToString() + "',");
            // The "u" format writes the local time with a trailing Z and does not convert it to
            // UTC.
            sql.Append(" '" + DateTime.Now.ToString("u") + "'");
            sql.Append(" )");
            return sql.ToString();
        }

        /// <summary>
        /// 清除非法字符（单引号、双引号）
        /// </summary>
        /// <param name="strValue">原始待检测字符串</param>
        /// <returns>清除非法字符串后的字符串</returns>
        private static string CleanInvalidChar(string strValue)
        {
            if (strValue == null) return "";
            if (strValue.Length == 0) return "";
            // Text is cut to 4000 characters, then straight single and double quotes are replaced
            // by curly ones, so the result has no straight quotes.
            if (strValue.Length > 4000)
            {
                strValue = strValue.Substring(0, 4000);
            }
            //此处单引号需替换为单引号的斜体
            strValue = strValue.Replace('\'', '‘');
            //此处双引号需替换为双引号的斜体
            strValue = strValue.Replace('\"', '“');
            return strValue;
        }
	}
}
