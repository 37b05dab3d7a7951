/*
 * Maps one syModule row: a code, a name and an int display number, beside ID, TS and DF. InitOrm
 * initialises the table map with the runtime type, adds one FieldMap per column in declaration
 * order, and calls BuildReflectinfo last. The public properties are plain accessors over the
 * protected fields that those FieldMaps name by string.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using cylerel.dal;
using cylerel.cache;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// 系统菜单
	/// </summary>
	[Serializable]
	[CacheAttribute]
	public class SyModule<T> : DataObject<T>
	 where T : SyModule<T>, new()
	{
        /// <summary>
        /// 模块编码
        /// </summary>
        protected string _ModuleCode;


        /// <summary>
        /// 模块名称
        /// </summary>
        protected string _ModuleName;


        /// <summary>
        /// 顺序号
        /// </summary>
        protected int _DisplayNo;

		/// <summary>
		/// Subclasses declared as X : SyModule&lt;X&gt; need a public parameterless constructor for
		/// the new() constraint, and this empty one lets theirs chain to it.
		/// </summary>
		public SyModule()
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
			p.TableMap.Init ( "syModule", this.GetType ().FullName, this.GetType ( ) ) ;
			FieldMap fieldMap ;
            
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
            // ModuleCode and ModuleName both allow 30 characters. Neither is a key, so this
            // mapping does not make codes unique.
            fieldMap.ColumnName = "ModuleCode";
            fieldMap.FieldName = "_ModuleCode";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 30;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "ModuleName";
            fieldMap.FieldName = "_ModuleName";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 30;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // DisplayNo is a plain int; any ordering by it, and how duplicate numbers are handled,
            // is left to callers.
            fieldMap.ColumnName = "DisplayNo";
            fieldMap.FieldName = "_DisplayNo";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            // Called after every column is added, so it sees all six entries.
            p.BuildReflectinfo ( ) ;
		}
		#endregion



        #region 属性成员
        /// <summary>
		/// 模块编码
		/// </summary>
		public string ModuleCode
		{
			get{ return _ModuleCode;} 
			// Stores the text as given, with no null or length check.
			set{ _ModuleCode = value;} 
		}


        /// <summary>
		/// 模块名称
		/// </summary>
		public string ModuleName
		{
			get{ return _ModuleName;} 
			set{ _ModuleName = value;} 
		}


        /// <summary>
		/// 顺序号
		/// </summary>
		public int DisplayNo
		{
			get{ return _DisplayNo;} 
			// Accepts any int, including zero, negatives and duplicates.
			set{ _DisplayNo = value;} 
		}

		#endregion



	}
}
