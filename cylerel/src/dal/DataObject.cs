/*
 * Adds change tracking and persistence to the read-only base object for rows of one table. Callers
 * mark the object added, edited or deleted. Save then dispatches to Delete, Add or Edit in that
 * priority and clears all flags afterwards. Add and Edit stamp TS, run SQL built by msqlHelper on
 * a command from mdbHelper, and store the object in mCacheManager; Delete removes it from the
 * cache. Each write first passes a CanAdded, CanEdited or CanDeleted check that subclasses can
 * extend through Valid, and InitOrm builds field mappings from the table's column schema.
 */
using System;
using System.Data;
using System.ServiceModel;

using cylerel.config;
using cylerel.excep;
using cylerel.validation;
using cylerel.cache;

namespace cylerel.dal
{
    /// <summary>
    /// 业务对象类，用于实现更新基于单张数据表的应用
    /// </summary>
    [Serializable, ServiceBehavior(MaxItemsInObjectGraph = int.MaxValue)]
    public abstract class DataObject<T> : ReadOnlyDataObject<T>, IState, IOperate
        where T : ReadOnlyDataObject<T>, new()
    {
        /// <summary>
        /// Pending-state flags read by Save; MarkClean resets all three.
        /// </summary>
        private bool mblnAdded = false;
        private bool mblnEdited = false;
        private bool mblnDelete = false;
        
        #region 构造函数
        protected DataObject()
        {
        }
        public DataObject(IDataReader dr) : base(dr) {}
        #endregion

        /// <summary>
        /// 初始化ORM对象
        /// </summary>
        protected void InitOrm(string tableName)
        {
            // Builds a new Orm from the table schema: each column becomes a FieldMap, and
            // BuildReflectinfo is called only after all columns have been added.
            Orm orm = new Orm();
            orm.TableMap.Init(tableName, GetType().FullName, GetType());
            DataTable dt = mdbHelper.GetInitTableSchema(tableName);

            FieldMap item;
            foreach (DataColumn dc in dt.Columns)
            {
                item = new FieldMap();
                InitFiledMap(item, dc.ColumnName, dc.DataType.Name, dc.Unique, dc.AllowDBNull, dc.MaxLength, dc.DefaultValue);
                orm.AddNewFieldMap(item);
            }
            orm.BuildReflectinfo();
        }
        /// <summary>
        /// 初始化数据字段
        /// </summary>
        protected virtual void InitFiledMap(FieldMap fm, string columnName, string columnType, bool isUnique, bool isAllowNull, int maxLength, object defaultValue)
        {
            fm.ColumnName = columnName;
            // Field names are the column name with a leading underscore, e.g. column LayerCode
            // maps to _LayerCode; the tree subclass reads fields by reflection using this naming.
            fm.FieldName = "_" + columnName;
            // A column named ID is always a key; any other column is a key only when the schema
            // marks it unique.
            if (columnName == "ID")
                fm.IsKey = true;
            else
                fm.IsKey = isUnique;
            fm.MaxLength = maxLength;
            fm.DefaultValue = defaultValue;
            fm.DataType = GetDataType(columnType);
        }
        /// <summary>
        /// Maps a .NET type name to a Const type tag; names not listed, such as Boolean or Int64,
        /// fall back to STRING.
        /// </summary>
        public static string GetDataType(string columnType)
        {
            if (columnType == "String")
            {
                return Const.STRING;
            }
            else if (columnType == "DateTime" || columnType == "Datetime")
            {
                return Const.DATETIME;
            }
            else if (columnType == "Int16" || columnType == "Int32")
            {
                return Const.INTEGER;
            }
            else if (columnType == "Double" || columnType == "Decimal")
            {
                return Const.NUMERIC;
            }
            else if (columnType == "Byte[]")
            {
                return Const.BINARY;
            }
            else
            {
                return Const.STRING;
            }
        }

        #region IDataObject 成员
        public void Save()
        {
            // Delete takes priority, so an object marked both added and deleted goes to Delete,
            // which returns at once because Added is still set. MarkClean runs even when a Can
            // check skipped the write, but not when an exception escapes, so the flags then stay
            // set.
            if (Deleted)
            {
                Delete();
            }
            else if (Added)
            {
                Add();
            }
            else if (Edited)
            {
                Edit();
            }
            MarkClean();
        }

        /// <summary>
        /// 增加
        /// </summary>
        protected virtual void Add()
        {
            IDbCommand cmd = null;
            // When CanAdded returns false, nothing is written and the cache is untouched.
            if (!CanAdded()) return;
            try
            {
                #region 设置属性值
                _TS = DateTime.Now;
                // An ID of zero or less is replaced by the next serial for this table; a positive
                // ID supplied by the caller is kept.
                if(_ID <= 0)
                _ID = NewID;
                #endregion
                // The insert is built after TS and ID are set so that the command carries the new
                // values; the cache is updated only after ExecuteNonQuery returns.
                cmd = msqlHelper.GetInsert(mdbHelper.CreateCommond());
                cmd.ExecuteNonQuery();
                mCacheManager.CacheDataObject(this);
            }
            finally
            {
                // Runs even if execution throws; cmd is still null here if the command was never
                // built.
                mdbHelper.CloseCommand(cmd);
            }
        }

        protected virtual int NewID
        {
            get
            {
                return SerialBuilder.NewID(OrmTableName);
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        protected virtual void Edit()
        {
            if (!CanEdited()) return;
            IDbCommand cmd = null;
            try
            {
                #region 设置属性值
                _TS = DateTime.Now;
                #endregion
                cmd = msqlHelper.GetUpdate(mdbHelper.CreateCommond());
                cmd.ExecuteNonQuery();
                mCacheManager.CacheDataObject(this);
            }
            finally
            {
                mdbHelper.CloseCommand(cmd);
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public virtual void Update(params string[] strColumnNames)
        {
            IDbCommand cmd = null;
            try
            {
                #region 设置属性值
                _TS = DateTime.Now;
                // Writes only the named columns and skips CanEdited. TS is appended when the
                // mapping has a TS column and the caller did not list it, e.g. ("Name") becomes
                // ("Name", "TS").
                if (!StringExtend.Contain(strColumnNames, "TS") && mORM.GetFieldMapHashtable().ContainsKey("TS"))
                {
                    Array.Resize<string>(ref strColumnNames, strColumnNames.Length + 1);
                    strColumnNames[strColumnNames.Length - 1] = "TS";
                }
                #endregion
                cmd = msqlHelper.GetUpdate(mdbHelper.CreateCommond(), strColumnNames);
                cmd.ExecuteNonQuery();
                mCacheManager.CacheDataObject(this);
            }
            finally
            {
                mdbHelper.CloseCommand(cmd);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        protected virtual void Delete()
        {
            // An object that was never inserted has nothing to delete.
            if (Added) return;
            if (!CanDeleted()) return;
            mdbHelper.ExcuteNonQuery(msqlHelper.GetDelete());
            mCacheManager.RemoveCacheDataObject(this);
        }

        /// <summary>
        /// 方法扩充接口,主要做数据自行验证使用
        /// </summary>
        public virtual bool CanAdded()
        {
            // Throws instead of returning false when the key already exists, so Save propagates
            // the exception and the flags stay set.
            if (Exist()) throw new Exception("主键重复");
            return Valid();
        }
        public virtual bool CanEdited()
        {
            return Valid();
        }
        public virtual bool CanDeleted()
        {
            return Valid();
        }
        /// <summary>
        /// Accepts everything by default; subclasses override it to veto writes.
        /// </summary>
        protected virtual bool Valid()
        {
            return true;
        }

        
        #endregion
        #region IState 成员

        public void MarkAdded()
        {
            mblnAdded = true;
        }

        public void MarkDeleted()
        {
            mblnDelete = true;
        }

        public void MarkEdited()
        {
            mblnEdited = true;
        }

        /// <summary>
        /// Called by Save after the write; callers can also call it to discard pending changes.
        /// </summary>
        public void MarkClean()
        {
            mblnAdded = false;
            mblnDelete = false;
            mblnEdited = false;
        }

        /// <summary>
        /// True while any of the three flags is set.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return Added || Edited || Deleted;
            }
        }

        public bool Added
        {
            get
            {
                return mblnAdded;
            }
            set
            {
                mblnAdded = value;
            }
        }

        public bool Edited
        {
            get
            {
                return mblnEdited;
            }
            set
            {
                mblnEdited = value;
            }
        }

        public bool Deleted
        {
            get
            {
                return mblnDelete;
            }
            set { mblnDelete = value; }
        }

        #endregion
    }
}
