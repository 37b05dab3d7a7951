/*
 * Passes every item while severity filtering is disabled; otherwise it keeps items whose severity,
 * as an integer, is at least the configured FilterSeverity.
 */
using cylerel.config;

namespace cylerel.log
{
    /// <summary>
    /// 按日志信息级别进行过滤。
    /// </summary>
    public class SeverityFilter : ILogFilter
    {
        #region ILogFilter 成员

        public bool NeedLog(LogItem logItem)
        {
            if (!cylerel.config.ConfigFactory.LogConfig.EnableSeverityFilter)
                return true;//没启用过滤功能

            return (int)logItem.Severity >= cylerel.config.ConfigFactory.LogConfig.FilterSeverity;
        }

        #endregion
    }
}
