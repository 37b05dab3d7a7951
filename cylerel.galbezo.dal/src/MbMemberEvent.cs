/*
 * Defines the generic persistent record for the mbMemberEvent table, closed by MbMemberEventEx as
 * MbMemberEvent<MbMemberEventEx> so the DataObject base works on the concrete type. Protected
 * fields hold one row's values, and public properties read and write them without checks. InitOrm
 * tells the ORM which column feeds which field: it registers the table, adds one FieldMap per
 * column, and finishes with BuildReflectinfo. The fields are named there by string, so renaming a
 * field needs the matching FieldName changed too.
 */
using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// mbMemberEvent表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class MbMemberEvent<T> : DataObject<T>  where T : MbMemberEvent<T>,new()
    {
		#region 变量

		/// <summary>
		/// MemberID
		/// </summary>
		protected Int32 _MemberID;

		/// <summary>
		/// CardID
		/// </summary>
		protected Int32 _CardID;

		/// <summary>
		/// EventType
		/// </summary>
		protected String _EventType;

		/// <summary>
		/// EventLog
		/// </summary>
		protected String _EventLog;

		/// <summary>
		/// CardLog
		/// </summary>
		protected String _CardLog;

		/// <summary>
		/// CreateUserName
		/// </summary>
		protected String _CreateUserName;

		/// <summary>
		/// CreateTime
		/// </summary>
		protected DateTime _CreateTime;

		/// <summary>
		/// BalanceDate
		/// </summary>
		protected String _BalanceDate;

		/// <summary>
		/// IsBalance
		/// </summary>
		protected Int32 _IsBalance;

		#endregion


		/// <summary>
		/// 构造函数
		/// </summary>
		public MbMemberEvent():base()
		{
		}

		#region 初始化对象属性

		/// <summary>
		/// 初始化对象属性
		/// </summary>
		protected override void InitOrm()
		{
			Orm _orm = new Orm();

			// GetType() returns the runtime type, so for MbMemberEventEx the table is registered
			// under the derived class's full name rather than under the generic base.
			_orm.TableMap.Init("mbMemberEvent",this.GetType().FullName,this.GetType());

			// Each column gets its own new FieldMap, filled with column name, backing field name,
			// key flag, maximum length and a type code before it is added.
			FieldMap _Field = new FieldMap();

			// ID is the only entry marked as key; ID, TS and DF point at _ID, _TS and _DF, which
			// are inherited from DataObject rather than declared here.
			_Field.ColumnName = "ID";
			_Field.FieldName = "_ID";
			_Field.IsKey = true;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "TS";
			_Field.FieldName = "_TS";
			_Field.IsKey = false;
			_Field.MaxLength = 8;
			_Field.DataType = "DT";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "DF";
			_Field.FieldName = "_DF";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "MemberID";
			_Field.FieldName = "_MemberID";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "CardID";
			_Field.FieldName = "_CardID";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// EventType is capped at 20 characters, while EventLog and CardLog below allow 500
			// each.
			_Field.ColumnName = "EventType";
			_Field.FieldName = "_EventType";
			_Field.IsKey = false;
			_Field.MaxLength = 20;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "EventLog";
			_Field.FieldName = "_EventLog";
			_Field.IsKey = false;
			_Field.MaxLength = 500;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "CardLog";
			_Field.FieldName = "_CardLog";
			_Field.IsKey = false;
			_Field.MaxLength = 500;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "CreateUserName";
			_Field.FieldName = "_CreateUserName";
			_Field.IsKey = false;
			_Field.MaxLength = 20;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "CreateTime";
			_Field.FieldName = "_CreateTime";
			_Field.IsKey = false;
			_Field.MaxLength = 8;
			_Field.DataType = "DT";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "BalanceDate";
			_Field.FieldName = "_BalanceDate";
			_Field.IsKey = false;
			_Field.MaxLength = 10;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "IsBalance";
			_Field.FieldName = "_IsBalance";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);


			// Runs only after all twelve entries have been added.
			_orm.BuildReflectinfo();
		}

		#endregion

		#region PublicProperties

		/// <summary>
		/// MemberID
		/// </summary>
		public Int32 MemberID
		{
			get
			{
				return this._MemberID;
			}
			set
			{
				this._MemberID = value;
			}
		}

		/// <summary>
		/// CardID
		/// </summary>
		public Int32 CardID
		{
			get
			{
				return this._CardID;
			}
			set
			{
				this._CardID = value;
			}
		}

		/// <summary>
		/// EventType
		/// </summary>
		public String EventType
		{
			get
			{
				return this._EventType;
			}
			set
			{
				this._EventType = value;
			}
		}

		/// <summary>
		/// EventLog
		/// </summary>
		public String EventLog
		{
			get
			{
				return this._EventLog;
			}
			set
			{
				this._EventLog = value;
			}
		}

		/// <summary>
		/// CardLog
		/// </summary>
		public String CardLog
		{
			get
			{
				return this._CardLog;
			}
			set
			{
				this._CardLog = value;
			}
		}

		/// <summary>
		/// CreateUserName
		/// </summary>
		public String CreateUserName
		{
			get
			{
				return this._CreateUserName;
			}
			set
			{
				this._CreateUserName = value;
			}
		}

		/// <summary>
		/// CreateTime
		/// </summary>
		public DateTime CreateTime
		{
			// CreateTime is a plain DateTime, so a record that never had it set reads
			// DateTime.MinValue rather than null.
			get
			{
				return this._CreateTime;
			}
			set
			{
				this._CreateTime = value;
			}
		}

		/// <summary>
		/// BalanceDate
		/// </summary>
		public String BalanceDate
		{
			// BalanceDate is held as text, not as a DateTime; the map limits it to 10 characters.
			get
			{
				return this._BalanceDate;
			}
			set
			{
				this._BalanceDate = value;
			}
		}

		/// <summary>
		/// IsBalance
		/// </summary>
		public Int32 IsBalance
		{
			// IsBalance is an Int32 with no range check in the setter; any integer is stored as
			// given.
			get
			{
				return this._IsBalance;
			}
			set
			{
				this._IsBalance = value;
			}
		}

		#endregion

	}
}
