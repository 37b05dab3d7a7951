namespace cylerel.dal
{
	/// <summary>
	/// 数据库操作接口
	/// </summary>
	public interface IOperate
	{
		/// <summary>
		/// 保存当前对象
		/// </summary>
		void Save();
	}
}
