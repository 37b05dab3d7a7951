/*
 * Looks up instance fields by reflection and memoizes each FieldInfo in the named custom cache
 * from CacheFactory, keyed by the type's full name and the field name. CallInstanceField resolves
 * the field through GetField and reads its value from the given object.
 */
using System;
using System.Reflection;

using cylerel.cache;

namespace cylerel.common
{
    public static class FieldCaller
    {
        const BindingFlags allLevelFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

        const BindingFlags oneLevelFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
                                   | BindingFlags.NonPublic;


        private const BindingFlags ctorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const BindingFlags factoryFlags = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;

        //all instance methods
        private const BindingFlags privateMethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

        //提高反射效率
        const string _sCacheTypeKey = "FieldInfo_Cache";

        /// <summary>
        /// 获取字段的值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static object CallInstanceField(object obj, string name)
        {
            FieldInfo info = GetField(obj.GetType(),
                name,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField);

            // The name must match a field on the object's runtime type; a null FieldInfo from
            // GetField makes this call throw NullReferenceException.
            return info.GetValue(obj);

        }

        /// <summary>
        /// 获取属性FieldInfo的实例
        /// 使用缓存提高效率
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="name"></param>
        /// <param name="bindingFlags"></param>
        /// <returns></returns>
        public static FieldInfo GetField(Type objectType, string name, BindingFlags bindingFlags)
        {
            // The binding flags are not part of the key, so a later call with different flags gets
            // whatever FieldInfo the first successful lookup cached; type A.B with field x gives
            // the key A.B_x.
            string key = objectType.FullName + "_" + name;
            Cache cache = CacheFactory.GetCustomCache(_sCacheTypeKey);

            if (cache.Contain(key))
                return cache[key] as FieldInfo;


            FieldInfo item = objectType.GetField(name, bindingFlags);

            // A field that is not found is not cached, so every repeated lookup of it reflects
            // again and returns null.
            if (item == null) return null;

            cache.Add(key, item, new TimeSpan(2, 0, 0)); // 缓存两个小时 

            return item;

        }

    }
}
