/*
 * Maps one baPayMode row: a pay mode name plus five bool flags, beside the same ID, TS and DF
 * columns the other classes in this namespace map. InitOrm initialises the table map with the
 * runtime type, adds one FieldMap per column in the order the fields are declared, and calls
 * BuildReflectinfo last. Each public property is a plain get and set over the protected field that
 * its FieldMap names by string.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using cylerel.dal;
using cylerel.cache;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// 付款方式
	/// </summary>
	[Serializable]
	[CacheAttribute]
	public class BaPayMode<T> : DataObject<T>
	 where T : BaPayMode<T>, new()
	{
        /// <summary>
        /// 付款方式名称
        /// </summary>
        protected string _PayModeName;


        /// <summary>
        /// 实授
        /// </summary>
        protected bool _IsTruePay;


        /// <summary>
        /// 系统内置
        /// </summary>
        protected bool _IsSystemUsing;


        /// <summary>
        /// 记操作人
        /// </summary>
        protected bool _IsRecordUser;


        /// <summary>
        /// 付款冲减
        /// </summary>
        protected bool _IsDeduct;


        /// <summary>
        /// 启用
        /// </summary>
        protected bool _IsUsing;

		/// <summary>
		/// The new() constraint means any T must have a public parameterless constructor, so a
		/// subclass is declared as X : BaPayMode&lt;X&gt;. This empty constructor lets that
		/// subclass's implicit constructor chain to it.
		/// </summary>
		public BaPayMode()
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
			// full name, not by BaPayMode<T>.
			p.TableMap.Init ( "baPayMode", this.GetType ().FullName, this.GetType ( ) ) ;
			FieldMap fieldMap ;
            
            // A fresh FieldMap is created for each column, so setting the next entry's properties
            // cannot change one already passed to AddNewFieldMap.
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "ID";
            fieldMap.FieldName = "_ID";
            // ID is the only column marked as a key in this mapping.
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
            fieldMap.ColumnName = "PayModeName";
            fieldMap.FieldName = "_PayModeName";
            fieldMap.IsKey = false;
            // PayModeName is limited to 20 here. OpPosDetail keeps its own PayModeName text column
            // with a limit of 30, so any name that fits here also fits there.
            fieldMap.MaxLength = 20;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // Like _DF, each of the five bool flags from here down is mapped with code B and
            // length 1.
            fieldMap.ColumnName = "IsTruePay";
            fieldMap.FieldName = "_IsTruePay";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "IsSystemUsing";
            fieldMap.FieldName = "_IsSystemUsing";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "IsRecordUser";
            fieldMap.FieldName = "_IsRecordUser";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "IsDeduct";
            fieldMap.FieldName = "_IsDeduct";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "IsUsing";
            fieldMap.FieldName = "_IsUsing";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            // Runs after every AddNewFieldMap call, so it sees the complete column list.
            p.BuildReflectinfo ( ) ;
		}
		#endregion



        #region 属性成员
        /// <summary>
		/// 付款方式名称
		/// </summary>
		public string PayModeName
		{
			get{ return _PayModeName;} 
			// Stores the value as given, with no null check and no check against the 20-character
			// limit.
			set{ _PayModeName = value;} 
		}


        /// <summary>
		/// 实授
		/// </summary>
		public bool IsTruePay
		{
			get{ return _IsTruePay;} 
			set{ _IsTruePay = value;} 
		}


        /// <summary>
		/// 系统内置
		/// </summary>
		public bool IsSystemUsing
		{
			get{ return _IsSystemUsing;} 
			set{ _IsSystemUsing = value;} 
		}


        /// <summary>
		/// 记操作人
		/// </summary>
		public bool IsRecordUser
		{
			get{ return _IsRecordUser;} 
			set{ _IsRecordUser = value;} 
		}


        /// <summary>
		/// 付款冲减
		/// </summary>
		public bool IsDeduct
		{
			get{ return _IsDeduct;} 
			set{ _IsDeduct = value;} 
		}


        /// <summary>
		/// 启用
		/// </summary>
		public bool IsUsing
		{
			get{ return _IsUsing;} 
			set{ _IsUsing = value;} 
		}

		#endregion



	}
}
