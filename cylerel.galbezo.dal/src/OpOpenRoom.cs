/*
 * Holds one room-opening record and maps it onto the opOpenRoom table. The data sits in protected
 * fields, and public properties pass values in and out of those fields with no checks. The InitOrm
 * override builds the table map: each entry pairs a column name with a backing-field name, a type
 * code and a length, and BuildReflectinfo runs once all entries are added. The self-referencing
 * constraint on T means the type argument must be a concrete subclass with a parameterless
 * constructor. Every money total is a stored value set by callers, and nothing here derives one
 * amount from another.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo;


namespace cylerel.galbezo.dal
{
    /// <summary>
    /// 开房记录
    /// </summary>
    [CacheAttribute()]
    [Serializable()]
    public class OpOpenRoom<T> : DataObject<T>
        where T : OpOpenRoom<T>, new()
    {
        /// <summary>
        /// Each field declared below has exactly one FieldMap entry in InitOrm. The FieldName
        /// string there spells the field, underscore included, so renaming a field without changing
        /// that string breaks the link to its column.
        /// </summary>
        protected string _OpCode; //	营业单号	
        protected int _RoomID; //	包厢ID	
        protected string _CheckOutMode; //结账模式
        protected DateTime _CreateTime; //	开房时间	
        protected string _CreateUserName; //	开房人	
        protected int _CreateUserID; //	开房用户ID	
        /// <summary>
        /// This is a plain DateTime, so a room that is not yet checked out still holds
        /// default(DateTime) unless a caller assigns it. Only the user ID on the next line can be
        /// null.
        /// </summary>
        protected DateTime _UpdateTime; //	退房时间	
        /// <summary>
        /// This is the one nullable field in the class. It lets a record exist before anyone has
        /// checked the room out, and the "I" mapping for it is the same as for non-nullable ints.
        /// </summary>
        protected Nullable<int> _UpdateUserID; //	退房用户ID	
        protected bool _IsService; //	是否服务	
        /// <summary>
        /// This is an int percent, so only whole percentages fit. For example, with a rate of 10
        /// and front consumption of 350.00, the formula in the field comment gives 350.00 * 10 /
        /// 100 = 35.00.
        /// </summary>
        protected int _ServiceRate; //	服务费百分比前台服务费=前台消费*服务费百分比/100	
        protected string _DeServiceUserName; //	服务费减免人	
        protected bool _IsMinConsume; //	是否收取最低消费	
        /// <summary>
        /// Unlike the decimal amounts further down, this is an int and is mapped as "I", so the
        /// minimum charge holds whole units only.
        /// </summary>
        protected int _MinConsume; //	包房最低消费金额	
        protected string _DeConsumeUserName; //	最低消费减免人	
        protected bool _IsFullDiscount; //	是否整单打折	
        /// <summary>
        /// This is an int, and nothing in this class limits its range. How the number is applied as
        /// a discount is left to the code that fills and reads it.
        /// </summary>
        protected int _DiscountRate; //	整单折扣	
        protected string _DiscountUserName; //	整单打折审批人
        protected bool _IsMember; //是否是会员结账

        /// <summary>
        /// 商品消费总金额 
        /// </summary>
        protected decimal _BusinessAmount; //	商品消费总金额	
        /// <summary>
        /// The amounts are decimal and mapped with type code "N", so currency keeps exact
        /// fractional digits instead of suffering binary floating-point rounding.
        /// </summary>
        protected decimal _NonBusinessAmount; //	非商品消费总金额	
        protected decimal _ConsumeAmount; //	消费金额 
        protected decimal _CostAmount; //	成本金额	
        protected decimal _PresentAmount; //	赠送金额	
        protected decimal _DiscountAmount; //	折扣金额	
        protected decimal _ServiceAmount; //	服务费金额	
        protected decimal _MinConsumeLackAmount; //	最低消费未收费金额	
        /// <summary>
        /// This is stored, not computed. Changing the consume, discount, service or present amounts
        /// does not touch it, so callers must keep it consistent with them.
        /// </summary>
        protected decimal _TotalAmount; //	应收金额	
        protected bool _IsBalance; //	是否结算	
        /// <summary>
        /// The balance date is kept as text, not as DateTime, and its mapping allows 10 characters.
        /// That is exactly enough for a yyyy-MM-dd form.
        /// </summary>
        protected string _BalanceDate; //	结算日期	
        protected string _Ext1; //	备用	
        protected string _PresentRemarks; //	赠送备注

        /// <summary>
        /// The body is empty. Because of the new() constraint, any concrete T needs a public
        /// parameterless constructor, and that constructor chains to this one.
        /// </summary>
        public OpOpenRoom()
        {
        }
        /// <summary>
        /// Overrides the base hook that describes storage. The steps are: name the table, add one
        /// FieldMap per column, then build reflection info as the final step.
        /// </summary>
        protected override void InitOrm()
        {
            // The map is built fresh on every call to this method rather than being reused.
            Orm orm = new Orm();
            // this.GetType() returns the runtime type, which is the concrete subclass rather than
            // OpOpenRoom<T>. The table map is therefore registered under that subclass's full
            // name.
            orm.TableMap.Init("opOpenRoom", this.GetType().FullName, this.GetType());
            FieldMap field;
            // A new FieldMap is created for every column, so no key flag, length or type code
            // carries over from the previous column.
            field = new FieldMap();
            field.ColumnName = "ID";
            field.FieldName = "_ID";
            // Only the ID mapping sets IsKey to true, which makes ID the single key column in this
            // table map.
            field.IsKey = true;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            // TS and DF name fields that this class does not declare. Their FieldName strings must
            // still match fields that can be reached on the concrete type.
            field.ColumnName = "TS";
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
            field.ColumnName = "OpCode";
            field.FieldName = "_OpCode";
            field.IsKey = false;
            // For "S" columns MaxLength varies per column (20 here, 30 for user names, 200 for
            // remarks). Int, date-time and flag columns repeat 4, 8 and 1 throughout.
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
            field.ColumnName = "CheckOutMode";
            field.FieldName = "_CheckOutMode";
            field.IsKey = false;
            field.MaxLength = 30;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "CreateTime";
            field.FieldName = "_CreateTime";
            field.IsKey = false;
            field.MaxLength = 8;
            field.DataType = "DT";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "CreateUserName";
            field.FieldName = "_CreateUserName";
            field.IsKey = false;
            field.MaxLength = 30;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "CreateUserID";
            field.FieldName = "_CreateUserID";
            field.IsKey = false;
            field.MaxLength = 4;
            field.DataType = "I";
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
            field.MaxLength = 4;
            // This "I" mapping serves a Nullable<int> field. The nullability is carried only by
            // the field's type, not by the map.
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "IsService";
            field.FieldName = "_IsService";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "ServiceRate";
            field.FieldName = "_ServiceRate";
            field.IsKey = false;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "DeServiceUserName";
            field.FieldName = "_DeServiceUserName";
            field.IsKey = false;
            field.MaxLength = 30;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "IsMinConsume";
            field.FieldName = "_IsMinConsume";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "MinConsume";
            field.FieldName = "_MinConsume";
            field.IsKey = false;
            field.MaxLength = 4;
            // This column keeps type code "I" because _MinConsume is an int. Switching the field
            // to decimal would also require "N" here.
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "DeConsumeUserName";
            field.FieldName = "_DeConsumeUserName";
            field.IsKey = false;
            field.MaxLength = 30;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "IsFullDiscount";
            field.FieldName = "_IsFullDiscount";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "DiscountRate";
            field.FieldName = "_DiscountRate";
            field.IsKey = false;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "DiscountUserName";
            field.FieldName = "_DiscountUserName";
            field.IsKey = false;
            field.MaxLength = 30;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "IsMember";
            field.FieldName = "_IsMember";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "BusinessAmount";
            field.FieldName = "_BusinessAmount";
            field.IsKey = false;
            // Every decimal amount in this table uses "N" with MaxLength 9. A new amount column
            // should follow the same pair.
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "NonBusinessAmount";
            field.FieldName = "_NonBusinessAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "ConsumeAmount";
            field.FieldName = "_ConsumeAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "CostAmount";
            field.FieldName = "_CostAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "PresentAmount";
            field.FieldName = "_PresentAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "DiscountAmount";
            field.FieldName = "_DiscountAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "ServiceAmount";
            field.FieldName = "_ServiceAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "MinConsumeLackAmount";
            field.FieldName = "_MinConsumeLackAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "TotalAmount";
            field.FieldName = "_TotalAmount";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "IsBalance";
            field.FieldName = "_IsBalance";
            field.IsKey = false;
            field.MaxLength = 1;
            field.DataType = "B";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "BalanceDate";
            field.FieldName = "_BalanceDate";
            field.IsKey = false;
            // The date-as-text column is capped at 10 characters, so longer date-time strings
            // exceed the mapped length.
            field.MaxLength = 10;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "Ext1";
            field.FieldName = "_Ext1";
            field.IsKey = false;
            field.MaxLength = 50;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "PresentRemarks";
            field.FieldName = "_PresentRemarks";
            field.IsKey = false;
            // At 200, this is the longest text column in the table.
            field.MaxLength = 200;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            // Runs after the last AddNewFieldMap. Any new column mapping belongs above this call.
            orm.BuildReflectinfo();
        }

        /// <summary>
        /// From here on, every accessor simply passes the value through. No setter trims, validates
        /// or checks the mapped lengths, so, for example, a 25-character OpCode is accepted at
        /// assignment.
        /// </summary>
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

        public string CheckOutMode
        {
            get
            {
                return _CheckOutMode;
            }
            set
            {
                _CheckOutMode = value;
            }
        }

        public DateTime CreateTime
        {
            get
            {
                return _CreateTime;
            }
            set
            {
                _CreateTime = value;
            }
        }

        public string CreateUserName
        {
            get
            {
                return _CreateUserName;
            }
            set
            {
                _CreateUserName = value;
            }
        }

        public int CreateUserID
        {
            get
            {
                return _CreateUserID;
            }
            set
            {
                _CreateUserID = value;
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
        /// Null here means no checkout user has been recorded yet. Callers reading it need
        /// .HasValue or a null check before using the number.
        /// </summary>
        public Nullable<int> UpdateUserID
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

        public bool IsService
        {
            get
            {
                return _IsService;
            }
            set
            {
                _IsService = value;
            }
        }

        /// <summary>
        /// A setter with no checks, so negative or very large percentages pass through unchanged.
        /// </summary>
        public int ServiceRate
        {
            get
            {
                return _ServiceRate;
            }
            set
            {
                _ServiceRate = value;
            }
        }

        public string DeServiceUserName
        {
            get
            {
                return _DeServiceUserName;
            }
            set
            {
                _DeServiceUserName = value;
            }
        }

        public bool IsMinConsume
        {
            get
            {
                return _IsMinConsume;
            }
            set
            {
                _IsMinConsume = value;
            }
        }

        /// <summary>
        /// Whole-unit int value, and it takes effect only if the caller also sets IsMinConsume.
        /// </summary>
        public int MinConsume
        {
            get
            {
                return _MinConsume;
            }
            set
            {
                _MinConsume = value;
            }
        }

        public string DeConsumeUserName
        {
            get
            {
                return _DeConsumeUserName;
            }
            set
            {
                _DeConsumeUserName = value;
            }
        }

        public bool IsFullDiscount
        {
            get
            {
                return _IsFullDiscount;
            }
            set
            {
                _IsFullDiscount = value;
            }
        }

        /// <summary>
        /// The raw int stored for the whole-bill discount. Its scale is decided by the code that
        /// applies it.
        /// </summary>
        public int DiscountRate
        {
            get
            {
                return _DiscountRate;
            }
            set
            {
                _DiscountRate = value;
            }
        }

        public string DiscountUserName
        {
            get
            {
                return _DiscountUserName;
            }
            set
            {
                _DiscountUserName = value;
            }
        }

        public bool IsMember
        {
            get
            {
                return _IsMember;
            }
            set
            {
                _IsMember = value;
            }
        }

        public decimal BusinessAmount
        {
            get
            {
                return _BusinessAmount;
            }
            set
            {
                _BusinessAmount = value;
            }
        }

        public decimal NonBusinessAmount
        {
            get
            {
                return _NonBusinessAmount;
            }
            set
            {
                _NonBusinessAmount = value;
            }
        }

        public decimal ConsumeAmount
        {
            get
            {
                return _ConsumeAmount;
            }
            set
            {
                _ConsumeAmount = value;
            }
        }

        public decimal CostAmount
        {
            get
            {
                return _CostAmount;
            }
            set
            {
                _CostAmount = value;
            }
        }

        public decimal PresentAmount
        {
            get
            {
                return _PresentAmount;
            }
            set
            {
                _PresentAmount = value;
            }
        }

        public decimal DiscountAmount
        {
            get
            {
                return _DiscountAmount;
            }
            set
            {
                _DiscountAmount = value;
            }
        }

        public decimal ServiceAmount
        {
            get
            {
                return _ServiceAmount;
            }
            set
            {
                _ServiceAmount = value;
            }
        }

        public decimal MinConsumeLackAmount
        {
            get
            {
                return _MinConsumeLackAmount;
            }
            set
            {
                _MinConsumeLackAmount = value;
            }
        }

        /// <summary>
        /// Assigning the component amounts never changes this value. The total must be set
        /// explicitly whenever they change.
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

        /// <summary>
        /// Text date with no format check, so any string can be stored here, including ones longer
        /// than 10 characters.
        /// </summary>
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

        public string Ext1
        {
            get
            {
                return _Ext1;
            }
            set
            {
                _Ext1 = value;
            }
        }

        /// <summary>
        /// Free text with no length check in the setter, even though the mapping allows 200
        /// characters.
        /// </summary>
        public string PresentRemarks
        {
            get
            {
                return _PresentRemarks;
            }
            set
            {
                _PresentRemarks = value;
            }
        }
    }
}
