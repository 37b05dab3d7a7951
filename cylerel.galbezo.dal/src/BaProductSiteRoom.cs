/*
 * Maps one row of the baProductSiteRoom table, which pairs a production-site ID with a room ID,
 * and resolves each ID to its related object on demand. InitOrm registers every column-to-field
 * map and then calls BuildReflectinfo, so a new column's map belongs before that final call. The
 * ProductSite and Room getters try the cache first and fall back to a database load. A zero ID or
 * any exception gives null, and both setters discard what is assigned.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	///<summary>
	///生产地冰库对应关系DataObject
	///</summary>
	[Serializable]
	[cylerel.cache.Cache]
	public class BaProductSiteRoom<T> : cylerel.dal.DataObject<T> where T : BaProductSiteRoom<T>, new()
	{
		protected Int32 _ProductSiteID;
		protected Int32 _RoomID;
		public BaProductSiteRoom() {}
		/// <summary>
		/// Builds a new Orm each time it runs. ID is the only column flagged IsKey, and TS and DF
		/// are mapped alongside it.
		/// </summary>
		protected override void InitOrm() {
			var orm = new cylerel.dal.Orm();
			orm.TableMap.Init("baProductSiteRoom", this.GetType().FullName, this.GetType());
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
				ColumnName = "ProductSiteID",
				FieldName = "_ProductSiteID",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			 orm.AddNewFieldMap(new cylerel.dal.FieldMap() {
				ColumnName = "RoomID",
				FieldName = "_RoomID",
				IsKey = false,
				MaxLength = 4,
				DataType = "I" });
			orm.BuildReflectinfo();
		}
		///<summary>
		///生产地ID
		///</summary>
		public Int32 ProductSiteID {
			get { return this._ProductSiteID; }
			set { this._ProductSiteID = value; }
		}
		///<summary>
		///冰库ID
		///</summary>
		public Int32 RoomID {
			get { return this._RoomID; }
			set { this._RoomID = value; }
		}
		/// <summary>
		/// 生产地
		/// </summary>
		public virtual BaProduceSiteEx ProductSite {
			get {
				if(_ProductSiteID != 0) {
					try {
						// A fresh instance exists only to reach GetCache. On a miss, ID is set
						// before Load so the right row is read.
						BaProduceSiteEx p = (new BaProduceSiteEx()).GetCache(_ProductSiteID);
						if(p==null){
							p = new BaProduceSiteEx();
							p.ID = _ProductSiteID;
							p.Load();
						}
						return p;
					}
					catch {}
				}
				return null;
			}
			// Assigning here changes nothing; set ProductSiteID to relink.
			set{
			}
		}
		/// <summary>
		/// 库房
		/// </summary>
		public virtual RmRoomEx Room {
			get {
				if(_RoomID != 0) {
					try {
						RmRoomEx p = (new RmRoomEx()).GetCache(_RoomID);
						if(p==null){
							p = new RmRoomEx();
							p.ID = _RoomID;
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
