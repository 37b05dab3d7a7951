/*
 * Holds the table name, class name and class type that link a database table to an entity class;
 * the class name can be set only once, and Validate rejects a map that never got one.
 */
using System;
namespace cylerel.dal
{
	/// <summary>
	/// 表与实体之间的对应关系
	/// </summary>
	public  class TableMap
	{
		public string TableName
		{
			get
			{return mstrTableName;}
			set
			{mstrTableName = value;}
		}

		public string ClassName
		{
			get{ return mstrClassName;}
			set
			{
				// Only the first non-empty value sticks: after "A" is set, setting "B" leaves "A".
				if (string.IsNullOrEmpty(mstrClassName)) mstrClassName = value;
			}
		}


		public Type ClassType
		{
			get { return mClassType; }
			set{  mClassType = value; }
		}

		private string mstrTableName = string.Empty;
		private string mstrClassName = string.Empty;
		private Type mClassType = null;

		private Orm mORMap = null;

		public TableMap(Orm orMap)
		{
			mORMap = orMap;
		}

		public TableMap(string tableName,string className,Type classType)
		{
			TableName = tableName;
			ClassName = className;
			ClassType = classType;
		}

		public void Init(string tableName,string className,Type classType)
		{
			TableName = tableName;
			SetClassName(className);
			ClassType = classType;
		}

		public void SetClassName( string strClassName)
		{
			ClassName = strClassName;
			// Registration with the Orm follows the name change, and only this method does it, not
			// the ClassName setter.
			mORMap.AppendToStaticHashTable();
		}

		public void Validate()
		{
			if (string.IsNullOrEmpty(mstrClassName))
				throw new Exception("没有设置ClassName属性！");
			
		}

	}
}
