/*
 * Runs FTP list, download, upload and delete operations through FtpWebRequest against one server
 * described by an FtpConfig. Every operation builds a URL from the configured host and port plus a
 * server directory and file name. It then creates a fresh request carrying the configured
 * credentials, timeouts, SSL, binary and passive settings. Directory-wide download and delete
 * first list the directory through GetFileList and then repeat the single-file operation for each
 * name. Downloads write into a newly created file under the given local directory; uploads send an
 * existing local file in 2048-byte chunks.
 */
using System.Net;
using System.Linq;
using System.IO;
using System;
using System.Collections.Generic;

namespace cylerel.ftp
{
    /// <summary> 
    /// FTP服务器文件的列表、下载、上传及删除操作
    /// </summary> 
    public class FtpHelper : IDisposable
    {
        /// <summary>   
        /// 连接FTP服务器的 配置信息
        /// </summary>   
        private FtpConfig _FtpConfig = new FtpConfig();

        /// <summary>
        /// 分钟 换算为 毫秒 的数
        /// </summary>
        private const int cMinutetoMillisecond = 60 * 1000;

        /// <summary>
        /// 一次创建的缓冲区大小
        /// </summary>
        private const int cBufferSize = 2048;

        /// <summary> 
        /// 初始化FTP服务器配置信息的构造函数
        /// </summary>
        /// <param name="config">FTP服务器配置信息</param> 
        public FtpHelper(FtpConfig config)
        {
            if (null == config) throw new ArgumentException("无效的参数FTPConfig config");

            // Unlike the IP constructor, this one checks none of the fields of the given config.
            _FtpConfig = config;
        }

        /// <summary> 
        /// 初始化FTP服务器配置信息的构造函数
        /// </summary>
        /// <param name="ip">IP地址</param> 
        /// <param name="userName">登录名</param>         
        /// <param name="password">密码</param> 
        public FtpHelper(IPAddress ip, string userName, string password)
            : this(userName, password)
        {
            // The private constructor runs first and puts user name and password into the default
            // FtpConfig; the host IP is set afterwards, and port, timeout and flags keep whatever
            // defaults FtpConfig provides.
            if (null == ip) throw new ArgumentException("无效的参数IPAddress ip");

            _FtpConfig.HostIP = ip;
        }

        /// <summary> 
        /// FTP服务器配置信息的构造函数
        /// </summary> 
        /// <param name="userName">登录名</param>         
        /// <param name="password">密码</param> 
        private FtpHelper(string userName, string password)
        {
            // Whitespace-only names are rejected; the password may be null or empty.
            if (null == userName || 0 == userName.Trim().Length) throw new ArgumentException("无效的参数string userName");

            _FtpConfig.UserName = userName;
            _FtpConfig.Password = password;
        }

        /// <summary>
        /// FTP服务器的地址
        /// </summary> 
        /// <param name="serverPath">FTP服务器磁盘上的路径</param>
        private Uri BuildUrl(string serverPath)
        {
            if (!serverPath.EndsWith("/"))
                serverPath = serverPath + "/";

            Uri uri = new Uri(FtpBaseUrl);

            return new Uri(uri, serverPath);
        }

        /// <summary>
        /// FTP服务器的地址
        /// </summary> 
        /// <param name="serverPath">FTP服务器磁盘上的路径</param>
        /// <param name="serverFileName">FTP服务器磁盘上的文件名</param>
        private Uri BuildUrl(string serverPath, string serverFileName)
        {
            if (!serverPath.EndsWith("/"))
                serverPath = serverPath + "/";

            Uri ftpPath = BuildUrl(serverPath);

            return new Uri(ftpPath, serverFileName);
        }

        /// <summary>
        /// FTP服务器默认路径
        /// </summary>
        private string FtpBaseUrl
        {
            get
            {
                string serverPath = "FTP://";

                serverPath += _FtpConfig.HostIP.ToString();

                if (21 != _FtpConfig.HostPort)
                    serverPath += ":" + _FtpConfig.HostPort;

                return serverPath + "/";
            }
        }

        /// <summary>
        /// 创建基本的FTP客户端。 
        /// </summary>
        /// <param name="requestUri">FTP服务器的磁盘上的详细请求路径</param>
        private FtpWebRequest BuildFtpClient(Uri requestUri)
        {
            // Timeout and ReadWriteTimeout both equal TimeoutForMinute times 60000, so 2 minutes
            // gives 120000 milliseconds for the response and for each stream read or write.
            FtpWebRequest ftpClient = (FtpWebRequest)WebRequest.Create(requestUri);

            //FTP请求超时 为 TimeoutForMinute 分钟
            ftpClient.Timeout = _FtpConfig.TimeoutForMinute * cMinutetoMillisecond;

            //FTP请求读取数据的超时时间 
            ftpClient.ReadWriteTimeout = ftpClient.Timeout;

            //是否需要重新使用当前正在连接到FTP服务器的连接
            ftpClient.KeepAlive = _FtpConfig.IsKeepConnection;

            //login 
            ftpClient.Credentials = new NetworkCredential(_FtpConfig.UserName, _FtpConfig.Password);

            //SSL
            ftpClient.EnableSsl = _FtpConfig.IsSSL;

            //binary 
            ftpClient.UseBinary = _FtpConfig.IsUserBinary;

            //主动还是被动模式 
            ftpClient.UsePassive = _FtpConfig.UsePassive;

            return ftpClient;
        }

        private FileStream CreateLocalFileStream(string localPath, string localFileName)
        {
            // The combined path is resolved and must lie inside the resolved local directory,
            // where an empty localPath means the current directory. A name such as "..\x.txt"
            // resolves outside it and raises FtpException before anything is created or deleted.
            string file = Path.Combine(localPath, localFileName);

            string baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(localPath) ? "." : localPath);
            // The trailing separator keeps a sibling such as "data2" from passing the prefix test
            // for "data".
            if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFullPath += Path.DirectorySeparatorChar;

            if (!Path.GetFullPath(file).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                throw new FtpException("无效的本地文件名:" + localFileName);

            if (!string.IsNullOrEmpty(localPath) && !Directory.Exists(localPath))
                Directory.CreateDirectory(localPath);

            // An existing file is deleted so that FileMode.CreateNew can succeed.
            if (File.Exists(file))
                File.Delete(file);

            FileStream fileStream = new FileStream(file, FileMode.CreateNew, FileAccess.Write);

            return fileStream;
        }

        /// <summary>
        /// 测试FTP服务是否可以连接
        /// </summary>
        protected void TestFtpConnection()
        {
            try
            {
                // Asks for the working directory at the server root; a WebException from the
                // request is rethrown as FtpException carrying the base URL and the original
                // message.
                FtpWebRequest ftpClient = BuildFtpClient(new Uri(FtpBaseUrl));

                ftpClient.Method = WebRequestMethods.Ftp.PrintWorkingDirectory;

                using (FtpWebResponse response = (FtpWebResponse)ftpClient.GetResponse())
                {
                    using (Stream ftpStream = response.GetResponseStream())
                    {
                        if (null == ftpStream) throw new FtpException("无法访问FTP服务器:" + FtpBaseUrl);
                    }
                }
            }
            catch (WebException ex)
            {
                throw new FtpException("无法访问FTP服务器:" + FtpBaseUrl.ToString() + ", 错误信息:" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭FTP通讯
        /// </summary>
        protected void Close()
        {

        }

        /// <summary>
        /// 将FTP服务器指定目录下的所有文件下载到本地目录
        /// </summary> 
        /// <param name="localPath">客户端路径</param> 
        /// <param name="serverPath">FTP服务器的路径</param>
        public string[] Download(string serverPath, string localPath)
        {
            // A null listing returns null and downloads nothing; otherwise each listed name is
            // downloaded under the same local name, and the listed names are returned.
            string[] ftpFiles = GetFileList(serverPath);
            if (null == ftpFiles) return null;

            string newFileName;
            foreach (string fileName in ftpFiles)
            {
                newFileName = fileName;

                Download(serverPath, fileName, localPath, newFileName);
            }

            return ftpFiles;
        }

        /// <summary>
        /// FTP服务器中的指定文件下载到本地目录的指定文件
        /// </summary> 
        /// <param name="localPath">本地已存在的路径</param> 
        /// <param name="serverPath">FTP服务器磁盘上的路径</param>
        /// <param name="ftpFiles">服务器文件名</param>
        public void Download(string serverPath, string[] ftpFiles, string localPath)
        {
            // A null name list is ignored; each name is kept unchanged for the local file.
            if (null == ftpFiles) return;

            string newFileName;
            foreach (string fileName in ftpFiles)
            {
                newFileName = fileName;

                Download(serverPath, fileName, localPath, newFileName);
            }
        }

        /// <summary>
        /// FTP服务器中的指定文件下载到本地目录的指定文件
        /// </summary> 
        /// <param name="localPath">本地已存在的路径</param> 
        /// <param name="localFileName">本地新生成的文件名</param>
        /// <param name="serverPath">FTP服务器磁盘上的路径</param>
        /// <param name="serverFileName">FTP服务器磁盘上的文件名</param>
        public void Download(string serverPath, string serverFileName, string localPath, string localFileName)
        {
            Uri requestUri = BuildUrl(serverPath, serverFileName);

            FtpWebRequest ftpClient = BuildFtpClient(requestUri);

            //下载文件 
            ftpClient.Method = System.Net.WebRequestMethods.Ftp.DownloadFile;

            // GetResponse throws on a failed request before the local file is created, so an
            // existing local file of that name survives a failed request.
            using (FtpWebResponse response = (FtpWebResponse)ftpClient.GetResponse())
            {
                using (Stream ftpStream = response.GetResponseStream())
                {
                    if (null == ftpStream) throw new System.Exception("FTP 无法处理下载请求:" + requestUri.ToString());

                    //本地新文件：将Ftp服务器下载下来的文件写入一个本地创建的新文件中 
                    using (FileStream localStream = CreateLocalFileStream(localPath, localFileName))
                    {
                        //将Ftp服务器下载下来的文件写入一个本地创建的新文件中 
                        byte[] buffer = new byte[cBufferSize];
                        // Copies in 2048-byte chunks until Read returns 0 at end of stream; only
                        // readCount bytes of each chunk are written, so a short last read adds no
                        // stray bytes.
                        int readCount = ftpStream.Read(buffer, 0, cBufferSize);

                        while (readCount > 0)
                        {
                            localStream.Write(buffer, 0, readCount);
                            readCount = ftpStream.Read(buffer, 0, cBufferSize);
                        }
                    }
                }
            }
        }

        /// <summary> 
        /// 将本地指定的文件上传到FTP服务器中的指定目录中 
        /// </summary> 
        /// <param name="localPath">本地已存在的需要上传的文件的目录</param> 
        /// <param name="localFileName">本地已存在需要上传的文件的名称</param> 
        /// <param name="serverPath">FTP服务器磁盘上的路径</param> 
        /// <param name="serverFileName">FTP服务器磁盘上的文件名</param>
        public void Upload(string serverPath, string serverFileName, string localPath, string localFileName)
        {
            //被上传文件名的完整路径 
            string localFile = Path.Combine(localPath, localFileName);

            // Checked before any request is made, so a missing local file never reaches the
            // server.
            if (!File.Exists(localFile)) throw new System.Exception("不存在要上传的文件:" + localFile);

            Uri requestUri = BuildUrl(serverPath, serverFileName);

            FtpWebRequest ftpClient = BuildFtpClient(requestUri);

            //上传文件 
            ftpClient.Method = WebRequestMethods.Ftp.UploadFile;

            using (FileStream localStream = new FileStream(localFile, FileMode.Open, FileAccess.Read))
            {
                // ContentLength is set from the local file length before the request stream is
                // opened.
                ftpClient.ContentLength = localStream.Length;

                using (Stream ftpStream = ftpClient.GetRequestStream())
                {
                    //为了将被上传文件内容写入FTP服务器磁盘上新创建的文件中 
                    byte[] buffer = new byte[cBufferSize];

                    int readCount = localStream.Read(buffer, 0, cBufferSize);
                    while (readCount > 0)
                    {
                        ftpStream.Write(buffer, 0, readCount);

                        readCount = localStream.Read(buffer, 0, cBufferSize);
                    }

                    ftpStream.Close();
                }

                localStream.Close();
            }
        }

        /// <summary>
        /// 将本地指定目录下指定的文件上传到FTP服务器中的指定目录中 
        /// </summary> 
        /// <param name="localPath">本地路径</param> 
        /// <param name="localFiles">本地文件</param> 
        /// <param name="serverPath">服务器路径及文件名</param>
        public void Upload(string serverPath, string localPath, string[] localFiles)
        {
            // Each file keeps its local name on the server.
            foreach (string fileName in localFiles)
            {
                Upload(serverPath, fileName, localPath, fileName);
            }
        }


        /// <summary>
        /// 删除FTP服务器中指定目录下的所有文件
        /// </summary> 
        /// <param name="serverPath">FTP服务器磁盘上的路径</param>
        public void DeleteFile(string serverPath)
        {
            // GetFileList may return null, which the overload below treats like an empty list.
            string[] ftpFiles = GetFileList(serverPath);

            DeleteFile(serverPath, ftpFiles);
        }

        /// <summary>
        /// 删除FTP服务器中的指定文件
        /// </summary> 
        /// <param name="serverPath">FTP服务器磁盘上的路径</param>
        /// <param name="ftpFiles">FTP服务器中的指定文件</param>
        public void DeleteFile(string serverPath, string[] ftpFiles)
        {
            if (ftpFiles == null || 0 == ftpFiles.Count()) return;

            foreach (string ftpFileName in ftpFiles)
            {
                DeleteFile(serverPath, ftpFileName);
            }
        }

        /// <summary>
        /// 删除FTP服务器中指定目录下的指定文件
        /// </summary> 
        /// <param name="serverPath">FTP服务器磁盘上的路径</param>
        /// <param name="serverFileName">FTP服务器磁盘上的文件名</param>
        public void DeleteFile(string serverPath, string serverFileName)
        {
            Uri requestUri = BuildUrl(serverPath, serverFileName);

            FtpWebRequest ftpClient = BuildFtpClient(requestUri);

            ftpClient.Method = WebRequestMethods.Ftp.DeleteFile;

            using (FtpWebResponse response = (FtpWebResponse)ftpClient.GetResponse())
            {
                // Any status other than FileActionOK throws with the URL, status code and
                // description; a refusal that GetResponse itself raises arrives as a WebException
                // instead.
                if (!FtpStatusCode.FileActionOK.Equals(response.StatusCode))
                {
                    //删除出错
                    throw new System.Exception("FTP 文件删除失败:" + requestUri.ToString()
                        + "; ErrorCode:" + response.StatusCode
                        + ", ErrorInfo:" + response.StatusDescription);
                }
            }
        }

        /// <summary>
        /// 获取FTP服务器上指定目录下的所有文件名
        /// </summary>
        /// <param name="serverPath">FTP服务器磁盘上的路径</param>
        public string[] GetFileList(string serverPath)
        {
            //测试服务是否可以访问
            TestFtpConnection();

            // The connection test runs outside the try below, so an unreachable server throws
            // FtpException, whereas any failure during the listing itself returns null.
            Uri requestUri = BuildUrl(serverPath);

            FtpWebRequest ftpClient = BuildFtpClient(requestUri);

            // ListDirectory returns bare names, which are read one per line into the result.
            ftpClient.Method = WebRequestMethods.Ftp.ListDirectory;

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)ftpClient.GetResponse())
                {
                    using (Stream ftpStream = response.GetResponseStream())
                    {
                        if (null == ftpStream) return null;

                        using (StreamReader reader = new StreamReader(ftpStream))
                        {
                            string line = reader.ReadLine();
                            List<string> list = new List<string>();

                            while (null != line)
                            {
                                list.Add(line);

                                line = reader.ReadLine();
                            }

                            // A successful but empty listing yields an empty array, not null.
                            return list.ToArrayEx();
                        }
                    }
                }
            }
            catch
            {
                //非常可能是该目录下没有文件而返回空值，而该情况属正常。 所以返回null
                return null;
            }
        }

        #region IDisposable 成员

        /// <summary>
        /// 关闭FTP通讯
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
