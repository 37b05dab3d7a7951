/*
 * Loads data-access settings once, at construction. The pool switch, pool maximum, overflow
 * behaviour and ID timeout are read from the config storage through the inherited indexer, and
 * each keeps its field default when its key is missing or empty. The connection string comes only
 * from the application's appSettings and must be present. Each setter updates the cached field and
 * then writes the new value back to storage as a string; the connection string has no setter.
 */
using System;
using System.Configuration;

namespace cylerel.config
{
    /// <summary>
    /// DAL配置信息
    /// </summary>
    public class DalConfig : Configuration
    {
        /// <summary>
        /// Storage keys; CONNECTION_STRING is looked up in appSettings rather than in the config
        /// storage.
        /// </summary>
        private const string cEnableConnectionPool = "ENABLE_CONNECTION_POOL";
        private const string cConnectionPoolMax = "CONNECTION_POOL_MAX";
        private const string cConnectionPoolLimit = "CONNECTION_POOL_LIMIT";
        private const string cConnectionString = "CONNECTION_STRING";
        private const string cIDTimeOut = "IDTimeOut";

        protected string mConnectionString;
        protected bool mEnableConnectionPool = false;
        private int mConnectionPoolMax = 100;
        /// <summary>
        /// true:超出连接池的连接会自动转成单一连接；false：超出连接池的连接会异常
        /// </summary>
        protected bool mConnectionPoolLimit = true;
        private int mIDTimeOut = 30;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DalConfig(IConfigStorage configStorage)
            : base(configStorage)
        {
            // Each present value is parsed with Convert, so a stored string such as "yes" for a
            // boolean or "abc" for an integer throws FormatException and aborts construction.
            string s = this[cEnableConnectionPool];
            if (!string.IsNullOrEmpty(s))
                mEnableConnectionPool = Convert.ToBoolean(s);

            s = this[cConnectionPoolMax];
            if (!string.IsNullOrEmpty(s))
                mConnectionPoolMax = Convert.ToInt32(s);

            s = this[cConnectionPoolLimit];
            if (!string.IsNullOrEmpty(s))
                mConnectionPoolLimit = Convert.ToBoolean(s);

            s = this[cIDTimeOut];
            if (!string.IsNullOrEmpty(s))
                mIDTimeOut = Convert.ToInt32(s);

            // Checked last; a missing or empty value throws, the constructor never completes, and
            // so no DalConfig exists without a connection string.
            s = ConfigurationSettings.AppSettings[cConnectionString];
            if (string.IsNullOrEmpty(s))
                throw new Exception("未正确配置【CONNECTION_STRING】,请在web.config或app.config文件中配置");

            mConnectionString = s;
        }

        /// <summary>
        /// 是否启用连接池管理
        /// </summary>
        public bool EnableConnectionPool
        {
            get { return mEnableConnectionPool; }
            // The field is set before the storage write, so if Save throws, the in-memory value
            // already differs from what is stored.
            set
            {
                mEnableConnectionPool = value;
                this[cEnableConnectionPool] = value.ToString();
            }
        }

        /// <summary>
        /// 连接数量的最大值
        /// 
        /// 最大值只对EnableConnectionPool为true时有效
        /// </summary>
        public int ConnectionPoolMax
        {
            get { return mConnectionPoolMax; }
            set
            {
                mConnectionPoolMax = value;
                this[cConnectionPoolMax] = value.ToString();
            }
        }

        /// <summary>
        /// true:超出连接池的连接会自动转成单一连接；false：超出连接池的连接会异常
        /// </summary>
        public bool ConnectionPoolLimit
        {
            get { return mConnectionPoolLimit; }
            set
            {
                mConnectionPoolLimit = value;
                this[cConnectionPoolLimit] = value.ToString();
            }
        }

        /// <summary>
        /// 获取ID超时
        /// </summary>
        public int IDTimeOut
        {
            get { return mIDTimeOut; }
            set
            {
                mIDTimeOut = value;
                this[cIDTimeOut] = value.ToString();
            }
        }

        /// <summary>
        /// 连接串
        /// </summary>
        public string ConnectionString
        {
            get { return mConnectionString; }
        }
    }
}
