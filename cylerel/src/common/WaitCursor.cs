/*
 * Switches the current cursor to the wait cursor for the life of a using block and puts the saved
 * cursor back on Dispose.
 */
using System;
using System.Windows.Forms;

namespace cylerel.common
{
    /// <summary>
    /// WaitCursor
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private Cursor _Cursor = Cursors.Default;
        /// <summary>
        /// 构造函数
        /// </summary>
        public WaitCursor()
        {
            if (Cursor.Current != Cursors.WaitCursor)
            {
                // Only the save is conditional: the wait cursor is set whenever it isn't already
                // showing, and _Cursor keeps Cursors.Default unless some other cursor was current.
                if (Cursor.Current != Cursors.Default)
                    _Cursor = Cursor.Current; Cursor.Current = Cursors.WaitCursor;
            }
        }
        /// <summary>
        /// IDispose 接口
        /// </summary>
        public void Dispose()
        {
            Cursor.Current = _Cursor;
        }
    }
}
