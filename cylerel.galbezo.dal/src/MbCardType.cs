/*
 * Maps one row of the mbCardType table onto a generic data object that only stores values. InitOrm
 * registers ID, TS and DF first, then one map per protected field, each naming its field by
 * string, and calls BuildReflectinfo last. The public properties are plain pass-throughs to those
 * same fields, so a value set through a property is the value held in the field the map names. T
 * must derive from MbCardType<T> and have a parameterless constructor, as MbCardTypeEx does.
 */
namespace cylerel.galbezo.dal
{
    using cylerel.dal;
    using cylerel.cache;

    /// <summary>
    /// 卡角色
    /// </summary>
    [System.Serializable]
    [CacheAttribute()]
	public class MbCardType<T>: DataObject<T> where T: MbCardType<T>,new()
    {
        #region 成员变量
		/// <summary>
        /// 卡角色名
        /// </summary>
        protected string _TypeName;
        /// <summary>
        /// 卡类别等级
        /// </summary>
        protected int _TypeLevel;
        /// <summary>
        /// 金额门槛
        /// </summary>
        protected decimal _MinRequiredAmount;
        /// <summary>
        /// 积分门槛
        /// </summary>
        protected decimal _MinRequiredScore;
        /// <summary>
        /// 优惠金额
        /// </summary>
        protected decimal _PresentAmount;
        /// <summary>
        /// 优惠积分
        /// </summary>
        protected decimal _PresentScore;
        /// <summary>
        /// 折扣
        /// </summary>
        protected System.Nullable<int> _DisCount;
        /// <summary>
        /// 积分比例
        /// </summary>
        protected decimal _ScoreBili;
        /// <summary>
        /// 工本费
        /// </summary>
        protected decimal _Cost;
        /// <summary>
        /// 套菜代码
        /// </summary>
        protected string _SetGoodsID;
        /// <summary>
        /// 套菜
        /// </summary>
        protected string _SetGoods;
        /// <summary>
        /// 优惠次数
        /// </summary>
        protected int _PresentLimit;
        /// <summary>
        /// 短信通知
        /// </summary>
        protected bool _IsOrderSms;
        /// <summary>
        /// 其他积分比率
        /// </summary>
        protected string _OtherScoreBili;
        #endregion

        #region 构建函数
		/// <summary>
        /// 卡角色
        /// </summary>
        public MbCardType()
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
            // The Orm is built anew on each call; the table name is fixed while GetType() supplies
            // the runtime type, such as MbCardTypeEx.
            Orm orm = new Orm();
            orm.TableMap.Init("mbCardType", this.GetType().FullName, this.GetType());
            FieldMap fm;

            #region ID
            fm = new FieldMap();
            fm.ColumnName = "ID";
            fm.FieldName = "_ID";
            // ID is the key; every later map in this method sets IsKey false.
            fm.IsKey = true;
            fm.MaxLength = 4;
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region TS
            // TS maps with 'DT' and length 8, the same pairing StStockO uses for its DateTime
            // fields.
            fm = new FieldMap();
            fm.ColumnName = "TS";
            fm.FieldName = "_TS";
            fm.IsKey = false;
            fm.MaxLength = 8;
            fm.DataType = "DT";
            orm.AddNewFieldMap(fm);
            #endregion

            #region DF
            // DF uses the bool pairing, 'B' with length 1.
            fm = new FieldMap();
            fm.ColumnName = "DF";
            fm.FieldName = "_DF";
            fm.IsKey = false;
            fm.MaxLength = 1;
            fm.DataType = "B";
            orm.AddNewFieldMap(fm);
            #endregion

            #region TypeName
            fm = new FieldMap();
            fm.ColumnName = "TypeName";
            fm.FieldName = "_TypeName";
            fm.IsKey = false;
            fm.MaxLength = 50;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region TypeLevel
            fm = new FieldMap();
            fm.ColumnName = "TypeLevel";
            fm.FieldName = "_TypeLevel";
            fm.IsKey = false;
            fm.MaxLength = 4;
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region MinRequiredAmount
            fm = new FieldMap();
            fm.ColumnName = "MinRequiredAmount";
            fm.FieldName = "_MinRequiredAmount";
            fm.IsKey = false;
            // Every decimal field here maps with code 'N' and length 9, while int and int? fields
            // use 'I' with 4 and the bool uses 'B' with 1.
            fm.MaxLength = 9;
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region MinRequiredScore
            fm = new FieldMap();
            fm.ColumnName = "MinRequiredScore";
            fm.FieldName = "_MinRequiredScore";
            fm.IsKey = false;
            fm.MaxLength = 9;
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region PresentAmount
            fm = new FieldMap();
            fm.ColumnName = "PresentAmount";
            fm.FieldName = "_PresentAmount";
            fm.IsKey = false;
            fm.MaxLength = 9;
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region PresentScore
            fm = new FieldMap();
            fm.ColumnName = "PresentScore";
            fm.FieldName = "_PresentScore";
            fm.IsKey = false;
            fm.MaxLength = 9;
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region DisCount
            fm = new FieldMap();
            fm.ColumnName = "DisCount";
            fm.FieldName = "_DisCount";
            fm.IsKey = false;
            fm.MaxLength = 4;
            // DisCount is an int?, so unlike the other numbers here it can hold null, yet its map
            // is the same 'I' with length 4 as TypeLevel.
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region ScoreBili
            fm = new FieldMap();
            fm.ColumnName = "ScoreBili";
            fm.FieldName = "_ScoreBili";
            fm.IsKey = false;
            fm.MaxLength = 9;
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region Cost
            fm = new FieldMap();
            fm.ColumnName = "Cost";
            fm.FieldName = "_Cost";
            fm.IsKey = false;
            fm.MaxLength = 9;
            fm.DataType = "N";
            orm.AddNewFieldMap(fm);
            #endregion

            #region SetGoodsID
            fm = new FieldMap();
            fm.ColumnName = "SetGoodsID";
            fm.FieldName = "_SetGoodsID";
            fm.IsKey = false;
            // SetGoodsID is a text column limited to 100, and SetGoods beside it allows 500; with
            // OtherScoreBili these are the longest limits in this table.
            fm.MaxLength = 100;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region SetGoods
            fm = new FieldMap();
            fm.ColumnName = "SetGoods";
            fm.FieldName = "_SetGoods";
            fm.IsKey = false;
            fm.MaxLength = 500;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            #region PresentLimit
            fm = new FieldMap();
            fm.ColumnName = "PresentLimit";
            fm.FieldName = "_PresentLimit";
            fm.IsKey = false;
            fm.MaxLength = 4;
            fm.DataType = "I";
            orm.AddNewFieldMap(fm);
            #endregion

            #region IsOrderSms
            fm = new FieldMap();
            fm.ColumnName = "IsOrderSms";
            fm.FieldName = "_IsOrderSms";
            fm.IsKey = false;
            fm.MaxLength = 1;
            fm.DataType = "B";
            orm.AddNewFieldMap(fm);
            #endregion

            #region OtherScoreBili
            fm = new FieldMap();
            fm.ColumnName = "OtherScoreBili";
            fm.FieldName = "_OtherScoreBili";
            fm.IsKey = false;
            // OtherScoreBili is a 500-character string, unlike the decimal ScoreBili; nothing here
            // parses its content.
            fm.MaxLength = 500;
            fm.DataType = "S";
            orm.AddNewFieldMap(fm);
            #endregion

            // Called after every AddNewFieldMap so it covers all the maps; a new column belongs
            // above it, with a matching protected field and property.
            orm.BuildReflectinfo();

		}
		#endregion

		#region 成员属性
		/// <summary>
        /// 卡角色名
        /// </summary>
        public string TypeName
        {
            // Null on a new object; the 50-character limit in the map is not checked by this
            // setter.
            get { return _TypeName; }
            set { _TypeName = value; }
        }
        /// <summary>
        /// 卡类别等级
        /// </summary>
        public int TypeLevel
        {
            // No ordering or uniqueness of levels is checked here, so two card types may share a
            // level.
            get { return _TypeLevel; }
            set { _TypeLevel = value; }
        }
        /// <summary>
        /// 金额门槛
        /// </summary>
        public decimal MinRequiredAmount
        {
            // Thresholds are stored unchecked; a negative amount is kept as given.
            get { return _MinRequiredAmount; }
            set { _MinRequiredAmount = value; }
        }
        /// <summary>
        /// 积分门槛
        /// </summary>
        public decimal MinRequiredScore
        {
            get { return _MinRequiredScore; }
            set { _MinRequiredScore = value; }
        }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal PresentAmount
        {
            // Like the other decimal properties, this reads 0 on a new object until a value is set
            // or loaded.
            get { return _PresentAmount; }
            set { _PresentAmount = value; }
        }
        /// <summary>
        /// 优惠积分
        /// </summary>
        public decimal PresentScore
        {
            get { return _PresentScore; }
            set { _PresentScore = value; }
        }
        /// <summary>
        /// 折扣
        /// </summary>
        public System.Nullable<int> DisCount
        {
            // Null and 0 are distinct values here; nothing converts one to the other.
            get { return _DisCount; }
            set { _DisCount = value; }
        }
        /// <summary>
        /// 积分比例
        /// </summary>
        public decimal ScoreBili
        {
            // Held as a decimal with no range check; nothing in this class applies it to any
            // amount.
            get { return _ScoreBili; }
            set { _ScoreBili = value; }
        }
        /// <summary>
        /// 工本费
        /// </summary>
        public decimal Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }
        /// <summary>
        /// 套菜代码
        /// </summary>
        public string SetGoodsID
        {
            // The setter keeps any string, including one longer than the 100 given to its map.
            get { return _SetGoodsID; }
            set { _SetGoodsID = value; }
        }
        /// <summary>
        /// 套菜
        /// </summary>
        public string SetGoods
        {
            // Independent of SetGoodsID; setting one does not update the other.
            get { return _SetGoods; }
            set { _SetGoods = value; }
        }
        /// <summary>
        /// 优惠次数
        /// </summary>
        public int PresentLimit
        {
            // An int that reads 0 on a new object; nothing stops a negative value.
            get { return _PresentLimit; }
            set { _PresentLimit = value; }
        }
        /// <summary>
        /// 短信通知
        /// </summary>
        public bool IsOrderSms
        {
            get { return _IsOrderSms; }
            set { _IsOrderSms = value; }
        }
        /// <summary>
        /// 其他积分比率
        /// </summary>
        public string OtherScoreBili
        {
            // Returns the raw string, which is null on a new object, so any caller parsing it must
            // handle null.
            get { return _OtherScoreBili; }
            set { _OtherScoreBili = value; }
        }
		#endregion
		#endregion
    }
}
