namespace cylerel.dal
{	
	/// <summary>
	/// 数据查询接口
	/// </summary>
	/// <remarks>
	/// 对于有关数据的操作都封装到此接口中,这样的好处可以让接口的使用者
	/// 仅仅只需要了解业务操作概念,不需要关注实现细节
	/// </remarks>
	public interface IQuery<T>
		where T : ReadOnlyDataObject<T>,new()
	{
		bool Exist();
		bool Exist(string strFiledName);
		bool Exist(string[] strFieldNames);


        int Count();
		int Count(string[] strWhereFieldNames);
		int Count(string strWhereFieldName);

		void Load();
		void Load(string strUniqueFieldName);
		void Load(string[] strUniqueFieldName);
		T[] LoadAll();
		T[] LoadAll(string strFieldName);
		T[] LoadAll(string[] strFieldNames);

		T[] LoadBySql(string strSQL);
	}
}
