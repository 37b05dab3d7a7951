/*
 * Generic base for the opKeepBeer table. InitOrm registers one FieldMap per column, linking each
 * column name to a protected field with its key flag, size and type code, then calls
 * BuildReflectinfo. The public properties read and write those same fields. Derived types pass
 * themselves as T, as OpKeepBeerEx does, so DataObject<T> methods work with that type. Columns ID,
 * TS and DF map to _ID, _TS and _DF, which are not declared in this class.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.dal.built
{
    [Serializable]
    [CacheAttribute]
    public class OpKeepBeer<T> : DataObject<T> where T : OpKeepBeer<T>, new()
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public OpKeepBeer()
        {
        }

        /// <summary>
        /// Every FieldName string must match a field declaration letter for letter, since the
        /// compiler does not check these strings. Adding a column means adding a map here, a field
        /// and a property together.
        /// </summary>
        protected override void InitOrm()
        {
            Orm o = new Orm();
            // The type name and Type come from GetType(), so a derived class such as OpKeepBeerEx
            // is registered under its own full name.
            o.TableMap.Init("opKeepBeer", this.GetType().FullName, this.GetType());

            FieldMap f;

            // ID is the only map with IsKey set to true, so it is the table's key.
            f = new FieldMap();
            f.ColumnName = "ID";
            f.FieldName = "_ID";
            f.IsKey = true;
            // MaxLength follows the column sizes in the table note: 4 for INT, 8 for DATETIME, 1
            // for BIT and the character count for NVARCHAR.
            f.MaxLength = 4;
            f.DataType = "I";
            o.AddNewFieldMap(f);

            // TS is a DATETIME column with no property declared in this class.
            f = new FieldMap();
            f.ColumnName = "TS";
            f.FieldName = "_TS";
            f.IsKey = false;
            f.MaxLength = 8;
            f.DataType = "DT";
            o.AddNewFieldMap(f);

            // DF is a BIT column mapped like the other flags, with no property in this class.
            f = new FieldMap();
            f.ColumnName = "DF";
            f.FieldName = "_DF";
            f.IsKey = false;
            f.MaxLength = 1;
            f.DataType = "B";
            o.AddNewFieldMap(f);

            // KeepNo holds at most 20 characters, matching its NVARCHAR(20) column.
            f = new FieldMap();
            f.ColumnName = "KeepNo";
            f.FieldName = "_KeepNo";
            f.IsKey = false;
            f.MaxLength = 20;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            // RoomID maps to a nullable int, unlike GoodsID and ProduceSiteID, so a record can
            // carry no room at all.
            f = new FieldMap();
            f.ColumnName = "RoomID";
            f.FieldName = "_RoomID";
            f.IsKey = false;
            f.MaxLength = 4;
            f.DataType = "I";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "RoomName";
            f.FieldName = "_RoomName";
            f.IsKey = false;
            f.MaxLength = 20;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "ReservationUser";
            f.FieldName = "_ReservationUser";
            f.IsKey = false;
            f.MaxLength = 30;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "Customer";
            f.FieldName = "_Customer";
            f.IsKey = false;
            f.MaxLength = 50;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "Telphone";
            f.FieldName = "_Telphone";
            f.IsKey = false;
            f.MaxLength = 20;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "GoodsID";
            f.FieldName = "_GoodsID";
            f.IsKey = false;
            f.MaxLength = 4;
            f.DataType = "I";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "GoodsName";
            f.FieldName = "_GoodsName";
            f.IsKey = false;
            f.MaxLength = 50;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            // KeepNum and RemainNum both use type N with decimal properties. The 9 repeats the
            // DECIMAL size listed in the table note.
            f = new FieldMap();
            f.ColumnName = "KeepNum";
            f.FieldName = "_KeepNum";
            f.IsKey = false;
            f.MaxLength = 9;
            f.DataType = "N";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "RemainNum";
            f.FieldName = "_RemainNum";
            f.IsKey = false;
            f.MaxLength = 9;
            f.DataType = "N";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "Unit";
            f.FieldName = "_Unit";
            f.IsKey = false;
            f.MaxLength = 10;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            // KeepDate is the column KeepBeer_GetAll ranges over.
            f = new FieldMap();
            f.ColumnName = "KeepDate";
            f.FieldName = "_KeepDate";
            f.IsKey = false;
            f.MaxLength = 8;
            f.DataType = "DT";
            o.AddNewFieldMap(f);

            // ExpireDate drives both the expiring and the expired queries in OpKeepBeerEx.
            f = new FieldMap();
            f.ColumnName = "ExpireDate";
            f.FieldName = "_ExpireDate";
            f.IsKey = false;
            f.MaxLength = 8;
            f.DataType = "DT";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "DutyUser";
            f.FieldName = "_DutyUser";
            f.IsKey = false;
            f.MaxLength = 20;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "ProduceSiteID";
            f.FieldName = "_ProduceSiteID";
            f.IsKey = false;
            f.MaxLength = 4;
            f.DataType = "I";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "ProduceSite";
            f.FieldName = "_ProduceSite";
            f.IsKey = false;
            f.MaxLength = 20;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "Remarks";
            f.FieldName = "_Remarks";
            f.IsKey = false;
            f.MaxLength = 500;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            // IsStocked is the flag all three OpKeepBeerEx queries require to be false.
            f = new FieldMap();
            f.ColumnName = "IsStocked";
            f.FieldName = "_IsStocked";
            f.IsKey = false;
            f.MaxLength = 1;
            f.DataType = "B";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "CreateTS";
            f.FieldName = "_CreateTS";
            f.IsKey = false;
            f.MaxLength = 8;
            f.DataType = "DT";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "CreateUser";
            f.FieldName = "_CreateUser";
            f.IsKey = false;
            f.MaxLength = 20;
            f.DataType = "S";
            o.AddNewFieldMap(f);

            f = new FieldMap();
            f.ColumnName = "IsBalance";
            f.FieldName = "_IsBalance";
            f.IsKey = false;
            f.MaxLength = 1;
            f.DataType = "B";
            o.AddNewFieldMap(f);

            // BalanceDate is stored as text of length 10, which exactly fits a yyyy-MM-dd date: 4
            // + 1 + 2 + 1 + 2 = 10.
            f = new FieldMap();
            f.ColumnName = "BalanceDate";
            f.FieldName = "_BalanceDate";
            f.IsKey = false;
            f.MaxLength = 10;
            f.DataType = "S";
            o.AddNewFieldMap(f);
            // Called after the last AddNewFieldMap, so every map is in place when it runs.
            o.BuildReflectinfo();
        }

        /// <summary>
        /// 取值或设置值KeepNo
        /// </summary>
        public System.String KeepNo
        {
            get
            { return _KeepNo; }
            set
            {
                _KeepNo = value;
            }
        }
        /// <summary>
        /// 取值或设置值RoomID
        /// </summary>
        public System.Int32? RoomID
        {
            // Returns null when the record has no room.
            get
            { return _RoomID; }
            set
            {
                _RoomID = value;
            }
        }
        /// <summary>
        /// 取值或设置值RoomName
        /// </summary>
        public System.String RoomName
        {
            get
            { return _RoomName; }
            set
            {
                _RoomName = value;
            }
        }
        /// <summary>
        /// 取值或设置值ReservationUser
        /// </summary>
        public System.String ReservationUser
        {
            get
            { return _ReservationUser; }
            set
            {
                _ReservationUser = value;
            }
        }
        /// <summary>
        /// 取值或设置值Customer
        /// </summary>
        public System.String Customer
        {
            get
            { return _Customer; }
            set
            {
                _Customer = value;
            }
        }
        /// <summary>
        /// 取值或设置值Telphone
        /// </summary>
        public System.String Telphone
        {
            get
            { return _Telphone; }
            set
            {
                _Telphone = value;
            }
        }
        /// <summary>
        /// 取值或设置值GoodsID
        /// </summary>
        public System.Int32 GoodsID
        {
            // Defaults to 0 on a new object until set or loaded.
            get
            { return _GoodsID; }
            set
            {
                _GoodsID = value;
            }
        }
        /// <summary>
        /// 取值或设置值GoodsName
        /// </summary>
        public System.String GoodsName
        {
            get
            { return _GoodsName; }
            set
            {
                _GoodsName = value;
            }
        }
        /// <summary>
        /// 取值或设置值KeepNum
        /// </summary>
        public System.Decimal KeepNum
        {
            get
            { return _KeepNum; }
            set
            {
                _KeepNum = value;
            }
        }
        /// <summary>
        /// 取值或设置值RemainNum
        /// </summary>
        public System.Decimal RemainNum
        {
            get
            { return _RemainNum; }
            set
            {
                _RemainNum = value;
            }
        }
        /// <summary>
        /// 取值或设置值Unit
        /// </summary>
        public System.String Unit
        {
            get
            { return _Unit; }
            set
            {
                _Unit = value;
            }
        }
        /// <summary>
        /// 取值或设置值KeepDate
        /// </summary>
        public System.DateTime KeepDate
        {
            // Defaults to DateTime.MinValue on a new object until set or loaded.
            get
            { return _KeepDate; }
            set
            {
                _KeepDate = value;
            }
        }
        /// <summary>
        /// 取值或设置值ExpireDate
        /// </summary>
        public System.DateTime ExpireDate
        {
            get
            { return _ExpireDate; }
            set
            {
                _ExpireDate = value;
            }
        }
        /// <summary>
        /// 取值或设置值DutyUser
        /// </summary>
        public System.String DutyUser
        {
            get
            { return _DutyUser; }
            set
            {
                _DutyUser = value;
            }
        }
        /// <summary>
        /// 取值或设置值ProduceSiteID
        /// </summary>
        public System.Int32 ProduceSiteID
        {
            get
            { return _ProduceSiteID; }
            set
            {
                _ProduceSiteID = value;
            }
        }
        /// <summary>
        /// 取值或设置值ProduceSite
        /// </summary>
        public System.String ProduceSite
        {
            get
            { return _ProduceSite; }
            set
            {
                _ProduceSite = value;
            }
        }
        /// <summary>
        /// 取值或设置值Remarks
        /// </summary>
        public System.String Remarks
        {
            get
            { return _Remarks; }
            set
            {
                _Remarks = value;
            }
        }
        /// <summary>
        /// 取值或设置值IsStocked
        /// </summary>
        public System.Boolean IsStocked
        {
            // False on a new object, which is the value the OpKeepBeerEx queries select.
            get
            { return _IsStocked; }
            set
            {
                _IsStocked = value;
            }
        }
        /// <summary>
        /// 取值或设置值CreateTS
        /// </summary>
        public System.DateTime CreateTS
        {
            get
            { return _CreateTS; }
            set
            {
                _CreateTS = value;
            }
        }
        /// <summary>
        /// 取值或设置值CreateUser
        /// </summary>
        public System.String CreateUser
        {
            get
            { return _CreateUser; }
            set
            {
                _CreateUser = value;
            }
        }
        /// <summary>
        /// 取值或设置值IsBalance
        /// </summary>
        public System.Boolean IsBalance
        {
            get
            { return _IsBalance; }
            set
            {
                _IsBalance = value;
            }
        }
        /// <summary>
        /// 取值或设置值BalanceDate
        /// </summary>
        public System.String BalanceDate
        {
            // Plain text, not a DateTime, so any format check is left to whoever sets it.
            get
            { return _BalanceDate; }
            set
            {
                _BalanceDate = value;
            }
        }
        //##*tablefields*##
        /*
ID    INT        
TS    DATETIME    8
DF    BIT    1
KeepNo    NVARCHAR    20
RoomID    INT        
RoomName    NVARCHAR    20
ReservationUser    NVARCHAR    30
Customer    NVARCHAR    50
Telphone    NVARCHAR    20
GoodsID    INT        
GoodsName    NVARCHAR    50
KeepNum    DECIMAL    9
RemainNum    DECIMAL    9
Unit    NVARCHAR    10
KeepDate    DATETIME    8
ExpireDate    DATETIME    8
DutyUser    NVARCHAR    20
ProduceSiteID    INT        
ProduceSite    NVARCHAR    20
Remarks    NVARCHAR    500
IsStocked    BIT    1
CreateTS    DATETIME    8
CreateUser    NVARCHAR    20
IsBalance    BIT    1
BalanceDate    NVARCHAR    10
      */

        protected string _KeepNo;
        /// <summary>
        /// Backing fields are protected so derived types reach them directly. Their names are the
        /// FieldName strings used in InitOrm.
        /// </summary>
        protected int? _RoomID;
        protected string _RoomName;
        protected string _ReservationUser;
        protected string _Customer;
        protected string _Telphone;
        /// <summary>
        /// GoodsID and ProduceSiteID are non-nullable, so an unset value reads as 0 instead of
        /// null.
        /// </summary>
        protected int _GoodsID;
        protected string _GoodsName;
        protected decimal _KeepNum;
        protected decimal _RemainNum;
        protected string _Unit;
        /// <summary>
        /// KeepDate and ExpireDate are non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        protected DateTime _KeepDate;
        protected DateTime _ExpireDate;
        protected string _DutyUser;
        protected int _ProduceSiteID;
        protected string _ProduceSite;
        protected string _Remarks;
        /// <summary>
        /// Both flags default to false on a new object.
        /// </summary>
        protected bool _IsStocked;
        protected DateTime _CreateTS;
        protected string _CreateUser;
        protected bool _IsBalance;
        /// <summary>
        /// The text field paired with the BalanceDate map of length 10.
        /// </summary>
        protected string _BalanceDate;
    }
}
