/*
 * Keeps cached values in a pluggable ICacheStorage, while a parallel Hashtable holds one CacheItem
 * per key. Each CacheItem records the last access time, sliding time, priority, recycle callback,
 * dependency and lock state. Add writes both tables, and Remove and Reset clear both. The indexer
 * touches only the storage, stamping the access time when a CacheItem exists. The CachePolicy
 * built in the constructor receives this cache. Keys and the enumerator expose the CacheItem
 * table, not the stored values.
 */
using System;
using System.Collections;

using cylerel.log;

#pragma warning disable 0219,0414

namespace cylerel.cache
{
	/// <summary>
	/// 整体上仿ASP.NET的Cache，但主要是通过策略来进行管理
    ///  该类处理类似Hashtable的方式
	/// </summary>
    public class Cache : IEnumerable
	{		
		//锁定对象
        private object sLock = new object();

        protected ICacheStorage mCacheStorage;

        protected CachePolicy mCachePolicy;

		//缓存项信息列表
        protected Hashtable mCacheInfo;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="cacheStorage"></param>
        public Cache(ICacheStorage cacheStorage)
		{
            mCacheInfo = new Hashtable();
            mCacheStorage = cacheStorage;
            mCachePolicy = new CachePolicy(this);
		}


        public ICacheStorage CacheStorage
        {
            get { return mCacheStorage; }
        }

		/// <summary>
		/// 重置并清除所有缓存对象
		/// </summary>
		public void Reset()
		{
			// Takes the info table's SyncRoot, the same lock the single-key Add and Remove use, so
			// a reset cannot interleave with an add that has checked the key but not yet stored
			// the value.
			lock(mCacheInfo.SyncRoot)
			{
				mCacheInfo.Clear();
				mCacheStorage.Clear();
			}

		}

		/// <summary>
		/// Cache策略类,管理缓存什么时候失效的
		/// </summary>
		public CachePolicy CachePolicy
		{
            get
            {
                return this.mCachePolicy;
            }
		}



		/// <summary>
		/// 重载索引方法
		/// </summary>
		public virtual object this[string key]
		{
			get
			{
				
				// The getter and setter lock sLock, not mCacheInfo.SyncRoot, so they are
				// serialized with each other and with the array Add, but not with the single-key
				// Add, Remove or Reset.
				lock( this.sLock ) 
				{
                    MarkUse(key);
                    return mCacheStorage[key];
				}

			}
			set
			{
				lock( this.sLock ) 
				{
                    MarkUse(key);
                    // Writing through the indexer creates no CacheItem, so a key stored only this
                    // way has no expiry data and is absent from Keys and the enumerator; an
                    // existing key keeps its CacheItem and only gets a fresh access time.
                    mCacheStorage[key] = value;		
				}
			}
		}
		/// <summary>
		/// 添加一个缓存对象
		/// </summary>
		/// <param name="key"></param>
		/// <param name="o"></param>
		/// <param name="sliceTime"></param>
		public virtual void Add(string key, object o, TimeSpan sliceTime, CacheItemPriority priority, RecycleNotifyHandler recycleNotify, ICacheDepend cacheDepend)
		{			
			lock(mCacheInfo.SyncRoot)
			{
                // An existing key is left untouched and the new value, time and priority are
                // silently ignored, so replacing a value needs Remove first or the indexer.
                if (!this.mCacheInfo.Contains(key))
                {
                    mCacheInfo.Add(key, new CacheItem(DateTime.Now, sliceTime, priority, recycleNotify, cacheDepend));
                    this.mCacheStorage[key] = o;
                }
                
			}
		}

		/// <summary>
		/// 添加一个缓存对象
		/// </summary>
		/// <param name="key"></param>
		/// <param name="o"></param>
		/// <param name="sliceTime"></param>
		public void Add(string key, object o, TimeSpan sliceTime, CacheItemPriority priority, RecycleNotifyHandler recycleNotify)
		{
			this.Add(key, o, sliceTime, priority, recycleNotify, null);  
		}

        /// <summary>
        /// 添加一个缓存对象(如果存在则失败)
        /// </summary>
        /// <param name="key"></param>
        /// <param name="o"></param>
        /// <param name="sliceTime"></param>
        public void Add(string key, object o, TimeSpan sliceTime, CacheItemPriority priority)
        {
            this.Add(key, o, sliceTime, priority, null, null);
        }

		/// <summary>
		/// 添加一个缓存对象
		/// </summary>
		/// <param name="key"></param>
		/// <param name="o"></param>
		/// <param name="sliceTime"></param>
		public void Add(string key, object o, TimeSpan sliceTime)
		{
			this.Add(key, o, sliceTime, CacheItemPriority.Normal);
		}


		/// <summary>
		/// 添加一个缓存对象，已configurtion的定义的时间生成
		/// </summary>
		/// <param name="key"></param>
		/// <param name="o"></param>
		public void Add(string key, object o)
		{
			// DefaultSliceTime is read as minutes; a configured 20 gives a 20-minute sliding time
			// at Normal priority.
			this.Add(key, o, TimeSpan.FromMinutes(cylerel.config.ConfigFactory.CacheConfig.DefaultSliceTime));
		}


        /// <summary>
        /// 添加多列缓存对象(要求数组的长度一致的)
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="os"></param>
        public void Add(string[] keys, object[] os)
        {
            // Mismatched lengths throw before anything is added; otherwise pairs are added in
            // index order, and keys already cached or repeated within the batch are skipped by the
            // single-key Add.
            if (keys.Length != os.Length) 
                throw new Exception("键与值的数量不一致");
            lock (this.sLock)
            {
                for(int i=0;i<keys.Length;i++)
                {
                    this.Add(keys[i],os[i]);
                }
            }
           
            
        }



		/// <summary>
		/// 删除缓存对象
		/// </summary>
		/// <param name="key"></param>
		public virtual void Remove(string key)
		{			
            lock(mCacheInfo.SyncRoot)
            {
                mCacheInfo .Remove(key);
                mCacheStorage.Remove(key);
            }
		}

		/// <summary>
		/// 判断缓存是否存在
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public virtual bool Contain(string key)
		{
            // Answers from the storage, not from mCacheInfo, so a key written only through the
            // indexer counts as present.
            return mCacheStorage.Contain(key);
		}

		/// <summary>
		/// 缓存类键的枚举
		/// </summary>
		public virtual ICollection Keys
		{
			get{ return mCacheInfo.Keys; }
		}

		/// <summary>
		/// 获取缓存类
		/// </summary>
		/// <param name="key"></param>
		internal virtual CacheItem GetCacheItem(string key)
		{
			return (CacheItem)mCacheInfo[key];
		}


		/// <summary>
		/// 锁定一个缓存
		/// </summary>		
		public virtual void Lock(string key)
		{
			CacheItem item = (CacheItem)mCacheInfo[key];
			
			if (item != null)
			{
				lock(item)
				{
					// LockTime records only the first lock; locking an item that is already locked
					// keeps the original time.
					if (!item.Locked)
						item.LockTime = DateTime.Now;

					item.Locked = true;
				}
				Log.WriteDebug("[Cache] Lock a Cache Item : " + key);
			}
		}

		/// <summary>
		/// 解锁一个缓存
		/// </summary>
		/// <param name="key"></param>
		public virtual void UnLock(string key)
		{
			CacheItem item = (CacheItem)mCacheInfo[key];
			
			if (item != null)
			{
				lock(item)
				{
					item.Locked = false;
				}
				Log.WriteDebug("[Cache] UnLock a Cache Item : " + key);
			}
		}





		//使用 方法
		protected virtual void MarkUse(string key)
		{
			CacheItem cacheItem = (CacheItem)mCacheInfo[key];
			if (cacheItem == null) return;

            lock(cacheItem)
            {
                cacheItem.LastAccessedTime = DateTime.Now;
            }
		}



		public IEnumerator GetEnumerator()
		{
			// Yields DictionaryEntry pairs of key and CacheItem from the info table rather than
			// the cached values; CacheItem is internal, so outside callers see it only as object.
			return (mCacheInfo.GetEnumerator());
		}
	}
}
