/*
 * Serializable set of FTP connection settings held in public fields, with defaults of port 21, a
 * ten-minute timeout, and SSL, passive and binary mode off. IsEnabled needs both a host address
 * and a user name.
 */
using System;
using System.Net;

namespace cylerel.ftp
{
    /// <summary>
    /// Ftp独立配置信息
    /// </summary>
    [Serializable]
    public sealed class FtpConfig
    {
        public IPAddress HostIP;

        public int HostPort = 21;

        public string UserName;

        public string Password;

        public bool IsEnabled
        {
            get
            {
                return HostIP != null && UserName != null;
            }
        }

        public bool IsSSL = false;

        public bool IsKeepConnection = false;

        public int TimeoutForMinute = 10;

        public bool IsUserBinary = false;

        public bool UsePassive=false;

    }
}
