/*
 * Static logging entry point. Every Write, WriteDebug, WriteWarn and WriteError overload builds a
 * LogItem with a category, priority and severity and passes it to Write(LogItem). That method
 * checks the item, then starts one lowest-priority background thread per message. The thread runs
 * every filter of the current LogPolicy and, if none rejects the item, writes it to every enabled
 * storage. Calls return at once and never report storage errors, because thread start and writing
 * both swallow every exception. The policy is created lazily under a lock and can be replaced
 * through its setter.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;

namespace cylerel.log
{
    /// <summary>
    /// 调用日志类Demo
    ///  Log.Write("Debug: This form loaded successfully.", "FormEventsCategory");
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Backing field for LogPolicy. It is public, so code can also set it directly without
        /// going through the property.
        /// </summary>
        public static LogPolicy _sLogPolicy = null;

        /// <summary>
        /// 日志记录策略
        /// </summary>
        public static LogPolicy LogPolicy
        {
            get
            {
                // Locks on the Log type object so that only one policy is created when threads
                // race on first use.
                lock (typeof(Log))
                {
                    if (_sLogPolicy == null)
                        _sLogPolicy = new LogPolicy();

                    return _sLogPolicy;
                }
            }

            set
            {
                _sLogPolicy = value;
            }
        }

        /// <summary>
        /// 写信息级别日志
        /// </summary>
        /// <param name="message">日志信息</param>
        public static void Write(string message)
        {
            // Defaults are a null category, priority 0 and Information severity.
            Write(message , null);
        }

        /// <summary>
        /// 写指定类型的信息级别日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="category">日志类型</param>
        public static void Write(string message, string category)
        {
            Write(message, category, 0);
        }

        /// <summary>
        /// 写指定类型和优先级的日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="category">日志类型</param>
        /// <param name="priority">优先级</param>
        public static void Write(string message, string category, int priority)
        {
            Write(message, category, priority, ESeverity.Information);
        }

        /// <summary>
        /// 写调试级别日志
        /// </summary>
        /// <param name="message">日志信息</param>
        public static void WriteDebug(string message)
        {
            WriteDebug(message , null);
        }

        /// <summary>
        /// 写指定类型的调试级别日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="category">日志类型</param>
        public static void WriteDebug(string message, string category)
        {
            WriteDebug(message, category, 0);
        }

        /// <summary>
        /// 写指定类型和优先级的调试级别日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="category">日志类型</param>
        /// <param name="priority">优先级</param>
        public static void WriteDebug(string message, string category, int priority)
        {
            // The debug overloads differ from the others only in severity. With the priority
            // filter on, the default priority 0 passes only when FilterPriority is 0 or less.
            Write(message, category, priority, ESeverity.Debug);
        }

        /// <summary>
        /// 写警告级别日志
        /// </summary>
        /// <param name="message">日志信息</param>
        public static void WriteWarn(string message)
        {
            WriteWarn(message, null);
        }

        /// <summary>
        /// 写指定类型的警告信息
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="category">日志类型</param>
        public static void WriteWarn(string message, string category)
        {
            WriteWarn(message, category, 0);
        }

        /// <summary>
        /// 写指定类型和优先级的警告日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="category">日志类型</param>
        /// <param name="priority">优先级</param>
        public static void WriteWarn(string message, string category, int priority)
        {
            Write(message, category, priority, ESeverity.Warn);
        }

        /// <summary>
        /// 写错误级别日志
        /// </summary>
        /// <param name="message">日志信息</param>
        public static void WriteError(string message)
        {
            WriteError(message, null);
        }

        /// <summary>
        /// 写指定类型的错误级别日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="category">日志类型</param>
        public static void WriteError(string message, string category)
        {
            WriteError(message, category, 0);
        }

        /// <summary>
        /// 写指定类型和优先级的错误日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="category">日志类型</param>
        /// <param name="priority">优先级</param>
        public static void WriteError(string message, string category, int priority)
        {
            Write(message, category, priority, ESeverity.Error);
        }
        /// <summary>
        /// 用指定的消息记录日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="Category">日志类型</param>
        /// <param name="priority">优先级</param>
        private static void Write(string message, string category, int priority, ESeverity severity)
        {
            // The object initializer sets category, priority and severity after the LogItem
            // constructor stores the message.
            Write(new LogItem(message) { Category = category, Priority = priority, Severity = severity });
        }



        /// <summary>
        /// 用指定的消息记录日志
        /// </summary>
        /// <param name="logItem"></param>
        public static void Write(LogItem logItem)
        {
            // These checks run on the caller's thread, so these two exceptions reach the caller;
            // anything thrown later is lost on the worker thread.
            if (logItem == null)
                throw new ArgumentNullException();
            
            if (string.IsNullOrEmpty(logItem.Message))
                throw new ArgumentException("Message 不允许空值");

            // One new thread per message, and threads may run in any order, so messages can be
            // written out of order.
            WriteThread thread = new WriteThread(logItem);

            thread.Start();
        }

        /// <summary>
        /// 写线程
        /// </summary>
        private class WriteThread
        {
            private LogItem mLogItem = null;
            public WriteThread(LogItem item)
            {
                mLogItem = item;
            }

            public void Start()
            {
                try
                {
                    // A background thread does not keep the process alive, so messages still
                    // pending at exit may never be written.
                    Thread thread = new Thread(WriteProc);
                    //设置为后台线程
                    thread.IsBackground = true;
                    //设置为最低优先级
                    thread.Priority = ThreadPriority.Lowest;
                    thread.Name = "LogWriter";
                    thread.Start();
                }
                catch
                {
                }
            }

            private void WriteProc()
            {
                try
                {
                    // Filters and storages are rebuilt from LogConfig each time a thread runs, so
                    // config changes apply from the next message on.
                    List<ILogFilter> filters = Log.LogPolicy.LogFilters;

                    foreach (ILogFilter item in filters)
                    {
                        //过滤日志
                        if (!item.NeedLog(mLogItem))
                            return;
                    }

                    List<ILogStorage> storages = Log.LogPolicy.LogStorages;

                    //输出日志
                    foreach (ILogStorage item in storages)
                    {
                        // A storage that throws stops the loop, so later storages miss this
                        // message; the catch below discards the exception.
                        item.Write(mLogItem);
                    }
                }
                catch
                {
                }
            }
        }
    }
}
