/*
 * Maps one mbMemberGoods row: card and goods ID numbers, a decimal price, an int count and an
 * optional expiry time, beside ID, TS and DF. InitOrm initialises the table map with the runtime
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
	/// 会员卡物品明细
	/// </summary>
	[Serializable]
	[CacheAttribute]
	public class MbMemberGoods<T> : DataObject<T>
	 where T : MbMemberGoods<T>, new()
	{
        /// <summary>
        /// 卡ID
        /// </summary>
        protected int _CardID;


        /// <summary>
        /// 物品ID
        /// </summary>
        protected int _GoodsID;


        /// <summary>
        /// 价格
        /// </summary>
        protected decimal _GoodsPrice;


        /// <summary>
        /// 数量
        /// </summary>
        protected int _Count;


        /// <summary>
        /// 到期时间
        /// </summary>
        protected Nullable<DateTime> _ExpireDate;

		/// <summary>
		/// Subclasses declared as X : MbMemberGoods&lt;X&gt; need a public parameterless
		/// constructor for the new() constraint; this empty one lets theirs chain to it.
		/// </summary>
		public MbMemberGoods()
		{
		}
		
 
        #region ORM映射
		/// <summary>
		/// 初始化O/R mapping
		/// </summary>
		protected override void InitOrm()
		{
			Orm p = new Orm();
			// GetType() returns the concrete subclass, so the table map is keyed by its full name.
			p.TableMap.Init ( "mbMemberGoods", this.GetType ().FullName, this.GetType ( ) ) ;
			FieldMap fieldMap ;
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "ID";
            fieldMap.FieldName = "_ID";
            // Only ID is a key. CardID and GoodsID are plain columns, so nothing in this mapping
            // stops two rows from holding the same card and goods pair.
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
            fieldMap.ColumnName = "CardID";
            fieldMap.FieldName = "_CardID";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "GoodsID";
            fieldMap.FieldName = "_GoodsID";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "GoodsPrice";
            fieldMap.FieldName = "_GoodsPrice";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 9;
            // GoodsPrice is the only decimal here and uses code N with length 9.
            fieldMap.DataType = "N";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // Count is a plain int with no lower bound in the property, so zero or negative
            // quantities pass through unchanged.
            fieldMap.ColumnName = "Count";
            fieldMap.FieldName = "_Count";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // ExpireDate is Nullable<DateTime> but uses the same DT code as the non-nullable _TS.
            // A new object starts with null, unlike a plain DateTime field, which starts at
            // DateTime.MinValue.
            fieldMap.ColumnName = "ExpireDate";
            fieldMap.FieldName = "_ExpireDate";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 8;
            fieldMap.DataType = "DT";
            p.AddNewFieldMap(fieldMap);
            
            // Called after the last column is added, so it sees all eight entries.
            p.BuildReflectinfo ( ) ;
		}
		#endregion



        #region 属性成员
        /// <summary>
		/// 卡ID
		/// </summary>
		public int CardID
		{
			get{ return _CardID;} 
			set{ _CardID = value;} 
		}


        /// <summary>
		/// 物品ID
		/// </summary>
		public int GoodsID
		{
			get{ return _GoodsID;} 
			set{ _GoodsID = value;} 
		}


        /// <summary>
		/// 价格
		/// </summary>
		public decimal GoodsPrice
		{
			get{ return _GoodsPrice;} 
			set{ _GoodsPrice = value;} 
		}


        /// <summary>
		/// 数量
		/// </summary>
		public int Count
		{
			get{ return _Count;} 
			set{ _Count = value;} 
		}


        /// <summary>
		/// 到期时间
		/// </summary>
		public Nullable<DateTime> ExpireDate
		{
			get{ return _ExpireDate;} 
			// Accepts null, which leaves the object with no expiry value.
			set{ _ExpireDate = value;} 
		}

		#endregion



	}
}
