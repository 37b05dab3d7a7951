/*
 * Loads logging settings from a key/value configuration store into typed fields and exposes them
 * as properties whose setters write the new value back under the same key. The constructor reads
 * each key through the base class indexer and converts booleans and integers. When a key is empty
 * or missing, the field keeps its initializer default, and a few string settings fall back to
 * fixed defaults or to the data-access connection string. A missing log file directory aborts
 * construction. The private key constants are used both for reading in the constructor and for
 * writing in the setters, so renaming one changes the key on both paths.
 */
using System;

namespace cylerel.config
{
    /// <summary>
    /// Settings absent from storage keep the initializer values: console and text storage on, SQL
    /// storage and all three filters off, both filter levels 0, and a null filter category.
    /// </summary>
    public class LogConfig : Configuration
    {
        /// <summary>
        /// Each key is read once, in declaration order. A conversion failure or the directory check
        /// throws out of the constructor, so the caller gets no instance.
        /// </summary>
        public LogConfig(IConfigStorage configStorage)
            : base(configStorage)
        {
            //是否允许优先级过滤器将该级别以上的信息都写入日志中
            string strKey = this[cEnablePriorityFilter];
            // Convert.ToBoolean accepts only the text True or False, in any letter case; a value
            // such as 1 or yes throws FormatException.
            if (!string.IsNullOrEmpty(strKey))
                mEnablePriorityFilter = Convert.ToBoolean(strKey);

            //过滤级别，开启后只保存该优先级以上的日志信息
            strKey = this[cFilterPriority];
            // Convert.ToInt32 parses whole-number text, so "3" gives 3, while text such as "3.5"
            // or "high" throws FormatException.
            if (!string.IsNullOrEmpty(strKey))
                mFilterPriority = Convert.ToInt32(strKey);

            // Follows the same rule as the priority pair: an empty value leaves the initializer
            // default in place.
            strKey = this[cEnableSeverityFilter];
            if (!string.IsNullOrEmpty(strKey))
                mEnableSeverityFilter = Convert.ToBoolean(strKey);

            strKey = this[cFilterSeverity];
            if (!string.IsNullOrEmpty(strKey))
                mFilterSeverity = Convert.ToInt32(strKey);

            strKey = this[cEnableCategoryFilter];
            if (!string.IsNullOrEmpty(strKey))
                mEnableCategoryFilter = Convert.ToBoolean(strKey);

            // The category is trimmed on load, so " orders " is held as "orders". A value made
            // only of spaces passes the empty check and becomes an empty string.
            strKey = this[cFilterCategory];
            if (!string.IsNullOrEmpty(strKey))
                mFilterCategory = strKey.Trim();

            // Console and text storage start as true, so an empty value here leaves them enabled.
            strKey = this[cEnableConsoleStorage];
            if (!string.IsNullOrEmpty(strKey))
                mEnableConsoleStorage = Convert.ToBoolean(strKey);

            strKey = this[cEnableSqlStorage];
            if (!string.IsNullOrEmpty(strKey))
                mEnableSqlStorage = Convert.ToBoolean(strKey);

            strKey = this[cEnableTxtStorage];
            if (!string.IsNullOrEmpty(strKey))
                mEnableTxtStorage = Convert.ToBoolean(strKey);

            // Unlike the flags, this field has no initializer, so the fallback to "syLog" is what
            // keeps it from staying null.
            strKey = this[cLogTableName];
            if (!string.IsNullOrEmpty(strKey))
                mLogTableName = strKey;
            else
                mLogTableName = "syLog";

            // The data-access configuration's connection string is consulted only in this
            // fallback, when LOG_CONNECTION_STRING is empty or absent.
            strKey = this[cLogConnectionString];
            if (!string.IsNullOrEmpty(strKey))
                mLogConnectionString = strKey;
            else
                mLogConnectionString = ConfigFactory.DalConfig.ConnectionString;
            // This is the only key that is required. When it is empty or absent, the constructor
            // throws with a message that names LOG_FILE_DIRECTORY and the web.config or app.config
            // file.
            strKey = this[cLogFileDirectory];
            if (!string.IsNullOrEmpty(strKey))
                mLogFileDirectory = strKey;
            else
                throw new Exception("未正确配置【LOG_FILE_DIRECTORY】,请在web.config或app.config文件中配置");

            // Together with the type name below, this has a default used when the key is unset.
            // This class only stores the two names and does not load the assembly or look up the
            // type.
            strKey = this[cTxtFormatAssemblyName];
            if (!string.IsNullOrEmpty(strKey))
                mTxtFormatAssemblyName = strKey;
            else
                mTxtFormatAssemblyName = "cylerel.framework";

            strKey = this[cTxtFormatTypeName];
            if (!string.IsNullOrEmpty(strKey))
                mTxtFormatTypeName = strKey;
            else
                mTxtFormatTypeName = "cylerel.log.TextFormat";
        }


        /// <summary>
        /// The same constant serves as the key for reading in the constructor and for writing in
        /// the matching setter, so each must match the key used in the configuration source.
        /// </summary>
        private const string cEnablePriorityFilter = "ENABLE_PRIORITY_FILTER";
        private const string cFilterPriority = "FILTER_PRIORITY";

        private const string cEnableSeverityFilter = "ENABLE_SEVERITY_FILTER";
        private const string cFilterSeverity = "FILTER_SEVERITY";

        private const string cEnableCategoryFilter = "ENABLE_CATEGORY_FILTER";
        private const string cFilterCategory = "FILTER_CATEGORY";

        private const string cEnableConsoleStorage = "ENABLE_CONSOLE_STORAGE";
        private const string cEnableSqlStorage = "ENABLE_SQL_STORAGE";
        private const string cEnableTxtStorage = "ENABLE_TXT_STORAGE";

        private const string cLogTableName = "LOG_TABLE_NAME";
        private const string cLogConnectionString = "LOG_CONNECTION_STRING";
        private const string cLogFileDirectory = "LOG_FILE_DIRECTORY";

        private const string cTxtFormatAssemblyName = "TXTFORMAT_ASSEMBLYNAME";
        private const string cTxtFormatTypeName = "TXTFORMAT_TYPENAME";

        /// <summary>
        /// 优先级过滤
        /// </summary>
        protected bool mEnablePriorityFilter = false;

        /// <summary>
        /// 选择性的过滤内容，只记录特定优先级的信息
        /// </summary>
        private int mFilterPriority = 0;

        /// <summary>
        /// 严重性过滤
        /// </summary>
        protected bool mEnableSeverityFilter = false;
        
        /// <summary>
        /// 选择性的过滤内容，只记录特定严重性的信息
        /// </summary>
        private int mFilterSeverity = 0;
        
        /// <summary>
        /// 类别过滤
        /// </summary>
        protected bool mEnableCategoryFilter = false;

        /// <summary>
        /// 选择性的过滤内容，只记录特定类别的信息
        /// </summary>
        private string mFilterCategory;

        /// <summary>
        /// 开启控制台日志存储
        /// </summary>
        protected bool mEnableConsoleStorage = true;

        /// <summary>
        /// 开启数据库日志存储
        /// </summary>
        protected bool mEnableSqlStorage = false;

        /// <summary>
        /// 开启文本日志存储
        /// </summary>
        protected bool mEnableTxtStorage = true;

        /// <summary>
        /// 日志记录数据库表名称
        /// </summary>
        protected string mLogTableName;

        /// <summary>
        /// 日志记录数据库连接串
        /// </summary>
        protected string mLogConnectionString;

        /// <summary>
        /// 日志记录文件存储路径
        /// </summary>
        protected string mLogFileDirectory;

        /// <summary>
        /// 日志记录文本格式化工具程序集名称
        /// </summary>
        protected string mTxtFormatAssemblyName;

        /// <summary>
        /// 日志记录文本格式化工具名称
        /// </summary>
        protected string mTxtFormatTypeName;

        #region PROPERTY

        /// <summary>
        /// 自动修改具体过滤描述
        /// </summary>
        public bool EnablePriorityFilter
        {
            get { return mEnablePriorityFilter; }
            set
            {
                // The cached field is updated first, and then bool.ToString(), which is "True" or
                // "False", is written back under the same key. Convert.ToBoolean in the
                // constructor reads that text back unchanged.
                mEnablePriorityFilter = value;
                this[cEnablePriorityFilter] = mEnablePriorityFilter.ToString();
            }
        }

        /// <summary>
        /// 选择性的过滤内容，只记录特定优先级的信息
        /// </summary>
        public int FilterPriority
        {
            get { return mFilterPriority; }
            // The integer is stored as decimal text, so 5 becomes "5", the form the constructor
            // parses with Convert.ToInt32.
            set { mFilterPriority = value; this[cFilterPriority] = value.ToString(); }
        }

        /// <summary>
        /// 自动修改具体过滤描述
        /// </summary>
        public bool EnableSeverityFilter
        {
            get { return mEnableSeverityFilter; }
            set
            {
                mEnableSeverityFilter = value;
                this[cEnableSeverityFilter] = mEnableSeverityFilter.ToString();
            }
        }

        /// <summary>
        /// 选择性的过滤内容，只记录特定严重性的信息
        /// </summary>
        public int FilterSeverity
        {
            get { return mFilterSeverity; }
            set { mFilterSeverity = value; this[cFilterSeverity] = value.ToString(); }
        }

        /// <summary>
        /// 自动修改具体过滤描述
        /// </summary>
        public bool EnableCategoryFilter
        {
            get { return mEnableCategoryFilter; }
            set
            {
                mEnableCategoryFilter = value;
                this[cEnableCategoryFilter] = mEnableCategoryFilter.ToString();
            }
        }

        /// <summary>
        /// 选择性的过滤内容，只记录特定类别的信息
        /// </summary>
        public string FilterCategory
        {
            get { return mFilterCategory; }
            set
            {
                // Unlike the constructor, the setter does not trim, so both the field and the
                // stored key hold the value exactly as assigned.
                mFilterCategory = value;
                this[cFilterCategory] = value;
            }
        }

        /// <summary>
        /// 开启控制台日志存储
        /// </summary>
        public bool EnableConsoleStorage
        {
            get { return mEnableConsoleStorage; }
            set
            {
                mEnableConsoleStorage = value;
                this[cEnableConsoleStorage] = mEnableConsoleStorage.ToString();
            }
        }

        /// <summary>
        /// 开启数据库日志存储
        /// </summary>
        public bool EnableSqlStorage
        {
            get { return mEnableSqlStorage; }
            set
            {
                mEnableSqlStorage = value;
                this[cEnableSqlStorage] = mEnableSqlStorage.ToString();
            }
        }

        /// <summary>
        /// 开启文本文件日志存储
        /// </summary>
        public bool EnableTxtStorage
        {
            get { return mEnableTxtStorage; }
            set
            {
                mEnableTxtStorage = value;
                this[cEnableTxtStorage] = mEnableTxtStorage.ToString();
            }
        }

        /// <summary>
        /// 设置数据库日志记录在数据库中的表名称
        /// </summary>
        public string LogTableName
        {
            get { return mLogTableName; }
            set
            {
                // No default is reapplied here: assigning an empty string stores it, and the
                // "syLog" fallback applies only when a constructor reads an empty key.
                mLogTableName = value;
                this[cLogTableName] = mLogTableName;
            }
        }

        /// <summary>
        /// 设置数据库日志记录连接串
        /// </summary>
        public string LogConnectionString
        {
            get { return mLogConnectionString; }
            set
            {
                mLogConnectionString = value;
                this[cLogConnectionString] = mLogConnectionString;
            }
        }

        /// <summary>
        /// 设置文本文件日志记录位置
        /// </summary>
        public string LogFileDirectory
        {
            get { return mLogFileDirectory; }
            set
            {
                // An empty directory is accepted here, although the constructor throws when it
                // reads the same empty value.
                mLogFileDirectory = value;
                this[cLogFileDirectory] = mLogFileDirectory;
            }
        }

        /// <summary>
        /// 设置文本文件日志格化转换对象集合所在程序集名称
        /// </summary>
        public string TxtFormatAssemblyName
        {
            get { return mTxtFormatAssemblyName; }
            set
            {
                mTxtFormatAssemblyName = value;
                this[cTxtFormatAssemblyName] = mTxtFormatAssemblyName;
            }
        }

        /// <summary>
        /// 设置文本文件日志记录格式化转换对象全名称（包含命名空间）
        /// </summary>
        public string TxtFormatTypeName
        {
            get { return mTxtFormatTypeName; }
            set
            {
                mTxtFormatTypeName = value;
                this[cTxtFormatTypeName] = mTxtFormatTypeName;
            }
        }
        #endregion
    }
}
