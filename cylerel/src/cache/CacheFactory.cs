/*
 * Hands out named Cache instances from two static dictionaries that share one lock. Custom and
 * per-class caches are kept in mCacheCollection by name, while SQL caches are nested first by
 * class name and then by query text. A name seen for the first time gets a new Cache on its own
 * fresh InProcCacheStorage, and later calls with the same name return that same Cache. Reset
 * clears the custom collection and the default cache.
 */
using System.Collections.Generic;

namespace cylerel.cache
{
    /// <summary>
    /// 缓存工厂
    /// </summary>
    public static class CacheFactory
    {
        private static object sLock = new object();

        #region 公共属性
        /// <summary>
        /// 获取一个默认的缓存
        /// </summary>
        public static Cache DefaultCache
        {
            get
            {
                // Each read builds a new SingletonObjectFactory and passes a fresh storage as the
                // construction argument, so whether repeated reads give one Cache depends on that
                // factory.
                return (Cache)new cylerel.fact.SingletonObjectFactory().CreateObject(typeof(Cache), CacheStorage);
            }
        }
        #endregion

        /// <summary>
        /// 自定义一种Cache
        /// </summary>
        /// <param name="cacheTypeName">自定义名称</param>
        public static Cache GetCustomCache(string cacheTypeName)
        {
            lock (sLock)
            {
                // The check and the add run under sLock, so two threads asking for a new name at
                // once still share one Cache.
                if (!mCacheCollection.ContainsKey(cacheTypeName)) mCacheCollection.Add(cacheTypeName, new Cache(CacheStorage));
                return mCacheCollection[cacheTypeName];
            }
        }
        /// <summary>
        /// 获取PO对象缓存
        /// </summary>
        /// <param name="strClassFullName">类的全名</param>
        /// <returns>PO存储器</returns>
        public static Cache GetClassCache(string strClassFullName)
        {
            // Class caches live in the same dictionary as custom caches, so a class full name and
            // an identical custom name map to the same Cache.
            return GetCustomCache(strClassFullName);
        }
        /// <summary>
        /// 获取查询SQL缓存
        /// </summary>
        /// <param name="strClassFullName">类的全名</param>
        /// <param name="strSelectSql">查询SQL语句</param>
        /// <returns>sql缓存</returns>
        public static Cache GetSqlCache(string strClassFullName,string strSelectSql)
        {
            lock (sLock)
            {
                // Both levels are created on demand: ("A.B", "select 1") first adds an empty inner
                // dictionary for "A.B", then a Cache under "select 1".
                if (!mSqlCacheCollection.ContainsKey(strClassFullName)) 
                    mSqlCacheCollection.Add(strClassFullName, new Dictionary<string,Cache>());
                if (!mSqlCacheCollection[strClassFullName].ContainsKey(strSelectSql))
                    mSqlCacheCollection[strClassFullName].Add(strSelectSql, new Cache(CacheStorage));
                return mSqlCacheCollection[strClassFullName][strSelectSql];
            }
        }
        /// <summary>
        /// 获取SQL缓存
        /// </summary>
        /// <param name="strClassFullName">类的全名</param>
        /// <returns>sql缓存</returns>
        public static Dictionary<string, Cache> GetSqlCache(string strClassFullName)
        {
            lock (sLock)
            {
                if (!mSqlCacheCollection.ContainsKey(strClassFullName))
                    mSqlCacheCollection.Add(strClassFullName, new Dictionary<string, Cache>());
                // The inner dictionary itself is returned, so the caller reads and changes it
                // after sLock is released.
                return mSqlCacheCollection[strClassFullName];
            }
        }


        private static ICacheStorage CacheStorage
        {
            // Each read makes a new storage, so no two caches created here share entries.
            get { return new InProcCacheStorage(); }
        }

        /// <summary>
        /// Reset takes sLock and leaves the SQL caches untouched.
        /// </summary>
        public static void Reset()
        {
            // The default cache is reset before and outside sLock.
            DefaultCache.Reset();
            lock (sLock)
            {
                foreach (Cache cache in mCacheCollection.Values)
                {
                    cache.Reset();
                }
                // After Clear, the next GetCustomCache for a former name creates a new Cache, and
                // callers still holding the old one keep a reset but detached instance.
                mCacheCollection.Clear();
            }
        }
        #region 私有属性
        /// <summary>
        /// 自定义缓存容器
        /// </summary>
        private static Dictionary<string, Cache> mCacheCollection = new Dictionary<string, Cache>();
        /// <summary>
        /// sql缓存容器
        /// </summary>
        private static Dictionary<string, Dictionary<string, Cache>> mSqlCacheCollection = new Dictionary<string, Dictionary<string, Cache>>();
        #endregion
    }
}
