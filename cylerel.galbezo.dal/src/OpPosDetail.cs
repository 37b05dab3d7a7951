/*
 * Maps one opPosDetail row: a POS ID, a pay mode name, a member card string, a decimal amount and
 * remarks, beside ID, TS and DF. InitOrm initialises the table map with the runtime type, adds one
 * FieldMap per column in declaration order, and calls BuildReflectinfo last. Each public property
 * is a plain get and set over the protected field that its FieldMap names by string.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using cylerel.dal;
using cylerel.cache;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// POS上传明细表
	/// </summary>
	[Serializable]
	[CacheAttribute]
	public class OpPosDetail<T> : DataObject<T>
	 where T : OpPosDetail<T>, new()
	{
        /// <summary>
        /// 所属POS
        /// </summary>
        protected int _PosID;


        /// <summary>
        /// 付款方式
        /// </summary>
        protected string _PayModeName;


        /// <summary>
        /// 会员卡号
        /// </summary>
        protected string _MemberCard;


        /// <summary>
        /// 金额
        /// </summary>
        protected decimal _Amount;


        /// <summary>
        /// 说明
        /// </summary>
        protected string _Remarks;

		/// <summary>
		/// The new() constraint requires a public parameterless constructor on any T; this empty
		/// one lets a subclass declared as X : OpPosDetail&lt;X&gt; chain to it.
		/// </summary>
		public OpPosDetail()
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
			p.TableMap.Init ( "opPosDetail", this.GetType ().FullName, this.GetType ( ) ) ;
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
            // PosID is a plain int column, not a key, so nothing here stops many detail rows from
            // sharing one PosID.
            fieldMap.ColumnName = "PosID";
            fieldMap.FieldName = "_PosID";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 4;
            fieldMap.DataType = "I";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // The pay mode is stored as its name, up to 30 characters, rather than as a baPayMode
            // ID. A BaPayMode name, limited to 20, therefore fits.
            fieldMap.ColumnName = "PayModeName";
            fieldMap.FieldName = "_PayModeName";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 30;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // MemberCard is text of up to 30 characters, not an integer column.
            fieldMap.ColumnName = "MemberCard";
            fieldMap.FieldName = "_MemberCard";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 30;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            // Amount is decimal with code N and length 9, the same entry GoodsPrice uses in
            // mbMemberGoods.
            fieldMap.ColumnName = "Amount";
            fieldMap.FieldName = "_Amount";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 9;
            fieldMap.DataType = "N";
            p.AddNewFieldMap(fieldMap);
            
            fieldMap = new FieldMap();       
            fieldMap.ColumnName = "Remarks";
            fieldMap.FieldName = "_Remarks";
            fieldMap.IsKey = false;
            fieldMap.MaxLength = 50;
            fieldMap.DataType = "S";
            p.AddNewFieldMap(fieldMap);
            
            // Runs after every column is added, so it works from the full list.
            p.BuildReflectinfo ( ) ;
		}
		#endregion



        #region 属性成员
        /// <summary>
		/// 所属POS
		/// </summary>
		public int PosID
		{
			get{ return _PosID;} 
			set{ _PosID = value;} 
		}


        /// <summary>
		/// 付款方式
		/// </summary>
		public string PayModeName
		{
			get{ return _PayModeName;} 
			set{ _PayModeName = value;} 
		}


        /// <summary>
		/// 会员卡号
		/// </summary>
		public string MemberCard
		{
			get{ return _MemberCard;} 
			set{ _MemberCard = value;} 
		}


        /// <summary>
		/// 金额
		/// </summary>
		public decimal Amount
		{
			get{ return _Amount;} 
			// Keeps any decimal, including zero and negatives.
			set{ _Amount = value;} 
		}


        /// <summary>
		/// 说明
		/// </summary>
		public string Remarks
		{
			get{ return _Remarks;} 
			// Stores the text as given; the 50-character limit from InitOrm is not checked here.
			set{ _Remarks = value;} 
		}

		#endregion



	}
}
