/*
 * Maps one row of the stProvider table onto a generic data object. InitOrm registers the key ID,
 * then TS and DF, then the four text columns by field name, and calls BuildReflectinfo once all
 * are added. The properties only read and write the same protected fields, with no checks on
 * length or content.
 */
namespace cylerel.galbezo.dal
{
    using cylerel.dal;
    using cylerel.cache;

    /// <summary>
    /// 供应商信息
    /// </summary>
    [System.Serializable]
    [CacheAttribute()]
	public class StProvider<T>: DataObject<T> where T: StProvider<T>,new()
    {
        #region 成员变量
		/// <summary>
        /// 供应商名称
        /// </summary>
        protected string _ProviderName;
        /// <summary>
        /// 简写
        /// </summary>
        protected string _ProviderPy;
        /// <summary>
        /// 电话号码
        /// </summary>
        protected string _Telphone;
        /// <summary>
        /// 备注
        /// </summary>
        protected string _Remarks;
        #endregion

        #region 构建函数
		/// <summary>
        /// 供应商信息
        /// </summary>
        public StProvider()
        {
        }
        #endregion

        #region 方法
		#region 对象基本方法
		/// <summary>
        /// 初始化 O/R字段映射
        /// </summary>
        protected override void InitOrm()
        {
            Orm orm = new Orm();
            // GetType() gives the runtime type, so a derived class is what the mapping names, not
            // StProvider<T>.
            orm.TableMap.Init("stProvider", this.GetType().FullName, this.GetType());
            FieldMap fm;

            #region ID
            fm = new FieldMap();
            fm.ColumnName = "ID";
            fm.FieldName = "_ID";
            // ID is the only key column in this table.
            fm.IsKey = true;
            fm.MaxLength = 4;
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region TS
            fm = new FieldMap();
            fm.ColumnName = "TS";
            fm.FieldName = "_TS";
            fm.IsKey = false;
            fm.MaxLength = 8;
            fm.DataType = "DT";
            orm.AddNewFieldMap(fm);
            #endregion

            #region DF
            fm = new FieldMap();
            fm.ColumnName = "DF";
            fm.FieldName = "_DF";
            fm.IsKey = false;
            fm.MaxLength = 1;
            fm.DataType = "B";
            orm.AddNewFieldMap(fm);
            #endregion

            #region ProviderName
            fm = new FieldMap();
            fm.ColumnName = "ProviderName";
            // Each FieldName string must equal a protected field's name exactly; renaming
            // _ProviderName without updating this string breaks the pairing.
            fm.FieldName = "_ProviderName";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region ProviderPy
            fm = new FieldMap();
            fm.ColumnName = "ProviderPy";
            fm.FieldName = "_ProviderPy";
            fm.IsKey = false;
            // ProviderPy allows 30 characters and Telphone 20, shorter than the 50 given to
            // ProviderName and Remarks.
            fm.MaxLength = 30;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region Telphone
            fm = new FieldMap();
            fm.ColumnName = "Telphone";
            fm.FieldName = "_Telphone";
            fm.IsKey = false;
            fm.MaxLength = 20;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region Remarks
            fm = new FieldMap();
            fm.ColumnName = "Remarks";
            fm.FieldName = "_Remarks";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            // Must stay after the last AddNewFieldMap so the maps it covers include Remarks.
            orm.BuildReflectinfo();

		}
		#endregion

		#region 成员属性
		/// <summary>
        /// 供应商名称
        /// </summary>
        public string ProviderName
        {
            // Null on a new object; the setter accepts any length despite the 50 limit in the map.
            get { return _ProviderName; }
            set { _ProviderName = value; }
        }
        /// <summary>
        /// 简写
        /// </summary>
        public string ProviderPy
        {
            // Stored on its own; nothing here derives it from ProviderName.
            get { return _ProviderPy; }
            set { _ProviderPy = value; }
        }
        /// <summary>
        /// 电话号码
        /// </summary>
        public string Telphone
        {
            // Kept as a string, so leading zeros or a '+' survive; no format is checked.
            get { return _Telphone; }
            set { _Telphone = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks
        {
            // Free text with the same unchecked pass-through as the other properties.
            get { return _Remarks; }
            set { _Remarks = value; }
        }
		#endregion
		#endregion
    }
}
