/*
 * Log filter that lets an item through when its priority is at least the configured
 * FilterPriority, or always when priority filtering is disabled.
 */
namespace cylerel.log
{
    /// <summary>
    /// 优先级过滤器
    /// </summary>
    public class PriorityFilter : ILogFilter
    {
        public PriorityFilter()
        {
        }

        #region ILogFilter 成员

        public bool NeedLog(LogItem logItem)
        {
            if (!config.ConfigFactory.LogConfig.EnablePriorityFilter)
                return true;

            return logItem.Priority >= config.ConfigFactory.LogConfig.FilterPriority;
        }

        #endregion
    }
}
