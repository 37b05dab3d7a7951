/*
 * Maps one baOrderRequire row onto an object whose only column besides ID, TS and DF is the
 * Require text. InitOrm builds an Orm, initialises its table map with the runtime type, adds one
 * FieldMap per column and ends with BuildReflectinfo. The Require property reads and writes the
 * same protected field that the mapping names by string.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using cylerel.dal;
using cylerel.cache;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// 点单要求
	/// </summary>
	[Serializable]
	[CacheAttribute]
	public class BaOrderRequire<T> : DataObject<T>
	 where T : BaOrderRequire<T>, new()
	{
        /// <summary>
        /// 要求名称
        /// </summary>
        protected string _Require;

		public BaOrderRequire()
		{
		}
		
 
        #region ORM映射
		/// <summary>
		/// 初始化O/R mapping
		/// </summary>
		protected override void InitOrm()
		{
			Orm p = new Orm();
			// GetType() yields the runtime subclass, so the map is registered under the concrete
			// type's full name rather than BaOrderRequire<T>.
			p.TableMap.Init ( "baOrderRequire", this.GetType ().FullName, this.GetType ( ) ) ;
			FieldMap fieldMap ;
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "ID";
            fieldMap.FieldName = "_ID";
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
            fieldMap.ColumnName = "Require";
            // This is a plain string, so renaming _Require leaves it stale and the compiler won't
            // flag the mismatch.
            fieldMap.FieldName = "_Require";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 30;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            p.BuildReflectinfo ( ) ;
		}
		#endregion



        #region 属性成员
        /// <summary>
		/// 要求名称
		/// </summary>
		public string Require
		{
			get{ return _Require;} 
			// Stores the value as given; the 30-character MaxLength set in InitOrm is not checked
			// here.
			set{ _Require = value;} 
		}

		#endregion



	}
}
