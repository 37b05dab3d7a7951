/*
 * Caches data objects of type T in two layers taken from CacheFactory: a class cache keyed by each
 * object's CacheID, and per-SQL caches that map a select statement to the objects it returned.
 * Every public entry point first checks IsEnableCache, which needs both the global EnableCache
 * setting and a CacheAttribute declared on T. Before reads return cached data they check it
 * against the database. A single object counts as stale when LastTimeStampBySql is later than its
 * TS. A SQL result counts as stale when the row count differs or the newest database timestamp is
 * later than the newest cached TS. Writes to one layer are copied into the other under a static
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cylerel.cache;
using cylerel.log;
using cylerel.config;

namespace cylerel.dal
{
    public class DataObjectCacheManager<T> where T : ReadOnlyDataObject<T>, new()
    {
        /// <summary>
        /// Memo for IsEnableCache. It is null until the first read, then fixed for this manager's
        /// lifetime, so later config changes are not seen.
        /// </summary>
        private bool? sIsEnableCache = null;

        /// <summary>
        /// 是否启用缓存模式
        /// </summary>
        protected bool IsEnableCache
        {
            get
            {
                if (sIsEnableCache == null)
                {
                    // Assigned before the checks, so if reading the configuration throws, later
                    // reads return false.
                    sIsEnableCache = false;

                    if (ConfigFactory.CacheConfig.EnableCache)
                    {
                        // Only attributes declared on T itself count, because IsDefined is called
                        // with inherit set to false.
                        Type clsType = typeof(T);

                        // 如果要缓存的类没有定义 CacheAttribute, 则不缓存
                        if (clsType.IsDefined(typeof(CacheAttribute), false))
                            sIsEnableCache = true;
                    }
                }

                return sIsEnableCache.Value;
            }
        }

        /// <summary>
        /// A static field in a generic class exists once per closed type, so each T has one lock
        /// shared by all of its managers. Only the two sync methods take it.
        /// </summary>
        private static object sLock = new object();

        /// <summary>
        /// 更新Sql缓存
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="dos"></param>
        /// <remarks>变更给类缓存项中添加相应项</remarks>
        private void SyncClassCacheBySqlResult(string[] keys, ReadOnlyDataObject<T>[] dos)
        {
            // keys[i] must be the CacheID of dos[i], as CacheSelectSql builds them. Existing
            // entries are not replaced, so an older class-cache copy with the same CacheID is
            // kept.
            lock (sLock)
            {
                Cache clsCache = CacheFactory.GetClassCache(typeof(T).FullName);
                for (int i = 0; i < keys.Length; i++)
                {
                    if (!clsCache.Contain(keys[i]))
                        clsCache.Add(keys[i], dos[i]);
                }
            }
        }

        /// <summary>
        /// 更新对应的Sql缓存
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dataObject"></param>
        private void SyncSqlResultCacheByInstance(string key, ReadOnlyDataObject<T> dataObject)
        {
            lock (sLock)
            {
                // Every SQL cache of T that holds this CacheID gets the new object, so cached
                // query results show the latest instance.
                Dictionary<string, Cache> dicSqlCache = CacheFactory.GetSqlCache(typeof(T).FullName);

                foreach (Cache cache in dicSqlCache.Values)
                {
                    if (cache.Contain(key))
                    {
                        cache.Remove(key);
                        cache.Add(key, dataObject);

                        Log.WriteDebug("[Cache] SyncSqlCache By Key:" + key + "  ClassName=" + typeof(T).FullName);
                    }
                }
            }
        }

        protected T[] ConvertToDataObject(Cache cache)
        {
            // Casts every stored value to T in the storage's enumeration order; a value of another
            // type throws InvalidCastException.
            System.Collections.ICollection values = cache.CacheStorage.Values;

            int count = values.Count;

            T[] os = new T[count];

            int j = 0;
            foreach (object o in values)
            {
                os[j] = (T)o;
                j++;
            }

            return os;
        }

        /// <summary>
        /// 判断类缓存中所有错否比数据库中是否有新增记录
        /// </summary>
        /// <returns></returns>
        private bool IsAllInCache()
        {
            // Returns true only when the class cache is non-empty, holds as many objects as the
            // table has rows, and its newest TS is not older than the newest database timestamp.
            // Example: 10 cached objects, 10 rows, cache newest 12:00 and database 11:59 gives
            // true; database 12:01 gives false.
            if (!IsEnableCache)
                return false;

            Cache cache = CacheFactory.GetClassCache(typeof(T).FullName);

            if (cache.Keys.Count == 0)
                return false;

            // The database count and the timestamp are each read through a fresh T.
            T domainObject = new T();

            int dbCount = domainObject.Count();

            if (cache.Keys.Count != dbCount)
                return false;

            domainObject = new T();

            DateTime? dbUpdateTime = domainObject.LastTimeStampBySql();

            if (!dbUpdateTime.HasValue || dbUpdateTime.HasValue == false)
                return false;

            T[] dos = ConvertToDataObject(cache);

            DateTime? cacheUpdateTime = GetLastTimeStamp(dos);

            if (!cacheUpdateTime.HasValue || cacheUpdateTime.HasValue == false)
                return false;

            if (dbUpdateTime > cacheUpdateTime)
                return false;

            return true;
        }

        #region 将DataObject写入或从缓存中读出
        /// <summary>
        /// 获取Sql缓存数量
        /// </summary>
        /// <param name="strSelectSql"></param>
        /// <returns></returns>
        private int GetSelectSqlCacheCount(string strSelectSql)
        {
            // Returns 0 when caching is off. GetSqlCache takes the SQL text, so the statement
            // string identifies its result cache.
            if (!IsEnableCache)
                return 0;

            Cache cache = CacheFactory.GetSqlCache(typeof(T).FullName, strSelectSql);

            return cache.Keys.Count;
        }

        /// <summary>
        /// 缓存DataObject
        /// </summary>
        /// <param name="dataObject"></param>
        public void CacheDataObject(ReadOnlyDataObject<T> dataObject)
        {
            // Replaces any entry with the same CacheID, then pushes the same object into every SQL
            // cache that lists that CacheID.
            if (!IsEnableCache)
                return;

            // 获取此 DataObject 类缓存, 并将当前实体类放入缓存
            Cache cache = CacheFactory.GetClassCache(typeof(T).FullName);

            string id = dataObject.CacheID;

            if (cache.Contain(id))
                cache.Remove(id);

            cache.Add(id, dataObject);
            //和改实体相关的sql缓存全部更新
            SyncSqlResultCacheByInstance(id, dataObject);
        }

        /// <summary>
        /// Removes the object from the class cache only; SQL caches that list this CacheID keep
        /// their copy.
        /// </summary>
        public void RemoveCacheDataObject(ReadOnlyDataObject<T> dataObject)
        {
            if (!IsEnableCache)
                return;

            Cache cache = CacheFactory.GetClassCache(typeof(T).FullName);

            string id = dataObject.CacheID;

            if (cache.Contain(id))
                cache.Remove(id);
        }

        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetCache(string id)
        {
            // Null stands for three cases: caching off, a miss, or a stale entry.
            if (!IsEnableCache)
                return null;

            Cache cache = CacheFactory.GetClassCache(typeof(T).FullName);
            if (!cache.Contain(id))
                return null;
            // 如果缓存中存在继续处理, 否则从数据库中读取

            T clsDataObject = (T)cache[id];
            // 数据库中有更新的时间戳，则缓存已过期，从数据库中读取
            if (IsDirtyCache(clsDataObject))
                return null;
            return clsDataObject;
        }

        /// <summary>
        /// 从缓存中返回所有实体
        /// </summary>
        /// <returns></returns>
        public T[] LoadAllByCache()
        {
            //从缓存中返回
            if (IsAllInCache())
            {
                // IsAllInCache has already compared counts and timestamps, so the whole class
                // cache is returned as is.
                Cache cache = CacheFactory.GetClassCache(typeof(T).FullName);

                Log.WriteDebug("[DAL] Get DataObjects from Cache By LoadAll:" + typeof(T).FullName);

                return ConvertToDataObject(cache);
            }

            return null;
        }

        /// <summary>
        /// 缓存从Sql中查出的所有数据
        /// </summary>
        /// <param name="strSelectSql"></param>
        /// <param name="dos"></param>
        public void CacheSelectSql(string strSelectSql, T[] dos)
        {
            // An empty result still resets the statement's cache and adds nothing. That leaves
            // zero keys, which LoadByCache reads as a miss.
            if (!IsEnableCache)
                return;

            int i = 0;
            string[] keys = new string[dos.Length];
            foreach (T dataObject in dos)
            {
                keys[i] = dataObject.CacheID;
                i++;
            }

            // 获取此 DataObject 类Sql缓存, 并设置此List的缓存与Sql语句的映射, 最后更新BaseDataObject类缓存
            Cache cache = CacheFactory.GetSqlCache(typeof(T).FullName, strSelectSql);
            // Reset clears the previous result for this statement, so rows that dropped out of the
            // query do not linger.
            cache.Reset();
            cache.Add(keys, dos);
            // The objects are then merged into the class cache, so GetCache can find them by
            // CacheID.
            SyncClassCacheBySqlResult(keys, dos);
        }


        /// <summary>
        /// 从缓存中返回数中体.如果缓存中不含此项, 则返回null
        /// </summary>
        /// <param name="strSelectSql"></param>
        /// <returns></returns>
        public T[] LoadByCache(string strSelectSql)
        {
            if (!IsEnableCache)
                return null;

            //如果含有Top语句，则不能从缓存中获取
            if (strSelectSql.IndexOf(" top ", StringComparison.CurrentCultureIgnoreCase) > 0
                ||
                strSelectSql.IndexOf(" over", StringComparison.CurrentCultureIgnoreCase) > 0)
            {
                // A match needs a leading space and an index above zero. For example, "select top
                // 10 * from t" matches " top " at index 6, and such statements always bypass the
                // cache.
                return null;
            }

            // 获取此 DataObject 类缓存, 如果缓存中存在继续处理, 否则从数据库中读取
            Cache cache = CacheFactory.GetSqlCache(typeof(T).FullName, strSelectSql);
            // No keys means the statement was never cached or was cached as empty; both fall back
            // to the database.
            if (cache.Keys.Count == 0)
                return null;

            T[] os = ConvertToDataObject(cache);

            //判断缓存是否过期
            if (IsDirtyCache(strSelectSql, (T[])os))
            {
                Log.WriteDebug("[DAL] Cache Has Been Dirtied , Will Loaded From DataBase:" + strSelectSql);
                return null;
            }

            Log.WriteDebug("[DAL] Get DataObjects from Cache By SelectSql(LoadBySql):" + strSelectSql);

            return (T[])os;
        }

        /// <summary>
        /// 缓存单条DataObject是否过期
        /// </summary>
        /// <param name="cacheDos"></param>
        /// <returns></returns>
        private bool IsDirtyCache(T cacheDos)
        {
            // Uses the parameterless LastTimeStampBySql, the same call IsAllInCache uses for the
            // whole class cache, so the check is not tied to this object's key. A null database
            // timestamp counts as stale.
            T domainObject = new T();

            DateTime? dbUpdateTime = domainObject.LastTimeStampBySql();

            if (!dbUpdateTime.HasValue)
                return true;

            DateTime? cacheUpdateTime = new DateTime?(cacheDos.TS);

            // Example: cached TS 10:00 against database 10:05 is stale; equal times keep the
            // entry.
            if (dbUpdateTime > cacheUpdateTime)
                return true;

            return false;
        }
        /// <summary>
        /// 缓存集合是否过期
        /// </summary>
        /// <param name="strSelectSql"></param>
        /// <param name="cacheDos"></param>
        /// <returns></returns>
        private bool IsDirtyCache(string strSelectSql, T[] cacheDos)
        {
            T domainObject = new T();

            // The same SQL is counted in the database. A count below 1 always counts as stale, and
            // any difference from the cached count does too.
            int dbCount = domainObject.CountBySql(strSelectSql);

            if (dbCount < 1)
                return true;

            int cacheCount = cacheDos.Count();

            if (dbCount != cacheCount)
                return true;

            domainObject = new T();

            DateTime? dbUpdateTime = domainObject.LastTimeStampBySql(strSelectSql);

            if (!dbUpdateTime.HasValue)
                return true;

            DateTime? cacheUpdateTime = GetLastTimeStamp(cacheDos);

            if (!cacheUpdateTime.HasValue)
                return true;

            // Example: 3 cached rows with newest TS 09:00, database count 3 and newest 09:30 gives
            // stale; a database newest of 09:00 gives fresh.
            if (dbUpdateTime > cacheUpdateTime)
                return true;

            return false;
        }


        /// <summary>
        /// Null for a null or empty array; otherwise the largest TS, found by starting from
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? GetLastTimeStamp(T[] dos)
        {
            if (dos == null || dos.Length == 0)
                return null;

            DateTime lastTime = DateTime.MinValue;

            foreach (T item in dos)
            {
                if (item.TS > lastTime)
                    lastTime = item.TS;
            }

            return lastTime;
        }

        #endregion
    }
}
