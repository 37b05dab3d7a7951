/*
 * Defines the generic persistent record for the syRights table and a syModule link resolved from
 * the stored module id. InitOrm maps eight columns (ID, TS and DF from DataObject, plus
 * syModuleID, RightsCode, RightsName, URL and DisplayOrder) to backing fields by name, then calls
 * BuildReflectinfo. The syModule getter turns _syModuleID into a SyModuleEx by cache lookup or
 * database load, returning null when the id is 0 or any step throws.
 */
using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// syRights表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class SyRights<T> : DataObject<T>  where T : SyRights<T>,new()
    {
		#region 变量

		/// <summary>
		/// syModuleID
		/// </summary>
		protected Int32 _syModuleID;

		/// <summary>
		/// RightsCode
		/// </summary>
		protected String _RightsCode;

		/// <summary>
		/// RightsName
		/// </summary>
		protected String _RightsName;

		/// <summary>
		/// URL
		/// </summary>
		protected String _URL;

		/// <summary>
		/// DisplayOrder
		/// </summary>
		protected Int32 _DisplayOrder;

		#endregion


		/// <summary>
		/// 构造函数
		/// </summary>
		public SyRights():base()
		{
		}

		#region 初始化对象属性

		/// <summary>
		/// 初始化对象属性
		/// </summary>
		protected override void InitOrm()
		{
			Orm _orm = new Orm();

			// Registers the table under the runtime subclass's full name and type.
			_orm.TableMap.Init("syRights",this.GetType().FullName,this.GetType());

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

			// This column feeds _syModuleID, which the syModule link below reads.
			_Field.ColumnName = "syModuleID";
			_Field.FieldName = "_syModuleID";
			_Field.IsKey = false;
			_Field.MaxLength = 4;
			_Field.DataType = "I";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "RightsCode";
			_Field.FieldName = "_RightsCode";
			_Field.IsKey = false;
			_Field.MaxLength = 30;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			_Field.ColumnName = "RightsName";
			_Field.FieldName = "_RightsName";
			_Field.IsKey = false;
			_Field.MaxLength = 30;
			_Field.DataType = "S";

			_orm.AddNewFieldMap(_Field);

			_Field = new FieldMap();

			// URL is capped at 50 characters; RightsCode and RightsName above are capped at 30
			// each.
			_Field.ColumnName = "URL";
			_Field.FieldName = "_URL";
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


			_orm.BuildReflectinfo();
		}

		#endregion

		#region PublicProperties

		/// <summary>
		/// syModuleID
		/// </summary>
		public Int32 syModuleID
		{
			get
			{
				return this._syModuleID;
			}
			set
			{
				this._syModuleID = value;
			}
		}

		/// <summary>
		/// RightsCode
		/// </summary>
		public String RightsCode
		{
			get
			{
				return this._RightsCode;
			}
			set
			{
				this._RightsCode = value;
			}
		}

		/// <summary>
		/// RightsName
		/// </summary>
		public String RightsName
		{
			get
			{
				return this._RightsName;
			}
			set
			{
				this._RightsName = value;
			}
		}

		/// <summary>
		/// URL
		/// </summary>
		public String URL
		{
			get
			{
				return this._URL;
			}
			set
			{
				this._URL = value;
			}
		}

		/// <summary>
		/// DisplayOrder
		/// </summary>
		public Int32 DisplayOrder
		{
			get
			{
				return this._DisplayOrder;
			}
			set
			{
				this._DisplayOrder = value;
			}
		}

		#endregion

		#region 关联对象

		/// <summary>
		/// syModule
		/// </summary>
        virtual public SyModuleEx syModule
        {
            // Virtual, so a subclass can replace how the module is found.
            get
			{
				// An id of 0 skips the lookup and yields null.
				if ( this._syModuleID != 0 )
				{
					try
					{
                        // Nothing is kept between reads: every get repeats the cache lookup and,
                        // on a miss, builds a SyModuleEx with the id and calls Load.
                        SyModuleEx module = (new SyModuleEx()).GetCache(this._syModuleID) as SyModuleEx;

						if ( module == null )
						{
                            module = new SyModuleEx();
                            module.ID = this._syModuleID;
							module.Load();
						}
						
						return module;
					}
					catch
					{
					}
				}

				// Reached when the id is 0, or when the cache lookup or Load threw, since the
				// empty catch falls through to here.
				return null;
            }
            // Assigned values are discarded; the link follows _syModuleID only.
            set
            {
            }
		}

		#endregion	 
	}
}
