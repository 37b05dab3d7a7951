/*
 * Holds one POS-slip header and maps it onto the opPos table. It uses the same pattern as the
 * other records: protected fields, pass-through properties, and an InitOrm override that lists
 * each column with its field name, type code and length, then builds reflection info. The amount
 * due and the amount actually paid are stored side by side, with no computed difference. Three
 * flags record invoicing, balancing and whether the slip is closed.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo;


namespace cylerel.galbezo.dal
{
    /// <summary>
    /// POS机单据头表
    /// </summary>
    [CacheAttribute()]
    [Serializable()]
    public class OpPos<T> : DataObject<T>
        where T : OpPos<T>, new()
    {
        /// <summary>
        /// The POS mode is text mapped to 20 characters, and this class places no fixed set of
        /// values on it.
        /// </summary>
        protected string _PosMode; //	Pos刷卡模式	
        protected string _OpCode; //	营业单号	
        protected string _PosCode; //	POS流水	
        protected int _RoomID; //	包厢ID
        /// <summary>
        /// The amount due and the amount paid (next line) are separate stored decimals. Any
        /// shortfall or overpayment is left for callers to compute, for example 120.00 due minus
        /// 100.00 paid leaves 20.00.
        /// </summary>
        protected decimal _TotalAmount; //	应收款	
        protected decimal _TruePayAmount; //	实收款	
        protected int _PosUserID; //	POS上传用户ID	
        protected string _PosUserName; //	POS上传用户名	
        protected string _DutyUserName; //	责任人名	
        protected bool _IsInvoice; //	是否开票	
        protected DateTime _UpdateTime; //	上传时间	
        /// <summary>
        /// Unlike the nullable UpdateUserID on the room-opening record, this is a plain int. An
        /// unset value therefore reads as 0, not null.
        /// </summary>
        protected int _UpdateUserID; //	修改人ID	
        protected string _BalanceDate; //	结算日期	
        protected bool _IsBalance; //	是否结算	
        /// <summary>
        /// The slip copy text is mapped to at most 100 characters.
        /// </summary>
        protected string _SubSummary; //	小票副本	
        protected string _Remarks; //备注	
        /// <summary>
        /// This closed flag is separate from IsBalance, so a record can be balanced without being
        /// closed, and the reverse.
        /// </summary>
        protected bool _IsClear; //是否完结


        /// <summary>
        /// An empty constructor that satisfies the chain from T's required parameterless
        /// constructor.
        /// </summary>
        public OpPos()
        {
        }
        /// <summary>
        /// Builds this record's column map in the same fixed order: table, one entry per column,
        /// then reflection info.
        /// </summary>
        protected override void InitOrm()
        {
            Orm orm = new Orm();
            // The table name is opPos, and the map is keyed by the runtime subclass's full name
            // from GetType().
            orm.TableMap.Init("opPos", this.GetType().FullName, this.GetType());
            FieldMap field;
            field = new FieldMap();
            field.ColumnName = "ID";
            field.FieldName = "_ID";
            // ID is the only key column, which matches the other records.
            field.IsKey = true;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "TS";
            // TS and DF are mapped to field names that are not declared in this class, so those
            // names must exist on the concrete type.
            field.FieldName = "_TS";
            field.IsKey = false;
            field.MaxLength = 8;
            field.DataType = "DT";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "DF";
            field.FieldName = "_DF";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "PosMode";
            field.FieldName = "_PosMode";
            field.IsKey = false;
            field.MaxLength = 20;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "OpCode";
            field.FieldName = "_OpCode";
            field.IsKey = false;
            // This is the same 20-character OpCode length as on the room-opening and pick-beer
            // tables.
            field.MaxLength = 20;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "PosCode";
            field.FieldName = "_PosCode";
            field.IsKey = false;
            field.MaxLength = 20;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "RoomID";
            field.FieldName = "_RoomID";
            field.IsKey = false;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "TotalAmount";
            field.FieldName = "_TotalAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "TruePayAmount";
            field.FieldName = "_TruePayAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "PosUserID";
            field.FieldName = "_PosUserID";
            field.IsKey = false;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "PosUserName";
            field.FieldName = "_PosUserName";
            field.IsKey = false;
            field.MaxLength = 30;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "DutyUserName";
            field.FieldName = "_DutyUserName";
            field.IsKey = false;
            field.MaxLength = 30;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "IsInvoice";
            field.FieldName = "_IsInvoice";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "UpdateTime";
            field.FieldName = "_UpdateTime";
            field.IsKey = false;
            field.MaxLength = 8;
            field.DataType = "DT";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "UpdateUserID";
            field.FieldName = "_UpdateUserID";
            field.IsKey = false;
            // Mapped as "I" like the other user IDs. Here the field itself is a non-nullable int.
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "BalanceDate";
            field.FieldName = "_BalanceDate";
            field.IsKey = false;
            field.MaxLength = 10;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "IsBalance";
            field.FieldName = "_IsBalance";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "SubSummary";
            field.FieldName = "_SubSummary";
            field.IsKey = false;
            // The 100-character cap applies to the slip copy, which is wider than the 50 allowed
            // for Remarks.
            field.MaxLength = 100;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "Remarks";
            field.FieldName = "_Remarks";
            field.IsKey = false;
            field.MaxLength = 50;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "IsClear";
            field.FieldName = "_IsClear";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            // Runs after the final mapping. Any column added later must be mapped above this line.
            orm.BuildReflectinfo();
        }

        /// <summary>
        /// From here on, the properties only read and write their backing fields, with no
        /// validation or length checks.
        /// </summary>
        public string PosMode
        {
            get
            {
                return _PosMode;
            }
            set
            {
                _PosMode = value;
            }
        }

        public string OpCode
        {
            get
            {
                return _OpCode;
            }
            set
            {
                _OpCode = value;
            }
        }

        public string PosCode
        {
            get
            {
                return _PosCode;
            }
            set
            {
                _PosCode = value;
            }
        }

        public int RoomID
        {
            get
            {
                return _RoomID;
            }
            set
            {
                _RoomID = value;
            }
        }

        /// <summary>
        /// A stored amount due. Changing TruePayAmount leaves it unchanged, and the reverse also
        /// holds.
        /// </summary>
        public decimal TotalAmount
        {
            get
            {
                return _TotalAmount;
            }
            set
            {
                _TotalAmount = value;
            }
        }

        /// <summary>
        /// The amount actually received, kept independently of TotalAmount with no comparison in
        /// this class.
        /// </summary>
        public decimal TruePayAmount
        {
            get
            {
                return _TruePayAmount;
            }
            set
            {
                _TruePayAmount = value;
            }
        }

        public int PosUserID
        {
            get
            {
                return _PosUserID;
            }
            set
            {
                _PosUserID = value;
            }
        }

        public string PosUserName
        {
            get
            {
                return _PosUserName;
            }
            set
            {
                _PosUserName = value;
            }
        }

        public string DutyUserName
        {
            get
            {
                return _DutyUserName;
            }
            set
            {
                _DutyUserName = value;
            }
        }

        public bool IsInvoice
        {
            get
            {
                return _IsInvoice;
            }
            set
            {
                _IsInvoice = value;
            }
        }

        public DateTime UpdateTime
        {
            get
            {
                return _UpdateTime;
            }
            set
            {
                _UpdateTime = value;
            }
        }

        /// <summary>
        /// A plain int. Callers cannot store "no user" here except by using a value such as 0.
        /// </summary>
        public int UpdateUserID
        {
            get
            {
                return _UpdateUserID;
            }
            set
            {
                _UpdateUserID = value;
            }
        }

        public string BalanceDate
        {
            get
            {
                return _BalanceDate;
            }
            set
            {
                _BalanceDate = value;
            }
        }

        public bool IsBalance
        {
            get
            {
                return _IsBalance;
            }
            set
            {
                _IsBalance = value;
            }
        }

        public string SubSummary
        {
            get
            {
                return _SubSummary;
            }
            set
            {
                _SubSummary = value;
            }
        }

        public string Remarks
        {
            get
            {
                return _Remarks;
            }
            set
            {
                _Remarks = value;
            }
        }

        /// <summary>
        /// A simple flag with no link in this class to IsBalance or BalanceDate.
        /// </summary>
        public bool IsClear
        {
            get
            {
                return _IsClear;
            }
            set
            {
                _IsClear = value;
            }
        }
    }
}
