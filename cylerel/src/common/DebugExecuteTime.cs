/*
 * Measures wall-clock time between Begin and End and writes one debug log line with the title, the
 * start and end times as HH:mm:ss, and the elapsed seconds. In a using block, Dispose calls End
 * only if End has not already run, so the line is written once.
 */
using System;
using cylerel.log;
namespace cylerel.common
{
	/// <summary>
    /// 调试用的时间统计
	/// </summary>
    public class DebugExecuteTime : IDisposable
	{
        DateTime? _TimeBegin = null;
        DateTime? _TimeEnd = null;
        string _Title = null;

        public DebugExecuteTime()
        {

        }
        public DebugExecuteTime(string title)
        {
            this.Begin(title);
        }

        /// <summary>
        /// 标记开始
        /// </summary>
        public void Begin()
        {
            Begin(null);
        }
        /// <param name="title"></param>
        public void Begin(string title)
        {
            this._TimeBegin = DateTime.Now;
            this._Title = title;
        }
        /// <summary>
        /// 标记结束
        /// </summary>
        public void End()
        {
            // End needs Begin to have run first; otherwise _TimeBegin has no value and reading
            // .Value throws InvalidOperationException.
            lock (this)
            {
                this._TimeEnd = DateTime.Now;
                string msg = this._Title == null ? "" : _Title;
                msg += " 开始时间:" + this._TimeBegin.Value.ToString("HH:mm:ss");
                msg += " 结束时间:" + this._TimeEnd.Value.ToString("HH:mm:ss");
                // The seconds keep their fraction even though the times above show whole seconds;
                // a begin of 10:00:00.2 and an end of 10:00:02.7 logs 2.5.
                msg += " 执行时间(秒):" + new TimeSpan(_TimeEnd.Value.Ticks - _TimeBegin.Value.Ticks).TotalSeconds;
                Log.WriteDebug(msg);

            }
        }

        #region IDisposable 成员

        public void Dispose()
        {
            if (!this._TimeEnd.HasValue)
            {
                this.End();
            }
        }

        #endregion
    }
}
