namespace cylerel.log
{
    /// <summary>
    /// 日志的一些可能的过滤
    /// </summary>
    public interface ILogFilter
    {
        /// <summary>
        /// Returns false to drop the log item before it is formatted or stored.
        /// </summary>
        bool NeedLog(LogItem logItem);
    }
}
