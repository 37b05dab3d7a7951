/*
 * Maps the rmRoomType table onto a generic data object and closes it as RmRoomTypeEx. InitOrm
 * lists eight column maps: the key ID, then TS and DF, then TypeCode, TypeName, PresentRate,
 * DisplayNo and IsEnabled. Each is built as a new FieldMap and handed to the Orm before
 * BuildReflectinfo runs. The properties read and write the matching protected fields without
 * checks.
 */
using System;
using cylerel.dal;
using cylerel.cache;
namespace cylerel.galbezo.dal
{
   [Serializable]
   [Cache]
    public class RmRoomType<T> : DataObject<T> where T : RmRoomType<T>, new()
    {
        
		#region property field
		protected string _TypeCode;
		protected string _TypeName;
		/// <summary>
		/// This is the only floating-point field here; the other mapped values are strings, an int
		/// or a bool, and its map pairs type N with MaxLength 8.
		/// </summary>
		protected double _PresentRate;
		protected int _DisplayNo;
		protected bool _IsEnabled;
		#endregion

		#region override method
		public RmRoomType()
		{
			
		}
		

		protected override void InitOrm()
		{
			Orm _Orm = new Orm();
			// Registering under this.GetType() means RmRoomTypeEx instances register as
			// cylerel.galbezo.dal.RmRoomTypeEx.
			_Orm.TableMap.Init("rmRoomType", this.GetType().FullName, this.GetType());
			FieldMap _FieldMap;

			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "ID";
            _FieldMap.FieldName = "_ID";
            // ID is the single key map; every other map in this method sets IsKey to false.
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
            _FieldMap.ColumnName = "TypeCode";
            _FieldMap.FieldName = "_TypeCode";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 30;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "TypeName";
            _FieldMap.FieldName = "_TypeName";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 30;
            _FieldMap.DataType = "S";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            _FieldMap.ColumnName = "PresentRate";
            _FieldMap.FieldName = "_PresentRate";
            _FieldMap.IsKey = false;
            _FieldMap.MaxLength = 8;
            _FieldMap.DataType = "N";
            _Orm.AddNewFieldMap(_FieldMap);
			
			_FieldMap = new FieldMap();
            // Both the column and the field are named DisplayNo, so code written against
            // DisplayOrder in the sibling classes does not carry over here.
            _FieldMap.ColumnName = "DisplayNo";
            _FieldMap.FieldName = "_DisplayNo";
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
            // Comes after all eight AddNewFieldMap calls.
            _Orm.BuildReflectinfo();
		}
		#endregion
		#region FieldMap
		/// <summary>
		/// 类型编号
		/// </summary>
		public string TypeCode
		{
			get
			{
				return _TypeCode;
			}
			set
			{
				_TypeCode = value;
			}
		}
		
		/// <summary>
		/// 房间类型
		/// </summary>
		public string TypeName
		{
			get
			{
				return _TypeName;
			}
			set
			{
				_TypeName = value;
			}
		}
		
		/// <summary>
		/// 补贴比率
		/// </summary>
		public double PresentRate
		{
			get
			{
				return _PresentRate;
			}
			// Any double is accepted, including negative values and NaN.
			set
			{
				_PresentRate = value;
			}
		}
		
		/// <summary>
		/// 显示编号
		/// </summary>
		public int DisplayNo
		{
			get
			{
				return _DisplayNo;
			}
			set
			{
				_DisplayNo = value;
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
   /// <summary>
   /// Closing the self-referencing parameter lets DataObject&lt;T&gt; members typed by T yield
   /// RmRoomTypeEx.
   /// </summary>
   [Serializable]
   [Cache]
   public class RmRoomTypeEx : RmRoomType<RmRoomTypeEx>
    {
        public RmRoomTypeEx()
        {

        }
    }
}
