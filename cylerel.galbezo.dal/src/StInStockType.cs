/*
 * Maps the stInStockType table onto an ORM data object with a type name, a display order and an
 * enabled flag besides ID, TS and DF. InitOrm registers the columns for the subclass that closes
 * T, and the protected fields below store the values.
 */
namespace cylerel.galbezo.dal
{
using System;
using System.Transactions;
using cylerel.dal;


/// <summary>
/// 表：物品入库类别
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class StInStockType<T> : DataObject<T>
where T : StInStockType<T> , new()
{

	#region 构造方法

	public StInStockType()
	{}

	#endregion

	protected override void InitOrm()
	{
		Orm  orm = new Orm();
		
		// GetType() resolves to the closing subclass, so the mapping is keyed by its full name.
		orm.TableMap.Init( "stInStockType", this.GetType().FullName,this.GetType() );

		FieldMap f;
		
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
		
		f = new FieldMap();
		f.ColumnName  = "InStockTypeName";
		f.FieldName   = "_InStockTypeName";
		f.IsKey       = false;
		f.MaxLength   = 30;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		// DisplayOrder is a plain int, and this class does not sort by it.
		f = new FieldMap();
		f.ColumnName  = "DisplayOrder";
		f.FieldName   = "_DisplayOrder";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		// IsEnabled is a bool mapped as "B" with MaxLength 1. A new object starts disabled,
		// because bool fields default to false.
		f = new FieldMap();
		f.ColumnName  = "IsEnabled";
		f.FieldName   = "_IsEnabled";
		f.IsKey       = false;
		f.MaxLength   = 1;
		f.DataType    = "B";
		orm.AddNewFieldMap( f );
		
		// Runs after all six FieldMaps have been added.
		orm.BuildReflectinfo();
	}


	#region 属性

	protected  string _InStockTypeName;
	/// <summary>
	/// InStockTypeName
	/// </summary>
	public  string InStockTypeName
	{
		get
		{
			return this._InStockTypeName;
		}
		set
		{
			this._InStockTypeName = value;
		}
	}
	
	protected  int _DisplayOrder;
	/// <summary>
	/// DisplayOrder
	/// </summary>
	public  int DisplayOrder
	{
		get
		{
			return this._DisplayOrder;
		}
		set
		{
			this._DisplayOrder = value;
		}
	}
	
	protected  bool _IsEnabled;
	/// <summary>
	/// IsEnabled
	/// </summary>
	public  bool IsEnabled
	{
		get
		{
			return this._IsEnabled;
		}
		set
		{
			this._IsEnabled = value;
		}
	}
	#endregion 属性

}
}
