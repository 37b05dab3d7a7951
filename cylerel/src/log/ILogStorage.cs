/*
 * Log storage contract that accepts either a single entry or a batch of entries.
 */
namespace cylerel.log
{
    /// <summary>
    /// 日志的存储设施
    /// </summary>
    public interface ILogStorage
    {
        void Write(LogItem item);
        void Write(LogItem[] items);
    }
}
