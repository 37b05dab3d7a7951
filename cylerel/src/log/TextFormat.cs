/*
 * Builds one log line from a LogItem: the current time, priority, category and severity, each
 * padded by Utility.FillTail to widths 20, 3, 8 and 12 with spaces and followed by "| ", and
 * finally the message unchanged.
 */
using System;
using System.Text;
using cylerel.common;

namespace cylerel.log
{
    /// <summary>
    /// 格式化输出 LogItem
    /// </summary>
    public class TextFormat : ILogFormat
    {
        /// <summary>
        /// 固定长度所用的字符
        /// </summary>
        private const char cFillChar = ' ';

        /// <summary>
        /// 分割符字符
        /// </summary>
        private const char cSplitChar = '|';

        /// <summary>
        /// 输出文件格式，以文本方式记录日志
        /// </summary>
        public string Format(LogItem log)
        {
            // The timestamp is the clock at formatting time, in 24-hour form to the second.
            StringBuilder slogtxt = new StringBuilder();
            //时间
            slogtxt.Append(Utility.FillTail(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 20, cFillChar));   //时间，（精确到秒）   
            slogtxt.Append(cSplitChar);
            slogtxt.Append(" ");
            //级别
            slogtxt.Append(Utility.FillTail(log.Priority.ToString(), 3, cFillChar));
            slogtxt.Append(cSplitChar);
            slogtxt.Append(" ");
            //分类
            slogtxt.Append(Utility.FillTail(log.Category, 8, cFillChar));
            slogtxt.Append(cSplitChar);
            slogtxt.Append(" ");
            //操作类型
            slogtxt.Append(Utility.FillTail(log.Severity.ToString(), 12, cFillChar));
            slogtxt.Append(cSplitChar);
            slogtxt.Append(" ");
            //操作内容
            slogtxt.Append(log.Message);

            return slogtxt.ToString();
        }
    }
}
