/*
 * Maps one row of the mbCard table onto an object. InitOrm pairs the shared ID, TS and DF columns
 * and eighteen card columns with protected fields, and the public properties read and write those
 * fields with no checks or conversion. Only ID is a key. The amount and score columns are decimals
 * that share one type code and MaxLength 9; DateTime columns use 8, bools 1, and strings carry
 * their own lengths. BuildReflectinfo runs last, after every pair is added, and the class computes
 * and links none of the values it holds.
 */
using System;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cylerel.cache.Cache]
    public class MbCard<T> : cylerel.dal.DataObject<T> where T : MbCard<T>,new()
    {
        #region 属性
        /// <summary>
        /// On a new instance the decimals are 0, bools false, DateTimes DateTime.MinValue and
        /// strings null until something assigns or loads them.
        /// </summary>
        protected int _CardTypeID;
        protected string _CardNo;
        protected string _PhysicsNo;
        protected string _Password;
        /// <summary>
        /// The amount fields are independent: nothing here keeps CurrentAmount equal to
        /// CurrentChargeAmount plus CurrentPresentAmount, so setting one leaves the others as they
        /// were.
        /// </summary>
        protected decimal _CurrentAmount;
        protected decimal _TotalChargeAmount;
        protected decimal _TotalPresentAmount;
        /// <summary>
        /// Scores are decimal, not int, so fractional scores pass through the properties unchanged.
        /// </summary>
        protected decimal _CurrentScore;
        protected decimal _TotalScore;
        protected decimal _TotalPresentScore;
        protected bool _IsActived;
        protected string _Status;
        protected DateTime _ExpireTime;
        /// <summary>
        /// A string, not a DateTime, capped at 10 characters in the map; comparing two values
        /// compares text, not dates.
        /// </summary>
        protected string _LastPresentDate;
        protected string _CreateUserName;
        protected DateTime _CreateTime;
        protected decimal _CurrentChargeAmount;
        protected decimal _CurrentPresentAmount;
        #endregion 

        /// <summary>
        /// Parameterless, as the new() constraint on T requires of the concrete subclass.
        /// </summary>
        public MbCard() { }

        protected override void InitOrm()
        {
            cylerel.dal.Orm _orm = new cylerel.dal.Orm();

            // The runtime type, not MbCard<T>, supplies the full name handed to TableMap.Init.
            _orm.TableMap.Init("mbCard", this.GetType().FullName, this.GetType());

            cylerel.dal.FieldMap _fm;

            // This is the only key pair; the next two, TS and DF, are the shared columns that
            // every map in these files adds before its own.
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

            // Card columns begin here, added in the same order as the field declarations above.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CardTypeID";
            _fm.FieldName = "_CardTypeID";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CardNo";
            _fm.FieldName = "_CardNo";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "PhysicsNo";
            _fm.FieldName = "_PhysicsNo";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // The map gives Password the same 50-character limit as CardNo, PhysicsNo and Status.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Password";
            _fm.FieldName = "_Password";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // Every decimal column uses MaxLength 9 and the same type code; the eight decimal
            // columns differ only in name.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CurrentAmount";
            _fm.FieldName = "_CurrentAmount";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            // Setting TotalChargeAmount replaces the stored value: setting 50 over 200 leaves 50,
            // not 250.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "TotalChargeAmount";
            _fm.FieldName = "_TotalChargeAmount";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "TotalPresentAmount";
            _fm.FieldName = "_TotalPresentAmount";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CurrentScore";
            _fm.FieldName = "_CurrentScore";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "TotalScore";
            _fm.FieldName = "_TotalScore";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "TotalPresentScore";
            _fm.FieldName = "_TotalPresentScore";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "IsActived";
            _fm.FieldName = "_IsActived";
            _fm.IsKey = false;
            _fm.MaxLength = 1;
            _fm.DataType = "B";
            _orm.AddNewFieldMap(_fm);

            // Status is a free 50-character string next to the IsActived bool; this class keeps no
            // rule between them.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Status";
            _fm.FieldName = "_Status";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // ExpireTime and CreateTime are non-nullable, so an unset one holds DateTime.MinValue,
            // never null.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "ExpireTime";
            _fm.FieldName = "_ExpireTime";
            _fm.IsKey = false;
            _fm.MaxLength = 8;
            _fm.DataType = "DT";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "LastPresentDate";
            _fm.FieldName = "_LastPresentDate";
            _fm.IsKey = false;
            _fm.MaxLength = 10;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // CreateUserName allows 20 characters, fewer than CardNo, PhysicsNo, Password and
            // Status.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CreateUserName";
            _fm.FieldName = "_CreateUserName";
            _fm.IsKey = false;
            _fm.MaxLength = 20;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CreateTime";
            _fm.FieldName = "_CreateTime";
            _fm.IsKey = false;
            _fm.MaxLength = 8;
            _fm.DataType = "DT";
            _orm.AddNewFieldMap(_fm);

            // These last two columns come after CreateTime in both the field list and the map,
            // apart from the other amount columns.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CurrentChargeAmount";
            _fm.FieldName = "_CurrentChargeAmount";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CurrentPresentAmount";
            _fm.FieldName = "_CurrentPresentAmount";
            _fm.IsKey = false;
            _fm.MaxLength = 9;
            _fm.DataType = "N";
            _orm.AddNewFieldMap(_fm);

            // Runs after all twenty-one AddNewFieldMap calls.
            _orm.BuildReflectinfo();
        }

        #region 属性
        public int CardTypeID
        {
            get { return this._CardTypeID; }
            set { this._CardTypeID = value; }
        }
        /// <summary>
        /// CardNo and PhysicsNo are separate 50-character strings; this class neither checks them
        /// for uniqueness nor derives one from the other.
        /// </summary>
        public string CardNo
        {
            get { return this._CardNo; }
            set { this._CardNo = value; }
        }
        public string PhysicsNo
        {
            get { return this._PhysicsNo; }
            set { this._PhysicsNo = value; }
        }
        public string Password
        {
            get { return this._Password; }
            set { this._Password = value; }
        }
        /// <summary>
        /// Plain pass-through: assigning 100 stores 100 with no rounding or limit check, and
        /// TotalChargeAmount does not change with it.
        /// </summary>
        public decimal CurrentAmount
        {
            get { return this._CurrentAmount; }
            set { this._CurrentAmount = value; }
        }
        public decimal TotalChargeAmount
        {
            get { return this._TotalChargeAmount; }
            set { this._TotalChargeAmount = value; }
        }
        public decimal TotalPresentAmount
        {
            get { return this._TotalPresentAmount; }
            set { this._TotalPresentAmount = value; }
        }
        public decimal CurrentScore
        {
            get { return this._CurrentScore; }
            set { this._CurrentScore = value; }
        }
        public decimal TotalScore
        {
            get { return this._TotalScore; }
            set { this._TotalScore = value; }
        }
        public decimal TotalPresentScore
        {
            get { return this._TotalPresentScore; }
            set { this._TotalPresentScore = value; }
        }
        public bool IsActived
        {
            get { return this._IsActived; }
            set { this._IsActived = value; }
        }
        public string Status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }
        /// <summary>
        /// ExpireTime is only stored; nothing in this class compares it with the clock or changes
        /// IsActived or Status.
        /// </summary>
        public DateTime ExpireTime
        {
            get { return this._ExpireTime; }
            set { this._ExpireTime = value; }
        }
        public string LastPresentDate
        {
            get { return this._LastPresentDate; }
            set { this._LastPresentDate = value; }
        }
        public string CreateUserName
        {
            get { return this._CreateUserName; }
            set { this._CreateUserName = value; }
        }
        public DateTime CreateTime
        {
            get { return this._CreateTime; }
            set { this._CreateTime = value; }
        }
        public decimal CurrentChargeAmount
        {
            get { return this._CurrentChargeAmount; }
            set { this._CurrentChargeAmount = value; }
        }
        public decimal CurrentPresentAmount
        {
            get { return this._CurrentPresentAmount; }
            set { this._CurrentPresentAmount = value; }
        }
        #endregion 

    }
}
