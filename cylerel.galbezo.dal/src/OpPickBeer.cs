/*
 * Holds one pick-beer record and maps it onto the opPickBeer table. It follows the same
 * data-object pattern as the other records: protected fields, pass-through properties, and an
 * InitOrm override that pairs each column with its field name, type code and length before
 * building reflection info. Besides its own fields, a record carries a keep-beer ID, the goods,
 * the quantity and an optional room, plus the OpCode and balance flags also found on the
 * room-opening record.
 */
using System;
using cylerel.cache;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
    /// <summary>
    /// 提酒
    /// </summary>
    [CacheAttribute()]
    [Serializable()]
    public class OpPickBeer<T> : DataObject<T>
        where T : OpPickBeer<T>, new()
    {
        /// <summary>
        /// The pick number is mapped with only 10 characters, which is half the 20 allowed for the
        /// OpCode on this same record.
        /// </summary>
        protected string _PickNo; //	提酒单号	
        protected int _KeepBeerID; //	存酒表ID	
        protected int _GoodsID; //	商品ID	
        protected string _GoodsName; //	商品名称	
        /// <summary>
        /// The quantity is decimal and mapped as "N", so fractional amounts such as 0.5 of a unit
        /// can be stored.
        /// </summary>
        protected decimal _PickNum; //	提取数量	
        protected string _Unit; //	单位	
        protected DateTime _PickDate; //	提取日期	
        protected string _DutyUser; //	提取人	
        protected string _CreateUser; //创建人
        protected string _Remarks; //	备注	
        /// <summary>
        /// Unlike the int RoomID on the room-opening and POS records, this one is nullable, so a
        /// pick can be recorded with no room.
        /// </summary>
        protected Nullable<int> _RoomID; //	包房ID	
        protected string _RoomName; //	包房名称	
        protected string _OpCode; //	营业单号	
        /// <summary>
        /// This is the same balance pair as on the room-opening record: a flag plus a 10-character
        /// text date.
        /// </summary>
        protected bool _IsBalance; //	是否结算	
        protected string _BalanceDate; //	结算日期
        /// <summary>
        /// An empty constructor, required by the new() constraint on T through the subclass's own
        /// parameterless constructor.
        /// </summary>
        public OpPickBeer()
        {
        }
        /// <summary>
        /// Builds the column-to-field map for this record: table name first, then one entry per
        /// column, then reflection info.
        /// </summary>
        protected override void InitOrm()
        {
            Orm orm = new Orm();
            // The map is registered under the runtime subclass's full name, because GetType()
            // returns the concrete type.
            orm.TableMap.Init("opPickBeer", this.GetType().FullName, this.GetType());
            FieldMap field;
            // Each column gets a new FieldMap, so settings never leak from one column to the next.
            field = new FieldMap();
            field.ColumnName = "ID";
            field.FieldName = "_ID";
            // ID is the only column marked as key in this map.
            field.IsKey = true;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            // TS and DF refer to fields that this class does not declare. The strings must match
            // fields available on the concrete type.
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
            field.ColumnName = "PickNo";
            field.FieldName = "_PickNo";
            field.IsKey = false;
            field.MaxLength = 10;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "KeepBeerID";
            field.FieldName = "_KeepBeerID";
            field.IsKey = false;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "GoodsID";
            field.FieldName = "_GoodsID";
            field.IsKey = false;
            field.MaxLength = 4;
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "GoodsName";
            field.FieldName = "_GoodsName";
            field.IsKey = false;
            field.MaxLength = 50;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "PickNum";
            field.FieldName = "_PickNum";
            field.IsKey = false;
            field.MaxLength = 9;
            field.DataType = "N";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "Unit";
            field.FieldName = "_Unit";
            field.IsKey = false;
            field.MaxLength = 10;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "PickDate";
            field.FieldName = "_PickDate";
            field.IsKey = false;
            field.MaxLength = 8;
            field.DataType = "DT";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "DutyUser";
            field.FieldName = "_DutyUser";
            field.IsKey = false;
            field.MaxLength = 20;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "CreateUser";
            field.FieldName = "_CreateUser";
            field.IsKey = false;
            field.MaxLength = 20;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "Remarks";
            field.FieldName = "_Remarks";
            field.IsKey = false;
            // Remarks may be up to 500 characters, the widest text column in this table.
            field.MaxLength = 500;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "RoomID";
            field.FieldName = "_RoomID";
            field.IsKey = false;
            field.MaxLength = 4;
            // This "I" mapping serves the nullable RoomID, so nullability comes from the field
            // type alone.
            field.DataType = "I";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "RoomName";
            field.FieldName = "_RoomName";
            field.IsKey = false;
            field.MaxLength = 20;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            field = new FieldMap();
            field.ColumnName = "OpCode";
            field.FieldName = "_OpCode";
            field.IsKey = false;
            // The OpCode length of 20 matches the OpCode mapping on the room-opening table, so any
            // code that fits one fits the other.
            field.MaxLength = 20;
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
            field.ColumnName = "BalanceDate";
            field.FieldName = "_BalanceDate";
            field.IsKey = false;
            field.MaxLength = 10;
            field.DataType = "S";
            orm.AddNewFieldMap(field);
            // Called last, once every mapping has been added.
            orm.BuildReflectinfo();
        }


        /// <summary>
        /// The accessors below only pass values through, and no setter validates or enforces the
        /// mapped lengths.
        /// </summary>
        public string PickNo
        {
            get
            {
                return _PickNo;
            }
            set
            {
                _PickNo = value;
            }
        }

        public int KeepBeerID
        {
            get
            {
                return _KeepBeerID;
            }
            set
            {
                _KeepBeerID = value;
            }
        }

        public int GoodsID
        {
            get
            {
                return _GoodsID;
            }
            set
            {
                _GoodsID = value;
            }
        }

        public string GoodsName
        {
            get
            {
                return _GoodsName;
            }
            set
            {
                _GoodsName = value;
            }
        }

        /// <summary>
        /// Decimal quantity with no sign or range check in the setter.
        /// </summary>
        public decimal PickNum
        {
            get
            {
                return _PickNum;
            }
            set
            {
                _PickNum = value;
            }
        }

        public string Unit
        {
            get
            {
                return _Unit;
            }
            set
            {
                _Unit = value;
            }
        }

        public DateTime PickDate
        {
            get
            {
                return _PickDate;
            }
            set
            {
                _PickDate = value;
            }
        }

        public string DutyUser
        {
            get
            {
                return _DutyUser;
            }
            set
            {
                _DutyUser = value;
            }
        }

        public string CreateUser
        {
            get
            {
                return _CreateUser;
            }
            set
            {
                _CreateUser = value;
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
        /// Null means the pick is not tied to a room. Callers must check HasValue before reading
        /// the number.
        /// </summary>
        public Nullable<int> RoomID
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

        public string RoomName
        {
            get
            {
                return _RoomName;
            }
            set
            {
                _RoomName = value;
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
        /// Text date with no format check at assignment.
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
    }
}
