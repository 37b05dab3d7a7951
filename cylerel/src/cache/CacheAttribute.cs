using System;

namespace cylerel.cache
{
    /// <summary>
    /// 缓存类的标记
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class CacheAttribute : Attribute
    {
    }
}
