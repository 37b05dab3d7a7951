/*
 * Maps the rmRoomState table, where each row names a room state with a background color and a text
 * color, alongside the shared ID, TS and DF columns. InitOrm registers six column maps, and the
 * properties below expose the three state-specific values.
 */
using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// RmRoomState object for datacenter.rmRoomState
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class RmRoomState<T>: cylerel.dal.DataObject<T> where T: RmRoomState<T>, new()
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RmRoomState()
        {
        }
        
        protected override void InitOrm()
        {
			Orm orm = new Orm();
            
			// GetType() passes the concrete subclass, so the mapping is tied to T and not to
			// RmRoomState<T>.
			orm.TableMap.Init("rmRoomState", this.GetType().FullName , this.GetType());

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
			fm.ColumnName = "RoomStateName";
			fm.FieldName = "_RoomStateName";
			fm.IsKey = false;
			// State names are limited to 20 characters in this map.
			fm.MaxLength = 20;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "BgColor";
			fm.FieldName = "_BgColor";
			// Colors are plain strings of up to 50 characters; no format is parsed or checked in
			// this class.
			fm.IsKey = false;
			fm.MaxLength = 50;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "FColor";
			fm.FieldName = "_FColor";
			fm.IsKey = false;
			fm.MaxLength = 50;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
							
			// Runs after all six column maps are added.
			orm.BuildReflectinfo();
        }	
	
        #region Property
		
        /// <summary>
        /// Matched by the _RoomStateName string in InitOrm.
        /// </summary>
        protected string _RoomStateName;
        
        /// <summary>
		/// 房态名称ID in datacenter.rmRoomState.RoomStateName.
		///</summary>
        public string RoomStateName
        {
			get{ return _RoomStateName; }
			set{ _RoomStateName = value; }
        }
        
        
        /// <summary>
        /// Holds the color text as stored; nothing here converts it to a color value.
        /// </summary>
        protected string _BgColor;
        
        /// <summary>
		/// 背景颜色ID in datacenter.rmRoomState.BgColor.
		///</summary>
        public string BgColor
        {
			get{ return _BgColor; }
			set{ _BgColor = value; }
        }
        
        
        protected string _FColor;
        
        /// <summary>
		/// 文本颜色ID in datacenter.rmRoomState.FColor.
		///</summary>
        public string FColor
        {
			get{ return _FColor; }
			set{ _FColor = value; }
        }
        
		#endregion		
    }
}
