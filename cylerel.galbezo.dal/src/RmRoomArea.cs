/*
 * Maps the rmRoomArea table: a code, a name, a display order and an enabled flag alongside the
 * shared ID, TS and DF columns. RmRoomAreaEx closes the generic with itself, so callers get a
 * concrete type.
 */
using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// RmRoomArea object for datacenter.rmRoomArea
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class RmRoomArea<T>: cylerel.dal.DataObject<T> where T: RmRoomArea<T>, new()
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RmRoomArea()
        {
        }
        
        protected override void InitOrm()
        {
			Orm orm = new Orm();
            
			// When the instance is an RmRoomAreaEx, that type's full name and type are what
			// TableMap.Init receives.
			orm.TableMap.Init("rmRoomArea", this.GetType().FullName , this.GetType());

			FieldMap fm;
					
			fm = new FieldMap();
			fm.ColumnName = "ID";
			fm.FieldName = "_ID";
			fm.IsKey = true;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "TS";
			fm.FieldName = "_TS";
			fm.IsKey = false;
			fm.MaxLength = 8;

			fm.DataType = "DT";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "DF";
			fm.FieldName = "_DF";
			fm.IsKey = false;
			fm.MaxLength = 1;

			fm.DataType = "B";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "AreaCode";
			fm.FieldName = "_AreaCode";
			fm.IsKey = false;
			// AreaCode and AreaName both allow 30 characters, and nothing here makes the code
			// unique.
			fm.MaxLength = 30;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "AreaName";
			fm.FieldName = "_AreaName";
			fm.IsKey = false;
			fm.MaxLength = 30;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			// DisplayOrder is a plain int, and nothing in this class sorts by it.
			fm.ColumnName = "DisplayOrder";
			fm.FieldName = "_DisplayOrder";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "IsEnabled";
			fm.FieldName = "_IsEnabled";
			fm.IsKey = false;
			fm.MaxLength = 1;

			fm.DataType = "B";
			
			
			orm.AddNewFieldMap(fm);
							
			// Called after the seven column maps are added.
			orm.BuildReflectinfo();
        }	
	
        #region Property
		
        /// <summary>
        /// Backing fields here are named exactly as the FieldName strings in InitOrm.
        /// </summary>
        protected string _AreaCode;
        
        /// <summary>
		/// 区域代码ID in datacenter.rmRoomArea.AreaCode.
		///</summary>
        public string AreaCode
        {
			get{ return _AreaCode; }
			set{ _AreaCode = value; }
        }
        
        
        protected string _AreaName;
        
        /// <summary>
		/// 区域名称ID in datacenter.rmRoomArea.AreaName.
		///</summary>
        public string AreaName
        {
			get{ return _AreaName; }
			set{ _AreaName = value; }
        }
        
        
        protected int _DisplayOrder;
        
        /// <summary>
		/// 显示顺序ID in datacenter.rmRoomArea.DisplayOrder.
		///</summary>
        public int DisplayOrder
        {
			get{ return _DisplayOrder; }
			set{ _DisplayOrder = value; }
        }
        
        
        /// <summary>
        /// A bool field defaults to false, so a new area reads as disabled until IsEnabled is set.
        /// </summary>
        protected bool _IsEnabled;
        
        /// <summary>
		/// 是否启用ID in datacenter.rmRoomArea.IsEnabled.
		///</summary>
        public bool IsEnabled
        {
			get{ return _IsEnabled; }
			set{ _IsEnabled = value; }
        }
        
		#endregion		
    }
    
    /// <summary>
    /// Passing itself as T closes the recursive generic, so the base methods work with RmRoomAreaEx
    /// instances; it adds no members of its own.
    /// </summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class RmRoomAreaEx : RmRoomArea<RmRoomAreaEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RmRoomAreaEx()
        {
        }
    }
}
