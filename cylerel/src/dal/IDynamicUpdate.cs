namespace cylerel.dal
{
	/// <summary>
	/// 可以更改记录级修改标记
	/// </summary>
	public interface IDynamicUpdate
	{
		/// <summary>
		/// 可动更修改
		/// </summary>
		bool DynamicUpdate{get; set; }

		/// <summary>
		/// 保存快照
		/// </summary>
		void SaveSnapshot();

		/// <summary>
		/// 获取快照
		/// </summary>
		/// <returns></returns>
		object[] GetSnapshot();

		/// <summary>
		/// 设置快照
		/// </summary>
		/// <param name="v"></param>
		void SetSnapshot(object[] v);
	}
}
