/*
 * Hands out configuration objects through a SingletonObjectFactory and lets callers release them
 * per type. CustomConfig<T> asks the factory for T and passes a new XmlConfigStorage, named after
 * the type's short name, as the creation argument. Reset and its typed variants call ReleaseObject
 * for a type. The four typed properties are shortcuts for CustomConfig with the built-in config
 * classes.
 */
using System;

namespace cylerel.config
{
    /// <summary>
    /// 配置工厂类
    /// </summary>
    public static class ConfigFactory
    {
        /// <summary>
        /// 重置配置相关项
        /// </summary>
        public static void Reset()
        {
            // Releases only the four built-in configuration types; any other type needs
            // Reset(Type).
            ResetCacheConfig();
            ResetLogConfig();
            ResetDalConfig();
            ResetExceptionConfig();
        }
        /// <summary>
        /// 重置缓存配置项
        /// </summary>
        public static void ResetCacheConfig()
        {
            Reset(typeof(CacheConfig));
        }
        /// <summary>
        /// 重置日志配置项
        /// </summary>
        public static void ResetLogConfig()
        {
            Reset(typeof (LogConfig));
        }

        /// <summary>
        /// 重置数据存取配置项
        /// </summary>
        public static void ResetDalConfig()
        {
            Reset(typeof (DalConfig));
        }
        /// <summary>
        /// 重置异常配置项
        /// </summary>
        public static void ResetExceptionConfig()
        {
            Reset(typeof (ExceptionConfig));
        }

        public static void Reset(Type type)
        {
            // A new factory object is created for each release call.
            new fact.SingletonObjectFactory().ReleaseObject(type);
        }
        
        /// <summary>
        /// 获取自定义配置
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T CustomConfig<T>() where T : IConfiguration
        {
            // A new XmlConfigStorage is built on every call, even when the factory may hand back
            // an existing object. For example, CacheConfig gets storage named "CacheConfig".
            return (T) new fact.SingletonObjectFactory().CreateObject(typeof(T), CreateConfigStorage(typeof(T)));
        }

        /// <summary>
        /// 获取缓存配置
        /// </summary>
        public static CacheConfig CacheConfig
        {
            get
            {
                // Each read goes through CustomConfig again, so callers that read a property
                // several times make several factory calls.
                return CustomConfig<CacheConfig>();
            }
        }
          

        public static LogConfig LogConfig
        {
            get
            {
                return CustomConfig<LogConfig>();
            }
        }


        public static DalConfig DalConfig
        {
            get
            {
                return CustomConfig<DalConfig>();
            }
        }

        public static ExceptionConfig ExceptionConfig
        {
            get
            {
                return CustomConfig<ExceptionConfig>();
            }
        }
        /// <summary>
        /// 创建配置存储对象
        /// </summary>
        /// <param name="configType"></param>
        /// <returns></returns>
        private static IConfigStorage CreateConfigStorage(Type configType ) 
        {
            // configType.Name is the type name without its namespace, so two config classes with
            // the same short name get the same storage name.
            return new XmlConfigStorage(configType.Name);
        }
    }
}
