/*
 * Maps one row of the stStockI table onto an object. InitOrm pairs the shared ID, TS and DF
 * columns and twenty-two stock-in columns with protected fields, and the public properties read
 * and write those fields unchanged. Only ID is a key, and BuildReflectinfo runs once after all
 * twenty-five pairs. Each row carries IDs with names stored beside them, such as StockID with
 * StockName, plus a Price, Qty and SubTotal trio, and the class keeps none of these in step. It
 * also has its own create and update fields beside the shared TS column.
 */
using System;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cylerel.cache.Cache]
    public class StStockI<T> : cylerel.dal.DataObject<T> where T : StStockI<T>,new()
    {
        #region 属性
        /// <summary>
        /// StockInCode is capped at 12 characters in the map, the shortest string limit in this
        /// file apart from StockInDate and Unit at 10.
        /// </summary>
        protected string _StockInCode;
        protected string _StockInType;
        /// <summary>
        /// StockInDate is a 10-character string, not a DateTime, so ordering two values compares
        /// text.
        /// </summary>
        protected string _StockInDate;
        /// <summary>
        /// StockName is stored next to StockID, not looked up from it, so changing StockID leaves
        /// StockName unchanged. The same holds for ProviderID with ProviderName and GoodsID with
        /// GoodsName.
        /// </summary>
        protected int _StockID;
        protected string _StockName;
        protected int _ProviderID;
        protected string _ProviderName;
        protected int _GoodsID;
        protected string _GoodsName;
        protected string _Unit;
        /// <summary>
        /// SubTotal is stored, not computed: with Price 2.5 and Qty 4, SubTotal stays at whatever
        /// was last set or loaded rather than becoming 10.
        /// </summary>
        protected decimal _Price;
        /// <summary>
        /// Qty is decimal, so fractional quantities such as 0.5 are held exactly.
        /// </summary>
        protected decimal _Qty;
        protected decimal _SubTotal;
        protected string _Status;
        /// <summary>
        /// Ver is the only nullable field in these files, so a new instance has it null, not 0.
        /// </summary>
        protected int? _Ver;
        /// <summary>
        /// IsPay is an int, not a bool, so it can hold values other than 0 and 1.
        /// </summary>
        protected int _IsPay;
        protected string _DutyUser;
        protected string _Remarks;
        /// <summary>
        /// CreateTS and UpdateTS are non-nullable DateTimes, so unset ones hold DateTime.MinValue;
        /// nothing here fills them or the TS column.
        /// </summary>
        protected DateTime _CreateTS;
        protected string _CreateUser;
        protected DateTime _UpdateTS;
        protected string _UpdateUser;
        #endregion 

        /// <summary>
        /// Parameterless, as the new() constraint on T requires of the concrete subclass.
        /// </summary>
        public StStockI() { }

        protected override void InitOrm()
        {
            cylerel.dal.Orm _orm = new cylerel.dal.Orm();

            // TableMap.Init receives the full name of the runtime subclass.
            _orm.TableMap.Init("stStockI", this.GetType().FullName, this.GetType());

            cylerel.dal.FieldMap _fm;

            // This is the only key pair; TS and DF follow, as in the other maps in these files.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "ID";
            _fm.FieldName = "_ID";
            _fm.IsKey = true;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "TS";
            _fm.FieldName = "_TS";
            _fm.IsKey = false;
            _fm.MaxLength = 8;
            _fm.DataType = "DT";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "DF";
            _fm.FieldName = "_DF";
            _fm.IsKey = false;
            _fm.MaxLength = 1;
            _fm.DataType = "B";
            _orm.AddNewFieldMap(_fm);

            // Stock-in columns follow, added in the same order as the field declarations.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "StockInCode";
            _fm.FieldName = "_StockInCode";
            _fm.IsKey = false;
            _fm.MaxLength = 12;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "StockInType";
            _fm.FieldName = "_StockInType";
            _fm.IsKey = false;
            _fm.MaxLength = 20;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "StockInDate";
            _fm.FieldName = "_StockInDate";
            _fm.IsKey = false;
            _fm.MaxLength = 10;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "StockID";
            _fm.FieldName = "_StockID";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "StockName";
            _fm.FieldName = "_StockName";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "ProviderID";
            _fm.FieldName = "_ProviderID";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "ProviderName";
            _fm.FieldName = "_ProviderName";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "GoodsID";
            _fm.FieldName = "_GoodsID";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "GoodsName";
            _fm.FieldName = "_GoodsName";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Unit";
            _fm.FieldName = "_Unit";
            _fm.IsKey = false;
            _fm.MaxLength = 10;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // Price, Qty and SubTotal share MaxLength 9 and the decimal type code, like every
            // decimal column in these files.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Price";
            _fm.FieldName = "_Price";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Qty";
            _fm.FieldName = "_Qty";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "SubTotal";
            _fm.FieldName = "_SubTotal";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Status";
            _fm.FieldName = "_Status";
            _fm.IsKey = false;
            _fm.MaxLength = 20;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // Ver gets the same type code and MaxLength as the non-nullable int columns; nothing
            // in this map marks it as nullable.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Ver";
            _fm.FieldName = "_Ver";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            // IsPay is mapped with the int code and length 4, unlike bool columns such as DF,
            // which use length 1.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "IsPay";
            _fm.FieldName = "_IsPay";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "DutyUser";
            _fm.FieldName = "_DutyUser";
            _fm.IsKey = false;
            _fm.MaxLength = 20;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Remarks";
            _fm.FieldName = "_Remarks";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // The create and update columns close the map after Remarks, matching their place in
            // the field list.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CreateTS";
            _fm.FieldName = "_CreateTS";
            _fm.IsKey = false;
            _fm.MaxLength = 8;
            _fm.DataType = "DT";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CreateUser";
            _fm.FieldName = "_CreateUser";
            _fm.IsKey = false;
            _fm.MaxLength = 20;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "UpdateTS";
            _fm.FieldName = "_UpdateTS";
            _fm.IsKey = false;
            _fm.MaxLength = 8;
            _fm.DataType = "DT";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "UpdateUser";
            _fm.FieldName = "_UpdateUser";
            _fm.IsKey = false;
            _fm.MaxLength = 20;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // Runs after all twenty-five AddNewFieldMap calls.
            _orm.BuildReflectinfo();
        }

        #region 属性
        public string StockInCode
        {
            get { return this._StockInCode; }
            set { this._StockInCode = value; }
        }
        public string StockInType
        {
            get { return this._StockInType; }
            set { this._StockInType = value; }
        }
        public string StockInDate
        {
            get { return this._StockInDate; }
            set { this._StockInDate = value; }
        }
        public int StockID
        {
            get { return this._StockID; }
            set { this._StockID = value; }
        }
        public string StockName
        {
            get { return this._StockName; }
            set { this._StockName = value; }
        }
        public int ProviderID
        {
            get { return this._ProviderID; }
            set { this._ProviderID = value; }
        }
        public string ProviderName
        {
            get { return this._ProviderName; }
            set { this._ProviderName = value; }
        }
        public int GoodsID
        {
            get { return this._GoodsID; }
            set { this._GoodsID = value; }
        }
        public string GoodsName
        {
            get { return this._GoodsName; }
            set { this._GoodsName = value; }
        }
        public string Unit
        {
            get { return this._Unit; }
            set { this._Unit = value; }
        }
        public decimal Price
        {
            get { return this._Price; }
            set { this._Price = value; }
        }
        /// <summary>
        /// Setting Qty does not recompute SubTotal; changing Qty from 4 to 6 leaves SubTotal as it
        /// was.
        /// </summary>
        public decimal Qty
        {
            get { return this._Qty; }
            set { this._Qty = value; }
        }
        public decimal SubTotal
        {
            get { return this._SubTotal; }
            set { this._SubTotal = value; }
        }
        public string Status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }
        /// <summary>
        /// Ver passes null through both ways; reading .Value on an unset instance throws
        /// InvalidOperationException.
        /// </summary>
        public int? Ver
        {
            get { return this._Ver; }
            set { this._Ver = value; }
        }
        /// <summary>
        /// IsPay returns the raw int, so the checks IsPay == 1 and IsPay != 0 give different
        /// answers for a value of 2.
        /// </summary>
        public int IsPay
        {
            get { return this._IsPay; }
            set { this._IsPay = value; }
        }
        public string DutyUser
        {
            get { return this._DutyUser; }
            set { this._DutyUser = value; }
        }
        public string Remarks
        {
            get { return this._Remarks; }
            set { this._Remarks = value; }
        }
        /// <summary>
        /// CreateTS and UpdateTS have separate setters; setting one leaves the other and the TS
        /// column's field untouched.
        /// </summary>
        public DateTime CreateTS
        {
            get { return this._CreateTS; }
            set { this._CreateTS = value; }
        }
        public string CreateUser
        {
            get { return this._CreateUser; }
            set { this._CreateUser = value; }
        }
        /// <summary>
        /// UpdateUser and UpdateTS are independent fields; setting one does not stamp the other.
        /// </summary>
        public DateTime UpdateTS
        {
            get { return this._UpdateTS; }
            set { this._UpdateTS = value; }
        }
        public string UpdateUser
        {
            get { return this._UpdateUser; }
            set { this._UpdateUser = value; }
        }
        #endregion 

    }
}
