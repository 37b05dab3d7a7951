/*
 * Log storage back ends. FileLogStorage appends each formatted item to a per-day file under the
 * configured log directory and creates the directory on demand. Subclasses supply the file
 * extension and the formatter; TxtLogStorage builds its formatter from an assembly and type name
 * in the log configuration. ConsoleLogStorage allocates a console in its static constructor and
 * prints each item followed by a blank line. The array overloads write items one at a time.
 */
using System;
using System.IO;
using cylerel.fact;
using cylerel.config;
using cylerel.winapi;

namespace cylerel.log
{
    public abstract class FileLogStorage : ILogStorage 
    {
        private static Object sLock = new Object();

        protected abstract string LogFileExtName { get; }

        protected abstract ILogFormat LogFormat { get; }

        #region ILogItemWrite 成员

        public virtual void Write(LogItem item)
        {
            try
            {
                // One static lock shared by every FileLogStorage instance serializes file writes
                // across threads; any exception from formatting or file access is swallowed, so
                // logging failures do not reach the caller.
                lock (sLock)
                {
                    using (StreamWriter sw = new StreamWriter(LogFullFileName, true))
                    {
                        sw.Write(LogFormat.Format(item));
                        sw.WriteLine();
                        sw.Close();
                    }
                }
            }
            catch { }
        }

        public virtual void Write(LogItem[] items)
        {
            foreach (LogItem item in items)
            {
                Write(item);
            }
        }

        #endregion

        #region 文件名
        protected virtual string LogDirectory
        {
            get { return ConfigFactory.LogConfig.LogFileDirectory ; }
        }

        protected virtual string LogFileName
        {
            // The current date is part of the name, so each day writes to a new file named Log
            // plus yyyy-MM-dd plus the extension.
            get { return "Log" + DateTime.Now.ToString("yyyy-MM-dd"); }
        }

        protected string LogFullFileName
        {
            get
            {
                // The check runs on every write, so a deleted log directory is created again.
                if (!Directory.Exists(LogDirectory))
                    Directory.CreateDirectory(LogDirectory);
                return LogDirectory + "\\" + LogFileName + "." + LogFileExtName;
            }
        }
        #endregion
    }

    /// <summary>
    /// txt文件日志存储器
    /// </summary>
    public class TxtLogStorage : FileLogStorage
    {
        protected override string LogFileExtName
        {
            get { return "txt"; }
        }

        protected override ILogFormat LogFormat
        {
            get 
            {
                string assName = ConfigFactory.LogConfig.TxtFormatAssemblyName;
                string typeName = ConfigFactory.LogConfig.TxtFormatTypeName; 
                // The assembly and type names are read from LogConfig each time the formatter is
                // requested.
                return (ILogFormat)new SingletonObjectFactory().CreateObject(assName, typeName);
            }
        }
    }

    /// <summary>
    /// 控制台日志存储器
    /// </summary>
    public class ConsoleLogStorage : ILogStorage
    {
        static ConsoleLogStorage()
        {
            try
            {
                // A failure to allocate the console is ignored so the type can still be used.
                winapi.Api.AllocConsole();
            }
            catch { }
        }

        #region ILogItemWriter 成员

        public void Write(LogItem item)
        {
            Console.WriteLine(new CuiFormat().Format(item));
            Console.WriteLine();
        }

        public void Write(LogItem[] items)
        {
            foreach (LogItem item in items)
            {
                Write(item);
            }
        }

        #endregion
    }
}
