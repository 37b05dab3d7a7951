/*
 * Maps one row of the stOutStockType table: an out-stock type with a name, a display order and an
 * enabled flag. InitOrm adds the key, TS and DF maps first, then one map per declared field, and
 * ends with BuildReflectinfo. The three properties simply read and write the fields those maps
 * name.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	///<summary>
	///出库类型DataObject
	///</summary>
	[Serializable]
	[cylerel.cache.Cache]
	public class StOutStockType<T> : cylerel.dal.DataObject<T> where T : StOutStockType<T>, new()
	{
		protected String _OutStockTypeName;
		protected Int32 _DisplayOrder;
		protected Boolean _IsEnabled;
		public StOutStockType() {}
		/// <summary>
		/// Builds a new Orm each time it runs; ID is the only key column.
		/// </summary>
		protected override void InitOrm() {
			var orm = new cylerel.dal.Orm();
			orm.TableMap.Init("stOutStockType", this.GetType().FullName, this.GetType());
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
			 // A name longer than 30 characters exceeds the declared MaxLength.
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "OutStockTypeName",
				FieldName = "_OutStockTypeName",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 // DisplayOrder is only stored; no sorting happens in this class.
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "DisplayOrder",
				FieldName = "_DisplayOrder",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "IsEnabled",
				FieldName = "_IsEnabled",
				IsKey = false,
				MaxLength = 1,
				DataType = "B" });
			// Comes after the last map, so the reflection info is built from the complete list.
			orm.BuildReflectinfo();
		}
		///<summary>
		///出库类型名称
		///</summary>
		public String OutStockTypeName {
			get { return this._OutStockTypeName; }
			set { this._OutStockTypeName = value; }
		}
		///<summary>
		///显示顺序
		///</summary>
		public Int32 DisplayOrder {
			get { return this._DisplayOrder; }
			set { this._DisplayOrder = value; }
		}
		///<summary>
		///是否可用
		///</summary>
		public Boolean IsEnabled {
			get { return this._IsEnabled; }
			set { this._IsEnabled = value; }
		}
	}
}
