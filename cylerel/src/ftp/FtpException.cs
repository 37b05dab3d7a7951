using System;

namespace cylerel.ftp
{
    /// <summary>
    /// FTP连接和操作异常类。
    /// </summary>
    public class FtpException : Exception
    {
        /// <summary>
        /// FTP连接和操作异常类构造函数。
        /// </summary>
        /// <param name="msg">错误信息字符串。</param>
        public FtpException(string msg)
            : base(msg)
        {
        }
    }
}
