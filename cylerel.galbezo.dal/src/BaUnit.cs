/*
 * Maps the baUnit table onto a generic data object that holds a unit name, a display order and an
 * enabled flag, and closes that generic as BaUnitEx. InitOrm builds the column-to-field table that
 * the DataObject<T> base works from. It adds the shared columns ID, TS and DF first, then the
 * three columns declared here, and only then calls BuildReflectinfo. The properties just read and
 * write the protected fields that those maps name.
 */
using System;
using cylerel.dal;
using cylerel.cache;
namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class BaUnit<T> : DataObject<T> where T : BaUnit<T>, new()
    {
		
		protected string _UnitName;
		protected int _DisplayOrder;
		protected bool _IsEnabled;

		#region override method
		public BaUnit()
		{
			
		}
		

		protected override  void InitOrm() 
		{
			Orm _Orm = new Orm();
			// GetType() gives the runtime class, so for a BaUnitEx the registered type name is
			// cylerel.galbezo.dal.BaUnitEx rather than the open generic BaUnit<T>.
			_Orm.TableMap.Init("baUnit", this.GetType().FullName, this.GetType());
			FieldMap _FieldMap;

			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "ID";
            _FieldMap.FieldName = "_ID";
            _FieldMap.IsKey = true;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "TS";
            _FieldMap.FieldName = "_TS";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 8;
            _FieldMap.DataType = "DT";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "DF";
            _FieldMap.FieldName = "_DF";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 1;
            _FieldMap.DataType = "B";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "UnitName";
            // FieldName repeats the backing field's identifier exactly, so renaming _UnitName
            // needs the same change in this string.
            _FieldMap.FieldName = "_UnitName";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 20;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "DisplayOrder";
            _FieldMap.FieldName = "_DisplayOrder";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 4;
            _FieldMap.DataType = "I";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "IsEnabled";
            _FieldMap.FieldName = "_IsEnabled";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 1;
            _FieldMap.DataType = "B";
            _Orm.AddNewFieldMap(_FieldMap);
            // Called only once all six maps have been added.
            _Orm.BuildReflectinfo();
		}
		#endregion
		#region FieldMap
		/// <summary>
		/// 单位名称
		/// </summary>
		public string UnitName
		{
			get
			{
				return _UnitName;
			}
			set
			{
				_UnitName = value;
			}
		}
		
		/// <summary>
		/// 显示次序
		/// </summary>
		public int DisplayOrder
		{
			get
			{
				return _DisplayOrder;
			}
			set
			{
				_DisplayOrder = value;
			}
		}
		
		/// <summary>
		/// 是否可用
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return _IsEnabled;
			}
			set
			{
				_IsEnabled = value;
			}
		}
		#endregion

    }
    [Serializable]
    [Cache]
    public class BaUnitEx : BaUnit<BaUnitEx>
    {
        /// <summary>
        /// Closing the self-referencing parameter lets DataObject&lt;T&gt; members typed by T work
        /// directly with BaUnitEx.
        /// </summary>
        public BaUnitEx()
        {

        }
    }
}
