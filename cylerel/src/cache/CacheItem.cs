/*
 * Holds the bookkeeping that Cache keeps beside each stored value: last access, sliding time,
 * priority, recycle callback, dependency and lock state. The shorter constructors chain to the
 * full one, defaulting priority to Normal and the callback and dependency to null. Locked starts
 * false and LockTime starts at DateTime.MinValue until Cache.Lock sets them.
 */
using System;

namespace cylerel.cache
{
	/// <summary>
	/// Summary description for CacheItem.
	/// </summary>
	internal class CacheItem
	{
		public DateTime LastAccessedTime;
		public TimeSpan SliceTime;
		public CacheItemPriority Priority;
		public RecycleNotifyHandler RecycleNotify;
		public ICacheDepend CacheDepend;
		// 通知服务时锁定
		public bool Locked;
		public DateTime LockTime; 

		public CacheItem(DateTime lastAccessedTime,TimeSpan sliceTime)
			: this(lastAccessedTime,sliceTime,CacheItemPriority.Normal)
		{			
		}
 
		public CacheItem(DateTime lastAccessedTime,TimeSpan sliceTime,CacheItemPriority priority)
			: this(lastAccessedTime,sliceTime,priority,null)
		{
		}
		public CacheItem(DateTime lastAccessedTime,TimeSpan sliceTime,CacheItemPriority priority,RecycleNotifyHandler recycleNotify)
			: this(lastAccessedTime,sliceTime,priority,recycleNotify,null)
		{
		}
		public CacheItem(DateTime lastAccessedTime,TimeSpan sliceTime,CacheItemPriority priority,RecycleNotifyHandler recycleNotify,ICacheDepend cacheDepend)
		{
			LastAccessedTime = lastAccessedTime;
			SliceTime        = sliceTime;
			Priority         = priority;
			RecycleNotify    = recycleNotify;
			CacheDepend      = cacheDepend;
		}
 
	}
}
