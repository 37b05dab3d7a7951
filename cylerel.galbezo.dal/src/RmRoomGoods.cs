/*
 * Maps rmRoomGoods rows that link a room ID to a goods ID with a count. The Room and Goods
 * properties turn those IDs into objects on every read. Each getter tries the cache, then loads by
 * ID, and returns null for a zero ID or any exception. Neither keeps its result, so repeated reads
 * repeat the lookup.
 */
using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// RmRoomGoods object for datacenter.rmRoomGoods
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class RmRoomGoods<T>: cylerel.dal.DataObject<T> where T: RmRoomGoods<T>, new()
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public RmRoomGoods()
        {
        }
        
        protected override void InitOrm()
        {
			Orm orm = new Orm();
            
			orm.TableMap.Init("rmRoomGoods", this.GetType().FullName , this.GetType());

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
			fm.ColumnName = "RoomID";
			fm.FieldName = "_RoomID";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "GoodsID";
			fm.FieldName = "_GoodsID";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			// The column and field are both named Count, a plain int with no range check in this
			// map.
			fm.ColumnName = "Count";
			fm.FieldName = "_Count";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
							
			orm.BuildReflectinfo();
        }	
	
        #region Property
		
        protected int _RoomID;
        
        /// <summary>
		/// RmRoom ID in datacenter.rmRoomGoods.RoomID.
		///</summary>
        public int RoomID
        {
			get{ return _RoomID; }
			set{ _RoomID = value; }
        }
        
        
        protected int _GoodsID;
        
        /// <summary>
		/// OpGoods ID in datacenter.rmRoomGoods.GoodsID.
		///</summary>
        public int GoodsID
        {
			get{ return _GoodsID; }
			set{ _GoodsID = value; }
        }
        
        
        protected int _Count;
        
        /// <summary>
		/// 数量ID in datacenter.rmRoomGoods.Count.
		///</summary>
        public int Count
        {
			get{ return _Count; }
			set{ _Count = value; }
        }
        
        /// <summary>
		/// Object of RmRoom. [foreign key([RoomID]) reference to [rmRoom].[ID]]
		///</summary>        
		public virtual RmRoomEx Room
		{
			get
			{
				// An ID of 0, the int default, is taken as no room and returns null without a
				// lookup.
				if(this._RoomID != 0)
				{
				    // The empty catch turns any failure from the cache or from Load into a null
				    // result, so a caller sees the same null as for a zero ID.
				    try
				    {
				        // GetCache is called on a throwaway instance; a cache miss gives null and
				        // falls through to a direct Load by ID.
				        RmRoomEx tempRoom = new RmRoomEx().GetCache(this._RoomID) as RmRoomEx;
				        if(tempRoom == null) 
				        {
				            tempRoom = new RmRoomEx();tempRoom.ID = this._RoomID;tempRoom.Load();
				        }
				        return tempRoom;
				    }
				    catch
				    {
				    }
				}
				return null;
			}

			// The setter discards its value; change the link through RoomID instead.
			set
			{
			}
		}
		
        /// <summary>
		/// Object of OpGoods. [foreign key([GoodsID]) reference to [opGoods].[ID]]
		///</summary>        
		public virtual OpGoodsEx Goods
		{
			get
			{
				// Same steps as Room: 0 means no goods, then the cache, then Load, with any
				// failure returned as null.
				if(this._GoodsID != 0)
				{
				    try
				    {
				        OpGoodsEx tempGoods = new OpGoodsEx().GetCache(this._GoodsID) as OpGoodsEx;
				        if(tempGoods == null) 
				        {
				            tempGoods = new OpGoodsEx();tempGoods.ID = this._GoodsID;tempGoods.Load();
				        }
				        return tempGoods;
				    }
				    catch
				    {
				    }
				}
				return null;
			}

			// Assigning Goods has no effect; GoodsID is the mapped column.
			set
			{
			}
		}
		
		#endregion		
    }
}
