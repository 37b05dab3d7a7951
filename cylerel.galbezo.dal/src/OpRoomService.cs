/*
 * Maps one opRoomService row: two int IDs, a start time, an int settlement flag and a settlement
 * date kept as text, beside ID, TS and DF. InitOrm initialises the table map with the runtime
 * type, adds one FieldMap per column in declaration order, and calls BuildReflectinfo last. The
 * public properties are plain accessors over the protected fields that those FieldMaps name by
 * string.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using cylerel.dal;
using cylerel.cache;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// 上座服务计时
	/// </summary>
	[Serializable]
	[CacheAttribute]
	public class OpRoomService<T> : DataObject<T>
	 where T : OpRoomService<T>, new()
	{
        /// <summary>
        /// 开房ID
        /// </summary>
        protected int _OpenRoomID;


        /// <summary>
        /// 员工ID
        /// </summary>
        protected int _EmpID;


        /// <summary>
        /// 上座时间
        /// </summary>
        protected DateTime _StartTime;


        /// <summary>
        /// 是否已经结算
        /// </summary>
        protected int _IsBalance;


        /// <summary>
        /// 结算日期
        /// </summary>
        protected string _BalanceDate;

		/// <summary>
		/// Subclasses declared as X : OpRoomService&lt;X&gt; need a public parameterless
		/// constructor for the new() constraint, and this empty one lets theirs chain to it.
		/// </summary>
		public OpRoomService()
		{
		}
		
 
        #region ORM映射
		/// <summary>
		/// 初始化O/R mapping
		/// </summary>
		protected override void InitOrm()
		{
			Orm p = new Orm();
			// GetType() returns the concrete subclass, so the table map is keyed by that type's
			// full name.
			p.TableMap.Init ( "opRoomService", this.GetType ().FullName, this.GetType ( ) ) ;
			FieldMap fieldMap ;
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "ID";
            fieldMap.FieldName = "_ID";
            // ID is the only column marked as a key.
            fieldMap.IsKey = true;//主键
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "TS";
            fieldMap.FieldName = "_TS";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 8;
            fieldMap.DataType = "DT";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "DF";
            fieldMap.FieldName = "_DF";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // OpenRoomID and EmpID are plain int columns holding other rows' IDs by value; nothing
            // in this mapping marks them as keys.
            fieldMap.ColumnName = "OpenRoomID";
            fieldMap.FieldName = "_OpenRoomID";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "EmpID";
            fieldMap.FieldName = "_EmpID";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // StartTime is a non-nullable DateTime, so an object that never sets it holds
            // DateTime.MinValue.
            fieldMap.ColumnName = "StartTime";
            fieldMap.FieldName = "_StartTime";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 8;
            fieldMap.DataType = "DT";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // IsBalance is an int mapped with code I, not a bool with code B like _DF. It can
            // therefore hold values other than 0 and 1, and nothing in this class restricts it.
            fieldMap.ColumnName = "IsBalance";
            fieldMap.FieldName = "_IsBalance";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // BalanceDate is text limited to 10 characters rather than a DT column. The property
            // accepts any string, so callers decide its format.
            fieldMap.ColumnName = "BalanceDate";
            fieldMap.FieldName = "_BalanceDate";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 10;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            // Called once every column has been added, so it sees all eight entries.
            p.BuildReflectinfo ( ) ;
		}
		#endregion



        #region 属性成员
        /// <summary>
		/// 开房ID
		/// </summary>
		public int OpenRoomID
		{
			get{ return _OpenRoomID;} 
			set{ _OpenRoomID = value;} 
		}


        /// <summary>
		/// 员工ID
		/// </summary>
		public int EmpID
		{
			get{ return _EmpID;} 
			set{ _EmpID = value;} 
		}


        /// <summary>
		/// 上座时间
		/// </summary>
		public DateTime StartTime
		{
			get{ return _StartTime;} 
			set{ _StartTime = value;} 
		}


        /// <summary>
		/// 是否已经结算
		/// </summary>
		public int IsBalance
		{
			get{ return _IsBalance;} 
			// Stores any int as given.
			set{ _IsBalance = value;} 
		}


        /// <summary>
		/// 结算日期
		/// </summary>
		public string BalanceDate
		{
			get{ return _BalanceDate;} 
			set{ _BalanceDate = value;} 
		}

		#endregion



	}
}
