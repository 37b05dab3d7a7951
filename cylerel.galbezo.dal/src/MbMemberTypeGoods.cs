/*
 * Maps rows of the mbMemberTypeGoods table to objects that hold a card type ID, a goods ID, a
 * decimal goods price and a count. InitOrm registers one field map per column, and each map links
 * a column name to the protected field that stores its value. The map list starts with the same
 * ID, TS and DF entries as the other models here. A concrete class passes itself as T, as the
 * constraint T : MbMemberTypeGoods<T>, new() requires.
 */
using System;
using cylerel.cache;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// MbMemberTypeGoods的ORM模型基类(可以有自已经定义改类)
	/// MbMemberTypeGoods=>mbMemberTypeGoods
	/// </summary>
	[Serializable]
	[cylerel.cache.Cache()]
	public class MbMemberTypeGoods<T> : DataObject<T> where T : MbMemberTypeGoods<T>, new ()
	{
		#region member variable
		/// <summary>
		/// Protected, so a subclass can reach them. Each field name appears verbatim as a FieldName
		/// string in InitOrm, so renaming a field here means changing that string too.
		/// </summary>
		protected int _CardTypeID;
		protected int _GoodsID;
		protected decimal _GoodsPrice;
		protected int _Count;
		#endregion

		#region 构造函数
		public MbMemberTypeGoods() : base() { }
		#endregion

		#region 初始化ORM模型
		/// <summary>
		/// Builds the column-to-field mapping in a fixed order: ID, TS and DF first, then the four
		/// goods columns.
		/// </summary>
		protected override void InitOrm()
		{
			/*添加表映射信息*/
			Orm orm = new cylerel.dal.Orm();
			// GetType() returns the runtime type, so for a subclass the name registered is the
			// subclass's full name, not MbMemberTypeGoods<T>.
			orm.TableMap.Init("mbMemberTypeGoods", this.GetType().FullName, this.GetType());
			cylerel.dal.FieldMap f;
			f = new cylerel.dal.FieldMap();
            f.ColumnName = "ID";
            f.FieldName = "_ID";
            f.IsKey =  true;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "TS";
            f.FieldName = "_TS";
            f.IsKey =  false;
            f.MaxLength=8;
            f.DataType="DT";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "DF";
            f.FieldName = "_DF";
            f.IsKey =  false;
            f.MaxLength=1;
            f.DataType="B";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "CardTypeID";
            f.FieldName = "_CardTypeID";
            f.IsKey =  false;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "GoodsID";
            f.FieldName = "_GoodsID";
            f.IsKey =  false;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "GoodsPrice";
            f.FieldName = "_GoodsPrice";
            f.IsKey =  false;
            f.MaxLength=9;
            f.DataType="N";
            orm.AddNewFieldMap(f);

            f = new cylerel.dal.FieldMap();
            f.ColumnName = "Count";
            f.FieldName = "_Count";
            f.IsKey =  false;
            f.MaxLength=4;
            f.DataType="I";
            orm.AddNewFieldMap(f);


			// Runs last, after every field map has been added; if it were called earlier, it would
			// run on only part of the column list.
			orm.BuildReflectinfo();
		}
		#endregion

		#region 映射字段信息
		public int CardTypeID
		{
			get { return this._CardTypeID; }
			set { this._CardTypeID = value; }
		}

		public int GoodsID
		{
			get { return this._GoodsID; }
			set { this._GoodsID = value; }
		}

		public decimal GoodsPrice
		{
			get { return this._GoodsPrice; }
			set { this._GoodsPrice = value; }
		}

		public int Count
		{
			get { return this._Count; }
			set { this._Count = value; }
		}

		#endregion

	}
}
