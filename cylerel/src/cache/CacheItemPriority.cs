namespace cylerel.cache
{
	/// <summary>
	/// Summary description for CacheItemPriority.
	/// </summary>
	public enum CacheItemPriority
	{
		/// <summary>
		/// Values run from lowest to highest priority.
		/// </summary>
		Removable,
		Low,
		Normal,
		High,
		NotRemovable
	}
}
