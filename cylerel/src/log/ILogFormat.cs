namespace cylerel.log
{
    /// <summary>
    /// 日志的各式化格式
    /// </summary>
    public interface ILogFormat
    {
        /// <summary>
        /// Turns one log item into the text that is written out.
        /// </summary>
        string Format(LogItem log);
    }
}
