/*
 * Maps one row of the syDepartment table, a department in a tree linked by a nullable parent ID;
 * it derives from TreeDataObject rather than DataObject. InitOrm adds one map per column, with ID
 * as the key, and finishes with BuildReflectinfo. The P getter turns PID into the parent
 * department through the cache or a database load. It gives null for a missing or self-referencing
 * parent, or on any failure.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	///<summary>
	///部门DataObject
	///</summary>
	[Serializable]
	[cylerel.cache.Cache]
	public class SyDepartment<T> : cylerel.dal.TreeDataObject<T> where T : SyDepartment<T>, new()
	{
		protected String _DepartmentCode;
		/// <summary>
		/// The field, property and column all use the DeparmentName spelling, and the FieldMap must
		/// match it exactly.
		/// </summary>
		protected String _DeparmentName;
		/// <summary>
		/// Nullable so a department can have no parent; P then returns null.
		/// </summary>
		protected System.Nullable<Int32> _PID;
		/// <summary>
		/// LayerCode and LastLayerFlag are stored as given; this class neither builds the code nor
		/// sets the flag.
		/// </summary>
		protected String _LayerCode;
		protected Boolean _LastLayerFlag;
		protected Int32 _DisplayOrder;
		/// <summary>
		/// Stored as an Int32, so the rate holds whole numbers only.
		/// </summary>
		protected Int32 _DeductRate;
		public SyDepartment() {}
		protected override void InitOrm() {
			var orm = new cylerel.dal.Orm();
			orm.TableMap.Init("syDepartment", this.GetType().FullName, this.GetType());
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
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "DepartmentCode",
				FieldName = "_DepartmentCode",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "DeparmentName",
				FieldName = "_DeparmentName",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "PID",
				FieldName = "_PID",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "LayerCode",
				FieldName = "_LayerCode",
				IsKey = false,
				MaxLength = 30,
				DataType = "S" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "LastLayerFlag",
				FieldName = "_LastLayerFlag",
				IsKey = false,
				MaxLength = 1,
				DataType = "B" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "DisplayOrder",
				FieldName = "_DisplayOrder",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "DeductRate",
				FieldName = "_DeductRate",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			orm.BuildReflectinfo();
		}
		///<summary>
		///代码
		///</summary>
		public String DepartmentCode {
			get { return this._DepartmentCode; }
			set { this._DepartmentCode = value; }
		}
		///<summary>
		///名称
		///</summary>
		public String DeparmentName {
			get { return this._DeparmentName; }
			set { this._DeparmentName = value; }
		}
		///<summary>
		///PID
		///</summary>
		public System.Nullable<Int32> PID {
			get { return this._PID; }
			set { this._PID = value; }
		}
		///<summary>
		///层次编码
		///</summary>
		public String LayerCode {
			get { return this._LayerCode; }
			set { this._LayerCode = value; }
		}
		///<summary>
		///最下层标志
		///</summary>
		public Boolean LastLayerFlag {
			get { return this._LastLayerFlag; }
			set { this._LastLayerFlag = value; }
		}
		///<summary>
		///显示顺序
		///</summary>
		public Int32 DisplayOrder {
			get { return this._DisplayOrder; }
			set { this._DisplayOrder = value; }
		}
		///<summary>
		///扣款比例
		///</summary>
		public Int32 DeductRate {
			get { return this._DeductRate; }
			set { this._DeductRate = value; }
		}
		/// <summary>
		/// 父级
		/// </summary>
		public virtual SyDepartmentEx P {
			// A PID equal to this row's own ID is treated as no parent, so a self-linked
			// department never returns itself as its parent.
			get {
				if(_PID != null && _PID != ( _ID)) {
					try {
						// _PID.Value cannot throw here, because the condition above has already
						// excluded null.
						SyDepartmentEx p = (new SyDepartmentEx()).GetCache(_PID.Value);
						if(p==null){
							p = new SyDepartmentEx();
							p.ID = _PID.Value;
							p.Load();
						}
						return p;
					}
					catch {}
				}
				return null;
			}
			// Assigning P leaves PID unchanged; set PID to move a department.
			set{
			}
		}
	}
}
