/*
 * Maps one row of the syUserRights table, linking one user ID to one rights ID. InitOrm registers
 * the key, TS, DF and the two ID columns before BuildReflectinfo. The User and Rights getters
 * resolve each ID through the cache or a load, and return null for a zero ID or any failure. Both
 * setters ignore assignments.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	///<summary>
	///用户权限DataObject
	///</summary>
	[Serializable]
	[cylerel.cache.Cache]
	public class SyUserRights<T> : cylerel.dal.DataObject<T> where T : SyUserRights<T>, new()
	{
		/// <summary>
		/// Nothing in this class prevents two rows with the same UserID and RightsID pair.
		/// </summary>
		protected Int32 _UserID;
		protected Int32 _RightsID;
		public SyUserRights() {}
		protected override void InitOrm() {
			var orm = new cylerel.dal.Orm();
			orm.TableMap.Init("syUserRights", this.GetType().FullName, this.GetType());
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
				ColumnName = "UserID",
				FieldName = "_UserID",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "RightsID",
				FieldName = "_RightsID",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			// Placed after the last map, so the reflection info covers all five columns.
			orm.BuildReflectinfo();
		}
		///<summary>
		///用户ID
		///</summary>
		public Int32 UserID {
			get { return this._UserID; }
			set { this._UserID = value; }
		}
		///<summary>
		///权限ID
		///</summary>
		public Int32 RightsID {
			get { return this._RightsID; }
			set { this._RightsID = value; }
		}
		/// <summary>
		/// 用户
		/// </summary>
		public virtual SyEmployeeEx User {
			get {
				if(_UserID != 0) {
					try {
						// User resolves to an SyEmployeeEx, so UserID holds an employee ID.
						SyEmployeeEx p = (new SyEmployeeEx()).GetCache(_UserID);
						if(p==null){
							p = new SyEmployeeEx();
							p.ID = _UserID;
							p.Load();
						}
						return p;
					}
					catch {}
				}
				return null;
			}
			set{
			}
		}
		/// <summary>
		/// 权限
		/// </summary>
		public virtual SyRightsEx Rights {
			// Same cache-then-load lookup as User, keyed on RightsID; its setter also discards the
			// value.
			get {
				if(_RightsID != 0) {
					try {
						SyRightsEx p = (new SyRightsEx()).GetCache(_RightsID);
						if(p==null){
							p = new SyRightsEx();
							p.ID = _RightsID;
							p.Load();
						}
						return p;
					}
					catch {}
				}
				return null;
			}
			set{
			}
		}
	}
}
