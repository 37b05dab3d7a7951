using System;
using System.Collections.Generic;
using System.Collections;

namespace cylerel.cache
{
    /// <summary>
    /// 缓存存储器,使用Hashtable进行存储管理
    /// </summary>
    [Serializable]
    public class InProcCacheStorage : ICacheStorage, IEnumerable
    {
        /// <summary>
        /// 存储数据的Hashtable
        /// </summary>
        protected Hashtable mStorage = new Hashtable();

        /// <summary>
        /// 构造函数
        /// </summary>
        public InProcCacheStorage()
        {
        }
        /// <summary>
        /// 清空缓存
        /// </summary>
        public void Clear()
        {
            mStorage.Clear();
        }
        /// <summary>
        /// 取得或设置对象
        /// </summary>
        public object this[string key]
        {
            get
            {
                // A missing key returns null, which is indistinguishable from a stored null.
                return mStorage[key];
            }
            set
            {
                // Setting a key replaces the old value without disposing it; only Remove disposes.
                mStorage[key] = value;
            }
        }
        /// <summary>
        /// 判断是否包含一个key
        /// </summary>
        /// <param name="key">键</param>
        /// <returns></returns>
        public bool Contain(string key)
        {
            // Keys must be strings, and lookup is case-sensitive.
            return mStorage.Contains(key);
        }

        /// <summary>
        /// Remove the middle status at <paramref name="key"/>. 
        /// </summary>
        /// <param name="key">key to identify state.</param>
        public void Remove(string key)
        {
            object objRomove = mStorage[key];
            // Removing a key disposes its value, so callers must not keep using an object after
            // removing it.
            if (objRomove != null && objRomove is IDisposable)//Remove为释放资源
            {
                ((IDisposable)objRomove).Dispose();
            }
            mStorage.Remove(key);
        }

        /// <summary>
        /// Return all keys in current session scope.
        /// </summary>
        public ICollection Keys
        {
            get { return mStorage.Keys; }
        }

        /// <summary>
        /// Return all values in current session scope.
        /// </summary>
        public ICollection Values
        {
            get { return mStorage.Values; }
        }

        /// <summary>
        /// Return the enumerator of key-value pair.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return mStorage.GetEnumerator();
        }
    }
}
