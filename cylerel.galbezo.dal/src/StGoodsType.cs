/*
 * Defines the generic persistent record for the stGoodsType table. It has three columns of its own
 * (TypeName, DisplayOrder, IsEnabled) plus the ID, TS and DF columns inherited from DataObject.
 * InitOrm maps each column name to its backing field by string, registers the table under the
 * runtime type and finishes with BuildReflectinfo; the properties pass values straight to and from
 * the fields.
 */
using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// stGoodsType表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class StGoodsType<T> : DataObject<T>  where T : StGoodsType<T>,new()
    {
		#region 变量

		/// <summary>
		/// TypeName
		/// </summary>
		protected String _TypeName;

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
		public StGoodsType():base()
		{
		}

		#region 初始化对象属性

		/// <summary>
		/// 初始化对象属性
		/// </summary>
		protected override void InitOrm()
		{
			Orm _orm = new Orm();

			_orm.TableMap.Init("stGoodsType",this.GetType().FullName,this.GetType());

			// A fresh FieldMap is made per column; only the ID entry has IsKey set.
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

			// TypeName is capped at 30 characters in the map; the setter does not enforce it.
			_Field.ColumnName = "TypeName";
			_Field.FieldName = "_TypeName";
			_Field.IsKey = false;
			_Field.MaxLength = 30;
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


			// Runs once all six entries have been added.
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
		/// DisplayOrder
		/// </summary>
		public Int32 DisplayOrder
		{
			// DisplayOrder is stored as given; nothing here sorts by it or keeps it unique.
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
