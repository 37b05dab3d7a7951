/*
 * Business-level exception type with only a parameterless constructor and no message.
 */
using System;

namespace cylerel.excep
{
    /// <summary>
    /// 预业务级别异常
    /// </summary>
    public class CustomException : Exception
    {
        public CustomException()
        {
        }
    }
}
