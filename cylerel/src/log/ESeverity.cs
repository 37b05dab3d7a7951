/*
 * Log severity levels, with implicit values from 0 (Debug) to 4 (Error) in declared order.
 */
namespace cylerel.log
{
    /// <summary>
    /// 日志的级别
    /// </summary>
    public enum ESeverity
    {
        Debug,
        Information,
        Warn,
        ValidFailed,
        Error
    }
}
