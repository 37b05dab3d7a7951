/*
 * Maps one row of the syConfig table as a Code, a Value and Remarks, all strings. InitOrm
 * registers ID as the key plus TS and DF, then the three string columns, and ends with
 * BuildReflectinfo. SyConfigEx looks rows up by the Code column and keeps serial counters in
 * Value.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	///<summary>
	///系统配置DataObject
	///</summary>
	[Serializable]
	[cylerel.cache.Cache]
	public class SyConfig<T> : cylerel.dal.DataObject<T> where T : SyConfig<T>, new()
	{
		protected String _Code;
		/// <summary>
		/// Value is capped at 30 characters. SyConfigEx stores an eight-character day prefix plus a
		/// counter here.
		/// </summary>
		protected String _Value;
		protected String _Remarks;
		public SyConfig() {}
		protected override void InitOrm() {
			var orm = new cylerel.dal.Orm();
			orm.TableMap.Init("syConfig", this.GetType().FullName, this.GetType());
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
			 // Code is not flagged IsKey, so lookups by code pass "Code" explicitly to Load and
			 // Exist.
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "Code",
				FieldName = "_Code",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "Value",
				FieldName = "_Value",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "Remarks",
				FieldName = "_Remarks",
				IsKey = false,
				MaxLength = 50,
				DataType = "S" });
			orm.BuildReflectinfo();
		}
		///<summary>
		///编码
		///</summary>
		public String Code {
			get { return this._Code; }
			set { this._Code = value; }
		}
		///<summary>
		///值
		///</summary>
		public String Value {
			get { return this._Value; }
			set { this._Value = value; }
		}
		///<summary>
		///备注
		///</summary>
		public String Remarks {
			get { return this._Remarks; }
			set { this._Remarks = value; }
		}
	}
}
