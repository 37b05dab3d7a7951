/*
 * Reads property values by name through reflection, including dotted paths such as "A.B" that step
 * from one object to a nested one. CallInstanceProperty splits the path and reads one segment at a
 * time through GetProperty. GetProperty remembers each PropertyInfo it finds in a named custom
 * cache, keyed by type and property name, for two hours.
 */
using System;
using System.Linq;
using System.Reflection;

namespace cylerel.common
{
    /// <summary>
    /// 调用类属性方法集合
    /// </summary>
    public static class PropertyCaller
    {
        #region Static Fields

        private const BindingFlags allLevelFlags =
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

        private const BindingFlags oneLevelFlags =
            BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic |
            BindingFlags.Instance;

        private const BindingFlags ctorFlags =
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private const BindingFlags factoryFlags =
                    BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        private const BindingFlags privateMethodFlags =
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
            BindingFlags.FlattenHierarchy;

        #endregion

        /// <summary>
        /// Name of the custom cache that holds PropertyInfo entries; every GetProperty call shares
        /// it.
        /// </summary>
        private const string _sCacheTypeKey = "PropertyInfo_Cache";

        public static object CallInstanceProperty(object obj, string name )
        {
            // A null object ends the walk with null, including a null value met partway along a
            // dotted path.
            if ( obj == null )
                return null;

            if (name.Contains('.') == false)
            {
                MemberInfo pi = GetProperty(obj.GetType(), name, BindingFlags.Instance | BindingFlags.Public |
                                                    BindingFlags.NonPublic | BindingFlags.GetProperty);
                // The lookup includes non-public instance properties.
                return ((PropertyInfo)pi).GetValue(obj, null);
            }
            else
            {
                // Example: "Order.Customer.Name" becomes three segments, and each recursive call
                // reads one property from the previous result.
                string[] ps = name.Split(new char[] { '.' });

                foreach (string str in ps)
                {
                    obj = CallInstanceProperty(obj, str);
                }

                return obj;
            }
        }

        public static PropertyInfo GetProperty(Type objectType, string name, BindingFlags bindingFlags)
        {
            // The key joins the full type name and the property name, e.g.
            // "cylerel.bll.User_Name". The binding flags are not part of the key, so the entry
            // stored by the first lookup serves every later flag set.
            string key = objectType.FullName + "_" + name;

            cylerel.cache.Cache cache = cylerel.cache.CacheFactory.GetCustomCache(_sCacheTypeKey);

            if (cache.Contain(key))
                return cache[key] as PropertyInfo;            
            else
            {
                PropertyInfo pi = objectType.GetProperty(name, bindingFlags);

                // Misses are not stored, so a missing property is looked up again on every call.
                if (pi == null)
                    return null;

                // Entries expire two hours (2 h, 0 min, 0 s) after they are added.
                cache.Add(key, pi, new TimeSpan(2, 0, 0));
                return pi;
            }
        }
    }
}
