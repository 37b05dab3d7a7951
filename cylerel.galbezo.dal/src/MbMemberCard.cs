/*
 * Maps the mbMemberCard table onto an ORM data object that holds a member ID and a card ID
 * alongside the ID, TS and DF columns. InitOrm registers one FieldMap per column against the
 * concrete type, and the protected fields below are the storage those maps name.
 */
namespace cylerel.galbezo.dal
{
using System;
using System.Transactions;
using cylerel.dal;


/// <summary>
/// 表：会员卡
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class MbMemberCard<T> : DataObject<T>
where T : MbMemberCard<T> , new()
{

	#region 构造方法

	public MbMemberCard()
	{}

	#endregion

	protected override void InitOrm()
	{
		Orm  orm = new Orm();
		
		// GetType() returns the subclass that closes T, not MbMemberCard<T>, so the table is bound
		// to that subclass's full name.
		orm.TableMap.Init( "mbMemberCard", this.GetType().FullName,this.GetType() );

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
		f.ColumnName  = "MemberID";
		f.FieldName   = "_MemberID";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "CardID";
		f.FieldName   = "_CardID";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		// Runs after the last AddNewFieldMap, so all five columns are registered before it is
		// called.
		orm.BuildReflectinfo();
	}


	#region 属性

	protected  int _MemberID;
	/// <summary>
	/// MemberID
	/// </summary>
	public  int MemberID
	{
		get
		{
			return this._MemberID;
		}
		set
		{
			this._MemberID = value;
		}
	}
	
	protected  int _CardID;
	/// <summary>
	/// CardID
	/// </summary>
	public  int CardID
	{
		get
		{
			return this._CardID;
		}
		set
		{
			this._CardID = value;
		}
	}
	#endregion 属性

}
}
