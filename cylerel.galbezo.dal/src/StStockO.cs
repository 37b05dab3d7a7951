/*
 * Maps one row of the stStockO table onto a generic data object. InitOrm registers ID as the only
 * key, then TS and DF, then one map per protected field with a type code and length, and calls
 * BuildReflectinfo last. The properties are plain pass-throughs, so related values such as the
 * source and destination IDs and their names, GoodsID and GoodsName, or Price, Qty and SubTotal,
 * are stored side by side with nothing in this class keeping them consistent. StockOutDate is held
 * as text while CreateTS and UpdateTS are DateTime values.
 */
namespace cylerel.galbezo.dal
{
    using cylerel.dal;
    using cylerel.cache;

    /// <summary>
    /// 出库详细
    /// </summary>
    [System.Serializable]
    [CacheAttribute()]
	public class StStockO<T>: DataObject<T> where T: StStockO<T>,new()
    {
        #region 成员变量
		/// <summary>
        /// 出库单号
        /// </summary>
        protected string _StockOutCode;
        /// <summary>
        /// 出库类型
        /// 出货,盘亏,损益,转货
        /// </summary>
        protected string _StockOutType;
        /// <summary>
        /// 出库日期
        /// 不建立索引
        /// </summary>
        protected string _StockOutDate;
        /// <summary>
        /// 源头仓库代码
        /// </summary>
        protected int _SrcStockID;
        /// <summary>
        /// 源头仓库
        /// </summary>
        protected string _SrcStockName;
        /// <summary>
        /// 目的仓库代码
        /// </summary>
        protected int _DesStockID;
        /// <summary>
        /// 目的仓库
        /// </summary>
        protected string _DesStockName;
        /// <summary>
        /// 商品代码
        /// </summary>
        protected int _GoodsID;
        /// <summary>
        /// 商品名
        /// </summary>
        protected string _GoodsName;
        /// <summary>
        /// 单位
        /// </summary>
        protected string _Unit;
        /// <summary>
        /// 成本价
        /// </summary>
        protected decimal _Price;
        /// <summary>
        /// 数量
        /// </summary>
        protected decimal _Qty;
        /// <summary>
        /// 小计
        /// </summary>
        protected decimal _SubTotal;
        /// <summary>
        /// 出库单状态
        /// </summary>
        protected string _Status;
        /// <summary>
        /// 采购验货后的版本号
        /// </summary>
        protected System.Nullable<int> _Ver;
        /// <summary>
        /// 责任人
        /// </summary>
        protected string _DutyUser;
        /// <summary>
        /// 备注
        /// </summary>
        protected string _Remarks;
        /// <summary>
        /// 建立时间
        /// 不建立索引
        /// </summary>
        protected System.DateTime _CreateTS;
        /// <summary>
        /// 建立人
        /// </summary>
        protected string _CreateUser;
        /// <summary>
        /// 修改时间
        /// </summary>
        protected System.DateTime _UpdateTS;
        /// <summary>
        /// 修改人
        /// </summary>
        protected string _UpdateUser;
        #endregion

        #region 构建函数
		/// <summary>
        /// 出库详细
        /// </summary>
        public StStockO()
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
            // The table name is fixed; the type name and Type come from the runtime type, so a
            // subclass is what gets mapped.
            orm.TableMap.Init("stStockO", this.GetType().FullName, this.GetType());
            // One variable is reused, but each block starts with a new FieldMap, so earlier
            // settings don't carry over.
            FieldMap fm;

            #region ID
            fm = new FieldMap();
            fm.ColumnName = "ID";
            fm.FieldName = "_ID";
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

            #region StockOutCode
            fm = new FieldMap();
            fm.ColumnName = "StockOutCode";
            fm.FieldName = "_StockOutCode";
            fm.IsKey = false;
            // StockOutCode is limited to 12 characters, shorter than most text columns here; the
            // setter does not enforce it.
            fm.MaxLength = 12;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region StockOutType
            fm = new FieldMap();
            fm.ColumnName = "StockOutType";
            fm.FieldName = "_StockOutType";
            fm.IsKey = false;
            fm.MaxLength = 20;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region StockOutDate
            fm = new FieldMap();
            fm.ColumnName = "StockOutDate";
            fm.FieldName = "_StockOutDate";
            fm.IsKey = false;
            fm.MaxLength = 10;
            // StockOutDate is text of at most 10 characters mapped with 'S', not a DateTime like
            // CreateTS, so no date parsing or format check happens here.
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region SrcStockID
            fm = new FieldMap();
            fm.ColumnName = "SrcStockID";
            fm.FieldName = "_SrcStockID";
            fm.IsKey = false;
            fm.MaxLength = 4;
            // Source and destination store IDs are plain ints that read 0 when unset; their names
            // are separate columns filled independently.
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region SrcStockName
            fm = new FieldMap();
            fm.ColumnName = "SrcStockName";
            fm.FieldName = "_SrcStockName";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region DesStockID
            fm = new FieldMap();
            fm.ColumnName = "DesStockID";
            fm.FieldName = "_DesStockID";
            fm.IsKey = false;
            fm.MaxLength = 4;
            // DesStockID maps like SrcStockID: 'I', length 4, not a key.
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region DesStockName
            fm = new FieldMap();
            fm.ColumnName = "DesStockName";
            fm.FieldName = "_DesStockName";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region GoodsID
            fm = new FieldMap();
            fm.ColumnName = "GoodsID";
            fm.FieldName = "_GoodsID";
            fm.IsKey = false;
            fm.MaxLength = 4;
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region GoodsName
            fm = new FieldMap();
            fm.ColumnName = "GoodsName";
            fm.FieldName = "_GoodsName";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region Unit
            fm = new FieldMap();
            fm.ColumnName = "Unit";
            fm.FieldName = "_Unit";
            fm.IsKey = false;
            fm.MaxLength = 10;
            // Unit allows only 10 characters.
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region Price
            fm = new FieldMap();
            fm.ColumnName = "Price";
            fm.FieldName = "_Price";
            fm.IsKey = false;
            fm.MaxLength = 9;
            // Price, Qty and SubTotal all map as 'N' with length 9, the code used here for decimal
            // fields.
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region Qty
            fm = new FieldMap();
            fm.ColumnName = "Qty";
            fm.FieldName = "_Qty";
            fm.IsKey = false;
            fm.MaxLength = 9;
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region SubTotal
            fm = new FieldMap();
            fm.ColumnName = "SubTotal";
            fm.FieldName = "_SubTotal";
            fm.IsKey = false;
            fm.MaxLength = 9;
            // SubTotal is its own column and nothing here computes it: with Price 2.5 and Qty 4,
            // SubTotal reads 10 only if the caller sets 10.
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region Status
            fm = new FieldMap();
            fm.ColumnName = "Status";
            fm.FieldName = "_Status";
            fm.IsKey = false;
            fm.MaxLength = 20;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region Ver
            fm = new FieldMap();
            fm.ColumnName = "Ver";
            fm.FieldName = "_Ver";
            fm.IsKey = false;
            fm.MaxLength = 4;
            // Ver is an int? under the same 'I' code and length 4 as the plain ints, so null is a
            // state distinct from 0.
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region DutyUser
            fm = new FieldMap();
            fm.ColumnName = "DutyUser";
            fm.FieldName = "_DutyUser";
            fm.IsKey = false;
            fm.MaxLength = 20;
            // DutyUser, CreateUser and UpdateUser are text columns sharing a 20-character limit.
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

            #region CreateTS
            fm = new FieldMap();
            fm.ColumnName = "CreateTS";
            fm.FieldName = "_CreateTS";
            fm.IsKey = false;
            fm.MaxLength = 8;
            // CreateTS and UpdateTS map with 'DT' and length 8, matching TS, but are separate
            // columns that nothing here fills.
            fm.DataType = "DT";
            orm.AddNewFieldMap(fm);
            #endregion

            #region CreateUser
            fm = new FieldMap();
            fm.ColumnName = "CreateUser";
            fm.FieldName = "_CreateUser";
            fm.IsKey = false;
            fm.MaxLength = 20;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region UpdateTS
            fm = new FieldMap();
            fm.ColumnName = "UpdateTS";
            fm.FieldName = "_UpdateTS";
            fm.IsKey = false;
            fm.MaxLength = 8;
            fm.DataType = "DT";
            orm.AddNewFieldMap(fm);
            #endregion

            #region UpdateUser
            fm = new FieldMap();
            fm.ColumnName = "UpdateUser";
            fm.FieldName = "_UpdateUser";
            fm.IsKey = false;
            fm.MaxLength = 20;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            // Runs after every map above has been added; a new column must be added before this
            // call to be included.
            orm.BuildReflectinfo();

		}
		#endregion

		#region 成员属性
		/// <summary>
        /// 出库单号
        /// </summary>
        public string StockOutCode
        {
            // No length check against the 12 given in the map.
            get { return _StockOutCode; }
            set { _StockOutCode = value; }
        }
        /// <summary>
        /// 出库类型
        /// 出货,盘亏,损益,转货
        /// </summary>
        public string StockOutType
        {
            // Free text: the kinds listed in the summary are not checked, so any string is held.
            get { return _StockOutType; }
            set { _StockOutType = value; }
        }
        /// <summary>
        /// 出库日期
        /// 不建立索引
        /// </summary>
        public string StockOutDate
        {
            // A string, so both null and empty are possible and no date format is checked.
            get { return _StockOutDate; }
            set { _StockOutDate = value; }
        }
        /// <summary>
        /// 源头仓库代码
        /// </summary>
        public int SrcStockID
        {
            // Changing the ID does not update SrcStockName.
            get { return _SrcStockID; }
            set { _SrcStockID = value; }
        }
        /// <summary>
        /// 源头仓库
        /// </summary>
        public string SrcStockName
        {
            // A stored copy of a name; it can differ from the store SrcStockID refers to.
            get { return _SrcStockName; }
            set { _SrcStockName = value; }
        }
        /// <summary>
        /// 目的仓库代码
        /// </summary>
        public int DesStockID
        {
            // Nothing requires the destination to differ from the source.
            get { return _DesStockID; }
            set { _DesStockID = value; }
        }
        /// <summary>
        /// 目的仓库
        /// </summary>
        public string DesStockName
        {
            get { return _DesStockName; }
            set { _DesStockName = value; }
        }
        /// <summary>
        /// 商品代码
        /// </summary>
        public int GoodsID
        {
            // GoodsID and GoodsName are stored separately, with no link checked here.
            get { return _GoodsID; }
            set { _GoodsID = value; }
        }
        /// <summary>
        /// 商品名
        /// </summary>
        public string GoodsName
        {
            get { return _GoodsName; }
            set { _GoodsName = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }
        /// <summary>
        /// 成本价
        /// </summary>
        public decimal Price
        {
            // A decimal that reads 0 on a new object; negative prices are not rejected here.
            get { return _Price; }
            set { _Price = value; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Qty
        {
            // Qty is a decimal, so fractional quantities such as 0.5 can be held.
            get { return _Qty; }
            set { _Qty = value; }
        }
        /// <summary>
        /// 小计
        /// </summary>
        public decimal SubTotal
        {
            // Setting Price or Qty never updates this value.
            get { return _SubTotal; }
            set { _SubTotal = value; }
        }
        /// <summary>
        /// 出库单状态
        /// </summary>
        public string Status
        {
            // Free text limited to 20 in the map; no set of allowed states is enforced here.
            get { return _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// 采购验货后的版本号
        /// </summary>
        public System.Nullable<int> Ver
        {
            // HasValue false means no version was set; 0 is a separate value.
            get { return _Ver; }
            set { _Ver = value; }
        }
        /// <summary>
        /// 责任人
        /// </summary>
        public string DutyUser
        {
            get { return _DutyUser; }
            set { _DutyUser = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks
        {
            // Free text; the map allows 50 characters, which the setter does not check.
            get { return _Remarks; }
            set { _Remarks = value; }
        }
        /// <summary>
        /// 建立时间
        /// 不建立索引
        /// </summary>
        public System.DateTime CreateTS
        {
            // A non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than
            // null.
            get { return _CreateTS; }
            set { _CreateTS = value; }
        }
        /// <summary>
        /// 建立人
        /// </summary>
        public string CreateUser
        {
            // Only a name string is held; no user lookup happens here.
            get { return _CreateUser; }
            set { _CreateUser = value; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>
        public System.DateTime UpdateTS
        {
            // Setting other properties does not touch UpdateTS or UpdateUser; callers set them.
            get { return _UpdateTS; }
            set { _UpdateTS = value; }
        }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUser
        {
            // Null on a new object, like the other string properties.
            get { return _UpdateUser; }
            set { _UpdateUser = value; }
        }
		#endregion
		#endregion
    }
}
