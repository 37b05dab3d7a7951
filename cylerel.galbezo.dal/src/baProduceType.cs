/*
 * Defines the generic persistent record for the baProduceType table, closed by BaProduceTypeEx as
 * BaProduceType<BaProduceTypeEx>. InitOrm maps seven columns to their backing fields by string
 * under the runtime type, then calls BuildReflectinfo. The columns are ID, TS and DF from
 * DataObject and the type's own TypeName, TypeCode, DisplayOrder and IsEnabled. Properties pass
 * values straight through.
 */
using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// baProduceType表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class BaProduceType<T> : DataObject<T>  where T : BaProduceType<T>,new()
    {
		#region 变量

		/// <summary>
		/// TypeName
		/// </summary>
		protected String _TypeName;

		/// <summary>
		/// TypeCode
		/// </summary>
		protected String _TypeCode;

		/// <summary>
		/// DisplayOrder
		/// </summary>
		protected Int32 _DisplayOrder;

		/// <summary>
		/// IsEnabled
		/// </summary>
		protected Boolean _IsEnabled;

		#endregion


		/// <summary>
		/// 构造函数
		/// </summary>
		public BaProduceType():base()
		{
		}

		#region 初始化对象属性

		/// <summary>
		/// 初始化对象属性
		/// </summary>
		protected override void InitOrm()
		{
			Orm _orm = new Orm();

			// The table is registered with the runtime subclass's full name, so BaProduceTypeEx is
			// recorded rather than the generic base.
			_orm.TableMap.Init("baProduceType",this.GetType().FullName,this.GetType());

			FieldMap _Field = new FieldMap();

			// ID is the only key; _ID, _TS and _DF are inherited fields.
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

			// TypeName and TypeCode share a 50-character cap in the map.
			_Field.ColumnName = "TypeName";
			_Field.FieldName = "_TypeName";
			_Field.IsKey = false;
			_Field.MaxLength = 50;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "TypeCode";
			_Field.FieldName = "_TypeCode";
			_Field.IsKey = false;
			_Field.MaxLength = 50;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "DisplayOrder";
			_Field.FieldName = "_DisplayOrder";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "IsEnabled";
			_Field.FieldName = "_IsEnabled";
			_Field.IsKey = false;
			_Field.MaxLength = 1;
			_Field.DataType = "B";

			_orm.AddNewFieldMap(_Field);


			// Runs after all seven entries are added.
			_orm.BuildReflectinfo();
		}

		#endregion

		#region PublicProperties

		/// <summary>
		/// TypeName
		/// </summary>
		public String TypeName
		{
			get
			{
				return this._TypeName;
			}
			set
			{
				this._TypeName = value;
			}
		}

		/// <summary>
		/// TypeCode
		/// </summary>
		public String TypeCode
		{
			// TypeCode is stored as given; nothing here makes it unique or checks it against the
			// cap.
			get
			{
				return this._TypeCode;
			}
			set
			{
				this._TypeCode = value;
			}
		}

		/// <summary>
		/// DisplayOrder
		/// </summary>
		public Int32 DisplayOrder
		{
			// DisplayOrder accepts any Int32, with no range or uniqueness check.
			get
			{
				return this._DisplayOrder;
			}
			set
			{
				this._DisplayOrder = value;
			}
		}

		/// <summary>
		/// IsEnabled
		/// </summary>
		public Boolean IsEnabled
		{
			// IsEnabled defaults to false until set.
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
