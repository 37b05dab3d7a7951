/*
 * Maps the mbScoreExchangeSet table onto an ORM data object whose rows pair a score with a goods
 * ID and a goods count. InitOrm lists the columns as FieldMaps, and the protected fields below
 * hold the mapped values for the subclass that closes T.
 */
namespace cylerel.galbezo.dal
{
using System;
using System.Transactions;
using cylerel.dal;


/// <summary>
/// 表：会费积分配置
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class MbScoreExchangeSet<T> : DataObject<T>
where T : MbScoreExchangeSet<T> , new()
{

	#region 构造方法

	public MbScoreExchangeSet()
	{}

	#endregion

	protected override void InitOrm()
	{
		Orm  orm = new Orm();
		
		// GetType() returns the closing subclass, so the mapping is keyed by that subclass's full
		// name.
		orm.TableMap.Init( "mbScoreExchangeSet", this.GetType().FullName,this.GetType() );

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
		f.ColumnName  = "Score";
		f.FieldName   = "_Score";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		// Here GoodsID is an int column, so its backing field is an int and can serve as the key
		// for the goods lookup in the subclass.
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
		
		// Runs after all six FieldMaps have been added.
		orm.BuildReflectinfo();
	}


	#region 属性

	protected  int _Score;
	/// <summary>
	/// Score
	/// </summary>
	public  int Score
	{
		get
		{
			return this._Score;
		}
		set
		{
			this._Score = value;
		}
	}
	
	/// <summary>
	/// Read by the subclass's Goods property as the key for both the cache lookup and the fallback
	/// Load.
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
	#endregion 属性

}
}
