/*
 * Maps the stStockC table. Each row records, for one store and one goods item, a count code, two
 * quantities named OldQty and ActualQty, their Difference, a responsible person, remarks, and
 * create and update audit fields. InitOrm registers fifteen column maps, and the protected fields
 * and properties below carry a row's values. The class only stores what it is given and computes
 * none of these values.
 */
using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// StStockC object for datacenter.stStockC
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class StStockC<T>: cylerel.dal.DataObject<T> where T: StStockC<T>, new()
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public StStockC()
        {
        }
        
        /// <summary>
        /// Every call builds the map from scratch, and the column list must stay in step with the
        /// fields in the Property region.
        /// </summary>
        protected override void InitOrm()
        {
			Orm orm = new Orm();
            
			// Binds the map to the stStockC table under the runtime type's full name.
			orm.TableMap.Init("stStockC", this.GetType().FullName , this.GetType());

			FieldMap fm;
					
			fm = new FieldMap();
			fm.ColumnName = "ID";
			fm.FieldName = "_ID";
			// ID is the only key. StockCkCode is an ordinary column, so nothing here stops two
			// rows from sharing a code.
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
			fm.ColumnName = "StockCkCode";
			fm.FieldName = "_StockCkCode";
			fm.IsKey = false;
			// StockCkCode holds at most 12 characters.
			fm.MaxLength = 12;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "StoreID";
			fm.FieldName = "_StoreID";
			// StoreID and GoodsID are plain ints. Unlike in RmRoomGoods, no navigation properties
			// resolve them in this class.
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
			fm.ColumnName = "OldQty";
			fm.FieldName = "_OldQty";
			fm.IsKey = false;
			// The three quantity columns use code N with MaxLength 9 and back decimal fields, so
			// fractional quantities are allowed.
			fm.MaxLength = 9;

			fm.DataType = "N";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "ActualQty";
			fm.FieldName = "_ActualQty";
			fm.IsKey = false;
			fm.MaxLength = 9;

			fm.DataType = "N";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			// Difference is its own column. Nothing here computes it from OldQty and ActualQty, so
			// whoever sets the quantities must set it too.
			fm.ColumnName = "Difference";
			fm.FieldName = "_Difference";
			fm.IsKey = false;
			fm.MaxLength = 9;

			fm.DataType = "N";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "DutyUser";
			// DutyUser, CreateUser and UpdateUser are 20-character names, not user IDs as in
			// opReservation.
			fm.FieldName = "_DutyUser";
			fm.IsKey = false;
			fm.MaxLength = 20;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "Remarks";
			fm.FieldName = "_Remarks";
			fm.IsKey = false;
			fm.MaxLength = 50;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "CreateTS";
			// CreateTS and UpdateTS are columns of their own, distinct from the shared TS column
			// mapped above.
			fm.FieldName = "_CreateTS";
			fm.IsKey = false;
			fm.MaxLength = 8;

			fm.DataType = "DT";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "CreateUser";
			fm.FieldName = "_CreateUser";
			fm.IsKey = false;
			fm.MaxLength = 20;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "UpdateTS";
			fm.FieldName = "_UpdateTS";
			fm.IsKey = false;
			fm.MaxLength = 8;

			fm.DataType = "DT";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "UpdateUser";
			fm.FieldName = "_UpdateUser";
			fm.IsKey = false;
			fm.MaxLength = 20;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
							
			// Runs last, after all fifteen maps are registered.
			orm.BuildReflectinfo();
        }	
	
        #region Property
		
        /// <summary>
        /// Backing fields keep the names given as FieldName in InitOrm, so rename both together.
        /// </summary>
        protected string _StockCkCode;
        
        /// <summary>
		/// 盘点单号ID in datacenter.stStockC.StockCkCode.
		///</summary>
        public string StockCkCode
        {
			get{ return _StockCkCode; }
			set{ _StockCkCode = value; }
        }
        
        
        protected int _StoreID;
        
        /// <summary>
		/// StStore ID in datacenter.stStockC.StoreID.
		///</summary>
        public int StoreID
        {
			get{ return _StoreID; }
			set{ _StoreID = value; }
        }
        
        
        protected int _GoodsID;
        
        /// <summary>
		/// StGoods ID in datacenter.stStockC.GoodsID.
		///</summary>
        public int GoodsID
        {
			get{ return _GoodsID; }
			set{ _GoodsID = value; }
        }
        
        
        /// <summary>
        /// Decimal fields start at 0, so an unset quantity reads as zero rather than missing.
        /// </summary>
        protected decimal _OldQty;
        
        /// <summary>
		/// 账面库存ID in datacenter.stStockC.OldQty.
		///</summary>
        public decimal OldQty
        {
			get{ return _OldQty; }
			set{ _OldQty = value; }
        }
        
        
        protected decimal _ActualQty;
        
        /// <summary>
		/// 实际库存ID in datacenter.stStockC.ActualQty.
		///</summary>
        public decimal ActualQty
        {
			get{ return _ActualQty; }
			set{ _ActualQty = value; }
        }
        
        
        /// <summary>
        /// With OldQty 10 and ActualQty 8, this field still reads 0 unless it is set explicitly,
        /// since it is never derived.
        /// </summary>
        protected decimal _Difference;
        
        /// <summary>
		/// 盈亏数量ID in datacenter.stStockC.Difference.
		///</summary>
        public decimal Difference
        {
			get{ return _Difference; }
			set{ _Difference = value; }
        }
        
        
        protected string _DutyUser;
        
        /// <summary>
		/// 责任人ID in datacenter.stStockC.DutyUser.
		///</summary>
        public string DutyUser
        {
			get{ return _DutyUser; }
			set{ _DutyUser = value; }
        }
        
        
        protected string _Remarks;
        
        /// <summary>
		/// 摘要ID in datacenter.stStockC.Remarks.
		///</summary>
        public string Remarks
        {
			get{ return _Remarks; }
			set{ _Remarks = value; }
        }
        
        
        /// <summary>
        /// Non-nullable, so an unset CreateTS reads DateTime.MinValue.
        /// </summary>
        protected DateTime _CreateTS;
        
        /// <summary>
		/// 创建时间ID in datacenter.stStockC.CreateTS.
		///</summary>
        public DateTime CreateTS
        {
			get{ return _CreateTS; }
			set{ _CreateTS = value; }
        }
        
        
        /// <summary>
        /// CreateUser is free text, and nothing in this class fills it automatically.
        /// </summary>
        protected string _CreateUser;
        
        /// <summary>
		/// 创建人ID in datacenter.stStockC.CreateUser.
		///</summary>
        public string CreateUser
        {
			get{ return _CreateUser; }
			set{ _CreateUser = value; }
        }
        
        
        protected DateTime _UpdateTS;
        
        /// <summary>
		/// 修改时间ID in datacenter.stStockC.UpdateTS.
		///</summary>
        public DateTime UpdateTS
        {
			get{ return _UpdateTS; }
			set{ _UpdateTS = value; }
        }
        
        
        /// <summary>
        /// UpdateUser changes only through its setter.
        /// </summary>
        protected string _UpdateUser;
        
        /// <summary>
		/// 修改人ID in datacenter.stStockC.UpdateUser.
		///</summary>
        public string UpdateUser
        {
			get{ return _UpdateUser; }
			set{ _UpdateUser = value; }
        }
        
		#endregion		
    }
}
