/*
 * Logs exceptions through Log when ExceptionConfig enables it, and offers helpers that log and
 * then throw.
 */
using System;
using cylerel.config;
using cylerel.log;

namespace cylerel.excep
{

    /// <summary>
    ///    异常处理静态类。
    /// </summary>
    public static class ExceptionHandle
    {
        /// <summary>
        /// 捕捉异常并记录
        /// </summary>
        public static void Catch(Exception ex)
        {
            if (ex == null) return;

            //写异常日志
            if (ConfigFactory.ExceptionConfig.EnableExceptionLog)
            {
                // Writes the full ex.ToString() text, with type, message and stack trace, as an
                // Error item in a fixed category.
                Log.Write(new LogItem(ex.ToString())
                {
                    Severity = ESeverity.Error,
                    Category = "未处理异常"
                });
            }
        }

        /// <summary>
        /// 捕捉、处件并抛出异常
        /// </summary>
        /// <param name="ex"></param>
        public static void CatchThrow(Exception ex)
        {
            Catch(ex);

            // Catch has already logged the exception; a null argument logs nothing, and throwing
            // null raises NullReferenceException.
            throw ex;
        }

        /// <summary>
        /// 捕捉并抛出自定义异常
        /// </summary>
        /// <param name="strError"></param>
        public static void CatchThrow(string strError)
        {
            CatchThrow(new Exception(strError));
        }
    }

    
}
