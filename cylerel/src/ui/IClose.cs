namespace cylerel.ui
{
    /// <summary>
    /// 用于窗体关闭通知
    /// </summary>
    public interface IClose
    {
        /// <summary>
        /// 窗体关闭时发生的事件
        /// </summary>
        void Close();
    }
}
