/*
 * Loads database rows into instances of the subclass T, backed by an ORM map per runtime type, a
 * SqlHelper that builds SQL for this object and a DbHelper that runs it. Query methods turn
 * criteria into SQL text and first ask a DataObjectCacheManager for a result keyed by that text, a
 * stored-procedure key or CacheID. Only on a miss do they read from the database, fill fields
 * through the map and cache the result. Count, existence and timestamp queries go through
 * ExcuteScalar and convert the single value returned.
 */
using System;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using cylerel.config;
using cylerel.log;

namespace cylerel.dal
{
    /// <summary>
    /// Clone round-trips the object through BinaryFormatter, which requires every serialized field
    /// in the graph, including the helper and cache-manager instances, to be of a serializable
    /// type.
    /// </summary>
    [Serializable()]
    public class ReadOnlyDataObject<T> : IQuery<T>, ICloneable where T : ReadOnlyDataObject<T>, new()
    {
        #region 数据集属性
        /// <summary>
        /// 数据字段
        /// </summary>
        protected DbHelper mdbHelper = new DbHelper();

        public DbHelper DbHelper { get { return mdbHelper; } }

        /// <summary>
        /// sql字段驱动
        /// </summary>
        protected SqlHelper msqlHelper = new SqlHelper();
        /// <summary>
        /// DataObject映射关系
        /// </summary>
        protected Orm mORM = null;
        #endregion

        /// <summary>
        /// 缓存管理
        /// </summary>
        protected DataObjectCacheManager<T> mCacheManager = new DataObjectCacheManager<T>();

        #region 示例化对象
        /// <summary>
        /// InitOrm is called only while Orm has no entry for the runtime type's full name, and then
        /// the map for that name is fetched. Any exception is rethrown as a plain Exception that
        /// carries only the inner message.
        /// </summary>
        public ReadOnlyDataObject()
        {
            try
            {
                string s = this.GetType().FullName;
                if (!Orm.IsCantains(this.GetType().FullName))
                {
                    InitOrm();
                }
                msqlHelper.DataObject = this;
                mORM = Orm.GetORMap(this.GetType().FullName);
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Builds the object and then copies the reader's current row into it, so the caller must
        /// already have advanced dr with Read.
        /// </summary>
        public ReadOnlyDataObject(IDataReader dr)
            : this()
        {
            LoadToFields(dr);
        }
        #endregion

        #region 实例化时执行数据库映射并缓存映射结果
        /// <summary>
        /// 设置当前类相当于数据库的关系映射
        /// </summary>
        protected virtual void InitOrm() { }
        #endregion
       
        /// <summary>
        /// 数据库映射表名
        /// </summary>
        public string OrmTableName
        {
            get { return mORM.TableMap.TableName; }
        }
        #region 公共属性
        /// <summary>
        /// _ID also feeds CacheID, so Load() can find a cached object by this ID before querying.
        /// </summary>
        protected int _ID;
        /// <summary>
        /// UI需要的标识ID
        /// </summary>
        public virtual int ID
        {
            get
            {
                return _ID;
            }

            set
            {
                if (_ID != value)
                {
                    _ID = value;
                }
            }
        }

        protected bool _DF;
        /// <summary>
        /// 逻辑删除标志
        /// </summary>
        public virtual bool DF
        {
            get
            {
                return _DF;
            }

            set
            {
                if (_DF != value)
                {
                    _DF = value;
                }
            }
        }

        protected DateTime _TS;
        /// <summary>
        /// 时间戳，并发控制使用
        /// </summary>
        public virtual DateTime TS
        {
            get
            {
                return _TS;
            }

            set
            {
                if (_TS != value)
                {
                    _TS = value;
                }
            }
        }
        #endregion

        #region 统计对象数据集的数据个数
        #region 判断是否存在对像
        public bool Exist()
        {
            object iExist = mdbHelper.ExcuteScalar(msqlHelper.GetIsExist());
            // Any nonzero scalar counts as existing: the result is converted through its text, so
            // 3 gives true and 0 gives false.
            if (Convert.ToInt32(iExist.ToString()) != 0)
                return true;
            else
                return false;
        }

        public bool Exist(string strFiledName)
        {
            object iExist = mdbHelper.ExcuteScalar(msqlHelper.GetIsExist(strFiledName));
            if (Convert.ToInt32(iExist.ToString()) != 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A call with exactly one string argument binds to the single-string overload above,
        /// because C# prefers the non-params form.
        /// </summary>
        public bool Exist(params string[] strFieldNames)
        {
            object iExist = mdbHelper.ExcuteScalar(msqlHelper.GetIsExist(strFieldNames));
            if (Convert.ToInt32(iExist.ToString()) != 0)
                return true;
            else
                return false;
        }
        #endregion

        #region 统计数据表中符合条件的记录数
        public int Count()
        {
            // Each Count overload follows one shape: SqlHelper builds the SQL, ExcuteScalar runs
            // it, and the result's text is parsed as an int.
            object iCount = mdbHelper.ExcuteScalar(msqlHelper.GetCount());
            return Convert.ToInt32(iCount.ToString());
        }

        public int Count(params string[] strWhereFieldNames)
        {
            object iCount = mdbHelper.ExcuteScalar(msqlHelper.GetCount(strWhereFieldNames));
            return Convert.ToInt32(iCount.ToString());
        }

        public int Count(string strWhereFieldName)
        {
            object iCount = mdbHelper.ExcuteScalar(msqlHelper.GetCount(strWhereFieldName));
            return Convert.ToInt32(iCount.ToString());
        }

        public int CountByDescribe(SqlDescribe[] describes)
        {
            object iCount = mdbHelper.ExcuteScalar(msqlHelper.GetCount(describes));
            return Convert.ToInt32(iCount.ToString());
        }

        public int CountBySql(string strSql)
        {
            object iCount = mdbHelper.ExcuteScalar(msqlHelper.GetCountBySql(strSql));
            return Convert.ToInt32(iCount.ToString());
        }

        public int CountByStoredProcedure(string strStoredProcedureName, params string[] parameters)
        {
            // Parameters are named by position from 1, so ("a","b") becomes @1="a" and @2="b". A
            // null array gives no parameters.
            int iLen = parameters == null ? 0 : parameters.Length;
            IDataParameter[] prams = new SqlParameter[iLen];
            for (int i = 0; i < iLen; i++)
            {
                prams[i] = new SqlParameter("@" + (i + 1), parameters[i]);
            }

            // The procedure called is the given name with "Count" appended, so "GetUsers" runs
            // "GetUsersCount".
            object iCount = mdbHelper.ExcuteStoredProcedureScalar(strStoredProcedureName + "Count", prams);
            return Convert.ToInt32(iCount.ToString());
        }
        #endregion

        /// <summary>
        /// 获取当前时间戳
        /// </summary>
        /// <returns></returns>
        public DateTime? LastTimeStampBySql()
        {
            object iCount = mdbHelper.ExcuteScalar(msqlHelper.GetLastTimeStamp());
            // Both no result (null) and a database NULL (DBNull.Value) are returned as null.
            if (iCount == null || iCount == DBNull.Value)
                return null;
            return Convert.ToDateTime(iCount);
        }

        /// <summary>
        /// 获取查询最后一次修改的时间戳根据SQL查询语句
        /// </summary>
        /// <returns></returns>
        public virtual DateTime? LastTimeStampBySql(string strSql)
        {
            // SqlHelper rewrites the caller's query. When the rewrite is empty or null, the method
            // returns null without running anything.
            strSql = msqlHelper.GetLastTimeStamp(strSql);
            if (StringExtend.IsEmptyOrNull(strSql)) return null;

            object lastTimeStamp = mdbHelper.ExcuteScalar(strSql);
            // Checks the text form, so DBNull.Value, whose ToString is empty, is also treated as
            // no timestamp.
            if (lastTimeStamp == null || lastTimeStamp.ToString() == "")
                return null;
            else
                return Convert.ToDateTime(lastTimeStamp);
        }
        #endregion

        #region 加载对象数据集
        /// <summary>
        /// Loads exactly one row. A cached array of length one is copied into this instance;
        /// otherwise the SQL runs and must return exactly one row. On success, this instance
        /// itself, cast to T, is cached under the SQL text for later copies.
        /// </summary>
        protected virtual void LoadOne(string strSql)
        {
            IDataReader dr = null;
            try
            {
                T[] cache = mCacheManager.LoadByCache(strSql);					//载入缓存
                // A cached array of any other length is ignored, and the database is queried
                // instead.
                if (cache != null && cache.Length == 1)
                {
                    LoadByDataObject(cache[0]);
                    return;
                }

                dr = mdbHelper.ExecuteReader(strSql);
                if (dr == null || !dr.Read()) throw new Exception("没有您要查询的记录");

                LoadToFields(dr);
                // A second successful Read means the query matched more than one row. The first
                // row's values are already in the fields when this throws.
                if (dr.Read()) throw new Exception("记录不唯一，记录集中存在多条记录");

                mCacheManager.CacheSelectSql(strSql, new T[] { (T)this });
            }
            finally
            {
                // The finally block releases the reader on every path, including the cache-hit
                // return, where dr is still null.
                mdbHelper.ReleaseDataReader(dr);
            }
        }

        /// <summary>
        /// 根据ID为主键索引数据库
        /// </summary>
        public void Load()
        {
            // The per-object cache is tried first with CacheID, which is the ID as text by
            // default, so ID must be set before calling. On a miss, the SELECT built by GetSelect
            // goes through LoadOne.
            T cache = mCacheManager.GetCache(CacheID);
            if (null != cache)
            {
                LoadByDataObject(cache);
                return;
            }

            this.LoadOne(msqlHelper.GetSelect());
        }

        /// <summary>
        /// 根据唯一字段索引数据库
        /// </summary>
        /// <param name="strUniqueFieldName">Example:地区代码</param>
        public void Load(string strUniqueFieldName)
        {
            this.LoadOne(msqlHelper.GetSelect(null, strUniqueFieldName));
        }

        /// <summary>
        /// 根据唯一字段序列索引数据库
        /// </summary>
        /// <param name="strUniqueFieldName">Example:地区代码,地区名称</param>
        public void Load(params string[] strUniqueFieldName)
        {
            this.LoadOne(msqlHelper.GetSelect(null, strUniqueFieldName));
        }

        /// <summary>
        /// Returns the array cached for the exact SQL text when present. Otherwise it runs a count
        /// over the SQL to size the array, reads the rows into it and caches it.
        /// </summary>
        protected virtual T[] LoadMore(string strSql)
        {
            IDataReader dr = null;
            T[] array = null;
            try
            {
                array = mCacheManager.LoadByCache(strSql);			//载入缓存
                if (array != null) return array;

                //计算数据集长度
                int length = ObjectExtend.ToInt32(mdbHelper.ExcuteScalar(msqlHelper.GetCountBySql(strSql)));
                // A count of 0 returns null, not an empty array, and nothing is cached, so callers
                // of the list-loading methods receive null for no rows.
                if (length < 1) return null;

                array = new T[length];						//初始化对象数组
                dr = mdbHelper.ExecuteReader(strSql);
                // The array is sized by the separate count query before the reader opens. If the
                // reader returns fewer rows, the trailing elements stay null.
                LoadToArray(array, dr);                    //载入数据集

                mCacheManager.CacheSelectSql(strSql, array);	//设置缓存
                return array;
            }
            finally
            {
                mdbHelper.ReleaseDataReader(dr);
            }
        }

        private T[] LoadMore(string strSql, string strOrderFields, int currPage, int rowsPerPage)
        {
            // The paging SQL becomes both the count query and the cache key, so page 2 at 20 rows
            // per page is cached separately from page 1.
            strSql = msqlHelper.GetPage(strSql, strOrderFields, currPage, rowsPerPage);
            return LoadMore(strSql);
        }

        public T[] LoadAll()
        {
            // The manager's whole-table cache is checked first, and then the SQL-keyed cache
            // inside LoadMore.
            T[] cacheArray = mCacheManager.LoadAllByCache();
            if (cacheArray != null)
                return cacheArray;

            return LoadMore(msqlHelper.GetSelectAll());
        }

        public T[] LoadAll(string strOrderFields, int currPage, int rowsPerPage)
        {
            return LoadMore(msqlHelper.GetSelectAll(), strOrderFields, currPage, rowsPerPage);
        }

        public T[] LoadAll(int currPage, int rowsPerPage)
        {
            // The page is ordered by the ID column.
            return LoadAll("ID", currPage, rowsPerPage);
        }

        public T[] LoadAll(string strFieldName)
        {
            return LoadMore(msqlHelper.GetSelect(null, strFieldName));
        }

        public T[] LoadAll(params string[] strFieldNames)
        {
            return LoadMore(msqlHelper.GetSelect(null, strFieldNames));
        }

        public T[] LoadBySql(string strSql)
        {
            return LoadMore(strSql);
        }

        public T[] LoadBySql(string strSql, string strOrderFields, int currPage, int rowsPerPage)
        {
            return LoadMore(strSql, strOrderFields, currPage, rowsPerPage);
        }

        public T[] LoadBySql(string strSql, int currPage, int rowsPerPage)
        {
            return LoadBySql(strSql, "ID", currPage, rowsPerPage);
        }
        public T[] LoadByDescribe(params SqlDescribe[] describes)
        {
            return LoadMore(msqlHelper.GetSelect(describes));
        }
        public T[] LoadByDescribe(string strOrderFields, int currPage, int rowsPerPage, params SqlDescribe[] describes)
        {
            return LoadMore(msqlHelper.GetSelect(describes), strOrderFields, currPage, rowsPerPage);
        }

        public T[] LoadByDescribe(int currPage, int rowsPerPage, params SqlDescribe[] describes)
        {
            return LoadByDescribe("ID", currPage, rowsPerPage, describes);
        }

        public T[] LoadByStoredProcedure(string strStoredProcedureName, int curPage, int rowsPerPage, params string[] paras)
        {
            IDataReader dr = null;
            T[] array = null;
            int iLen = paras == null ? 0 : paras.Length;

            // The cache key is the name, page and page size joined by underscores, followed by
            // each parameter passed through DropNullAndEmpty. For example, ("P", 2, 10, x) starts
            // with "P_2_10_".
            string key = strStoredProcedureName + "_" + curPage + "_" + rowsPerPage + "_";
            if (iLen > 0) { foreach (string para in paras) key += para.DropNullAndEmpty(); }

            try
            {
                array = mCacheManager.LoadByCache(key);			//载入缓存
                if (array != null) return array;

                IDataParameter[] prams = new SqlParameter[iLen];
                for (int i = 0; i < iLen; i++)
                {
                    prams[i] = new SqlParameter("@" + (i + 1), paras[i]);
                }

                //计算数据集长度
                int iLength = mdbHelper.ExcuteStoredProcedureScalar(strStoredProcedureName + "Count", prams).ToInt32();
                // When the count is below 1, null is returned and nothing is cached.
                if (iLength < 1) return null;

                array = new T[iLength];						//初始化对象数组

                // The first two slots hold the paging values, passed as strings. Array.Copy then
                // places the positional parameters from index 2, so three parameters fill indices
                // 2 to 4 of the array sent to the Query procedure.
                IDataParameter[] prammers = new SqlParameter[iLen + 2];
                prammers[0] = new SqlParameter("@NCurrPage", curPage.ToString());
                prammers[1] = new SqlParameter("@NRowsPerPage", rowsPerPage.ToString());
                Array.Copy(prams, 0, prammers, 2, iLen);


                dr = mdbHelper.ExcuteStoredProcedureReader(strStoredProcedureName + "Query", prammers);
                LoadToArray(array, dr);                    //载入数据集
                // When the reader returns fewer rows than the count, the first null marks how many
                // were loaded and the array is cut there. For example, one page of 10 out of a
                // total of 45 resizes the array to 10.
                int iLoaded = Array.IndexOf(array, null);
                if (iLoaded >= 0) Array.Resize(ref array, iLoaded);

                mCacheManager.CacheSelectSql(key, array);		//设置缓存
                return array;
            }
            finally
            {
                mdbHelper.ReleaseDataReader(dr);
            }
        }

        /// <summary>
        /// Creates one instance of the runtime type per row through Activator.CreateInstance, so
        /// each element runs the constructor's ORM check. The caller must allocate the array with
        /// room for every row.
        /// </summary>
        public void LoadToArray(T[] rdo, IDataReader dr)
        {
            if (null == rdo) throw new Exception("请先初始化参数ReadOnlyDataObject [] rdo");
            int i = 0;
            while (dr.Read())
            {
                rdo[i] = (T)Activator.CreateInstance(this.GetType());
                rdo[i].LoadToFields(dr);			//载入数据库最新数据
                i++;
            }
        }

        /// <summary>
        /// 根据元数据dr中的字段名将数据对象中的固定字段赋值
        /// </summary>
        /// <param name="dr"></param>
        public virtual void LoadToFields(IDataReader dr)
        {
            // Field copying is delegated to the load helper that the ORM map returns for this
            // instance. The object is then passed to CacheDataObject, so every row loaded this
            // way, including rows filled by LoadToArray, is offered to the cache.
            mORM.GetLoadHelper(this).LoadToFields(dr);
            mCacheManager.CacheDataObject(this);
        }

        /// <summary>
        /// 根据元数据dr中的字段名将数据对象中的固定字段赋值
        /// </summary>
        /// <param name="dr"></param>
        public void LoadToFieldsEx(IDataReader dr)
        {
            // This alternative matches fields against reader columns by name without using the ORM
            // map or the cache. GetFields() without binding flags returns only public fields, so
            // the protected _ID, _DF and _TS are not filled here.
            int iIndex = 0;
            FieldInfo[] fields = this.GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];

                try {
                    // GetOrdinal throws when the reader has no such column, and the catch turns
                    // that into skipping the field.
                    iIndex = dr.GetOrdinal(field.Name);
                }
                catch (Exception) {
                    continue;
                }
                
                object val = dr.GetValue(iIndex);
                // A value is converted with Convert.ChangeType only when its type differs from the
                // field type and the field is not Nullable<>. For example, an Int64 column is
                // converted into an int field.
                if (val == DBNull.Value) val = null;
                else
                    if (val != null && val.GetType() != field.FieldType && !(field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Nullable<>)))
                            val = Convert.ChangeType(val, field.FieldType);
                field.SetValue(this, val);
            }
        }

        /// <summary>
        /// 克隆对象
        /// </summary>
        public object Clone()
        {
            try
            {
                // Makes a deep copy by serializing the whole object graph to memory and reading it
                // back, so the copy holds its own instances of every serialized field. Failures
                // are rethrown as a plain Exception with the original message.
                MemoryStream ms = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, this);
                ms.Position = 0;
                object rto = bf.Deserialize(ms);
                return rto;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }
        #endregion

        #region 缓存管理
        /// <summary>
        /// Load() looks up the cache by this key, while GetCache(int) always keys by the ID's text,
        /// so an override changes only the first path.
        /// </summary>
        public virtual string CacheID
        {
            get
            {
                return _ID.ToString();
            }
        }

        /// <summary>
        /// 根据已经缓存对象属性值
        /// </summary>
        /// <param name="source">缓存中对象</param>
        protected virtual void LoadByDataObject(T source)
        {
            // Copies only fields that appear in the ORM field maps and have a FieldInfo, reading
            // each from the cached source. Fields of this instance that are not mapped keep their
            // current values.
            FieldMap[] fieldMaps = mORM.GetFieldMaps();
            object[] newValues = new object[fieldMaps.Length];
            for (int i = 0; i < fieldMaps.Length; i++)
            {
                FieldInfo field = fieldMaps[i].Field;
                if (null != field)
                {
                    field.SetValue(this, field.GetValue(source));
                }
            }
        }

        /// <summary>
        /// 获取缓存管理对象的一个缓存对象
        /// </summary>
        /// <param name="id">主键ID</param>
        public T GetCache(int id)
        {
            return mCacheManager.GetCache(id.ToString());
        }
        #endregion
    }
}
