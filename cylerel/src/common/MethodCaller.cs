/*
 * Invokes methods by name through reflection and caches resolved MethodInfo objects for two hours
 * in a named custom cache from CacheFactory. CallInstanceMethod asks GetMethod first. When that
 * returns null, because the method was not found or is overloaded, it falls back to
 * Type.InvokeMember, which can choose among overloads by the argument types.
 */
using System;
using System.Data.Common;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Data.OleDb;
using cylerel.cache;


namespace cylerel.common
{
    public static class MethodCaller
    {
        private const BindingFlags allLevelFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        private const BindingFlags oneLevelFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const BindingFlags ctorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const BindingFlags factoryFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
        private const BindingFlags privateMethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

        private const string _sCacheTypeKey = "MethodInfo_Cache";

        /// <summary>
        /// 调用实例方法（非静态method）
        /// </summary>
        public static object CallInstanceMethod(object obj, string name, params object[] parameters)
        {
            MethodInfo method = GetMethod(obj.GetType(), name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
            if (method == null) return obj.GetType().InvokeMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, obj, parameters);
            return method.Invoke(obj, parameters);
        }

        /// <summary>
        /// 根据方法名获取方法
        /// </summary>
        public static MethodInfo GetMethod(Type objectType, string name, BindingFlags bindingFlags)
        {
            // The key combines only the type's full name and the method name, not the binding
            // flags, so a later lookup with other flags receives whatever was cached first.
            string key = objectType.FullName + "_" + name;
            Cache cache = CacheFactory.GetCustomCache(_sCacheTypeKey);
            if (cache.Contain(key)) return cache[key] as MethodInfo;

            MethodInfo m;
            // Asking for a method by name alone throws AmbiguousMatchException when several
            // overloads exist; that case returns null without caching, so callers fall back to
            // overload resolution.
            try { m = objectType.GetMethod(name, bindingFlags); }
            catch (AmbiguousMatchException) { return null; }

            // Misses are not cached, so each failed lookup repeats the reflection search.
            if (m == null) return null;
            cache.Add(key, m, new TimeSpan(2, 0, 0));
            return m;
        }
    }
}
