namespace cylerel.cache
{
	/// <summary>
	/// 缓存依赖接口
	/// </summary>
	public interface ICacheDepend
	{
		/// <summary>
		/// When true, the dependent cache entry is considered stale.
		/// </summary>
		bool IsDirty{ get;}
	}
}
