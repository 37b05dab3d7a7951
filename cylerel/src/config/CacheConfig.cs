/*
 * Holds the cache settings read from a configuration storage: lock timeout, thread sleep time,
 * default slice time and whether caching is enabled. The constructor replaces each built-in
 * default only when the stored value is non-empty. Each setter updates both the field and the
 * stored string through the base indexer. DataObjectCacheManager reads EnableCache through
 * ConfigFactory.
 */
using System;

namespace cylerel.config
{
    public class CacheConfig : Configuration
    {
        private const string cEnableCache = "ENABLE_CACHE";

        private const string cThreadSleepTime = "THREAD_SLEEP_TIME";
        private const string cLockTimeOut = "LOCK_TIME_OUT";
        private const string cDefaultSliceTime = "DEFAULT_SLICETIME";

        #region  相关参数初始化

        /// <summary>
        /// These defaults stay in effect when the storage has no value or an empty one.
        /// </summary>
        private int mThreadSleepTime = 100000;
        protected int mLockTimeOut = 5;
        protected int mDefaultSliceTime = 15;
        /// <summary>
        /// Caching is off unless ENABLE_CACHE holds a true value, and DataObjectCacheManager skips
        /// every cache path while it is off.
        /// </summary>
        protected bool mEnableCache = false;


        #endregion

        public CacheConfig(IConfigStorage configStorage)
            : base(configStorage)
        {
            // Convert.ToInt32 throws FormatException on non-numeric text, so one bad setting makes
            // construction fail.
            String value = this[cLockTimeOut];

            if (!String.IsNullOrEmpty(value))
                mLockTimeOut = Convert.ToInt32(value);

            value = this[cThreadSleepTime];
            if (!String.IsNullOrEmpty(value))
                mThreadSleepTime = Convert.ToInt32(value);

            value = this[cDefaultSliceTime];
            if (!String.IsNullOrEmpty(value))
                mDefaultSliceTime = Convert.ToInt32(value);

            // Convert.ToBoolean accepts "True" or "False" in any letter case; any other text
            // throws FormatException.
            value = this[cEnableCache];
            if (!String.IsNullOrEmpty(value))
                mEnableCache = Convert.ToBoolean(value);

        }

        public int ThreadSleepTime
        {
            get
            {
                return mThreadSleepTime;
            }
            set
            {
                mThreadSleepTime = value;
                // Writes back through the base indexer so the stored string stays in step with the
                // field; the other setters do the same.
                this[cThreadSleepTime] = value.ToString();
            }
        }

        public int LockTimeOut
        {
            get
            {
                return mLockTimeOut;
            }
            set
            {
                mLockTimeOut = value;
                this[cLockTimeOut] = value.ToString();
            }
        }

        public int DefaultSliceTime
        {
            get
            {
                return mDefaultSliceTime;
            }
            set
            {
                mDefaultSliceTime = value;
                this[cDefaultSliceTime] = value.ToString();
            }
        }

        public bool EnableCache
        {
            get
            {
                return mEnableCache;
            }
            set
            {
                mEnableCache = value;
                this[cEnableCache] = value.ToString();
            }
        }
    }
}
