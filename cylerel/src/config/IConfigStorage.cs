namespace cylerel.config
{
	/// <summary>
	/// 配置信息接口,通过接口与外部存储进行连接
	/// </summary>
	public interface IConfigStorage
	{
		/// <summary>
		/// 装入配置信息
		/// </summary>
		/// <returns></returns>
		NameValueItem   Load(string name);

		/// <summary>
		/// 装入配置信息
		/// </summary>
		/// <returns></returns>
		NameValueItem[] Load();

		/// <summary>
		/// 保存配置信息
		/// </summary>
		/// <param name="item"></param>
		void Save(NameValueItem item);
			
		/// <summary>
		/// 保存系统环境配置信息
		/// </summary>
		/// <param name="items"></param> 
		void Save(NameValueItem[] items);
	}
}
