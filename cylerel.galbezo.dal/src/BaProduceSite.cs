/*
 * Maps one row of the baProduceSite table onto a generic data object and resolves its produce type
 * on demand. InitOrm builds a column-to-field map in which ID is the only key and every column
 * names a protected field by string, then calls BuildReflectinfo last. The public properties read
 * and write those same fields directly, with no checks. ProduceType is derived afresh on each read
 * from _ProduceTypeID, first through the BaProduceTypeEx cache and then by Load on a new instance.
 * T must derive from BaProduceSite<T> and have a parameterless constructor, as BaProduceSiteEx
 * does.
 */
namespace cylerel.galbezo.dal
{
    using cylerel.dal;
    using cylerel.cache;

    /// <summary>
    /// 出品点
    /// </summary>
    [System.Serializable]
    [CacheAttribute()]
	public class BaProduceSite<T>: DataObject<T> where T: BaProduceSite<T>,new()
    {
        #region 成员变量
		/// <summary>
        /// 名称
        /// </summary>
        protected string _ProduceSiteName;
        /// <summary>
        /// 出品点编号
        /// </summary>
        protected string _ProduceSiteCode;
        /// <summary>
        /// 是否主设备
        /// 0-否
        /// 1-是
        /// </summary>
        protected bool _IsMain;
        /// <summary>
        /// 是否分单打印
        /// </summary>
        protected bool _IsFenDan;
        /// <summary>
        /// 计算机标识
        /// </summary>
        protected string _ComputerName;
        /// <summary>
        /// 出口份数
        /// </summary>
        protected int _PrintCopy;
        /// <summary>
        /// 出品方式
        /// </summary>
        protected int _ProduceTypeID;
        /// <summary>
        /// 对应仓库
        /// </summary>
        protected System.Nullable<int> _StoreID;
        /// <summary>
        /// 顺序号
        /// </summary>
        protected int _DisplayOrder;
        /// <summary>
        /// 是否启用
        /// 0-否
        /// 1-是
        /// </summary>
        protected bool _IsEnabled;
        /// <summary>
        /// 是否云打印机
        /// </summary>
        protected bool _IsYunPrinter;
        /// <summary>
        /// 云打印机终端号
        /// </summary>
        protected string _YunPrinterSN;
        /// <summary>
        /// 云打印机密钥
        /// </summary>
        protected string _YunPrinterKey;
        /// <summary>
        /// 云打印机服务器地址
        /// </summary>
        protected string _YunPrinterServer;
        #endregion

        #region 构建函数
		/// <summary>
        /// 出品点
        /// </summary>
        public BaProduceSite()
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
            // Each map below pairs a column with a field name given as a plain string, so renaming
            // a field without changing its string here breaks the pairing; the compiler does not
            // check it.
            Orm orm = new Orm();
            // The table name is fixed, while the type name and Type come from GetType(), so for
            // BaProduceSiteEx they name the derived class rather than BaProduceSite<T>.
            orm.TableMap.Init("baProduceSite", this.GetType().FullName, this.GetType());
            // One variable is reused, but each block assigns a fresh FieldMap before setting it,
            // so no setting carries over from one column to the next.
            FieldMap fm;

            #region ID
            fm = new FieldMap();
            fm.ColumnName = "ID";
            fm.FieldName = "_ID";
            // ID is the only map with IsKey true; every other column below sets it false.
            fm.IsKey = true;
            fm.MaxLength = 4;
            // Across these maps 'I' goes with int and int? fields and length 4, 'B' with bool and
            // length 1, and 'S' with string and that column's text limit.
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

            #region ProduceSiteName
            fm = new FieldMap();
            fm.ColumnName = "ProduceSiteName";
            fm.FieldName = "_ProduceSiteName";
            fm.IsKey = false;
            // Every text column of this table is limited to 50; the matching setters do not trim
            // or check length, so a 60-character name is held in the field as given.
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region ProduceSiteCode
            fm = new FieldMap();
            fm.ColumnName = "ProduceSiteCode";
            fm.FieldName = "_ProduceSiteCode";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region IsMain
            fm = new FieldMap();
            fm.ColumnName = "IsMain";
            fm.FieldName = "_IsMain";
            fm.IsKey = false;
            fm.MaxLength = 1;
            fm.DataType = "B";
            orm.AddNewFieldMap(fm);
            #endregion

            #region IsFenDan
            fm = new FieldMap();
            fm.ColumnName = "IsFenDan";
            fm.FieldName = "_IsFenDan";
            fm.IsKey = false;
            fm.MaxLength = 1;
            fm.DataType = "B";
            orm.AddNewFieldMap(fm);
            #endregion

            #region ComputerName
            fm = new FieldMap();
            fm.ColumnName = "ComputerName";
            fm.FieldName = "_ComputerName";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region PrintCopy
            fm = new FieldMap();
            fm.ColumnName = "PrintCopy";
            fm.FieldName = "_PrintCopy";
            fm.IsKey = false;
            fm.MaxLength = 4;
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region ProduceTypeID
            fm = new FieldMap();
            fm.ColumnName = "ProduceTypeID";
            fm.FieldName = "_ProduceTypeID";
            fm.IsKey = false;
            fm.MaxLength = 4;
            // ProduceTypeID is a plain int, so an unset value is 0, which is exactly what the
            // ProduceType getter treats as having no produce type.
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region StoreID
            fm = new FieldMap();
            fm.ColumnName = "StoreID";
            fm.FieldName = "_StoreID";
            fm.IsKey = false;
            fm.MaxLength = 4;
            // StoreID is an int? yet uses the same 'I' code and length 4 as the plain ints; a null
            // or 0 StoreID is what BaProduceSiteEx.Store treats as having no store.
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region DisplayOrder
            fm = new FieldMap();
            fm.ColumnName = "DisplayOrder";
            fm.FieldName = "_DisplayOrder";
            fm.IsKey = false;
            fm.MaxLength = 4;
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region IsEnabled
            fm = new FieldMap();
            fm.ColumnName = "IsEnabled";
            fm.FieldName = "_IsEnabled";
            fm.IsKey = false;
            fm.MaxLength = 1;
            fm.DataType = "B";
            orm.AddNewFieldMap(fm);
            #endregion

            #region IsYunPrinter
            fm = new FieldMap();
            fm.ColumnName = "IsYunPrinter";
            fm.FieldName = "_IsYunPrinter";
            fm.IsKey = false;
            fm.MaxLength = 1;
            fm.DataType = "B";
            orm.AddNewFieldMap(fm);
            #endregion

            #region YunPrinterSN
            fm = new FieldMap();
            fm.ColumnName = "YunPrinterSN";
            fm.FieldName = "_YunPrinterSN";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region YunPrinterKey
            fm = new FieldMap();
            fm.ColumnName = "YunPrinterKey";
            fm.FieldName = "_YunPrinterKey";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region YunPrinterServer
            fm = new FieldMap();
            fm.ColumnName = "YunPrinterServer";
            fm.FieldName = "_YunPrinterServer";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            // Runs after every map above has been added, so what it builds covers the full set; a
            // new column must be added above this call.
            orm.BuildReflectinfo();

		}
		#endregion

		#region 成员属性
		/// <summary>
        /// 名称
        /// </summary>
        public string ProduceSiteName
        {
            get { return _ProduceSiteName; }
            set { _ProduceSiteName = value; }
        }
        /// <summary>
        /// 出品点编号
        /// </summary>
        public string ProduceSiteCode
        {
            get { return _ProduceSiteCode; }
            set { _ProduceSiteCode = value; }
        }
        /// <summary>
        /// 是否主设备
        /// 0-否
        /// 1-是
        /// </summary>
        public bool IsMain
        {
            get { return _IsMain; }
            set { _IsMain = value; }
        }
        /// <summary>
        /// 是否分单打印
        /// </summary>
        public bool IsFenDan
        {
            get { return _IsFenDan; }
            set { _IsFenDan = value; }
        }
        /// <summary>
        /// 计算机标识
        /// </summary>
        public string ComputerName
        {
            get { return _ComputerName; }
            set { _ComputerName = value; }
        }
        /// <summary>
        /// 出口份数
        /// </summary>
        public int PrintCopy
        {
            // No range check: a copy count of 0 or a negative number is stored as given.
            get { return _PrintCopy; }
            set { _PrintCopy = value; }
        }
        /// <summary>
        /// 出品方式
        /// </summary>
        public int ProduceTypeID
        {
            // Changing this changes what the next ProduceType read returns, because that getter
            // looks the entity up again on every read.
            get { return _ProduceTypeID; }
            set { _ProduceTypeID = value; }
        }
        /// <summary>
        /// 对应仓库
        /// </summary>
        public System.Nullable<int> StoreID
        {
            // Setting StoreID does not reset a store that BaProduceSiteEx.Store has already
            // loaded.
            get { return _StoreID; }
            set { _StoreID = value; }
        }
        /// <summary>
        /// 顺序号
        /// </summary>
        public int DisplayOrder
        {
            get { return _DisplayOrder; }
            set { _DisplayOrder = value; }
        }
        /// <summary>
        /// 是否启用
        /// 0-否
        /// 1-是
        /// </summary>
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { _IsEnabled = value; }
        }
        /// <summary>
        /// 是否云打印机
        /// </summary>
        public bool IsYunPrinter
        {
            // Nothing here ties this flag to YunPrinterSN, YunPrinterKey or YunPrinterServer; each
            // is set and read on its own.
            get { return _IsYunPrinter; }
            set { _IsYunPrinter = value; }
        }
        /// <summary>
        /// 云打印机终端号
        /// </summary>
        public string YunPrinterSN
        {
            get { return _YunPrinterSN; }
            set { _YunPrinterSN = value; }
        }
        /// <summary>
        /// 云打印机密钥
        /// </summary>
        public string YunPrinterKey
        {
            get { return _YunPrinterKey; }
            set { _YunPrinterKey = value; }
        }
        /// <summary>
        /// 云打印机服务器地址
        /// </summary>
        public string YunPrinterServer
        {
            get { return _YunPrinterServer; }
            set { _YunPrinterServer = value; }
        }
        #region 从属对象
        /// <summary>
        ///出品类型
        /// </summary>
        public virtual BaProduceTypeEx ProduceType
        {
            get
            {
                // A zero ID, which is also the int default, goes straight to the final return null
                // without touching the cache.
                if (_ProduceTypeID != 0)
                {
                    // Any exception from the cache lookup or from Load lands in the empty catch,
                    // so the getter then returns null just as it does for ID 0.
                    try
                    {
                        // A throwaway instance exists only to call GetCache; the 'as' cast turns a
                        // missing entry, or one of another type, into null, which sends control to
                        // the load path.
                        BaProduceTypeEx entity = new BaProduceTypeEx().GetCache(_ProduceTypeID) as BaProduceTypeEx;
                        if (entity == null)
                        {
                            // On a miss a new entity gets the ID and is loaded; this getter keeps
                            // no reference to it. E.g. ProduceTypeID 3 absent from the cache: a
                            // fresh BaProduceTypeEx with ID 3 is loaded and returned, and the next
                            // read repeats the lookup.
                            entity = new BaProduceTypeEx();
                            entity.ID = _ProduceTypeID;
                            entity.Load();
                        }
                        return entity;
                    }
                    catch
                    {
                    }
                }
                return null;
            }
            // Assignments are ignored; the value is always derived from _ProduceTypeID, so set
            // ProduceTypeID to change it.
            set { }
        }
        #endregion
        #endregion
		#endregion
    }
}
