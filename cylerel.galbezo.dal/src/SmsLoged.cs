/*
 * Defines the generic persistent record for the SmsLoged table, with one protected field and one
 * public property per column and an InitOrm that maps columns to fields for the DataObject base.
 * The constraint requires T to derive from SmsLoged<T> and have a public parameterless
 * constructor, so T is a concrete subclass naming itself and base methods work on that type.
 * InitOrm registers the table under the runtime type, adds one FieldMap per column in turn, and
 * ends with BuildReflectinfo. Properties store whatever they are given; the lengths in the map are
 * not checked by them.
 */
using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// SmsLoged表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class SmsLoged<T> : DataObject<T>  where T : SmsLoged<T>,new()
    {
		#region 变量

		/// <summary>
		/// CategoryName
		/// </summary>
		protected String _CategoryName;

		/// <summary>
		/// Telphone
		/// </summary>
		protected String _Telphone;

		/// <summary>
		/// Sms
		/// </summary>
		protected String _Sms;

		/// <summary>
		/// UpdateTime
		/// </summary>
		protected DateTime _UpdateTime;

		/// <summary>
		/// SendTime
		/// </summary>
		protected DateTime _SendTime;

		/// <summary>
		/// Result
		/// </summary>
		protected Int32 _Result;

		/// <summary>
		/// BalanceDate
		/// </summary>
		protected String _BalanceDate;

		/// <summary>
		/// IsBalance
		/// </summary>
		protected Int32 _IsBalance;

		/// <summary>
		/// Success
		/// </summary>
		protected Boolean _Success;

		/// <summary>
		/// ResultCode
		/// </summary>
		protected String _ResultCode;

		/// <summary>
		/// ResultMsg
		/// </summary>
		protected String _ResultMsg;

		/// <summary>
		/// ThirdID
		/// </summary>
		protected String _ThirdID;

		/// <summary>
		/// Extend
		/// </summary>
		protected String _Extend;

		/// <summary>
		/// SmsParam
		/// </summary>
		protected String _SmsParam;

		#endregion


		/// <summary>
		/// 构造函数
		/// </summary>
		public SmsLoged():base()
		{
		}

		#region 初始化对象属性

		/// <summary>
		/// 初始化对象属性
		/// </summary>
		protected override void InitOrm()
		{
			Orm _orm = new Orm();

			// this.GetType() gives the runtime subclass, so the table is registered under that
			// class's full name and type.
			_orm.TableMap.Init("SmsLoged",this.GetType().FullName,this.GetType());

			// Each column gets a new FieldMap carrying the column name, the backing field's name
			// as a string, the key flag, a maximum length and a type code.
			FieldMap _Field = new FieldMap();

			// ID is the key; it, TS and DF bind to _ID, _TS and _DF, which are inherited from
			// DataObject and not declared in this class.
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

			// CategoryName is text capped at 20 characters in the map.
			_Field.ColumnName = "CategoryName";
			_Field.FieldName = "_CategoryName";
			_Field.IsKey = false;
			_Field.MaxLength = 20;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// Telphone is capped at 15 characters and Sms, next, at 1000.
			_Field.ColumnName = "Telphone";
			_Field.FieldName = "_Telphone";
			_Field.IsKey = false;
			_Field.MaxLength = 15;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "Sms";
			_Field.FieldName = "_Sms";
			_Field.IsKey = false;
			_Field.MaxLength = 1000;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "UpdateTime";
			_Field.FieldName = "_UpdateTime";
			_Field.IsKey = false;
			_Field.MaxLength = 8;
			_Field.DataType = "DT";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// UpdateTime and SendTime are separate DateTime columns with non-nullable fields, so
			// unset values read DateTime.MinValue.
			_Field.ColumnName = "SendTime";
			_Field.FieldName = "_SendTime";
			_Field.IsKey = false;
			_Field.MaxLength = 8;
			_Field.DataType = "DT";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// Result (integer), Success (Boolean), and ResultCode and ResultMsg (text of 20 and 50
			// characters) are stored independently; nothing in this class keeps them consistent
			// with each other.
			_Field.ColumnName = "Result";
			_Field.FieldName = "_Result";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// BalanceDate is text capped at 10 characters and IsBalance an Int32, mapped as two
			// separate columns.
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
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "Success";
			_Field.FieldName = "_Success";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "ResultCode";
			_Field.FieldName = "_ResultCode";
			_Field.IsKey = false;
			_Field.MaxLength = 20;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "ResultMsg";
			_Field.FieldName = "_ResultMsg";
			_Field.IsKey = false;
			_Field.MaxLength = 50;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// ThirdID and Extend are plain text columns of 50 and 500 characters.
			_Field.ColumnName = "ThirdID";
			_Field.FieldName = "_ThirdID";
			_Field.IsKey = false;
			_Field.MaxLength = 50;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "Extend";
			_Field.FieldName = "_Extend";
			_Field.IsKey = false;
			_Field.MaxLength = 500;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// SmsParam shares the 1000-character cap of Sms.
			_Field.ColumnName = "SmsParam";
			_Field.FieldName = "_SmsParam";
			_Field.IsKey = false;
			_Field.MaxLength = 1000;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);


			// Runs after all seventeen entries are added.
			_orm.BuildReflectinfo();
		}

		#endregion

		#region PublicProperties

		/// <summary>
		/// CategoryName
		/// </summary>
		public String CategoryName
		{
			get
			{
				return this._CategoryName;
			}
			set
			{
				this._CategoryName = value;
			}
		}

		/// <summary>
		/// Telphone
		/// </summary>
		public String Telphone
		{
			// Setters assign directly; a Telphone longer than the mapped 15 characters is neither
			// trimmed nor rejected here.
			get
			{
				return this._Telphone;
			}
			set
			{
				this._Telphone = value;
			}
		}

		/// <summary>
		/// Sms
		/// </summary>
		public String Sms
		{
			get
			{
				return this._Sms;
			}
			set
			{
				this._Sms = value;
			}
		}

		/// <summary>
		/// UpdateTime
		/// </summary>
		public DateTime UpdateTime
		{
			get
			{
				return this._UpdateTime;
			}
			set
			{
				this._UpdateTime = value;
			}
		}

		/// <summary>
		/// SendTime
		/// </summary>
		public DateTime SendTime
		{
			get
			{
				return this._SendTime;
			}
			set
			{
				this._SendTime = value;
			}
		}

		/// <summary>
		/// Result
		/// </summary>
		public Int32 Result
		{
			// Result accepts any Int32 with no range check.
			get
			{
				return this._Result;
			}
			set
			{
				this._Result = value;
			}
		}

		/// <summary>
		/// BalanceDate
		/// </summary>
		public String BalanceDate
		{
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
			get
			{
				return this._IsBalance;
			}
			set
			{
				this._IsBalance = value;
			}
		}

		/// <summary>
		/// Success
		/// </summary>
		public Boolean Success
		{
			// Success defaults to false until set, independent of Result.
			get
			{
				return this._Success;
			}
			set
			{
				this._Success = value;
			}
		}

		/// <summary>
		/// ResultCode
		/// </summary>
		public String ResultCode
		{
			get
			{
				return this._ResultCode;
			}
			set
			{
				this._ResultCode = value;
			}
		}

		/// <summary>
		/// ResultMsg
		/// </summary>
		public String ResultMsg
		{
			get
			{
				return this._ResultMsg;
			}
			set
			{
				this._ResultMsg = value;
			}
		}

		/// <summary>
		/// ThirdID
		/// </summary>
		public String ThirdID
		{
			get
			{
				return this._ThirdID;
			}
			set
			{
				this._ThirdID = value;
			}
		}

		/// <summary>
		/// Extend
		/// </summary>
		public String Extend
		{
			get
			{
				return this._Extend;
			}
			set
			{
				this._Extend = value;
			}
		}

		/// <summary>
		/// SmsParam
		/// </summary>
		public String SmsParam
		{
			// SmsParam, like the other string properties, is null until assigned.
			get
			{
				return this._SmsParam;
			}
			set
			{
				this._SmsParam = value;
			}
		}

		#endregion

	}
}
