/*
 * Maps the mbMemberPresent table onto an ORM data object whose rows carry a card type ID, a charge
 * amount, a present amount, a present score and two goods strings. InitOrm describes each column
 * with a FieldMap and the protected fields below hold the values. A subclass closes T with itself
 * to become the concrete, cached type.
 */
namespace cylerel.galbezo.dal
{
using System;
using System.Transactions;
using cylerel.dal;


/// <summary>
/// 表：会员充值方案
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class MbMemberPresent<T> : DataObject<T>
where T : MbMemberPresent<T> , new()
{

	#region 构造方法

	public MbMemberPresent()
	{}

	#endregion

	protected override void InitOrm()
	{
		Orm  orm = new Orm();
		
		// this.GetType() yields the subclass that closes T, so the mapping is registered under
		// that subclass's full name rather than under the generic base.
		orm.TableMap.Init( "mbMemberPresent", this.GetType().FullName,this.GetType() );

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
		f.ColumnName  = "CardTypeID";
		f.FieldName   = "_CardTypeID";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		// Decimal columns use DataType "N" with MaxLength 9, matching the three decimal fields
		// below; int columns use "I" with 4, and strings use "S" with their character limit.
		f = new FieldMap();
		f.ColumnName  = "ChargeAmount";
		f.FieldName   = "_ChargeAmount";
		f.IsKey       = false;
		f.MaxLength   = 9;
		f.DataType    = "N";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "PresentAmount";
		f.FieldName   = "_PresentAmount";
		f.IsKey       = false;
		f.MaxLength   = 9;
		f.DataType    = "N";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "PresentScore";
		f.FieldName   = "_PresentScore";
		f.IsKey       = false;
		f.MaxLength   = 9;
		f.DataType    = "N";
		orm.AddNewFieldMap( f );
		
		// GoodsID is mapped here as a string of up to 100 characters, unlike the int GoodsID of
		// the score exchange table.
		f = new FieldMap();
		f.ColumnName  = "GoodsID";
		f.FieldName   = "_GoodsID";
		f.IsKey       = false;
		f.MaxLength   = 100;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "Goods";
		f.FieldName   = "_Goods";
		f.IsKey       = false;
		f.MaxLength   = 500;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		// Called only after every FieldMap has been added.
		orm.BuildReflectinfo();
	}


	#region 属性

	protected  int _CardTypeID;
	/// <summary>
	/// CardTypeID
	/// </summary>
	public  int CardTypeID
	{
		get
		{
			return this._CardTypeID;
		}
		set
		{
			this._CardTypeID = value;
		}
	}
	
	protected  decimal _ChargeAmount;
	/// <summary>
	/// ChargeAmount
	/// </summary>
	public  decimal ChargeAmount
	{
		get
		{
			return this._ChargeAmount;
		}
		set
		{
			this._ChargeAmount = value;
		}
	}
	
	protected  decimal _PresentAmount;
	/// <summary>
	/// PresentAmount
	/// </summary>
	public  decimal PresentAmount
	{
		get
		{
			return this._PresentAmount;
		}
		set
		{
			this._PresentAmount = value;
		}
	}
	
	protected  decimal _PresentScore;
	/// <summary>
	/// PresentScore
	/// </summary>
	public  decimal PresentScore
	{
		get
		{
			return this._PresentScore;
		}
		set
		{
			this._PresentScore = value;
		}
	}
	
	/// <summary>
	/// Kept as a string to agree with the "S" mapping of the GoodsID column above.
	/// </summary>
	protected  string _GoodsID;
	/// <summary>
	/// GoodsID
	/// </summary>
	public  string GoodsID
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
	
	protected  string _Goods;
	/// <summary>
	/// Goods
	/// </summary>
	public  string Goods
	{
		get
		{
			return this._Goods;
		}
		set
		{
			this._Goods = value;
		}
	}
	#endregion 属性

}
}
