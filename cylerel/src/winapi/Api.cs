/*
 * Win32 P/Invoke declarations for the current thread ID, console allocation and release, a
 * window's thread and process IDs, and short path conversion.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace cylerel.winapi
{
    /// <summary>
    /// 协议API
    /// </summary>
    public static class Api 
    {
        [DllImport("kernel32.dll")]
        public static extern int GetCurrentThreadId();

        [DllImport("kernel32.dll")]
        public static extern int AllocConsole();

        [DllImport("kernel32.dll")]
        public static extern int FreeConsole();

        /// <summary>
        /// Returns the window's thread ID; the process ID comes back through ID.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);

        /// <summary>
        /// The result is the copied length, or the buffer size needed when shortPathLength is too
        /// small.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path, 
        [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder shortPath, int shortPathLength);
    }
}
