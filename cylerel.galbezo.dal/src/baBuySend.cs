/*
 * Defines the generic persistent record for the baBuySend table. It pairs a bought goods id and
 * count with a sent goods id and count, adds an optional start and stop time, and holds seven
 * Boolean flags. InitOrm lists sixteen columns, including ID, TS and DF inherited from DataObject,
 * mapping each to a backing field by string under the runtime type, then calls BuildReflectinfo.
 * Properties read and write the fields without checks, so nothing here ties the counts, times or
 * flags together.
 */
using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// baBuySend表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class BaBuySend<T> : DataObject<T>  where T : BaBuySend<T>,new()
    {
		#region 变量

		/// <summary>
		/// BuyGoodsId
		/// </summary>
		protected Int32 _BuyGoodsId;

		/// <summary>
		/// BuyCount
		/// </summary>
		protected Int32 _BuyCount;

		/// <summary>
		/// SendGoodsId
		/// </summary>
		protected Int32 _SendGoodsId;

		/// <summary>
		/// SendCount
		/// </summary>
		protected Int32 _SendCount;

		/// <summary>
		/// StartTime
		/// </summary>
		protected Nullable<DateTime> _StartTime = null;

		/// <summary>
		/// StopTime
		/// </summary>
		protected Nullable<DateTime> _StopTime = null;

		/// <summary>
		/// IsPresent
		/// </summary>
		protected Boolean _IsPresent;

		/// <summary>
		/// IsRoom
		/// </summary>
		protected Boolean _IsRoom;

		/// <summary>
		/// IsViz
		/// </summary>
		protected Boolean _IsViz;

		/// <summary>
		/// IsDate
		/// </summary>
		protected Boolean _IsDate;

		/// <summary>
		/// IsTime
		/// </summary>
		protected Boolean _IsTime;

		/// <summary>
		/// IsOncePresent
		/// </summary>
		protected Boolean _IsOncePresent;

		/// <summary>
		/// IsEnabled
		/// </summary>
		protected Boolean _IsEnabled;

		#endregion


		/// <summary>
		/// 构造函数
		/// </summary>
		public BaBuySend():base()
		{
		}

		#region 初始化对象属性

		/// <summary>
		/// 初始化对象属性
		/// </summary>
		protected override void InitOrm()
		{
			Orm _orm = new Orm();

			// GetType() yields the concrete subclass, so the map is registered under its full
			// name.
			_orm.TableMap.Init("baBuySend",this.GetType().FullName,this.GetType());

			// Each column gets a new FieldMap; only ID is marked as key.
			FieldMap _Field = new FieldMap();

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

			// BuyGoodsId and SendGoodsId are stored as plain integers; no goods record is loaded
			// from them here.
			_Field.ColumnName = "BuyGoodsId";
			_Field.FieldName = "_BuyGoodsId";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// BuyCount and SendCount accept any Int32, zero or negative included, with no check in
			// the map or the setters.
			_Field.ColumnName = "BuyCount";
			_Field.FieldName = "_BuyCount";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "SendGoodsId";
			_Field.FieldName = "_SendGoodsId";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "SendCount";
			_Field.FieldName = "_SendCount";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// StartTime and StopTime carry the same type code as TS, but their fields are
			// Nullable<DateTime> starting at null, so an unset time reads null rather than
			// DateTime.MinValue.
			_Field.ColumnName = "StartTime";
			_Field.FieldName = "_StartTime";
			_Field.IsKey = false;
			_Field.MaxLength = 8;
			_Field.DataType = "DT";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "StopTime";
			_Field.FieldName = "_StopTime";
			_Field.IsKey = false;
			_Field.MaxLength = 8;
			_Field.DataType = "DT";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// Seven flags follow, each a Boolean column of width 1; their combinations are not
			// constrained here.
			_Field.ColumnName = "IsPresent";
			_Field.FieldName = "_IsPresent";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "IsRoom";
			_Field.FieldName = "_IsRoom";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "IsViz";
			_Field.FieldName = "_IsViz";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "IsDate";
			_Field.FieldName = "_IsDate";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "IsTime";
			_Field.FieldName = "_IsTime";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "IsOncePresent";
			_Field.FieldName = "_IsOncePresent";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "IsEnabled";
			_Field.FieldName = "_IsEnabled";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);


			// Runs after all sixteen entries are added.
			_orm.BuildReflectinfo();
		}

		#endregion

		#region PublicProperties

		/// <summary>
		/// BuyGoodsId
		/// </summary>
		public Int32 BuyGoodsId
		{
			// Setting BuyGoodsId does not reload or validate anything; the value is just stored.
			get
			{
				return this._BuyGoodsId;
			}
			set
			{
				this._BuyGoodsId = value;
			}
		}

		/// <summary>
		/// BuyCount
		/// </summary>
		public Int32 BuyCount
		{
			get
			{
				return this._BuyCount;
			}
			set
			{
				this._BuyCount = value;
			}
		}

		/// <summary>
		/// SendGoodsId
		/// </summary>
		public Int32 SendGoodsId
		{
			get
			{
				return this._SendGoodsId;
			}
			set
			{
				this._SendGoodsId = value;
			}
		}

		/// <summary>
		/// SendCount
		/// </summary>
		public Int32 SendCount
		{
			get
			{
				return this._SendCount;
			}
			set
			{
				this._SendCount = value;
			}
		}

		/// <summary>
		/// StartTime
		/// </summary>
		public Nullable<DateTime> StartTime
		{
			// HasValue tells whether a start time was given; nothing checks it against StopTime.
			get
			{
				return this._StartTime;
			}
			set
			{
				this._StartTime = value;
			}
		}

		/// <summary>
		/// StopTime
		/// </summary>
		public Nullable<DateTime> StopTime
		{
			// May hold a value earlier than StartTime; no ordering is enforced here.
			get
			{
				return this._StopTime;
			}
			set
			{
				this._StopTime = value;
			}
		}

		/// <summary>
		/// IsPresent
		/// </summary>
		public Boolean IsPresent
		{
			// IsPresent and IsOncePresent are independent fields; setting one does not change the
			// other.
			get
			{
				return this._IsPresent;
			}
			set
			{
				this._IsPresent = value;
			}
		}

		/// <summary>
		/// IsRoom
		/// </summary>
		public Boolean IsRoom
		{
			get
			{
				return this._IsRoom;
			}
			set
			{
				this._IsRoom = value;
			}
		}

		/// <summary>
		/// IsViz
		/// </summary>
		public Boolean IsViz
		{
			get
			{
				return this._IsViz;
			}
			set
			{
				this._IsViz = value;
			}
		}

		/// <summary>
		/// IsDate
		/// </summary>
		public Boolean IsDate
		{
			// IsDate and IsTime are separate from StartTime and StopTime; setting a time does not
			// set either flag.
			get
			{
				return this._IsDate;
			}
			set
			{
				this._IsDate = value;
			}
		}

		/// <summary>
		/// IsTime
		/// </summary>
		public Boolean IsTime
		{
			get
			{
				return this._IsTime;
			}
			set
			{
				this._IsTime = value;
			}
		}

		/// <summary>
		/// IsOncePresent
		/// </summary>
		public Boolean IsOncePresent
		{
			get
			{
				return this._IsOncePresent;
			}
			set
			{
				this._IsOncePresent = value;
			}
		}

		/// <summary>
		/// IsEnabled
		/// </summary>
		public Boolean IsEnabled
		{
			// IsEnabled defaults to false, so a new record is disabled until set.
			get
			{
				return this._IsEnabled;
			}
			set
			{
				this._IsEnabled = value;
			}
		}

		#endregion
	}
}
