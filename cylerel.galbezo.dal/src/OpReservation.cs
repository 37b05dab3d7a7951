/*
 * Maps the opReservation table to a generic data object. InitOrm registers one column-to-field map
 * per column, and the protected fields and properties below hold a row's values. T is the concrete
 * subclass itself, constrained to derive from OpReservation<T> and to have a parameterless
 * constructor, so DataObject<T> can create and type its instances. The same
 * InitOrm-plus-properties pattern repeats in RmRoomArea, RmRoomGoods, RmRoomState and StStockC.
 */
using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// OpReservation object for datacenter.opReservation
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class OpReservation<T>: cylerel.dal.DataObject<T> where T: OpReservation<T>, new()
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OpReservation()
        {
        }
        
        /// <summary>
        /// The Orm is a local and is not assigned to any field in this class. It receives the table
        /// name and type through TableMap.Init and is then filled column by column.
        /// </summary>
        protected override void InitOrm()
        {
			Orm orm = new Orm();
            
			// GetType() yields the runtime class, so a subclass supplies its own full name and
			// type rather than those of OpReservation<T>.
			orm.TableMap.Init("opReservation", this.GetType().FullName , this.GetType());

			// One FieldMap variable is reused, but each column gets a new instance before it is
			// filled and added, so earlier maps are not overwritten.
			FieldMap fm;
					
			fm = new FieldMap();
			fm.ColumnName = "ID";
			// FieldName names the backing field, not the property. _ID, _TS and _DF are not
			// declared in this class, unlike every later field name.
			fm.FieldName = "_ID";
			// ID is the only column flagged as key in this map.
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
			fm.ColumnName = "OpCode";
			fm.FieldName = "_OpCode";
			fm.IsKey = false;
			// For string columns MaxLength is the text length, 20 characters for OpCode.
			fm.MaxLength = 20;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "RoomID";
			fm.FieldName = "_RoomID";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "GuestName";
			fm.FieldName = "_GuestName";
			fm.IsKey = false;
			// GuestName and ReservationUser both allow 30 characters.
			fm.MaxLength = 30;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "GuestCount";
			// GuestCount has no range limit in this map, so zero or negative counts are not
			// rejected here.
			fm.FieldName = "_GuestCount";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			// Both phone numbers are kept as 20-character strings, not as numbers.
			fm.ColumnName = "Telphone";
			fm.FieldName = "_Telphone";
			fm.IsKey = false;
			fm.MaxLength = 20;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "ResTelphone";
			fm.FieldName = "_ResTelphone";
			fm.IsKey = false;
			fm.MaxLength = 20;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "IsNotice";
			fm.FieldName = "_IsNotice";
			fm.IsKey = false;
			fm.MaxLength = 1;

			fm.DataType = "B";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "ReservationTime";
			fm.FieldName = "_ReservationTime";
			fm.IsKey = false;
			fm.MaxLength = 8;

			fm.DataType = "DT";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "ReservationUser";
			fm.FieldName = "_ReservationUser";
			fm.IsKey = false;
			fm.MaxLength = 30;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "CreateTime";
			fm.FieldName = "_CreateTime";
			fm.IsKey = false;
			fm.MaxLength = 8;

			fm.DataType = "DT";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			// The creating and updating users are stored by integer ID, while ReservationUser is
			// free text.
			fm.ColumnName = "CreateUserID";
			fm.FieldName = "_CreateUserID";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "UpdateTime";
			fm.FieldName = "_UpdateTime";
			fm.IsKey = false;
			fm.MaxLength = 8;

			fm.DataType = "DT";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "UpdateUserID";
			fm.FieldName = "_UpdateUserID";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "Canceled";
			fm.FieldName = "_Canceled";
			fm.IsKey = false;
			fm.MaxLength = 1;

			fm.DataType = "B";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "CancelDateTime";
			// CancelDateTime uses the same DT code as the non-nullable times, even though its
			// field is DateTime?.
			fm.FieldName = "_CancelDateTime";
			fm.IsKey = false;
			fm.MaxLength = 8;

			fm.DataType = "DT";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "CancelReason";
			fm.FieldName = "_CancelReason";
			fm.IsKey = false;
			fm.MaxLength = 50;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "CancelUserID";
			fm.FieldName = "_CancelUserID";
			fm.IsKey = false;
			fm.MaxLength = 4;

			fm.DataType = "I";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			// BalanceDate is mapped as a string of at most 10 characters, not as a date-time.
			fm.ColumnName = "BalanceDate";
			fm.FieldName = "_BalanceDate";
			fm.IsKey = false;
			fm.MaxLength = 10;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "IsBalance";
			fm.FieldName = "_IsBalance";
			fm.IsKey = false;
			fm.MaxLength = 1;

			fm.DataType = "B";
			
			
			orm.AddNewFieldMap(fm);
				
			fm = new FieldMap();
			fm.ColumnName = "ExchangeLog";
			fm.FieldName = "_ExchangeLog";
			fm.IsKey = false;
			// ExchangeLog allows 200 characters, the longest text column in this table.
			fm.MaxLength = 200;

			fm.DataType = "S";
			
			
			orm.AddNewFieldMap(fm);
							
			// Runs once every column map has been added, as the last step of InitOrm.
			orm.BuildReflectinfo();
        }	
	
        #region Property
		
        /// <summary>
        /// Each backing field's name must match the FieldName string of its map in InitOrm, so
        /// rename both together.
        /// </summary>
        protected string _OpCode;
        
        /// <summary>
		/// 产品编码ID in datacenter.opReservation.OpCode.
		///</summary>
        public string OpCode
        {
			get{ return _OpCode; }
			set{ _OpCode = value; }
        }
        
        
        /// <summary>
        /// RoomID is a plain int. Unlike RmRoomGoods, no navigation property here resolves it to a
        /// room object.
        /// </summary>
        protected int _RoomID;
        
        /// <summary>
		/// RmRoom ID in datacenter.opReservation.RoomID.
		///</summary>
        public int RoomID
        {
			get{ return _RoomID; }
			set{ _RoomID = value; }
        }
        
        
        protected string _GuestName;
        
        /// <summary>
		/// 宾客姓名ID in datacenter.opReservation.GuestName.
		///</summary>
        public string GuestName
        {
			get{ return _GuestName; }
			set{ _GuestName = value; }
        }
        
        
        protected int _GuestCount;
        
        /// <summary>
		/// 人数ID in datacenter.opReservation.GuestCount.
		///</summary>
        public int GuestCount
        {
			get{ return _GuestCount; }
			set{ _GuestCount = value; }
        }
        
        
        protected string _Telphone;
        
        /// <summary>
		/// 联系电话ID in datacenter.opReservation.Telphone.
		///</summary>
        public string Telphone
        {
			get{ return _Telphone; }
			set{ _Telphone = value; }
        }
        
        
        protected string _ResTelphone;
        
        /// <summary>
		/// 预订电话ID in datacenter.opReservation.ResTelphone.
		///</summary>
        public string ResTelphone
        {
			get{ return _ResTelphone; }
			set{ _ResTelphone = value; }
        }
        
        
        protected bool _IsNotice;
        
        /// <summary>
		/// 是否通知ID in datacenter.opReservation.IsNotice.
		///</summary>
        public bool IsNotice
        {
			get{ return _IsNotice; }
			set{ _IsNotice = value; }
        }
        
        
        /// <summary>
        /// The non-nullable DateTime fields read DateTime.MinValue until they are set or loaded.
        /// </summary>
        protected DateTime _ReservationTime;
        
        /// <summary>
		/// 预订日期ID in datacenter.opReservation.ReservationTime.
		///</summary>
        public DateTime ReservationTime
        {
			get{ return _ReservationTime; }
			set{ _ReservationTime = value; }
        }
        
        
        protected string _ReservationUser;
        
        /// <summary>
		/// 预订人ID in datacenter.opReservation.ReservationUser.
		///</summary>
        public string ReservationUser
        {
			get{ return _ReservationUser; }
			set{ _ReservationUser = value; }
        }
        
        
        protected DateTime _CreateTime;
        
        /// <summary>
		/// 创建日期ID in datacenter.opReservation.CreateTime.
		///</summary>
        public DateTime CreateTime
        {
			get{ return _CreateTime; }
			set{ _CreateTime = value; }
        }
        
        
        protected int _CreateUserID;
        
        /// <summary>
		/// SecUser ID in datacenter.opReservation.CreateUserID.
		///</summary>
        public int CreateUserID
        {
			get{ return _CreateUserID; }
			set{ _CreateUserID = value; }
        }
        
        
        protected DateTime _UpdateTime;
        
        /// <summary>
		/// 修改日期ID in datacenter.opReservation.UpdateTime.
		///</summary>
        public DateTime UpdateTime
        {
			get{ return _UpdateTime; }
			set{ _UpdateTime = value; }
        }
        
        
        protected int _UpdateUserID;
        
        /// <summary>
		/// SecUser ID in datacenter.opReservation.UpdateUserID.
		///</summary>
        public int UpdateUserID
        {
			get{ return _UpdateUserID; }
			set{ _UpdateUserID = value; }
        }
        
        
        /// <summary>
        /// Canceled is a separate flag; nothing in this class ties it to CancelDateTime,
        /// CancelReason or CancelUserID.
        /// </summary>
        protected bool _Canceled;
        
        /// <summary>
		/// 是否取消ID in datacenter.opReservation.Canceled.
		///</summary>
        public bool Canceled
        {
			get{ return _Canceled; }
			set{ _Canceled = value; }
        }
        
        
        /// <summary>
        /// Nullable, unlike CreateTime and UpdateTime, so a row can hold no cancel time.
        /// </summary>
        protected DateTime? _CancelDateTime;
        
        /// <summary>
		/// 取消日期ID in datacenter.opReservation.CancelDateTime.
		///</summary>
        public DateTime? CancelDateTime
        {
			get{ return _CancelDateTime; }
			set{ _CancelDateTime = value; }
        }
        
        
        protected string _CancelReason;
        
        /// <summary>
		/// 取消原因ID in datacenter.opReservation.CancelReason.
		///</summary>
        public string CancelReason
        {
			get{ return _CancelReason; }
			set{ _CancelReason = value; }
        }
        
        
        /// <summary>
        /// Nullable, unlike CreateUserID and UpdateUserID, which default to 0.
        /// </summary>
        protected int? _CancelUserID;
        
        /// <summary>
		/// SecUser ID in datacenter.opReservation.CancelUserID.
		///</summary>
        public int? CancelUserID
        {
			get{ return _CancelUserID; }
			set{ _CancelUserID = value; }
        }
        
        
        /// <summary>
        /// Kept as text rather than DateTime, so any comparison on it in code is a string
        /// comparison.
        /// </summary>
        protected string _BalanceDate;
        
        /// <summary>
		/// 业务日期ID in datacenter.opReservation.BalanceDate.
		///</summary>
        public string BalanceDate
        {
			get{ return _BalanceDate; }
			set{ _BalanceDate = value; }
        }
        
        
        protected bool _IsBalance;
        
        /// <summary>
		/// 是否结算ID in datacenter.opReservation.IsBalance.
		///</summary>
        public bool IsBalance
        {
			get{ return _IsBalance; }
			set{ _IsBalance = value; }
        }
        
        
        /// <summary>
        /// ExchangeLog is free text; nothing in this class appends to it or parses it.
        /// </summary>
        protected string _ExchangeLog;
        
        /// <summary>
		/// 换房记录ID in datacenter.opReservation.ExchangeLog.
		///</summary>
        public string ExchangeLog
        {
			get{ return _ExchangeLog; }
			set{ _ExchangeLog = value; }
        }
        
		#endregion		
    }
}
