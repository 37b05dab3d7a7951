/*
 * Keeps a list of created objects, each with an in-use flag. CreateObject hands out an idle one or
 * creates a new one when none is idle. All objects in one pool must have the type of the first
 * stored object. ReleaseObject marks an object idle while the pool holds mMax entries or fewer;
 * above that it disposes the object and drops its entry. Access to the list is serialized on its
 * SyncRoot, and Dispose disposes every stored object.
 */
using System;
using System.Collections;

using cylerel.excep;
using cylerel.dal;

namespace cylerel.fact
{
	/// <summary>
	/// 对象池，简单实现
	/// </summary>
	public class PoolObjectFactory: IObjectFactory,IDisposable
	{
		protected IList mStorage;
        /// <summary>
        /// Size threshold; when mLimit is false it only affects ReleaseObject.
        /// </summary>
        protected int mMax = 100;
        protected bool mLimit = false;
		#region 构造函数

        public PoolObjectFactory(int max, bool limit) : this()
        {
            mMax = max;
            mLimit = limit;
        }
		
		public PoolObjectFactory()
		{
            mStorage = new ArrayList();
		}
		#endregion

        protected virtual PoolData GetPoolData(object obj)
        {
            // Matches by reference, so only the exact instance handed out is found.
            lock (mStorage.SyncRoot)
            {
                for (int i = 0; i < mStorage.Count; i++)
                {
                    PoolData p = (PoolData)mStorage[i];
                    if (p.obj == obj) return p;
                }
            }
            return null;
        }

        protected virtual object GetObject(Type type,object[] args,string url)
		{
            lock (mStorage.SyncRoot)
            {
                if (mStorage.Count > 0)
                {
                    #region 检查对象类型是否正确
                    // Only the first entry's type is checked, e.g. a pool holding StringBuilder
                    // objects rejects a request for ArrayList.
                    if (!((PoolData)mStorage[0]).obj.GetType().Equals(type))
                        throw new Exception(String.Format("参数错误，正确的参数 :{0}", ((PoolData)mStorage[0]).obj.GetType().Name));
                    #endregion
                }

                #region 循环
                for (int i = 0; i < mStorage.Count; i++)
                {
                    PoolData pd = (PoolData)mStorage[i];

                    if (!pd.InUse)
                    {
                        #region 未使用时取出对象
                        // The first idle entry is reused, whatever args or url were requested.
                        pd.InUse = true;
                        return pd.obj;
                        #endregion
                    }
                }
                #endregion

                #region 处理数量超过的情况

                // Checked only after no idle object was found; because the test is greater-than,
                // the pool grows to mMax + 1 entries before a limited pool throws.
                if (mStorage.Count > mMax)
                {
                    if (mLimit)
                        throw new Exception("已经达到最大数限制");
                }

                #endregion

                #region 创建新对象
                object obj = null;
                // Without a url, a local instance is created with args; with a url,
                // Activator.GetObject returns a remoting proxy for that address and args are
                // ignored.
                if (String.IsNullOrEmpty(url))
                    obj = Activator.CreateInstance(type, args);
                else
                    obj = Activator.GetObject(type, url);

                PoolData newpool = new PoolData();
                newpool.InUse = true;
                newpool.obj = obj;
                mStorage.Add(newpool);
                return obj;
                #endregion
            }
        }

        protected virtual void PutObject(object obj)
        {
            PoolData d = GetPoolData(obj);
            // Objects not held by this pool are ignored.
            if (d != null) d.InUse = false;
        }

        #region IObjectFactory 成员
        public object CreateObject(Type type, params object[] args)
        {
            return GetObject(type, args, null);
        }

        public void ReleaseObject(object obj)
        {
            // Example: with mMax 100 and 101 entries, a released object is disposed and removed
            // instead of being returned to idle.
            if (mStorage.Count > mMax)
            {
                if (obj is IDisposable)
                    ((IDisposable)obj).Dispose();
                #region 清楚记录
                PoolData d = GetPoolData(obj);
                lock (mStorage.SyncRoot)
                {
                    // ArrayList.Remove of null removes nothing, so an object not held by the pool
                    // is only disposed.
                    mStorage.Remove(d);
                }
                #endregion
            }
            else
                PutObject(obj);
        }
        #endregion

        #region IDisposable 成员
        /// <summary>
        /// 释放资源，
        /// </summary>
        public void Dispose()
        {
            // Entries stay in the list after their objects are disposed.
            lock (mStorage.SyncRoot)
            {
                foreach (PoolData p in mStorage)
                {
                    if (p.obj is IDisposable)
                        ((IDisposable)p.obj).Dispose();
                }
            }
        }
        #endregion
        
    }
}
