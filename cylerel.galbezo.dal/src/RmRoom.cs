/*
 * Maps one row of the rmRoom table onto an object. InitOrm pairs the shared ID, TS and DF columns
 * and twenty room columns with protected fields, and the public properties read and write those
 * fields unchanged. Only ID is a key, and BuildReflectinfo runs once after all twenty-three pairs.
 * Several settings come as a bool flag beside an int value, such as IsUsePresentRate with
 * PresentRate, IsPresentLimit with PresentLimit, and IsBaseMin with BaseMinConsume. The class
 * stores each half separately and applies neither, and ID-named values such as RoomAreaID stay
 * plain ints with no lookup.
 */
using System;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cylerel.cache.Cache]
    public class RmRoom<T> : cylerel.dal.DataObject<T> where T : RmRoom<T>,new()
    {
        #region 属性
        /// <summary>
        /// On a new instance the strings are null, ints 0 and bools false until they are set or
        /// loaded.
        /// </summary>
        protected string _RoomName;
        protected string _RoomCode;
        protected int _MaxCustomer;
        /// <summary>
        /// A plain string capped at 15 characters in the map. The longest dotted form, with three
        /// digits in each of four parts plus three dots, is exactly 15 characters, and no format
        /// check is made here.
        /// </summary>
        protected string _RoomIpAddress;
        /// <summary>
        /// RoomAreaID and RoomStateID hold bare ints; this class loads no related object for them,
        /// unlike the Goods property of BaSysPresentEx.
        /// </summary>
        protected int _RoomAreaID;
        protected string _RoomType;
        protected int _RoomStateID;
        protected int _RoomOpenTimes;
        protected string _RoomOpCode;
        /// <summary>
        /// PriceScheme is an int while CheckOutMode and RoomType are strings; the map gives them
        /// lengths of 4, 30 and 20 respectively.
        /// </summary>
        protected int _PriceScheme;
        protected string _CheckOutMode;
        /// <summary>
        /// Flag and value pairs are independent: with IsUsePresentRate false and PresentRate 10,
        /// both are stored as set, and the PresentRate getter still returns 10.
        /// </summary>
        protected bool _IsUsePresentRate;
        protected int _PresentRate;
        protected bool _IsPresentLimit;
        protected int _PresentLimit;
        /// <summary>
        /// ServiceRate has no flag beside it, unlike PresentRate, PresentLimit and BaseMinConsume.
        /// </summary>
        protected int _ServiceRate;
        protected bool _IsBaseMin;
        protected int _BaseMinConsume;
        /// <summary>
        /// OtherMinConsume is a string, not an int like BaseMinConsume, and gets the widest limit
        /// in the map, 500 characters.
        /// </summary>
        protected string _OtherMinConsume;
        protected string _Remarks;
        #endregion 

        /// <summary>
        /// Parameterless, as the new() constraint on T requires of the concrete subclass.
        /// </summary>
        public RmRoom() { }

        protected override void InitOrm()
        {
            cylerel.dal.Orm _orm = new cylerel.dal.Orm();

            // TableMap.Init receives the runtime subclass, so its full name is registered with the
            // table rather than the generic base's.
            _orm.TableMap.Init("rmRoom", this.GetType().FullName, this.GetType());

            cylerel.dal.FieldMap _fm;

            // This is the only key pair; TS and DF follow, the same three leading columns that
            // each map in these files adds.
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

            // Room columns follow in the same order as the field declarations.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "RoomName";
            _fm.FieldName = "_RoomName";
            _fm.IsKey = false;
            _fm.MaxLength = 30;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "RoomCode";
            _fm.FieldName = "_RoomCode";
            _fm.IsKey = false;
            _fm.MaxLength = 30;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "MaxCustomer";
            _fm.FieldName = "_MaxCustomer";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "RoomIpAddress";
            _fm.FieldName = "_RoomIpAddress";
            _fm.IsKey = false;
            _fm.MaxLength = 15;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "RoomAreaID";
            _fm.FieldName = "_RoomAreaID";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "RoomType";
            _fm.FieldName = "_RoomType";
            _fm.IsKey = false;
            _fm.MaxLength = 20;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "RoomStateID";
            _fm.FieldName = "_RoomStateID";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "RoomOpenTimes";
            _fm.FieldName = "_RoomOpenTimes";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "RoomOpCode";
            _fm.FieldName = "_RoomOpCode";
            _fm.IsKey = false;
            _fm.MaxLength = 20;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "PriceScheme";
            _fm.FieldName = "_PriceScheme";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "CheckOutMode";
            _fm.FieldName = "_CheckOutMode";
            _fm.IsKey = false;
            _fm.MaxLength = 30;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // Each bool column in this map uses MaxLength 1 and each int column uses 4.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "IsUsePresentRate";
            _fm.FieldName = "_IsUsePresentRate";
            _fm.IsKey = false;
            _fm.MaxLength = 1;
            _fm.DataType = "B";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "PresentRate";
            _fm.FieldName = "_PresentRate";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "IsPresentLimit";
            _fm.FieldName = "_IsPresentLimit";
            _fm.IsKey = false;
            _fm.MaxLength = 1;
            _fm.DataType = "B";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "PresentLimit";
            _fm.FieldName = "_PresentLimit";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "ServiceRate";
            _fm.FieldName = "_ServiceRate";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "IsBaseMin";
            _fm.FieldName = "_IsBaseMin";
            _fm.IsKey = false;
            _fm.MaxLength = 1;
            _fm.DataType = "B";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "BaseMinConsume";
            _fm.FieldName = "_BaseMinConsume";
            _fm.IsKey = false;
            _fm.MaxLength = 4;
            _fm.DataType = "I";
            _orm.AddNewFieldMap(_fm);

            // The 500-character limit here is ten times the 50 given to Remarks.
            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "OtherMinConsume";
            _fm.FieldName = "_OtherMinConsume";
            _fm.IsKey = false;
            _fm.MaxLength = 500;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            _fm = new cylerel.dal.FieldMap();
            _fm.ColumnName = "Remarks";
            _fm.FieldName = "_Remarks";
            _fm.IsKey = false;
            _fm.MaxLength = 50;
            _fm.DataType = "S";
            _orm.AddNewFieldMap(_fm);

            // Runs after the twenty-third AddNewFieldMap call.
            _orm.BuildReflectinfo();
        }

        #region 属性
        public string RoomName
        {
            get { return this._RoomName; }
            set { this._RoomName = value; }
        }
        public string RoomCode
        {
            get { return this._RoomCode; }
            set { this._RoomCode = value; }
        }
        /// <summary>
        /// MaxCustomer is stored as set; nothing here rejects zero or a negative count.
        /// </summary>
        public int MaxCustomer
        {
            get { return this._MaxCustomer; }
            set { this._MaxCustomer = value; }
        }
        public string RoomIpAddress
        {
            get { return this._RoomIpAddress; }
            set { this._RoomIpAddress = value; }
        }
        public int RoomAreaID
        {
            get { return this._RoomAreaID; }
            set { this._RoomAreaID = value; }
        }
        public string RoomType
        {
            get { return this._RoomType; }
            set { this._RoomType = value; }
        }
        /// <summary>
        /// RoomStateID is held as a bare int; changing it here does not update RoomOpenTimes or any
        /// other field.
        /// </summary>
        public int RoomStateID
        {
            get { return this._RoomStateID; }
            set { this._RoomStateID = value; }
        }
        /// <summary>
        /// RoomOpenTimes is a plain int that the setter replaces, so counting opens means reading
        /// the value, adding one and setting it back.
        /// </summary>
        public int RoomOpenTimes
        {
            get { return this._RoomOpenTimes; }
            set { this._RoomOpenTimes = value; }
        }
        public string RoomOpCode
        {
            get { return this._RoomOpCode; }
            set { this._RoomOpCode = value; }
        }
        public int PriceScheme
        {
            get { return this._PriceScheme; }
            set { this._PriceScheme = value; }
        }
        public string CheckOutMode
        {
            get { return this._CheckOutMode; }
            set { this._CheckOutMode = value; }
        }
        public bool IsUsePresentRate
        {
            get { return this._IsUsePresentRate; }
            set { this._IsUsePresentRate = value; }
        }
        public int PresentRate
        {
            get { return this._PresentRate; }
            set { this._PresentRate = value; }
        }
        public bool IsPresentLimit
        {
            get { return this._IsPresentLimit; }
            set { this._IsPresentLimit = value; }
        }
        /// <summary>
        /// PresentLimit reads back as set even when IsPresentLimit is false.
        /// </summary>
        public int PresentLimit
        {
            get { return this._PresentLimit; }
            set { this._PresentLimit = value; }
        }
        public int ServiceRate
        {
            get { return this._ServiceRate; }
            set { this._ServiceRate = value; }
        }
        public bool IsBaseMin
        {
            get { return this._IsBaseMin; }
            set { this._IsBaseMin = value; }
        }
        /// <summary>
        /// BaseMinConsume is an int, so a value such as 99.5 cannot be held; only whole numbers
        /// fit.
        /// </summary>
        public int BaseMinConsume
        {
            get { return this._BaseMinConsume; }
            set { this._BaseMinConsume = value; }
        }
        public string OtherMinConsume
        {
            get { return this._OtherMinConsume; }
            set { this._OtherMinConsume = value; }
        }
        public string Remarks
        {
            get { return this._Remarks; }
            set { this._Remarks = value; }
        }
        #endregion 

    }
}
