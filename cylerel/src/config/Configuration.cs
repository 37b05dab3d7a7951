namespace cylerel.config
{
	/// <summary>
	/// 系统配置方法抽象方式实现
	/// </summary>
	public abstract class Configuration : IConfiguration
	{
		/// <summary>
		/// 配置存储接口实现对象
		/// </summary>
		protected IConfigStorage mConfigStorage;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="configStorage">配置存储类</param>
		public Configuration(IConfigStorage configStorage)
		{
			// Every indexer read and write goes through this storage; a null storage fails on
			// first access.
			mConfigStorage = configStorage;
		}

        /// <summary>
        /// 获取或设置指定键的值
        /// </summary>
        /// <param name="name">键</param>
        /// <returns></returns>
        public virtual string this[string name]
        {
            get
            {
                // A missing key gives null; so do an item whose Value is null and a stored empty
                // value.
                NameValueItem item = mConfigStorage.Load(name);
                if (null == item) return null;

                return item.Value;
            }
            set
            {
                // Saves on every assignment, even when the value is unchanged.
                mConfigStorage.Save(new NameValueItem(name, value));
            }
        }
	}
}
