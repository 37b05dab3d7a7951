namespace cylerel.ui
{
    /// <summary>
    /// 线程封装接口
    /// </summary>
    public interface IThread
    {
        /// <summary>
        /// 执行
        /// </summary>
        void DoWork();
        /// <summary>
        /// 判断线程是否执行完
        /// </summary>
        bool IsComplete { get; }
        /// <summary>
        /// Set when DoWork ended with an exception; ExceptionInfo then holds its text.
        /// </summary>
        bool IsException { get; }
        string ExceptionInfo { get; }
        /// <summary>
        /// Resets the completion and exception status before the work runs again.
        /// </summary>
        void ClearStatus();
    }
}
