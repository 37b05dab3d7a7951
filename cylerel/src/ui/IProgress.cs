using System;

namespace cylerel.ui
{
    /// <summary>
    /// 进度条进度事件
    /// </summary>
    /// <param name="pos"></param>
    public delegate void ProgressHandle(int pos, int max, string info);

    /// <summary>
    /// 显示进度接口
    /// </summary>
    public interface IProgress
    {
        /// <summary>
        /// 进度
        /// </summary>
        event ProgressHandle ProgressEvent;
    }
}
