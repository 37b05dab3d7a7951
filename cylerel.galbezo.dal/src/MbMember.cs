/*
 * Maps one mbMember row: nine text columns, one bool and one DateTime, beside the ID, TS and DF
 * columns the other classes in this namespace map. InitOrm initialises the table map with the
 * runtime type, adds one FieldMap per column in the order the fields are declared, and calls
 * BuildReflectinfo last. Each public property is a plain get and set over the protected field that
 * its FieldMap names by string. As a result, neither the length limits in the mapping nor any
 * format is enforced when values are assigned.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using cylerel.dal;
using cylerel.cache;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// 会员卡项目定义
	/// </summary>
	[Serializable]
	[CacheAttribute]
	public class MbMember<T> : DataObject<T>
	 where T : MbMember<T>, new()
	{
        /// <summary>
        /// 会员姓名
        /// </summary>
        protected string _MemberName;


        /// <summary>
        /// 性别
        /// </summary>
        protected string _Sex;


        /// <summary>
        /// 生日
        /// </summary>
        protected string _BirthDay;


        /// <summary>
        /// 身份证号
        /// </summary>
        protected string _Sfzh;


        /// <summary>
        /// 地址
        /// </summary>
        protected string _Address;


        /// <summary>
        /// 手机
        /// </summary>
        protected string _Phone;


        /// <summary>
        /// 电话
        /// </summary>
        protected string _Telephone;


        /// <summary>
        /// E-Mail
        /// </summary>
        protected string _EMail;


        /// <summary>
        /// 接收短信
        /// </summary>
        protected bool _SmsEnabled;


        /// <summary>
        /// 建立人
        /// </summary>
        protected string _CreateUserName;


        /// <summary>
        /// 建立时间
        /// </summary>
        protected DateTime _CreateTime;

		/// <summary>
		/// Any T must have a public parameterless constructor to meet the new() constraint. This
		/// empty one lets a subclass declared as X : MbMember&lt;X&gt; chain to it.
		/// </summary>
		public MbMember()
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
			p.TableMap.Init ( "mbMember", this.GetType ().FullName, this.GetType ( ) ) ;
			FieldMap fieldMap ;
            
            // Each column gets its own new FieldMap, so later assignments never touch an entry
            // already added.
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "ID";
            fieldMap.FieldName = "_ID";
            // ID is the only column marked as a key; nothing in this mapping makes any other
            // column unique.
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
            fieldMap.ColumnName = "MemberName";
            fieldMap.FieldName = "_MemberName";
            fieldMap.IsKey = false;
            // String columns carry their character limit here; 20 for MemberName, not enforced by
            // the property.
            fieldMap.MaxLength = 20;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // Sex is free text of up to 20 characters, not a bool or numeric code, so whatever
            // string the property receives is kept.
            fieldMap.ColumnName = "Sex";
            fieldMap.FieldName = "_Sex";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 20;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // BirthDay is mapped as a string with code S rather than DT, so the value is stored
            // and read as text and no date parsing happens in this class.
            fieldMap.ColumnName = "BirthDay";
            fieldMap.FieldName = "_BirthDay";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 20;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Sfzh";
            fieldMap.FieldName = "_Sfzh";
            fieldMap.IsKey = false;
            // Sfzh has the tightest string limit in this mapping, 18 characters.
            fieldMap.MaxLength = 18;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Address";
            fieldMap.FieldName = "_Address";
            fieldMap.IsKey = false;
            // Address, Phone, Telephone and EMail all share a 50-character limit.
            fieldMap.MaxLength = 50;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Phone";
            fieldMap.FieldName = "_Phone";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 50;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Telephone";
            fieldMap.FieldName = "_Telephone";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 50;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "EMail";
            fieldMap.FieldName = "_EMail";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 50;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // SmsEnabled is the only bool here besides _DF and uses the same code B with length 1.
            fieldMap.ColumnName = "SmsEnabled";
            fieldMap.FieldName = "_SmsEnabled";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 1;
            fieldMap.DataType = "B";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // CreateUserName is text of up to 20 characters rather than an integer ID column.
            fieldMap.ColumnName = "CreateUserName";
            fieldMap.FieldName = "_CreateUserName";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 20;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // CreateTime is a non-nullable DateTime mapped with code DT like _TS. An object that
            // never sets it holds DateTime.MinValue.
            fieldMap.ColumnName = "CreateTime";
            fieldMap.FieldName = "_CreateTime";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 8;
            fieldMap.DataType = "DT";
            p.AddNewFieldMap(fieldMap);
            
            // Called once every column has been added, so it works from the full list.
            p.BuildReflectinfo ( ) ;
		}
		#endregion



        #region 属性成员
        /// <summary>
		/// 会员姓名
		/// </summary>
		public string MemberName
		{
			get{ return _MemberName;} 
			// Stores the value as given, including null or text longer than 20 characters.
			set{ _MemberName = value;} 
		}


        /// <summary>
		/// 性别
		/// </summary>
		public string Sex
		{
			get{ return _Sex;} 
			set{ _Sex = value;} 
		}


        /// <summary>
		/// 生日
		/// </summary>
		public string BirthDay
		{
			get{ return _BirthDay;} 
			// Hands back whatever text was stored; callers that need a date must parse it
			// themselves.
			set{ _BirthDay = value;} 
		}


        /// <summary>
		/// 身份证号
		/// </summary>
		public string Sfzh
		{
			get{ return _Sfzh;} 
			set{ _Sfzh = value;} 
		}


        /// <summary>
		/// 地址
		/// </summary>
		public string Address
		{
			get{ return _Address;} 
			set{ _Address = value;} 
		}


        /// <summary>
		/// 手机
		/// </summary>
		public string Phone
		{
			get{ return _Phone;} 
			set{ _Phone = value;} 
		}


        /// <summary>
		/// 电话
		/// </summary>
		public string Telephone
		{
			get{ return _Telephone;} 
			set{ _Telephone = value;} 
		}


        /// <summary>
		/// E-Mail
		/// </summary>
		public string EMail
		{
			get{ return _EMail;} 
			set{ _EMail = value;} 
		}


        /// <summary>
		/// 接收短信
		/// </summary>
		public bool SmsEnabled
		{
			get{ return _SmsEnabled;} 
			set{ _SmsEnabled = value;} 
		}


        /// <summary>
		/// 建立人
		/// </summary>
		public string CreateUserName
		{
			get{ return _CreateUserName;} 
			set{ _CreateUserName = value;} 
		}


        /// <summary>
		/// 建立时间
		/// </summary>
		public DateTime CreateTime
		{
			get{ return _CreateTime;} 
			// Assigns directly, with no check that the time falls in any range.
			set{ _CreateTime = value;} 
		}

		#endregion



	}
}
