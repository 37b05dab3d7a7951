/*
 * Maps the opOrderCustomer table onto an ORM data object. Each row carries an operation code, a
 * room, an order type, an input card, a pack number, a goods ID and counts, a price and a
 * subtotal, a group name and count, a fixed flag and remarks. InitOrm builds one FieldMap per
 * column in column order, and the protected fields hold the values. Nothing here derives SubTotal
 * from Price and GoodsCount; both are stored as given.
 */
namespace cylerel.galbezo.dal
{
using System;
using System.Transactions;
using cylerel.dal;


/// <summary>
/// 表：客户端点菜记录
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class OpOrderCustomer<T> : DataObject<T>
where T : OpOrderCustomer<T> , new()
{

	#region 构造方法

	public OpOrderCustomer()
	{}

	#endregion

	protected override void InitOrm()
	{
		Orm  orm = new Orm();
		
		// GetType() returns the subclass that closes T, so the map is registered under that
		// subclass's full name.
		orm.TableMap.Init( "opOrderCustomer", this.GetType().FullName,this.GetType() );

		FieldMap f;
		
		// ID is the only map with IsKey set to true; every other map sets it to false.
		f = new FieldMap();
		f.ColumnName  = "ID";
		f.FieldName   = "_ID";
		f.IsKey       = true;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "TS";
		f.FieldName   = "_TS";
		f.IsKey       = false;
		f.MaxLength   = 8;
		f.DataType    = "DT";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "DF";
		f.FieldName   = "_DF";
		f.IsKey       = false;
		f.MaxLength   = 1;
		f.DataType    = "B";
		orm.AddNewFieldMap( f );
		
		// String columns use "S" with their character limit as MaxLength, for example 20 for
		// OpCode and 30 for InputCard.
		f = new FieldMap();
		f.ColumnName  = "OpCode";
		f.FieldName   = "_OpCode";
		f.IsKey       = false;
		f.MaxLength   = 20;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "RoomID";
		f.FieldName   = "_RoomID";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "OrderType";
		f.FieldName   = "_OrderType";
		f.IsKey       = false;
		f.MaxLength   = 20;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "InputCard";
		f.FieldName   = "_InputCard";
		f.IsKey       = false;
		f.MaxLength   = 30;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "PackNo";
		f.FieldName   = "_PackNo";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "GoodsID";
		f.FieldName   = "_GoodsID";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "GoodsCount";
		f.FieldName   = "_GoodsCount";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "GoodsDetailCount";
		f.FieldName   = "_GoodsDetailCount";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		// Price and SubTotal map to decimal fields with "N" and MaxLength 9, while the counts map
		// to ints with "I" and 4.
		f = new FieldMap();
		f.ColumnName  = "Price";
		f.FieldName   = "_Price";
		f.IsKey       = false;
		f.MaxLength   = 9;
		f.DataType    = "N";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "SubTotal";
		f.FieldName   = "_SubTotal";
		f.IsKey       = false;
		f.MaxLength   = 9;
		f.DataType    = "N";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "GroupName";
		f.FieldName   = "_GroupName";
		f.IsKey       = false;
		f.MaxLength   = 10;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "GroupCount";
		f.FieldName   = "_GroupCount";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		// IsFixed uses the "B" type with MaxLength 1, the same as the DF column.
		f = new FieldMap();
		f.ColumnName  = "IsFixed";
		f.FieldName   = "_IsFixed";
		f.IsKey       = false;
		f.MaxLength   = 1;
		f.DataType    = "B";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "Remarks";
		f.FieldName   = "_Remarks";
		f.IsKey       = false;
		f.MaxLength   = 50;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		// Runs after every FieldMap above has been added, so all seventeen columns are known when
		// it is called.
		orm.BuildReflectinfo();
	}


	#region 属性

	protected  string _OpCode;
	/// <summary>
	/// OpCode
	/// </summary>
	public  string OpCode
	{
		get
		{
			return this._OpCode;
		}
		set
		{
			this._OpCode = value;
		}
	}
	
	/// <summary>
	/// Not nullable, so an absent room can only be carried as 0, unlike the int? RoomID of the
	/// event table.
	/// </summary>
	protected  int _RoomID;
	/// <summary>
	/// RoomID
	/// </summary>
	public  int RoomID
	{
		get
		{
			return this._RoomID;
		}
		set
		{
			this._RoomID = value;
		}
	}
	
	protected  string _OrderType;
	/// <summary>
	/// OrderType
	/// </summary>
	public  string OrderType
	{
		get
		{
			return this._OrderType;
		}
		set
		{
			this._OrderType = value;
		}
	}
	
	/// <summary>
	/// Up to 30 characters, per its map. It is stored as text and is not parsed as a number here.
	/// </summary>
	protected  string _InputCard;
	/// <summary>
	/// InputCard
	/// </summary>
	public  string InputCard
	{
		get
		{
			return this._InputCard;
		}
		set
		{
			this._InputCard = value;
		}
	}
	
	protected  int _PackNo;
	/// <summary>
	/// PackNo
	/// </summary>
	public  int PackNo
	{
		get
		{
			return this._PackNo;
		}
		set
		{
			this._PackNo = value;
		}
	}
	
	/// <summary>
	/// An int key, matching the int GoodsID of the score exchange table rather than the string
	/// GoodsID of the member present table.
	/// </summary>
	protected  int _GoodsID;
	/// <summary>
	/// GoodsID
	/// </summary>
	public  int GoodsID
	{
		get
		{
			return this._GoodsID;
		}
		set
		{
			this._GoodsID = value;
		}
	}
	
	protected  int _GoodsCount;
	/// <summary>
	/// GoodsCount
	/// </summary>
	public  int GoodsCount
	{
		get
		{
			return this._GoodsCount;
		}
		set
		{
			this._GoodsCount = value;
		}
	}
	
	/// <summary>
	/// A count separate from GoodsCount; both are plain ints, and this class enforces no relation
	/// between them.
	/// </summary>
	protected  int _GoodsDetailCount;
	/// <summary>
	/// GoodsDetailCount
	/// </summary>
	public  int GoodsDetailCount
	{
		get
		{
			return this._GoodsDetailCount;
		}
		set
		{
			this._GoodsDetailCount = value;
		}
	}
	
	protected  decimal _Price;
	/// <summary>
	/// Price
	/// </summary>
	public  decimal Price
	{
		get
		{
			return this._Price;
		}
		set
		{
			this._Price = value;
		}
	}
	
	protected  decimal _SubTotal;
	/// <summary>
	/// SubTotal
	/// </summary>
	public  decimal SubTotal
	{
		get
		{
			return this._SubTotal;
		}
		set
		{
			this._SubTotal = value;
		}
	}
	
	/// <summary>
	/// Limited to 10 characters by its map, the shortest string column here.
	/// </summary>
	protected  string _GroupName;
	/// <summary>
	/// GroupName
	/// </summary>
	public  string GroupName
	{
		get
		{
			return this._GroupName;
		}
		set
		{
			this._GroupName = value;
		}
	}
	
	protected  int _GroupCount;
	/// <summary>
	/// GroupCount
	/// </summary>
	public  int GroupCount
	{
		get
		{
			return this._GroupCount;
		}
		set
		{
			this._GroupCount = value;
		}
	}
	
	/// <summary>
	/// False for a new object, since bool fields start at false.
	/// </summary>
	protected  bool _IsFixed;
	/// <summary>
	/// IsFixed
	/// </summary>
	public  bool IsFixed
	{
		get
		{
			return this._IsFixed;
		}
		set
		{
			this._IsFixed = value;
		}
	}
	
	protected  string _Remarks;
	/// <summary>
	/// Remarks
	/// </summary>
	public  string Remarks
	{
		get
		{
			return this._Remarks;
		}
		set
		{
			this._Remarks = value;
		}
	}
	#endregion 属性

}
}
