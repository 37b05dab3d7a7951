/*
 * Maps rows of the opOrders table to objects that describe an order. An order holds its codes and
 * type, the card entered, the room, who created it and when, whether it is balanced and on which
 * date, the POS and cashier details, the pay mode and a free-text customer requirement. InitOrm
 * registers the same ID, TS and DF maps as the other models here. It then adds one field map per
 * column, linking the column name, the protected field, a type code and a length, and finally
 * calls BuildReflectinfo. The properties are plain get/set wrappers over those fields, and T is
 * the concrete subclass, such as OpOrdersEx.
 */
using System;
using cylerel.cache;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// OpOrders的ORM模型基类(可以有自已经定义改类)
	/// OpOrders=>opOrders
	/// </summary>
	[Serializable]
	[cylerel.cache.Cache()]
	public class OpOrders<T> : DataObject<T> where T : OpOrders<T>, new ()
	{
		#region member variable
		protected string _OpCode;
		protected string _OrderType;
		protected string _InputCard;
		protected string _OrderCode;
		protected int _RoomID;
		protected DateTime _CreateTime;
		protected string _CreateUserName;
		protected int _CreateUserID;
		protected bool _IsBalance;
		/// <summary>
		/// BalanceDate is held as a string, not a DateTime, and is mapped with type code S and
		/// length 10.
		/// </summary>
		protected string _BalanceDate;
		/// <summary>
		/// PosID, CashTime and CashUserID are nullable. OpOrdersEx.GetPosing selects open orders
		/// whose posid and CashUserID columns are both null.
		/// </summary>
		protected Nullable<int> _PosID;
		protected Nullable<DateTime> _CashTime;
		protected string _CashUserName;
		protected Nullable<int> _CashUserID;
		protected string _PayModeName;
		/// <summary>
		/// At 500, CustomerRequirement has the largest mapping length of any column in this table.
		/// </summary>
		protected string _CustomerRequirement;
		#endregion

		#region 构造函数
		/// <summary>
		/// The field values are left at their type defaults here: null for strings and nullables, 0
		/// for ints, false for IsBalance.
		/// </summary>
		public OpOrders() : base() { }
		#endregion

		#region 初始化ORM模型
		/// <summary>
		/// The AddNewFieldMap calls follow the order of the field declarations above, after ID, TS
		/// and DF.
		/// </summary>
		protected override void InitOrm()
		{
			/*添加表映射信息*/
			Orm orm = new cylerel.dal.Orm();
			// this.GetType() gives the runtime type, so for an OpOrdersEx instance the name passed
			// is cylerel.galbezo.dal.OpOrdersEx.
			orm.TableMap.Init("opOrders", this.GetType().FullName, this.GetType());
			cylerel.dal.FieldMap f;
			// ID is the only map with IsKey set to true; every other column in this table is
			// mapped as non-key.
			f = new cylerel.dal.FieldMap();
            f.ColumnName = "ID";
            f.FieldName = "_ID";
            f.IsKey =  true;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "TS";
            f.FieldName = "_TS";
            f.IsKey =  false;
            f.MaxLength=8;
            f.DataType="DT";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "DF";
            f.FieldName = "_DF";
            f.IsKey =  false;
            f.MaxLength=1;
            f.DataType="B";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "OpCode";
            f.FieldName = "_OpCode";
            f.IsKey =  false;
            f.MaxLength=20;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "OrderType";
            f.FieldName = "_OrderType";
            f.IsKey =  false;
            f.MaxLength=20;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "InputCard";
            f.FieldName = "_InputCard";
            f.IsKey =  false;
            f.MaxLength=30;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "OrderCode";
            f.FieldName = "_OrderCode";
            f.IsKey =  false;
            f.MaxLength=20;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "RoomID";
            f.FieldName = "_RoomID";
            f.IsKey =  false;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            // CreateTime is a non-nullable DateTime, while CashTime further down is nullable; both
            // use type code DT and length 8.
            f = new cylerel.dal.FieldMap();
            f.ColumnName = "CreateTime";
            f.FieldName = "_CreateTime";
            f.IsKey =  false;
            f.MaxLength=8;
            f.DataType="DT";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "CreateUserName";
            f.FieldName = "_CreateUserName";
            f.IsKey =  false;
            f.MaxLength=30;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "CreateUserID";
            f.FieldName = "_CreateUserID";
            f.IsKey =  false;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            // IsBalance uses bool code B. OpOrdersEx compares this column with 0 to find orders
            // that are still open.
            f = new cylerel.dal.FieldMap();
            f.ColumnName = "IsBalance";
            f.FieldName = "_IsBalance";
            f.IsKey =  false;
            f.MaxLength=1;
            f.DataType="B";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "BalanceDate";
            f.FieldName = "_BalanceDate";
            f.IsKey =  false;
            f.MaxLength=10;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "PosID";
            f.FieldName = "_PosID";
            f.IsKey =  false;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "CashTime";
            f.FieldName = "_CashTime";
            f.IsKey =  false;
            f.MaxLength=8;
            f.DataType="DT";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "CashUserName";
            f.FieldName = "_CashUserName";
            f.IsKey =  false;
            f.MaxLength=30;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "CashUserID";
            f.FieldName = "_CashUserID";
            f.IsKey =  false;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "PayModeName";
            f.FieldName = "_PayModeName";
            f.IsKey =  false;
            f.MaxLength=30;
            f.DataType="S";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "CustomerRequirement";
            f.FieldName = "_CustomerRequirement";
            f.IsKey =  false;
            f.MaxLength=500;
            f.DataType="S";
            orm.AddNewFieldMap(f);


			// Called only once every one of the nineteen field maps is in place.
			orm.BuildReflectinfo();
		}
		#endregion

		#region 映射字段信息
		public string OpCode
		{
			get { return this._OpCode; }
			set { this._OpCode = value; }
		}

		public string OrderType
		{
			get { return this._OrderType; }
			set { this._OrderType = value; }
		}

		public string InputCard
		{
			get { return this._InputCard; }
			set { this._InputCard = value; }
		}

		public string OrderCode
		{
			get { return this._OrderCode; }
			set { this._OrderCode = value; }
		}

		public int RoomID
		{
			get { return this._RoomID; }
			set { this._RoomID = value; }
		}

		/// <summary>
		/// Holds DateTime.MinValue until something assigns it, because the field is a non-nullable
		/// DateTime.
		/// </summary>
		public DateTime CreateTime
		{
			get { return this._CreateTime; }
			set { this._CreateTime = value; }
		}

		public string CreateUserName
		{
			get { return this._CreateUserName; }
			set { this._CreateUserName = value; }
		}

		public int CreateUserID
		{
			get { return this._CreateUserID; }
			set { this._CreateUserID = value; }
		}

		public bool IsBalance
		{
			get { return this._IsBalance; }
			set { this._IsBalance = value; }
		}

		public string BalanceDate
		{
			get { return this._BalanceDate; }
			set { this._BalanceDate = value; }
		}

		/// <summary>
		/// Returns null when no POS is set. Reading .Value on it then throws, so callers should
		/// check HasValue first.
		/// </summary>
		public Nullable<int> PosID
		{
			get { return this._PosID; }
			set { this._PosID = value; }
		}

		public Nullable<DateTime> CashTime
		{
			get { return this._CashTime; }
			set { this._CashTime = value; }
		}

		public string CashUserName
		{
			get { return this._CashUserName; }
			set { this._CashUserName = value; }
		}

		/// <summary>
		/// Null when no cashier user is set; GetPosing treats this null as part of what makes an
		/// order still open.
		/// </summary>
		public Nullable<int> CashUserID
		{
			get { return this._CashUserID; }
			set { this._CashUserID = value; }
		}

		public string PayModeName
		{
			get { return this._PayModeName; }
			set { this._PayModeName = value; }
		}

		public string CustomerRequirement
		{
			get { return this._CustomerRequirement; }
			set { this._CustomerRequirement = value; }
		}

		#endregion

	}
}
