/*
 * Maps the opEvent table onto an ORM data object. Each row carries an optional room ID, an event
 * type, a log text of up to 500 characters, the creating user's name and a creation time. InitOrm
 * registers the columns, and the protected fields store the values for the subclass that closes T.
 */
namespace cylerel.galbezo.dal
{
using System;
using System.Transactions;
using cylerel.dal;


/// <summary>
/// 表：操作日志
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class OpEvent<T> : DataObject<T>
where T : OpEvent<T> , new()
{

	#region 构造方法

	public OpEvent()
	{}

	#endregion

	protected override void InitOrm()
	{
		Orm  orm = new Orm();
		
		// GetType() gives the closing subclass, so the table mapping is bound to that type's full
		// name.
		orm.TableMap.Init( "opEvent", this.GetType().FullName,this.GetType() );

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
		
		// RoomID uses the same "I" mapping as the other int columns, although its backing field is
		// int?, so a row can hold no room.
		f = new FieldMap();
		f.ColumnName  = "RoomID";
		f.FieldName   = "_RoomID";
		f.IsKey       = false;
		f.MaxLength   = 4;
		f.DataType    = "I";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "EventType";
		f.FieldName   = "_EventType";
		f.IsKey       = false;
		f.MaxLength   = 20;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "EventLog";
		f.FieldName   = "_EventLog";
		f.IsKey       = false;
		f.MaxLength   = 500;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		f = new FieldMap();
		f.ColumnName  = "CreateUserName";
		f.FieldName   = "_CreateUserName";
		f.IsKey       = false;
		f.MaxLength   = 20;
		f.DataType    = "S";
		orm.AddNewFieldMap( f );
		
		// CreateTime is a DateTime column separate from TS; both use "DT" with MaxLength 8.
		f = new FieldMap();
		f.ColumnName  = "CreateTime";
		f.FieldName   = "_CreateTime";
		f.IsKey       = false;
		f.MaxLength   = 8;
		f.DataType    = "DT";
		orm.AddNewFieldMap( f );
		
		// Runs once all eight FieldMaps have been added.
		orm.BuildReflectinfo();
	}


	#region 属性

	/// <summary>
	/// Nullable, unlike RoomID in the order-customer table, so an event with no room keeps null
	/// here instead of 0.
	/// </summary>
	protected  int? _RoomID;
	/// <summary>
	/// RoomID
	/// </summary>
	public  int? RoomID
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
	
	protected  string _EventType;
	/// <summary>
	/// EventType
	/// </summary>
	public  string EventType
	{
		get
		{
			return this._EventType;
		}
		set
		{
			this._EventType = value;
		}
	}
	
	protected  string _EventLog;
	/// <summary>
	/// EventLog
	/// </summary>
	public  string EventLog
	{
		get
		{
			return this._EventLog;
		}
		set
		{
			this._EventLog = value;
		}
	}
	
	protected  string _CreateUserName;
	/// <summary>
	/// CreateUserName
	/// </summary>
	public  string CreateUserName
	{
		get
		{
			return this._CreateUserName;
		}
		set
		{
			this._CreateUserName = value;
		}
	}
	
	protected  DateTime _CreateTime;
	/// <summary>
	/// CreateTime
	/// </summary>
	public  DateTime CreateTime
	{
		get
		{
			return this._CreateTime;
		}
		set
		{
			this._CreateTime = value;
		}
	}
	#endregion 属性

}
}
