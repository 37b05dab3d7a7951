/*
 * Defines row objects for several database tables. The generic classes take their own derived type
 * as T and, in InitOrm, register a table name and one FieldMap per column before calling
 * BuildReflectinfo; each Ex class closes T over itself and adds business members. Properties that
 * return related rows look them up by id, first through GetCache and then by Load when the cache
 * returns null. Several methods build SQL text from ids and quote-doubled strings and pass it to
 * LoadBySql, ExcuteScalar or ExcuteNonQuery, while BaBuySendEx filters promotions in memory by
 * date and time of day.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
using cylerel.cache;
using cylerel.security;
using System.Linq;

namespace cylerel.galbezo.dal
{
    #region 代码生成部分开始

	

	

	

	

	

	

	

	

	

	

	

	

	

	

	

	

	

	

	

	
	#region Table SyUserPresentGoods 的强类型模版(T=真实数据类型,可以被继承)

	/// <summary>
	///(Strong Type)表SyUserPresentGoods的强类型强类型父类,不能修改。 <br />
	//生成时间:2012/8/19 9:18:40  <br />
	/// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class SyUserPresentGoods<T> : DataObject<T> where T : SyUserPresentGoods<T>, new()
    {
		/// <summary>
		/// The public parameterless constructor lets SyUserPresentGoodsEx satisfy the new()
		/// constraint on T.
		/// </summary>
		public SyUserPresentGoods()
		{
		}
		/// <summary>
		/// Backing fields for the non-key columns. They are protected so subclasses can read them,
		/// and InitOrm refers to them by name in each FieldMap.
		/// </summary>
		protected int _UserID;
		protected string _GoodsID;
		protected string _GoodsName;
		protected int _NumOfEveryday;
		protected int _NumOfEverymonth;


		/// <summary>
        /// 初始化运行期反射引擎
        /// </summary>
        protected override void InitOrm()
        {
            // Builds the mapping for table syUserPresentGoods in a fixed order: the table entry
            // first, then one FieldMap per column, and BuildReflectinfo only after every map is
            // added. The table is registered with this.GetType(), so it receives the concrete
            // runtime class, such as SyUserPresentGoodsEx, not the generic base.
            Orm orm = new Orm();

            //Table 映射信息
            orm.TableMap.Init("syUserPresentGoods", this.GetType().FullName, this.GetType());

            //Fields 字段映射信息
            FieldMap fieldMap_0 = new FieldMap();
            // ID is the one column flagged IsKey. Like _ID, the _TS and _DF field names mapped
            // next are not declared in this class.
            fieldMap_0.ColumnName = "ID";
            fieldMap_0.FieldName = "_ID";
            fieldMap_0.IsKey = true;
            fieldMap_0.MaxLength = 4;
            fieldMap_0.DataType = "I";
            orm.AddNewFieldMap(fieldMap_0);

            FieldMap fieldMap_1 = new FieldMap();
            fieldMap_1.ColumnName = "TS";
            fieldMap_1.FieldName = "_TS";
            fieldMap_1.IsKey = false;
            fieldMap_1.MaxLength = 8;
            fieldMap_1.DataType = "DT";
            orm.AddNewFieldMap(fieldMap_1);

            FieldMap fieldMap_2 = new FieldMap();
            fieldMap_2.ColumnName = "DF";
            fieldMap_2.FieldName = "_DF";
            fieldMap_2.IsKey = false;
            fieldMap_2.MaxLength = 1;
            fieldMap_2.DataType = "B";
            orm.AddNewFieldMap(fieldMap_2);

            // Each FieldName has to spell the backing field exactly, underscore included, because
            // this string is the only thing linking the column to its member.
            FieldMap fieldMap_3 = new FieldMap();
            fieldMap_3.ColumnName = "UserID";
            fieldMap_3.FieldName = "_UserID";
            fieldMap_3.IsKey = false;
            fieldMap_3.MaxLength = 4;
            fieldMap_3.DataType = "I";
            orm.AddNewFieldMap(fieldMap_3);

            FieldMap fieldMap_4 = new FieldMap();
            fieldMap_4.ColumnName = "GoodsID";
            fieldMap_4.FieldName = "_GoodsID";
            fieldMap_4.IsKey = false;
            // MaxLength values are only recorded in the map. The properties below do not enforce
            // them.
            fieldMap_4.MaxLength = 2000;
            fieldMap_4.DataType = "S";
            orm.AddNewFieldMap(fieldMap_4);

            FieldMap fieldMap_5 = new FieldMap();
            fieldMap_5.ColumnName = "GoodsName";
            fieldMap_5.FieldName = "_GoodsName";
            fieldMap_5.IsKey = false;
            fieldMap_5.MaxLength = 4000;
            fieldMap_5.DataType = "S";
            orm.AddNewFieldMap(fieldMap_5);

            FieldMap fieldMap_6 = new FieldMap();
            fieldMap_6.ColumnName = "NumOfEveryday";
            fieldMap_6.FieldName = "_NumOfEveryday";
            fieldMap_6.IsKey = false;
            fieldMap_6.MaxLength = 4;
            fieldMap_6.DataType = "I";
            orm.AddNewFieldMap(fieldMap_6);

            FieldMap fieldMap_7 = new FieldMap();
            fieldMap_7.ColumnName = "NumOfEverymonth";
            fieldMap_7.FieldName = "_NumOfEverymonth";
            fieldMap_7.IsKey = false;
            fieldMap_7.MaxLength = 4;
            fieldMap_7.DataType = "I";
            orm.AddNewFieldMap(fieldMap_7);

            //运行期反射信息生成
            orm.BuildReflectinfo();
        }


		#region 字段

		#endregion //字段结束

        #region 属性

		
		/// <summary>
		/// 对应数据库表中的列UserID
		/// </summary>
		public int UserID
		{
			// Plain pass-through accessor with no validation, so zero or negative counts are
			// stored exactly as given.
			get
			{
				return this._UserID;
			}
			set
			{
				this._UserID = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列GoodsID
		/// </summary>
		public string GoodsID
		{
			get
			{
				return this._GoodsID;
			}
			set
			{
				this._GoodsID = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列GoodsName
		/// </summary>
		public string GoodsName
		{
			get
			{
				return this._GoodsName;
			}
			set
			{
				this._GoodsName = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列NumOfEveryday
		/// </summary>
		public int NumOfEveryday
		{
			get
			{
				return this._NumOfEveryday;
			}
			set
			{
				this._NumOfEveryday = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列NumOfEverymonth
		/// </summary>
		public int NumOfEverymonth
		{
			get
			{
				return this._NumOfEverymonth;
			}
			set
			{
				this._NumOfEverymonth = value;
			}
		}


        #endregion //属性结束
	}
    #endregion //Strong Type class end

    #region Table 实际数据表 SyUserPresentGoods 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of SyUserPresentGoods
    /// </summary>
    [Serializable]
	public class SyUserPresentGoodsEx : SyUserPresentGoods<SyUserPresentGoodsEx>
	{
	}

    #endregion Model end
	
	
	

	
	

	
	

	
	

	
	

    #region Table 实际数据表 BaOrderRequire 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of BaOrderRequire
    /// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class BaOrderRequireEx : BaOrderRequire<BaOrderRequireEx>
	{
	}

    #endregion Model end
	
	
	

	

	

	
	

	

	

	

	

	
	#region Table SmsReceiving 的强类型模版(T=真实数据类型,可以被继承)

	/// <summary>
	///(Strong Type)表SmsReceiving的强类型强类型父类,不能修改。 <br />
	//生成时间:2012/8/19 9:18:40  <br />
	/// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class SmsReceiving<T> : DataObject<T> where T : SmsReceiving<T>, new()
    {
		/// <summary>
		/// Follows the same pattern as SyUserPresentGoods: the public constructor satisfies the
		/// new() constraint for SmsReceivingEx.
		/// </summary>
		public SmsReceiving()
		{
		}
		/// <summary>
		/// Backing fields for the message columns. The DateTime and bool fields hold
		/// default(DateTime) and false until a load or a setter fills them.
		/// </summary>
		protected string _Indx;
		protected string _MsgCenter;
		protected string _Telphone;
		protected string _Sms;
		protected DateTime _ReceiveTime;
		protected DateTime _ExpireTime;
		protected bool _IsHandeled;
		protected int _OpID;
		protected string _SendSms;
		protected string _Remarks;


		/// <summary>
        /// 初始化运行期反射引擎
        /// </summary>
        protected override void InitOrm()
        {
            // Registers table SmsReceiving with the key ID, the TS and DF columns and ten message
            // columns, then builds the reflection data last.
            Orm orm = new Orm();

            //Table 映射信息
            orm.TableMap.Init("SmsReceiving", this.GetType().FullName, this.GetType());

            //Fields 字段映射信息
            FieldMap fieldMap_0 = new FieldMap();
            fieldMap_0.ColumnName = "ID";
            fieldMap_0.FieldName = "_ID";
            fieldMap_0.IsKey = true;
            fieldMap_0.MaxLength = 4;
            fieldMap_0.DataType = "I";
            orm.AddNewFieldMap(fieldMap_0);

            FieldMap fieldMap_1 = new FieldMap();
            fieldMap_1.ColumnName = "TS";
            fieldMap_1.FieldName = "_TS";
            fieldMap_1.IsKey = false;
            fieldMap_1.MaxLength = 8;
            fieldMap_1.DataType = "DT";
            orm.AddNewFieldMap(fieldMap_1);

            FieldMap fieldMap_2 = new FieldMap();
            fieldMap_2.ColumnName = "DF";
            fieldMap_2.FieldName = "_DF";
            fieldMap_2.IsKey = false;
            fieldMap_2.MaxLength = 1;
            fieldMap_2.DataType = "B";
            orm.AddNewFieldMap(fieldMap_2);

            FieldMap fieldMap_3 = new FieldMap();
            // The map records MaxLength 10 for Indx and MsgCenter and 20 for Telphone.
            fieldMap_3.ColumnName = "Indx";
            fieldMap_3.FieldName = "_Indx";
            fieldMap_3.IsKey = false;
            fieldMap_3.MaxLength = 10;
            fieldMap_3.DataType = "S";
            orm.AddNewFieldMap(fieldMap_3);

            FieldMap fieldMap_4 = new FieldMap();
            fieldMap_4.ColumnName = "MsgCenter";
            fieldMap_4.FieldName = "_MsgCenter";
            fieldMap_4.IsKey = false;
            fieldMap_4.MaxLength = 10;
            fieldMap_4.DataType = "S";
            orm.AddNewFieldMap(fieldMap_4);

            FieldMap fieldMap_5 = new FieldMap();
            fieldMap_5.ColumnName = "Telphone";
            fieldMap_5.FieldName = "_Telphone";
            fieldMap_5.IsKey = false;
            fieldMap_5.MaxLength = 20;
            fieldMap_5.DataType = "S";
            orm.AddNewFieldMap(fieldMap_5);

            FieldMap fieldMap_6 = new FieldMap();
            fieldMap_6.ColumnName = "Sms";
            fieldMap_6.FieldName = "_Sms";
            fieldMap_6.IsKey = false;
            fieldMap_6.MaxLength = 100;
            fieldMap_6.DataType = "S";
            orm.AddNewFieldMap(fieldMap_6);

            FieldMap fieldMap_7 = new FieldMap();
            fieldMap_7.ColumnName = "ReceiveTime";
            fieldMap_7.FieldName = "_ReceiveTime";
            fieldMap_7.IsKey = false;
            fieldMap_7.MaxLength = 8;
            fieldMap_7.DataType = "DT";
            orm.AddNewFieldMap(fieldMap_7);

            FieldMap fieldMap_8 = new FieldMap();
            fieldMap_8.ColumnName = "ExpireTime";
            fieldMap_8.FieldName = "_ExpireTime";
            fieldMap_8.IsKey = false;
            fieldMap_8.MaxLength = 8;
            fieldMap_8.DataType = "DT";
            orm.AddNewFieldMap(fieldMap_8);

            FieldMap fieldMap_9 = new FieldMap();
            // The FieldName string has to match the field _IsHandeled exactly as it is spelled.
            fieldMap_9.ColumnName = "IsHandeled";
            fieldMap_9.FieldName = "_IsHandeled";
            fieldMap_9.IsKey = false;
            fieldMap_9.MaxLength = 1;
            fieldMap_9.DataType = "B";
            orm.AddNewFieldMap(fieldMap_9);

            FieldMap fieldMap_10 = new FieldMap();
            fieldMap_10.ColumnName = "OpID";
            fieldMap_10.FieldName = "_OpID";
            fieldMap_10.IsKey = false;
            fieldMap_10.MaxLength = 4;
            fieldMap_10.DataType = "I";
            orm.AddNewFieldMap(fieldMap_10);

            FieldMap fieldMap_11 = new FieldMap();
            fieldMap_11.ColumnName = "SendSms";
            fieldMap_11.FieldName = "_SendSms";
            fieldMap_11.IsKey = false;
            fieldMap_11.MaxLength = 100;
            fieldMap_11.DataType = "S";
            orm.AddNewFieldMap(fieldMap_11);

            FieldMap fieldMap_12 = new FieldMap();
            fieldMap_12.ColumnName = "Remarks";
            fieldMap_12.FieldName = "_Remarks";
            fieldMap_12.IsKey = false;
            fieldMap_12.MaxLength = 200;
            fieldMap_12.DataType = "S";
            orm.AddNewFieldMap(fieldMap_12);

            //运行期反射信息生成
            orm.BuildReflectinfo();
        }


		#region 字段

		#endregion //字段结束

        #region 属性

		
		/// <summary>
		/// 对应数据库表中的列Indx
		/// </summary>
		public string Indx
		{
			get
			{
				return this._Indx;
			}
			set
			{
				this._Indx = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列MsgCenter
		/// </summary>
		public string MsgCenter
		{
			get
			{
				return this._MsgCenter;
			}
			set
			{
				this._MsgCenter = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列Telphone
		/// </summary>
		public string Telphone
		{
			get
			{
				return this._Telphone;
			}
			set
			{
				this._Telphone = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列Sms
		/// </summary>
		public string Sms
		{
			get
			{
				return this._Sms;
			}
			set
			{
				this._Sms = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列ReceiveTime
		/// </summary>
		public DateTime ReceiveTime
		{
			get
			{
				return this._ReceiveTime;
			}
			set
			{
				this._ReceiveTime = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列ExpireTime
		/// </summary>
		public DateTime ExpireTime
		{
			get
			{
				return this._ExpireTime;
			}
			set
			{
				this._ExpireTime = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列IsHandeled
		/// </summary>
		public bool IsHandeled
		{
			get
			{
				return this._IsHandeled;
			}
			set
			{
				this._IsHandeled = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列OpID
		/// </summary>
		public int OpID
		{
			get
			{
				return this._OpID;
			}
			set
			{
				this._OpID = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列SendSms
		/// </summary>
		public string SendSms
		{
			get
			{
				return this._SendSms;
			}
			set
			{
				this._SendSms = value;
			}
		}

		
		/// <summary>
		/// 对应数据库表中的列Remarks
		/// </summary>
		public string Remarks
		{
			get
			{
				return this._Remarks;
			}
			set
			{
				this._Remarks = value;
			}
		}


        #endregion //属性结束
	}
    #endregion //Strong Type class end

    #region Table 实际数据表 SmsReceiving 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of SmsReceiving
    /// </summary>
    [Serializable]
	public class SmsReceivingEx : SmsReceiving<SmsReceivingEx>
	{
	}

    #endregion Model end
	
	
	
	
	
    #region Table 实际数据表 OpReservation 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of OpReservation
    /// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class OpReservationEx : OpReservation<OpReservationEx>
	{
		
		
		
		#region 销售系统的业务成员("写代码"代码编辑器中UI界面上输入代码快捷方式可以提高效率.具体方式请参考软件的帮助文档.)
		#region 正常的属性成员
		
		/// <summary>
		/// Looks the room up on every read rather than storing it. It tries GetCache by _RoomID
		/// first and loads a fresh RmRoomEx by ID when the cache returns null. A RoomID of 0 means
		/// no room and yields an empty string; the setter discards any assigned value.
		/// </summary>
		public string RoomName { 
			get{
				if(this._RoomID !=0) {
					RmRoomEx mo=new RmRoomEx().GetCache(this._RoomID);
					if(mo==null){
					    mo= new RmRoomEx();
						mo.ID=this._RoomID;
						mo.Load();
					}
					return mo.RoomName;
				} else {
					return "";
				}
			}
			set{} 
		}
		
		#endregion // 正常的属性成员
		#region 强类型属性
		/// <summary>
		/// 登记员
		/// </summary>
        public SyEmployeeEx CreateUser
        {
           // Resolves the creating employee from _CreateUserID in the same way, returning null
           // without any lookup when the id is 0.
           get { 
				if(this._CreateUserID!=0) {
					SyEmployeeEx mo=new SyEmployeeEx().GetCache(this._CreateUserID);
					if(mo==null){
					    mo= new SyEmployeeEx();
						mo.ID=this._CreateUserID;
						mo.Load();
					}
					return mo;
				} else {
					return null;
				}
			}
			set{}
			}
		
		/// <summary>
		/// 取消员
		/// </summary>
        public SyEmployeeEx CancelUser
        {
           get { 
				// _CancelUserID is nullable. Both null and 0 return null, so only a real id
				// reaches GetCache.
				if(this._CancelUserID.HasValue && this._CancelUserID.Value != 0) {
					SyEmployeeEx mo=new SyEmployeeEx().GetCache(this._CancelUserID.Value);
					if(mo==null){
					    mo= new SyEmployeeEx();
						mo.ID=this._CancelUserID.Value;
						mo.Load();
					}
					return mo;
				} else {
					return null;
				}
			}
			set{}
			}
		
		/// <summary>
		/// 预定人部门
		/// </summary>
        public SyDepartmentEx ResUserDepartment
        {
           get { 
				// Only the reservation user's name is stored, so this goes through the employee
				// table. It finds an employee whose EmpName equals _ReservationUser and then that
				// employee's department.
				if (!this._ReservationUser.IsEmptyOrNull()) {
						try{
				    
					// The prototype carries only EmpName. Exist is checked first so that Load runs
					// only when a matching employee exists.
					SyEmployeeEx emp = new SyEmployeeEx() {  EmpName = this._ReservationUser};
					if(!emp.Exist("EmpName")){
						return null;
					}
					emp.Load("EmpName");
					
					// An employee without a department yields null instead of a lookup with no id.
					if(emp.DepartmentID==null)
					 return null;
				   
				   
					// The department comes from the cache when it is present; otherwise it is
					// loaded by ID.
					SyDepartmentEx mo=new SyDepartmentEx().GetCache(emp.DepartmentID.Value);
					if(mo==null){
					    mo= new SyDepartmentEx();
						mo.ID=emp.DepartmentID.Value;
						mo.Load();
					}
					return mo;
				   
						}catch{
							return null;
						}
				} else {
					return null;
				}
			}
			set{}
			}
		#endregion
		#region 外键对象附加方法,如果在外键中有调用方式将产生错误.建议语句模式:return bll=new SqlBll...;
		#endregion // 外键对象附加方法
		
		#region 自定义附加方法
		
	/// <summary>
	/// 获取该电话号码的客户
	/// </summary>
	/// <param name="telNo">电话号码</param>
	/// <returns></returns>
	public string GetCustomerByTelNo(string telNo) {
		// Takes the newest reservation for the number, ordered by highest id. Single quotes are
		// doubled so the number stays inside the SQL string literal, and a null number is searched
		// as empty. For example, O'1 is sent as 'O''1'.
		string sql = "select top 1 GuestName from opReservation a where a.Telphone ='"+(telNo ?? "").Replace("'", "''")+"' ORDER BY id desc";
		Object obj =mdbHelper.ExcuteScalar(sql);
		// When no row matches, the scalar call gives null and this method returns an empty string.
		if(obj!=null)
			return obj.ToString();
		else
			return "";
	}
		
		#endregion // 自定义附加方法
		#endregion // 销售系统业务成员
	}
	

    #endregion Model end
	
	
	
    #region Table 实际数据表 StStockC 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of StStockC
    /// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class StStockCEx : StStockC<StStockCEx>
	{
		
		/// <summary>
		/// Related rows are kept per instance after the first read. A later change to _StoreID or
		/// _GoodsID does not refresh them.
		/// </summary>
		private StStoreEx _Store;
		private StGoodsEx _StGoods;
		
		#region 销售系统的业务成员("写代码"代码编辑器中UI界面上输入代码快捷方式可以提高效率.具体方式请参考软件的帮助文档.)
		#region 正常的属性成员
		#endregion // 正常的属性成员
		#region 强类型属性
		/// <summary>
		///自动实例化外键对象
		/// </summary>
		public StStoreEx Store
		{
			get
			{
				// Fetched only once per instance: GetCache by _StoreID, and on a miss a new
				// StStoreEx is loaded by that ID. The empty setter ignores assignments.
				if (this._Store == null)
				{
					this._Store =(new StStoreEx()).GetCache(this._StoreID);
					if(this._Store==null){
						this._Store=new StStoreEx();
						this._Store.ID=this._StoreID;
						this._Store.Load();
					}
				}
				return this._Store;
			}
			set{}
		}
		
		/// <summary>
		///自动实例化外键对象
		/// </summary>
		public StGoodsEx StGoods
		{
			get
			{
				if (this._StGoods == null)
				{
					// Uses the same lazy pattern for the goods row, keyed by _GoodsID.
					this._StGoods =new StGoodsEx().GetCache(this._GoodsID);
					if(this._StGoods==null){
						this._StGoods=new StGoodsEx();
						this._StGoods.ID=this._GoodsID;
						this._StGoods.Load();
					}
				}
				return this._StGoods;
			}
			set{}
		}
		#endregion // 强类型属性
		#region 外键对象附加方法,如果在外键中有调用方式将产生错误.建议语句模式:return bll=new SqlBll...;
		#endregion // 外键对象附加方法
		
		#region 自定义附加方法
		/// <summary>
		/// 根据起始结束日期确定要查询的库存
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		public StStockCEx[] StockC_Query(DateTime start, DateTime end)
		{
			// Builds a single Between condition on CreateTS from start and end and lets
			// LoadByDescribe run it. No other filter applies.
			List<SqlDescribe> sqlList = new List<SqlDescribe>();
			sqlList.Add(new SqlDescribe("CreateTS", CompareOperator.Between, new object[] { start, end }));
			return LoadByDescribe(sqlList.ToArrayEx());
		}
		
		#endregion // 自定义附加方法
		#endregion // 销售系统业务成员
	}
	

    #endregion Model end
	
	
	

	
    #endregion //Table Partial Classes end


	
	

	
	
    #region Table 实际数据表 RmRoomState 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of RmRoomState
    /// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class RmRoomStateEx : RmRoomState<RmRoomStateEx>
	{
	}

    #endregion Model end
	
	
	
    #region Table 实际数据表 OpOrderDetail 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of OpOrderDetail
    /// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class OpOrderDetailEx : OpOrderDetail<OpOrderDetailEx>
	{
		
		
		
		#region 销售系统的业务成员("写代码"代码编辑器中UI界面上输入代码快捷方式可以提高效率.具体方式请参考软件的帮助文档.)
		#region 正常的属性成员
		#endregion // 正常的属性成员
		#region 强类型属性
		#endregion
		#region 外键对象附加方法,如果在外键中有调用方式将产生错误.建议语句模式:return bll=new SqlBll...;
		#endregion // 外键对象附加方法
		
		#region 自定义附加方法
		
	/// <summary>
	/// 根据房单Id查询
	/// </summary>
	/// <param name="room">房单model</param>
	/// <returns>消费物品对象集合</returns>
		public OpOrderDetailEx[] LoadAllByOpCode(RmRoomEx room) {
			
			// Orders are matched by the room's current RoomOpCode and its ID. Orders that have a
			// PosID are excluded, because OrderPosed assigns them to a POS and LoadAllByPosCode
			// returns them from there.
			string sql = "select a.* from opOrderDetail a inner join opOrders b on a.OrderID = b.ID " +
			             "where b.OpCode = '" + (room.RoomOpCode ?? "").Replace("'", "''") + "' and b.RoomID =" + room.ID + " and b.PosID is null";
			
			return this.LoadBySql(sql);
		}
		
		/// <summary>
		/// 根据Pos机编码查询
		/// </summary>
		/// <param name="roomID"></param>
		/// <param name="posCode"></param>
		/// <returns></returns>
		public OpOrderDetailEx[] LoadAllByPosCode(int roomID,string posCode)
		{
			// Resolves the POS by room and code. When no such POS exists, the method returns null
			// rather than an empty array.
			OpPosEx opPos = new OpPosEx();
			opPos.PosCode = posCode;
			opPos.RoomID = roomID;
			
			if(!opPos.Exist("RoomID","PosCode"))
			   return null;
			
			opPos.Load("RoomID","PosCode");
			
			// Joins detail lines to the orders whose posID equals the id that OrderPosed set.
			string sql = "select a.* from opOrderDetail a inner join opOrders b on a.OrderID = b.ID "+
			             "where b.PosID = " + opPos.ID;
			
			return this.LoadBySql(sql);
		}
		/// <summary>
		/// pos点结账
		/// </summary>
		/// <param name="posID">posID编码</param>
		/// <param name="orders">操作号编码集合字符串</param>
        public void OrderPosed(int posID, OpOrdersEx[] orders)
        {
            // Collects the order IDs, each one quoted, into a list for IN. For example, IDs 5 and
            // 7 give '5','7' once the trailing comma is trimmed.
            string opcodes = "";
            // Returns before running any SQL when there is nothing to post, since an empty IN ()
            // list is not valid.
            if (orders == null || orders.Length == 0)
            {
                return;
            }
            foreach (OpOrdersEx item in orders)
            {
                opcodes += "'" + item.ID + "',";
            }
            opcodes = opcodes.TrimEnd(new char[] { ',' });
            // Orders are stamped with the POS first. The detail update then selects through
            // opOrders by the same IDs and marks only lines with IsCanceled = 0 as '已收银', so
            // cancelled lines keep their status.
            string sql = "update opOrders set posID =" + posID + " where ID in (" + opcodes + ")";
            mdbHelper.ExcuteNonQuery(sql);

            sql = "update opOrderDetail set Status ='已收银' WHERE OrderID IN (SELECT ID FROM opOrders WHERE ID in (" + opcodes + ")) And IsCanceled = 0";
            mdbHelper.ExcuteNonQuery(sql);
        }
		
		/// <summary>
		/// 根据操作单编码查询
		/// </summary>
		/// <param name="order">消费信息</param>
		/// <returns>消费物品对象集合</returns>
		public OpOrderDetailEx[] LoadAllByOrderCode(OpOrdersEx order) {
			// Returns all detail lines of one order, found by its ID.
			string sql="select * from opOrderDetail where orderID = " + order.ID;
			return this.LoadBySql(sql);
			
		}
		
		/// <summary>
 		/// 根据营业日期查询销售信息
 		/// </summary>
 		/// <param name="balanceDate">日期字符串</param>
 		/// <returns>销售物品对象集合</returns>
 		public OpOrderDetailEx[] LoadAllByBalanceDate(string balanceDate)
 		{	
 			// The given balance date is passed as a quote-doubled string literal and compared with
 			// opOrders.BalanceDate.
 			string sql = "select a.* from opOrderDetail a inner join opOrders b on a.OrderID = b.ID where b.BalanceDate = '"+(balanceDate ?? "").Replace("'", "''")+"'";
 			return this.LoadBySql(sql);
 		}
		
		/// <summary>
		/// 查询房单累计消费总金额
		/// </summary>
		/// <param name="room"></param>
		/// <param name="isPresent">是否查询赠送物品消费金额</param>
		/// <returns></returns>
		public string GetRealTimeAmount(RmRoomEx room,bool isPresent)
		{
			// Sums SubTotal over the non-cancelled lines of the room's current orders, split by
			// IsPresent. The bool is written into the SQL through ToString, so true becomes
			// 'True'.
			string sql = "select SUM(a.SubTotal) from opOrderDetail a inner join opOrders b on a.OrderID = b.ID where a.IsCanceled = 0 AND b.OpCode = '"+(room.RoomOpCode ?? "").Replace("'", "''")+"' AND b.RoomID ="+room.ID+ " AND a.IsPresent ='"+isPresent+"'";
			Object obj = mdbHelper.ExcuteScalar(sql);
			// A null result, or one that prints as empty as DBNull does, becomes "0"; otherwise
			// the sum's text is returned.
			if(obj==null || obj.ToString()=="")
			{
				return "0";
			}
			else{
				return obj.ToString();
			}
		}
		/// <summary>
		/// 根据出品点查询未结账的消费明细
		/// </summary>
		/// <param name="produceSite"></param>
		/// <returns></returns>
		public OpOrderDetailEx[] LoadOrderDetail_ByProduce(string produceSite)
		{
		    // Loads the produce site by name without an Exist check. Its ProduceTypeID and ID then
		    // drive the two subqueries.
		    BaProduceSiteEx produce = new BaProduceSiteEx();
		    produce.ProduceSiteName = produceSite;				
			produce.Load("ProduceSiteName");		   
			// Keeps only lines on unbalanced orders (IsBalance = 0), for goods whose ProduceTypeID
			// belongs to the site, in rooms linked to the site through baProductSiteRoom.
			string sql ="select d.* from opOrderDetail d inner join opOrders m on m.ID = d.OrderID where m.IsBalance = 0 and d.GoodsID in (select ID from opGoods where ProduceTypeID = " + produce.ProduceTypeID+ ") and m.RoomID in (select RoomID from baProductSiteRoom where ProductSiteID =" + produce.ID +")";
			return this.LoadBySql(sql);
		}
		
			/// <summary>
		/// 会员赠送的物品
		/// </summary>
		/// <param name="membercard">会员卡信息</param>
		/// <returns>返回会员赠送的物品的集合</returns>
        public OpOrderDetailEx[] MemberPresentedGoods_Load(MbMemberCardEx membercard)
        {
            OpOrderDetailEx[] details = null;
            string setgoodsname = membercard.Card.CardType.SetGoodsID;
            // Matches present lines given as member gifts on unbalanced orders whose InputCard
            // holds the card number followed by the member name in parentheses. For example, card
            // 1001 and name Guest match '1001(Guest)'. Both parts are quote-doubled.
            string sql = "SELECT a.* FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID WHERE a.IsCanceled = 0 AND a.IsPresent = 1 AND b.IsBalance = 0 AND a.PresentWay = '会员赠送' AND b.InputCard = " + "'" + (membercard.Card.CardNo ?? "").Replace("'", "''") + "(" + (membercard.Member.MemberName ?? "").Replace("'", "''") + ")'" + "";
            details = this.LoadBySql(sql);
            return details;
        }
		#endregion // 自定义附加方法
		#endregion // 销售系统业务成员
	}
	

    #endregion Model end
	
	
	
    #region Table 实际数据表 RmRoomGoods 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of RmRoomGoods
    /// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class RmRoomGoodsEx : RmRoomGoods<RmRoomGoodsEx>
	{
		
		
		
		#region 销售系统的业务成员("写代码"代码编辑器中UI界面上输入代码快捷方式可以提高效率.具体方式请参考软件的帮助文档.)
		#region 正常的属性成员
		#endregion // 正常的属性成员
		#region 强类型属性
		#endregion
		#region 外键对象附加方法,如果在外键中有调用方式将产生错误.建议语句模式:return bll=new SqlBll...;
		#endregion // 外键对象附加方法
		
		#region 自定义附加方法
		
		/// <summary>
		/// Replaces a room's goods list. It deletes every rmRoomGoods row for room.ID, then marks
		/// each given item as added and saves it. Because the delete runs first, an empty array
		/// leaves the room with no goods, and a null array throws after the delete has already run.
		/// </summary>
		public void Base_AddRoomGoods(RmRoomEx room, RmRoomGoodsEx[] rgs)
		{
			string sql = "delete rmRoomGoods where RoomID = " + room.ID;
			mdbHelper.ExcuteNonQuery(sql);
			foreach (RmRoomGoodsEx item in rgs)
			{
				item.MarkAdded();
				item.Save();
			}
		}
		
		#endregion // 自定义附加方法
		#endregion // 销售系统业务成员
	}
	

    #endregion Model end
	
	
    #region Table 实际数据表 BaBuySend 的原型数据对象(_当前类型名_, 可以被修改)


    /// <summary>
    /// Model of BaBuySend
    /// </summary>
    [Serializable]
	[cylerel.cache.Cache]
	public class BaBuySendEx : BaBuySend<BaBuySendEx>
	{
		
		/// <summary>
		/// Related goods rows are fetched on first read and then kept for this instance.
		/// </summary>
		private OpGoodsEx _BuyGoods;
		private OpGoodsEx _SendGoods;
		
		#region 销售系统的业务成员("写代码"代码编辑器中UI界面上输入代码快捷方式可以提高效率.具体方式请参考软件的帮助文档.)
		#region 正常的属性成员
		#endregion // 正常的属性成员
		#region 强类型属性
		/// <summary>
		///自动实例化外键对象
		/// </summary>
		public OpGoodsEx BuyGoods
		{
			get
			{
				// Tries the cache by _BuyGoodsId first, otherwise loads a fresh OpGoodsEx by that
				// ID. The empty setter ignores assignments.
				if (this._BuyGoods == null)
				{
					this._BuyGoods =(new OpGoodsEx()).GetCache(this._BuyGoodsId);
					if(this._BuyGoods==null){
						this._BuyGoods=new OpGoodsEx();
						this._BuyGoods.ID=this._BuyGoodsId;
						this._BuyGoods.Load();
					}
				}
				return this._BuyGoods;
			}
			set{}
		}
		
		/// <summary>
		///自动实例化外键对象
		/// </summary>
		public OpGoodsEx SendGoods
		{
			get
			{
				if (this._SendGoods == null)
				{
					// Uses the same lookup for the gift goods, keyed by _SendGoodsId.
					this._SendGoods =(new OpGoodsEx()).GetCache(this._SendGoodsId);
					if(this._SendGoods==null){
						this._SendGoods=new OpGoodsEx();
						this._SendGoods.ID=this._SendGoodsId;
						this._SendGoods.Load();
					}
				}
				return this._SendGoods;
			}
			set{}
		}
		#endregion // 强类型属性
		#region 外键对象附加方法,如果在外键中有调用方式将产生错误.建议语句模式:return bll=new SqlBll...;
		#endregion // 外键对象附加方法
		
		#region 自定义附加方法
		
		/// <summary>
		/// Loads every enabled promotion and passes the result through the date and time filter
		/// below.
		/// </summary>
		public BaBuySendEx[] BaBuySend_LoadALl()
		{
			BaBuySendEx buysend = new BaBuySendEx();
			buysend.IsEnabled =true;
			return BaBuySend_LoadALl(buysend.LoadAll("IsEnabled"));
		}
		public BaBuySendEx[] BaBuySend_LoadALl(RmRoomEx room) {
		  
            // Without a room there is no price scheme, so all enabled promotions are used.
            if (room == null)
            {
                BaBuySendEx all = new BaBuySendEx();
                all.IsEnabled = true;
                return BaBuySend_LoadALl(all.LoadAll("IsEnabled"));
            }
            // Scheme 0 requires IsViz and IsEnabled, and scheme 1 requires IsRoom and IsEnabled.
            // Any other value, 2 included, filters on IsEnabled alone. Every branch ends in the
            // same in-memory filter.
            switch (room.PriceScheme)
            {
                case 0:
                    BaBuySendEx data = new BaBuySendEx();
                    data.IsViz = true;
                    data.IsEnabled = true;
                    return BaBuySend_LoadALl(data.LoadAll("IsViz", "IsEnabled"));
                case 1:
                    data = new BaBuySendEx();
                    data.IsRoom = true;
                    data.IsEnabled = true;
                    return BaBuySend_LoadALl(data.LoadAll("IsRoom", "IsEnabled"));
                case 2:
                    data = new BaBuySendEx();
                    data.IsViz = true;
                    data.IsEnabled = true;
                    return BaBuySend_LoadALl(data.LoadAll("IsEnabled"));
                default:
                    data = new BaBuySendEx();
                    data.IsEnabled = true;
                    return BaBuySend_LoadALl(data.LoadAll("IsEnabled"));
            }
			
		}
		public BaBuySendEx[] BaBuySend_LoadALl(BaBuySendEx[] datas)
		{
			// Reads config row 2 on every call and uses its Value as the date for the IsDate
			// check. If Convert.ToDateTime cannot parse that value, it throws as soon as an IsDate
			// item is checked.
			SyConfigEx config = new SyConfigEx();
			config.ID = 2;
			config.Load();
			string valuss = config.Value;
			List<BaBuySendEx> list = new List<BaBuySendEx>();
			// A null input skips the loop, so the result is built from an empty list.
			if(datas!=null)
			{
				foreach(BaBuySendEx item in datas)
				{
					if(item.IsDate)
					{
						// The date window is inclusive at both ends and compares days only. For
						// example, StartTime on the 3rd at 18:00 and StopTime on the 5th at 09:00
						// keep config dates from the 3rd through the 5th. Both the IsDate and
						// IsTime checks read StartTime and StopTime through .Value, so those
						// fields must be set.
						DateTime vall = Convert.ToDateTime(valuss);
						if(vall<item.StartTime.Value.Date){
							continue;
						}
						if(vall>item.StopTime.Value.Date)
						{
							continue;
						}
					}
					
					if(item.IsTime)
					{
						DateTime dstart = item.StartTime.Value;
						DateTime dstop = item.StopTime.Value;
						// Times are compared as zero-padded 24-hour HH:mm:ss text, so string order
						// matches clock order. Unlike the date check, this check uses the current
						// clock rather than the config date.
						string start =dstart.ToString("HH:mm:ss");
						string stop= dstop.ToString("HH:mm:ss");
						string now = DateTime.Now.ToString("HH:mm:ss");
						//如果优惠活动不跨0点
						if(stop.CompareTo(start)>0)
						{
							// Handles a window within one day, inclusive at both ends. For
							// example, start 10:00:00 and stop 14:00:00 keep every time from
							// 10:00:00 through 14:00:00 and skip 09:59:59 or 14:00:01.
							if(now.CompareTo(start) < 0)
							{
								continue;
							}
							else{
								if(now.CompareTo(stop)<=0)
								{
									
								}
								else
								{
									continue;
								}
							}
						}
						else{
							// Handles a window that crosses midnight, or one whose start equals
							// its stop: only times strictly between stop and start are skipped.
							// For example, start 22:00:00 and stop 02:00:00 keep 23:30:00 and
							// 01:00:00 and skip 12:00:00. When start equals stop, nothing is
							// skipped.
							if(now.CompareTo(start) < 0 && now.CompareTo(stop) >0)
							{
								continue;
							}
 						}

					}
					// Items that pass both checks, or that have neither flag set, are kept in the
					// order they were loaded.
					list.Add(item);
				}
			}
			return list.ToArrayEx();
		}
		#endregion // 自定义附加方法
		#endregion // 销售系统业务成员
	}
	

    #endregion Model end
}
