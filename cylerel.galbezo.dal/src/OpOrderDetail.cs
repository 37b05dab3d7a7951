/*
 * Maps one row of the opOrderDetail table: a single goods line on an order, with its quantity,
 * prices, and print, cancel and delivery state. InitOrm builds a new Orm and adds one FieldMap per
 * column in the order the fields are declared, then finishes with BuildReflectinfo. Each FieldName
 * string names a protected field below, not the matching property. The Order and Goods getters
 * turn OrderID and GoodsID into related objects, trying the cache before a load. They yield null
 * for a zero ID or any failure.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	///<summary>
	///订单详细DataObject
	///</summary>
	[Serializable]
	[cylerel.cache.Cache]
	public class OpOrderDetail<T> : cylerel.dal.DataObject<T> where T : OpOrderDetail<T>, new()
	{
		/// <summary>
		/// An OrderID of zero means no linked order. The Order getter then returns null without
		/// touching the cache or the database.
		/// </summary>
		protected Int32 _OrderID;
		/// <summary>
		/// Mapped with MaxLength 5, so a serial longer than five characters exceeds the declared
		/// column size.
		/// </summary>
		protected String _OrderSerialNumber;
		protected String _ProduceSerialNumber;
		/// <summary>
		/// Holds a site code as text. Nothing in this class links it to a production-site object.
		/// </summary>
		protected String _ProduceSite;
		protected Int32 _PackNo;
		protected Int32 _GoodsID;
		protected Int32 _GoodsCount;
		/// <summary>
		/// CostPrice, Price and SubTotal are each mapped as "N" with MaxLength 9.
		/// </summary>
		protected Decimal _CostPrice;
		protected Decimal _Price;
		/// <summary>
		/// SubTotal is stored as assigned. Nothing here computes it from Price and GoodsCount, so
		/// it keeps its last value if either of those changes.
		/// </summary>
		protected Decimal _SubTotal;
		protected String _Status;
		/// <summary>
		/// PrintCount and PrintTime are plain stored values. Nothing in this class increments the
		/// count or stamps the time.
		/// </summary>
		protected Int32 _PrintCount;
		/// <summary>
		/// Nullable so the time can be absent rather than default to DateTime.MinValue. OrderTime,
		/// CancelTime and SendTime work the same way.
		/// </summary>
		protected System.Nullable<DateTime> _PrintTime;
		protected String _OrderUserName;
		protected System.Nullable<DateTime> _OrderTime;
		/// <summary>
		/// IsPresent and PresentWay are independent columns. The class does not check that a way is
		/// given only when the flag is set.
		/// </summary>
		protected Boolean _IsPresent;
		protected String _PresentWay;
		/// <summary>
		/// Cancellation is a flag on the row itself. The line stays, with CancelUserName and
		/// CancelTime recorded beside it.
		/// </summary>
		protected Boolean _IsCanceled;
		protected String _CancelUserName;
		protected System.Nullable<DateTime> _CancelTime;
		protected Boolean _IsCancelPrint;
		/// <summary>
		/// Nullable, unlike the other IDs, yet mapped with the same "I" type and length 4 as the
		/// non-nullable integer columns.
		/// </summary>
		protected System.Nullable<Int32> _SendUserID;
		protected String _SendUserName;
		protected System.Nullable<DateTime> _SendTime;
		protected String _Remarks;
		/// <summary>
		/// Mapped like the other Boolean columns, with DataType "B" and MaxLength 1.
		/// </summary>
		protected Boolean _IsBusiness;
		public OpOrderDetail() {}
		/// <summary>
		/// Each AddNewFieldMap pairs a ColumnName with a protected field's name. DataType follows
		/// the field's type here: "I" for Int32, "S" for String, "N" for Decimal, "DT" for DateTime
		/// and "B" for Boolean.
		/// </summary>
		protected override void InitOrm() {
			var orm = new cylerel.dal.Orm();
			orm.TableMap.Init("opOrderDetail", this.GetType().FullName, this.GetType());
			 // ID is the only column flagged IsKey. Its field, like those of TS and DF, is
			 // inherited rather than declared in this class.
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "ID",
				FieldName = "_ID",
				IsKey = true,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "TS",
				FieldName = "_TS",
				IsKey = false,
				MaxLength = 8,
				DataType = "DT" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "DF",
				FieldName = "_DF",
				IsKey = false,
				MaxLength = 1,
				DataType = "B" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "OrderID",
				FieldName = "_OrderID",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "OrderSerialNumber",
				FieldName = "_OrderSerialNumber",
				IsKey = false,
				MaxLength = 5,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "ProduceSerialNumber",
				FieldName = "_ProduceSerialNumber",
				IsKey = false,
				MaxLength = 20,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "ProduceSite",
				FieldName = "_ProduceSite",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "PackNo",
				FieldName = "_PackNo",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "GoodsID",
				FieldName = "_GoodsID",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "GoodsCount",
				FieldName = "_GoodsCount",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "CostPrice",
				FieldName = "_CostPrice",
				IsKey = false,
				MaxLength = 9,
				DataType = "N" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "Price",
				FieldName = "_Price",
				IsKey = false,
				MaxLength = 9,
				DataType = "N" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "SubTotal",
				FieldName = "_SubTotal",
				IsKey = false,
				MaxLength = 9,
				DataType = "N" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "Status",
				FieldName = "_Status",
				IsKey = false,
				MaxLength = 50,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "PrintCount",
				FieldName = "_PrintCount",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 // DateTime columns get MaxLength 8 whether or not the field is nullable.
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "PrintTime",
				FieldName = "_PrintTime",
				IsKey = false,
				MaxLength = 8,
				DataType = "DT" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "OrderUserName",
				FieldName = "_OrderUserName",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "OrderTime",
				FieldName = "_OrderTime",
				IsKey = false,
				MaxLength = 8,
				DataType = "DT" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "IsPresent",
				FieldName = "_IsPresent",
				IsKey = false,
				MaxLength = 1,
				DataType = "B" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "PresentWay",
				FieldName = "_PresentWay",
				IsKey = false,
				MaxLength = 20,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "IsCanceled",
				FieldName = "_IsCanceled",
				IsKey = false,
				MaxLength = 1,
				DataType = "B" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "CancelUserName",
				FieldName = "_CancelUserName",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "CancelTime",
				FieldName = "_CancelTime",
				IsKey = false,
				MaxLength = 8,
				DataType = "DT" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "IsCancelPrint",
				FieldName = "_IsCancelPrint",
				IsKey = false,
				MaxLength = 1,
				DataType = "B" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "SendUserID",
				FieldName = "_SendUserID",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "SendUserName",
				FieldName = "_SendUserName",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "SendTime",
				FieldName = "_SendTime",
				IsKey = false,
				MaxLength = 8,
				DataType = "DT" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "Remarks",
				FieldName = "_Remarks",
				IsKey = false,
				MaxLength = 50,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "IsBusiness",
				FieldName = "_IsBusiness",
				IsKey = false,
				MaxLength = 1,
				DataType = "B" });
			// Called after the final AddNewFieldMap, so a new column's map belongs above this
			// line.
			orm.BuildReflectinfo();
		}
		///<summary>
		///订单ID
		///</summary>
		public Int32 OrderID {
			get { return this._OrderID; }
			set { this._OrderID = value; }
		}
		///<summary>
		///订单流水号
		///</summary>
		public String OrderSerialNumber {
			get { return this._OrderSerialNumber; }
			set { this._OrderSerialNumber = value; }
		}
		///<summary>
		///生产批次号
		///</summary>
		public String ProduceSerialNumber {
			get { return this._ProduceSerialNumber; }
			set { this._ProduceSerialNumber = value; }
		}
		///<summary>
		///生产代号
		///</summary>
		public String ProduceSite {
			get { return this._ProduceSite; }
			set { this._ProduceSite = value; }
		}
		///<summary>
		///提货箱个号
		///</summary>
		public Int32 PackNo {
			get { return this._PackNo; }
			set { this._PackNo = value; }
		}
		///<summary>
		///啤酒ID
		///</summary>
		public Int32 GoodsID {
			get { return this._GoodsID; }
			set { this._GoodsID = value; }
		}
		///<summary>
		///数量（箱、瓶）
		///</summary>
		public Int32 GoodsCount {
			get { return this._GoodsCount; }
			set { this._GoodsCount = value; }
		}
		///<summary>
		///成本价
		///</summary>
		public Decimal CostPrice {
			get { return this._CostPrice; }
			set { this._CostPrice = value; }
		}
		///<summary>
		///价格
		///</summary>
		public Decimal Price {
			get { return this._Price; }
			set { this._Price = value; }
		}
		///<summary>
		///小计
		///</summary>
		public Decimal SubTotal {
			get { return this._SubTotal; }
			set { this._SubTotal = value; }
		}
		///<summary>
		///状态
		///</summary>
		public String Status {
			get { return this._Status; }
			set { this._Status = value; }
		}
		///<summary>
		///打印次数
		///</summary>
		public Int32 PrintCount {
			get { return this._PrintCount; }
			set { this._PrintCount = value; }
		}
		///<summary>
		///打印时间
		///</summary>
		public System.Nullable<DateTime> PrintTime {
			get { return this._PrintTime; }
			set { this._PrintTime = value; }
		}
		///<summary>
		///订单用户
		///</summary>
		public String OrderUserName {
			get { return this._OrderUserName; }
			set { this._OrderUserName = value; }
		}
		///<summary>
		///订单时间
		///</summary>
		public System.Nullable<DateTime> OrderTime {
			get { return this._OrderTime; }
			set { this._OrderTime = value; }
		}
		///<summary>
		///是否赠送
		///</summary>
		public Boolean IsPresent {
			get { return this._IsPresent; }
			set { this._IsPresent = value; }
		}
		///<summary>
		///赠送方式
		///</summary>
		public String PresentWay {
			get { return this._PresentWay; }
			set { this._PresentWay = value; }
		}
		///<summary>
		///是否退订
		///</summary>
		public Boolean IsCanceled {
			get { return this._IsCanceled; }
			set { this._IsCanceled = value; }
		}
		///<summary>
		///退订用户
		///</summary>
		public String CancelUserName {
			get { return this._CancelUserName; }
			set { this._CancelUserName = value; }
		}
		///<summary>
		///退订时间
		///</summary>
		public System.Nullable<DateTime> CancelTime {
			get { return this._CancelTime; }
			set { this._CancelTime = value; }
		}
		///<summary>
		///退订是否打印
		///</summary>
		public Boolean IsCancelPrint {
			get { return this._IsCancelPrint; }
			set { this._IsCancelPrint = value; }
		}
		///<summary>
		///送货处理人
		///</summary>
		public System.Nullable<Int32> SendUserID {
			get { return this._SendUserID; }
			set { this._SendUserID = value; }
		}
		///<summary>
		///送货处理人名
		///</summary>
		public String SendUserName {
			get { return this._SendUserName; }
			set { this._SendUserName = value; }
		}
		///<summary>
		///送达时间
		///</summary>
		public System.Nullable<DateTime> SendTime {
			get { return this._SendTime; }
			set { this._SendTime = value; }
		}
		///<summary>
		///备注
		///</summary>
		public String Remarks {
			get { return this._Remarks; }
			set { this._Remarks = value; }
		}
		///<summary>
		///是否商家订单
		///</summary>
		public Boolean IsBusiness {
			get { return this._IsBusiness; }
			set { this._IsBusiness = value; }
		}
		/// <summary>
		/// 订单主题
		/// </summary>
		public virtual OpOrdersEx Order {
			// Resolved on every read. With OrderID 5, the getter asks the cache for order 5; on a
			// miss it builds an OpOrdersEx with ID 5 and calls Load.
			get {
				if(_OrderID != 0) {
					try {
						OpOrdersEx p = (new OpOrdersEx()).GetCache(_OrderID);
						if(p==null){
							p = new OpOrdersEx();
							p.ID = _OrderID;
							// ID is set first so Load knows which order row to read.
							p.Load();
						}
						return p;
					}
					catch {}
				}
				// Reached when OrderID is zero, or when GetCache or Load threw, since the empty
				// catch swallows the exception.
				return null;
			}
			// The setter ignores its value, so assigning Order does not change OrderID.
			set{
			}
		}
		/// <summary>
		/// 啤酒
		/// </summary>
		public virtual OpGoodsEx Goods {
			// Same lookup as Order, but keyed on GoodsID and returning an OpGoodsEx.
			get {
				if(_GoodsID != 0) {
					try {
						OpGoodsEx p = (new OpGoodsEx()).GetCache(_GoodsID);
						if(p==null){
							p = new OpGoodsEx();
							p.ID = _GoodsID;
							p.Load();
						}
						return p;
					}
					catch {}
				}
				return null;
			}
			// Assigning Goods has no effect; set GoodsID to point the line at other goods.
			set{
			}
		}
	}
}
