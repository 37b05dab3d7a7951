/*
 * Runs one low-priority background thread, started by the static constructor, that repeatedly
 * sweeps the Cache objects registered through CachePolicy instances. Constructing a CachePolicy
 * adds its cache to the shared static list under mLock, and Dispose removes it again; the sweep
 * reads that list on each pass. An item is dropped when its dependency reports dirty, or when it
 * is unlocked and has been idle longer than its SliceTime, unless its RecycleNotify callback
 * returns false. Locks older than the configured timeout are released before the idle check. Keys
 * are removed only after the scan of that cache has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using cylerel.config;
using cylerel.excep;
using cylerel.log;

namespace  cylerel.cache
{
    /// <summary>
    /// 缓存管理的策略。
    /// </summary>
    public class CachePolicy : IDisposable
    {
        /// <summary>
        /// Single shared recycle thread for the process, created once in the static constructor.
        /// </summary>
        private static Thread mRecycleThread = null;
        /// <summary>
        /// Caches registered by CachePolicy instances; the constructor and Dispose change it under
        /// mLock.
        /// </summary>
        private static List<Cache> mCacheList = new List<Cache>();
        private static object mLock = new object();

        /// <summary>
        /// 回收循环的执行
        /// </summary>
        private static void RecycleCacheItem()
        {
            // Loops until the thread is aborted; any other exception goes to ExceptionHandle, then
            // the loop waits one sleep period and continues.
            while (true)
            {
                try
                {
                    Log.WriteDebug("[CachePolicy] Begin New Cache Recycle");
                    for (int c = 0; c < mCacheList.Count; c++)
                    {
                        // Keys to remove are collected here and removed only after every key of
                        // this cache has been checked.
                        ArrayList alRemove = new ArrayList();
                        Cache cache = mCacheList[c];
                        // Keys are copied to an array so the scan runs over a snapshot while items
                        // are examined and callbacks run.
                        string[] keys = new string[cache.Keys.Count];
                        cache.Keys.CopyTo(keys, 0);
                        foreach (string k in keys)
                        {
                            string key = k;
                            CacheItem item = cache.GetCacheItem(key);
                            if (item.CacheDepend != null && item.CacheDepend.IsDirty)
                            {
                                alRemove.Add(key);
                            }
                            else
                            {
                                #region 处理行锁过期的情况
                                if (item.Locked)
                                {
                                    // Example: with LockTimeOut 10 and a lock taken 12 minutes
                                    // ago, the lock is cleared here, so the idle check below
                                    // applies in the same pass.
                                    TimeSpan ts2 = DateTime.Now - item.LockTime;
                                    if (ts2 > TimeSpan.FromMinutes(ConfigFactory.CacheConfig.LockTimeOut))
                                    {
                                        item.Locked = false;
                                        Log.WriteDebug("[CachePolicy] Cache TimeOut, Plan UnLock a Cache Item : " + key);
                                    }                                       
                                }
                                #endregion
                                // An unlocked item expires when the time since LastAccessedTime
                                // exceeds its SliceTime.
                                if (!item.Locked)
                                {
                                    TimeSpan ts = DateTime.Now - item.LastAccessedTime;
                                    if (ts > item.SliceTime)
                                    {
                                        if (item.RecycleNotify != null)
                                        {
                                            // A callback returning false vetoes removal and
                                            // restarts the idle timer, so the item gets another
                                            // full SliceTime.
                                            if (!(bool)item.RecycleNotify(cache[key]))
                                            {
                                                item.LastAccessedTime = DateTime.Now;
                                                continue;
                                            }
                                        }
                                        alRemove.Add(key);
                                        Log.WriteDebug("[CachePolicy] LastAccessedTime TimeOut, Plan Remove a Cache Item : " + key);
                                    }
                                }
                                else
                                {
                                    // A locked item has its access time refreshed, so once
                                    // unlocked it gets a full SliceTime before it can expire.
                                    item.LastAccessedTime = DateTime.Now;
                                }
                            }
                        }
                        foreach (object o in alRemove)
                        {
                            string key = (string)o;
                            cache.Remove(key);
                            Log.WriteDebug("[CachePolicy] Remove a Cache Item : " + key);
                        }
                    }
                    // ThreadSleepTime is passed to Thread.Sleep, so it is in milliseconds.
                    Thread.Sleep(ConfigFactory.CacheConfig.ThreadSleepTime);
                }
                catch (ThreadAbortException)
                {
                    Log.WriteError("[CachePolicy] ThreadAbortException");
                    break;
                }
                catch (Exception e)
                {
                    ExceptionHandle.Catch(e);
                    Thread.Sleep(ConfigFactory.CacheConfig.ThreadSleepTime);
                    continue;
                }
            }
        }

        /// <summary>
        /// Starts the sweep thread the first time CachePolicy is used; as a background thread it
        /// does not keep the process alive.
        /// </summary>
        static CachePolicy()
        {
            mRecycleThread = new Thread(new ThreadStart(RecycleCacheItem));
            mRecycleThread.IsBackground = true;
            mRecycleThread.Priority = ThreadPriority.Lowest;
            mRecycleThread.Name = "CacheRecycle";
            mRecycleThread.Start();
        }

        #region IDisposable 成员
        private Cache _Cache = null;
        /// <summary>
        /// Registers the cache for sweeping; List.Add accepts duplicates, so separate instances can
        /// register the same cache more than once.
        /// </summary>
        public CachePolicy(Cache cache)
        {
            lock (mLock)
            {
                _Cache = cache;
                CachePolicy.mCacheList.Add(cache);
            }
        }
        /// <summary>
        /// Unregisters this instance's cache; List.Remove takes out only the first matching entry.
        /// </summary>
        public void Dispose()
        {
            lock (mLock)
            {
                if (_Cache != null)
                    CachePolicy.mCacheList.Remove(_Cache);
            }
        }
        #endregion
    }
}
