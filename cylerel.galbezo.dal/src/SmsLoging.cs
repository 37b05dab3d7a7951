/*
 * Maps the SmsLoging table onto an ORM data object holding a category name, a phone number,
 * message text, message parameters, an update time and a failure count. InitOrm registers a
 * FieldMap per column for the concrete subclass that closes T, and the protected fields below are
 * what those maps name.
 */
namespace cylerel.galbezo.dal
{
using System;
using System.Transactions;
using cylerel.dal;


/// <summary>
/// 表：短消息记录
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class SmsLoging<T> : DataObject<T>
where T : SmsLoging<T> , new()
{

	#region 构造方法

	public SmsLoging()
	{}

	#endregion

	protected override void InitOrm()
	{
		Orm  orm = new Orm();
		
		// The table name keeps the same spelling as the class. GetType() returns the closing
		// subclass, so the map is registered under that subclass's full name.
		orm.TableMap.Init( "SmsLoging", this.GetType().FullName,this.GetType() );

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
		f.ColumnName  = "CategoryName";
		f.FieldName   = "_CategoryName";
		f.IsKey       = false;
		f.MaxLength   = 20;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		// Telphone is capped at 15 characters by its map. The column name and the field name
		// string use the same spelling as the field below and must stay in step with it.
		f = new FieldMap();
		f.ColumnName  = "Telphone";
		f.FieldName   = "_Telphone";
		f.IsKey       = false;
		f.MaxLength   = 15;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		// Sms and SmsParam each allow up to 1000 characters, the widest string columns in this
		// file.
		f = new FieldMap();
		f.ColumnName  = "Sms";
		f.FieldName   = "_Sms";
		f.IsKey       = false;
		f.MaxLength   = 1000;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "SmsParam";
		f.FieldName   = "_SmsParam";
		f.IsKey       = false;
		f.MaxLength   = 1000;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "UpdateTime";
		f.FieldName   = "_UpdateTime";
		f.IsKey       = false;
		f.MaxLength   = 8;
		f.DataType    = "DT";
		orm.AddNewFieldMap( f );
		
		// FailCount is an int column that starts at 0 on a new object; nothing in this class
		// increments it.
		f = new FieldMap();
		f.ColumnName  = "FailCount";
		f.FieldName   = "_FailCount";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		// Runs after all nine FieldMaps are in place.
		orm.BuildReflectinfo();
	}


	#region 属性

	protected  string _CategoryName;
	/// <summary>
	/// 分类
	/// </summary>
	public  string CategoryName
	{
		get
		{
			return this._CategoryName;
		}
		set
		{
			this._CategoryName = value;
		}
	}
	
	protected  string _Telphone;
	/// <summary>
	/// 电话
	/// </summary>
	public  string Telphone
	{
		get
		{
			return this._Telphone;
		}
		set
		{
			this._Telphone = value;
		}
	}
	
	protected  string _Sms;
	/// <summary>
	/// 消息
	/// </summary>
	public  string Sms
	{
		get
		{
			return this._Sms;
		}
		set
		{
			this._Sms = value;
		}
	}
	
	protected  string _SmsParam;
	/// <summary>
	/// 参数
	/// </summary>
	public  string SmsParam
	{
		get
		{
			return this._SmsParam;
		}
		set
		{
			this._SmsParam = value;
		}
	}
	
	protected  DateTime _UpdateTime;
	/// <summary>
	/// 修改时间
	/// </summary>
	public  DateTime UpdateTime
	{
		get
		{
			return this._UpdateTime;
		}
		set
		{
			this._UpdateTime = value;
		}
	}
	
	protected  int _FailCount;
	/// <summary>
	/// 失败次数
	/// </summary>
	public  int FailCount
	{
		get
		{
			return this._FailCount;
		}
		set
		{
			this._FailCount = value;
		}
	}
	#endregion 属性

}
}
