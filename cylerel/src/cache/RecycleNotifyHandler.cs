namespace cylerel.cache
{
	/// <summary>
	/// 缓存对象回收通知
	/// </summary>
	public delegate bool RecycleNotifyHandler(object cacheObject);
}
