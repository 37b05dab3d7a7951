/*
 * Defines a persistable goods record for the opGoods table as a generic data object with plain
 * get/set properties over protected fields. InitOrm describes every column with one FieldMap,
 * starting with the ID key and the TS and DF columns, then calls BuildReflectinfo. Two virtual
 * properties, ProduceType and GoodsType, turn the stored type IDs into related objects. Each tries
 * a cache first and loads by ID on a miss, and returns null instead of throwing when the ID is
 * unset or the lookup fails.
 */
using System;
using System.ComponentModel;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	[Serializable]
	[cylerel.cache.Cache()]
	public class OpGoods<T> : cylerel.dal.DataObject<T> where T : OpGoods<T>, new()
	{
		protected String _GoodsName ;
		protected String _GoodsCode ;
		protected String _GoodsPY ;
		protected String _Unit ;
		/// <summary>
		/// Nullable, so "no produce type" is represented by null, and ProduceType skips the lookup
		/// in that case.
		/// </summary>
		protected int? _ProduceTypeID ;
		/// <summary>
		/// A plain int cannot be null, so GoodsType treats 0 as "no goods type".
		/// </summary>
		protected int _GoodsTypeID ;
		/// <summary>
		/// Nullable like ProduceTypeID, but no related-object property reads it here.
		/// </summary>
		protected int? _StGoodsID ;
		protected int _UnitToBaseUnitNum ;
		protected String _SetGoodsID ;
		protected String _SetGoods ;
		/// <summary>
		/// Three parallel attached-set groups, each made of an ID string, a text string and an
		/// optional count; the numeric suffix ties the three fields of a group together.
		/// </summary>
		protected String _AtchSetID1 ;
		protected String _AtchSet1 ;
		protected int? _AtchSetCount1 ;
		protected String _AtchSetID2 ;
		protected String _AtchSet2 ;
		protected int? _AtchSetCount2 ;
		protected String _AtchSetID3 ;
		protected String _AtchSet3 ;
		protected int? _AtchSetCount3 ;
		/// <summary>
		/// Each decimal price is paired with an Enable flag stored beside it; nothing in this class
		/// consults the flag when the price is read.
		/// </summary>
		protected decimal _HallPrice ;
		protected bool _EnableHallPrice ;
		protected decimal _RoomPrice ;
		protected bool _EnableRoomPrice ;
		protected decimal _MemberPrice ;
		protected bool _EnableMemberPrice ;
		/// <summary>
		/// These three prices are kept as strings, not decimals, so their content is not parsed or
		/// checked here.
		/// </summary>
		protected String _OtherPrice1 ;
		protected String _OtherPrice2 ;
		protected String _OtherPrice3 ;
		protected bool _IsDazhe ;
		protected int _MaxDazhe ;
		protected bool _IsZengsong ;
		protected bool _IsFuwufei ;
		protected bool _IsZuidixiao ;
		protected bool _IsTichenDingfang ;
		protected bool _IsTichengLuodan ;
		protected bool _IsPosEidtPrice ;
		protected bool _IsPosVisible ;
		protected bool _IsHallVisible ;
		protected bool _IsRoomVisible ;
		protected bool _IsMemberVisible ;
		protected bool _IsClear ;
		protected String _Remarks ;
		protected decimal _CostPrice ;
		protected bool _IsBusiness ;
		protected bool _IsMember ;
		protected String _GoodsBom ;
		protected int _KeepDates ;
		protected bool _IsHot ;
		protected int _Sales ;
		
		public OpGoods():base()
		{
			
		}
        
		/// <summary>
		/// Overrides the base hook to describe the column layout: the table name is set first, then
		/// one map is added per column, in the same order as the fields are declared.
		/// </summary>
		protected override void InitOrm()
		{
		    Orm orm= new Orm();
			// GetType() returns the runtime type, so the mapping is registered under the concrete
			// subclass's full name rather than OpGoods<T>.
			orm.TableMap.Init("opGoods",this.GetType().FullName,this.GetType());
            // ID is the only column with IsKey true; every other map sets it to false explicitly.
            FieldMap fieldmap = new FieldMap();
			fieldmap.ColumnName = "ID";
			fieldmap.FieldName = "_ID";
			fieldmap.IsKey = true;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			// Each column gets its own new FieldMap. Setting properties on the previous instance
			// instead would change an object already passed to AddNewFieldMap.
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "TS";
			fieldmap.FieldName = "_TS";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 8;
			fieldmap.DataType = "DT";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "DF";
			fieldmap.FieldName = "_DF";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "GoodsName";
			fieldmap.FieldName = "_GoodsName";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 30;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "GoodsCode";
			fieldmap.FieldName = "_GoodsCode";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 30;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "GoodsPY";
			fieldmap.FieldName = "_GoodsPY";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 30;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "Unit";
			fieldmap.FieldName = "_Unit";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 10;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			// The nullable int is mapped with the same "I" code and length 4 as a plain int, so
			// the map itself records nothing about nullability.
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "ProduceTypeID";
			fieldmap.FieldName = "_ProduceTypeID";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "GoodsTypeID";
			fieldmap.FieldName = "_GoodsTypeID";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "StGoodsID";
			fieldmap.FieldName = "_StGoodsID";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "UnitToBaseUnitNum";
			fieldmap.FieldName = "_UnitToBaseUnitNum";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			// The ID list for set goods allows 100 characters while its companion text allows 500;
			// the attached-set groups below use the same 100/500 split.
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "SetGoodsID";
			fieldmap.FieldName = "_SetGoodsID";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 100;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "SetGoods";
			fieldmap.FieldName = "_SetGoods";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 500;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSetID1";
			fieldmap.FieldName = "_AtchSetID1";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 100;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSet1";
			fieldmap.FieldName = "_AtchSet1";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 500;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSetCount1";
			fieldmap.FieldName = "_AtchSetCount1";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSetID2";
			fieldmap.FieldName = "_AtchSetID2";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 100;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSet2";
			fieldmap.FieldName = "_AtchSet2";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 500;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSetCount2";
			fieldmap.FieldName = "_AtchSetCount2";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSetID3";
			fieldmap.FieldName = "_AtchSetID3";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 100;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSet3";
			fieldmap.FieldName = "_AtchSet3";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 500;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "AtchSetCount3";
			fieldmap.FieldName = "_AtchSetCount3";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			// Decimal prices use the "N" code with length 9, whereas the double rates in
			// MbMemberCategory use "N" with length 8.
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "HallPrice";
			fieldmap.FieldName = "_HallPrice";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 9;
			fieldmap.DataType = "N";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "EnableHallPrice";
			fieldmap.FieldName = "_EnableHallPrice";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "RoomPrice";
			fieldmap.FieldName = "_RoomPrice";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 9;
			fieldmap.DataType = "N";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "EnableRoomPrice";
			fieldmap.FieldName = "_EnableRoomPrice";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "MemberPrice";
			fieldmap.FieldName = "_MemberPrice";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 9;
			fieldmap.DataType = "N";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "EnableMemberPrice";
			fieldmap.FieldName = "_EnableMemberPrice";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			// Although named as prices, these columns are mapped with the string code "S" to match
			// their String fields.
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "OtherPrice1";
			fieldmap.FieldName = "_OtherPrice1";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 500;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "OtherPrice2";
			fieldmap.FieldName = "_OtherPrice2";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 500;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "OtherPrice3";
			fieldmap.FieldName = "_OtherPrice3";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 500;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsDazhe";
			fieldmap.FieldName = "_IsDazhe";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "MaxDazhe";
			fieldmap.FieldName = "_MaxDazhe";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsZengsong";
			fieldmap.FieldName = "_IsZengsong";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsFuwufei";
			fieldmap.FieldName = "_IsFuwufei";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsZuidixiao";
			fieldmap.FieldName = "_IsZuidixiao";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsTichenDingfang";
			fieldmap.FieldName = "_IsTichenDingfang";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsTichengLuodan";
			fieldmap.FieldName = "_IsTichengLuodan";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsPosEidtPrice";
			fieldmap.FieldName = "_IsPosEidtPrice";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsPosVisible";
			fieldmap.FieldName = "_IsPosVisible";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsHallVisible";
			fieldmap.FieldName = "_IsHallVisible";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsRoomVisible";
			fieldmap.FieldName = "_IsRoomVisible";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsMemberVisible";
			fieldmap.FieldName = "_IsMemberVisible";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsClear";
			fieldmap.FieldName = "_IsClear";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "Remarks";
			fieldmap.FieldName = "_Remarks";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 100;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "CostPrice";
			fieldmap.FieldName = "_CostPrice";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 9;
			fieldmap.DataType = "N";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsBusiness";
			fieldmap.FieldName = "_IsBusiness";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsMember";
			fieldmap.FieldName = "_IsMember";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			// Kept as a single string of up to 500 characters; any structure inside it is not
			// interpreted by this class.
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "GoodsBom";
			fieldmap.FieldName = "_GoodsBom";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 500;
			fieldmap.DataType = "S";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "KeepDates";
			fieldmap.FieldName = "_KeepDates";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "IsHot";
			fieldmap.FieldName = "_IsHot";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 1;
			fieldmap.DataType = "B";
			orm.AddNewFieldMap(fieldmap);
			
			fieldmap = new FieldMap();
			fieldmap.ColumnName = "Sales";
			fieldmap.FieldName = "_Sales";
			fieldmap.IsKey = false;
			fieldmap.MaxLength = 4;
			fieldmap.DataType = "I";
			orm.AddNewFieldMap(fieldmap);
			// Runs only once every map above has been added, so a new column's map must be
			// inserted before this call.
			orm.BuildReflectinfo();
		}
		      
		public String GoodsName
		{
			set{ _GoodsName = value; }
			get{ return _GoodsName; }

		}
		
		public String GoodsCode
		{
			set{ _GoodsCode = value; }
			get{ return _GoodsCode; }

		}
		
		public String GoodsPY
		{
			set{ _GoodsPY = value; }
			get{ return _GoodsPY; }

		}
		
		public String Unit
		{
			set{ _Unit = value; }
			get{ return _Unit; }

		}
		
		/// <summary>
		/// The setter accepts null, which makes ProduceType return null without any lookup.
		/// </summary>
		public int? ProduceTypeID
		{
			set{ _ProduceTypeID = value; }
			get{ return _ProduceTypeID; }

		}
		
		/// <summary>
		/// Setting 0 here makes GoodsType return null without any lookup.
		/// </summary>
		public int GoodsTypeID
		{
			set{ _GoodsTypeID = value; }
			get{ return _GoodsTypeID; }

		}
		
		public int? StGoodsID
		{
			set{ _StGoodsID = value; }
			get{ return _StGoodsID; }

		}
		
		public int UnitToBaseUnitNum
		{
			set{ _UnitToBaseUnitNum = value; }
			get{ return _UnitToBaseUnitNum; }

		}
		
		public String SetGoodsID
		{
			set{ _SetGoodsID = value; }
			get{ return _SetGoodsID; }

		}
		
		public String SetGoods
		{
			set{ _SetGoods = value; }
			get{ return _SetGoods; }

		}
		
		public String AtchSetID1
		{
			set{ _AtchSetID1 = value; }
			get{ return _AtchSetID1; }

		}
		
		public String AtchSet1
		{
			set{ _AtchSet1 = value; }
			get{ return _AtchSet1; }

		}
		
		public int? AtchSetCount1
		{
			set{ _AtchSetCount1 = value; }
			get{ return _AtchSetCount1; }

		}
		
		public String AtchSetID2
		{
			set{ _AtchSetID2 = value; }
			get{ return _AtchSetID2; }

		}
		
		public String AtchSet2
		{
			set{ _AtchSet2 = value; }
			get{ return _AtchSet2; }

		}
		
		public int? AtchSetCount2
		{
			set{ _AtchSetCount2 = value; }
			get{ return _AtchSetCount2; }

		}
		
		public String AtchSetID3
		{
			set{ _AtchSetID3 = value; }
			get{ return _AtchSetID3; }

		}
		
		public String AtchSet3
		{
			set{ _AtchSet3 = value; }
			get{ return _AtchSet3; }

		}
		
		public int? AtchSetCount3
		{
			set{ _AtchSetCount3 = value; }
			get{ return _AtchSetCount3; }

		}
		
		public decimal HallPrice
		{
			set{ _HallPrice = value; }
			get{ return _HallPrice; }

		}
		
		public bool EnableHallPrice
		{
			set{ _EnableHallPrice = value; }
			get{ return _EnableHallPrice; }

		}
		
		public decimal RoomPrice
		{
			set{ _RoomPrice = value; }
			get{ return _RoomPrice; }

		}
		
		public bool EnableRoomPrice
		{
			set{ _EnableRoomPrice = value; }
			get{ return _EnableRoomPrice; }

		}
		
		public decimal MemberPrice
		{
			set{ _MemberPrice = value; }
			get{ return _MemberPrice; }

		}
		
		public bool EnableMemberPrice
		{
			set{ _EnableMemberPrice = value; }
			get{ return _EnableMemberPrice; }

		}
		
		public String OtherPrice1
		{
			set{ _OtherPrice1 = value; }
			get{ return _OtherPrice1; }

		}
		
		public String OtherPrice2
		{
			set{ _OtherPrice2 = value; }
			get{ return _OtherPrice2; }

		}
		
		public String OtherPrice3
		{
			set{ _OtherPrice3 = value; }
			get{ return _OtherPrice3; }

		}
		
		public bool IsDazhe
		{
			set{ _IsDazhe = value; }
			get{ return _IsDazhe; }

		}
		
		public int MaxDazhe
		{
			set{ _MaxDazhe = value; }
			get{ return _MaxDazhe; }

		}
		
		public bool IsZengsong
		{
			set{ _IsZengsong = value; }
			get{ return _IsZengsong; }

		}
		
		public bool IsFuwufei
		{
			set{ _IsFuwufei = value; }
			get{ return _IsFuwufei; }

		}
		
		public bool IsZuidixiao
		{
			set{ _IsZuidixiao = value; }
			get{ return _IsZuidixiao; }

		}
		
		public bool IsTichenDingfang
		{
			set{ _IsTichenDingfang = value; }
			get{ return _IsTichenDingfang; }

		}
		
		public bool IsTichengLuodan
		{
			set{ _IsTichengLuodan = value; }
			get{ return _IsTichengLuodan; }

		}
		
		public bool IsPosEidtPrice
		{
			set{ _IsPosEidtPrice = value; }
			get{ return _IsPosEidtPrice; }

		}
		
		public bool IsPosVisible
		{
			set{ _IsPosVisible = value; }
			get{ return _IsPosVisible; }

		}
		
		public bool IsHallVisible
		{
			set{ _IsHallVisible = value; }
			get{ return _IsHallVisible; }

		}
		
		public bool IsRoomVisible
		{
			set{ _IsRoomVisible = value; }
			get{ return _IsRoomVisible; }

		}
		
		public bool IsMemberVisible
		{
			set{ _IsMemberVisible = value; }
			get{ return _IsMemberVisible; }

		}
		
		public bool IsClear
		{
			set{ _IsClear = value; }
			get{ return _IsClear; }

		}
		
		public String Remarks
		{
			set{ _Remarks = value; }
			get{ return _Remarks; }

		}
		
		public decimal CostPrice
		{
			set{ _CostPrice = value; }
			get{ return _CostPrice; }

		}
		
		public bool IsBusiness
		{
			set{ _IsBusiness = value; }
			get{ return _IsBusiness; }

		}
		
		public bool IsMember
		{
			set{ _IsMember = value; }
			get{ return _IsMember; }

		}
		
		public String GoodsBom
		{
			set{ _GoodsBom = value; }
			get{ return _GoodsBom; }

		}
		
		public int KeepDates
		{
			set{ _KeepDates = value; }
			get{ return _KeepDates; }

		}
		
		public bool IsHot
		{
			set{ _IsHot = value; }
			get{ return _IsHot; }

		}
		
		public int Sales
		{
			set{ _Sales = value; }
			get{ return _Sales; }

		}

		/// <summary>
		/// Virtual so a subclass can replace how the related produce type is resolved. The value is
		/// looked up on every read rather than stored in a field.
		/// </summary>
		public virtual BaProduceTypeEx ProduceType
		{
			get
			{
                // For example, with _ProduceTypeID null the getter returns null at once; with 7 it
                // looks up produce type 7.
                if (this._ProduceTypeID != null)
                {
                    // Any exception from the cache lookup or from Load is swallowed, and control
                    // falls through to return null.
                    try
                    {
                        // A throwaway instance is created only so GetCache can be called on it;
                        // the cached object for the ID, or null, is what the lookup yields.
                        BaProduceTypeEx aa = new BaProduceTypeEx().GetCache(this._ProduceTypeID.Value);
                        if (aa == null)
                        {
                            // On a cache miss, a new object with only its ID set is created and
                            // Load is called on it. That object is returned even if Load finds
                            // nothing to fill it with.
                            aa = new BaProduceTypeEx();
                            aa.ID = this._ProduceTypeID.Value;
                            aa.Load();
                        }
                        return aa;
                    }
                    catch { };
                }
				return null;
			}
			// The empty setter discards any assignment; the related object can only change through
			// _ProduceTypeID.
			set { }
		}
		
		/// <summary>
		/// Virtual, and resolves the goods type the same way as ProduceType, except that 0 rather
		/// than null means "no type".
		/// </summary>
		public virtual OpGoodsTypeEx GoodsType
		{
			get
			{
                // For example, a GoodsTypeID of 0 returns null without a lookup, while 12 asks the
                // cache for goods type 12 and falls back to loading it.
                if (this._GoodsTypeID != 0)
                {
                    try
                    {
                        // A throwaway instance is used only to reach GetCache; a null result means
                        // a miss and leads to the explicit load below.
                        OpGoodsTypeEx aa = new OpGoodsTypeEx().GetCache(this._GoodsTypeID);
                        if (aa == null)
                        {
                            // On a miss, a new object with only ID set is loaded and returned. An
                            // exception here is swallowed by the surrounding catch, which yields
                            // null.
                            aa = new OpGoodsTypeEx();
                            aa.ID = this._GoodsTypeID;
                            aa.Load();
                        }
                        return aa;
                    }
                    catch { };
                }
				return null;
			}
			// The empty setter discards any assignment; change _GoodsTypeID instead.
			set { }
		}
	}
}
