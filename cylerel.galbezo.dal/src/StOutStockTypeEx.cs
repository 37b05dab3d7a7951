using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// stOutStockType表对应类
	/// </summary>
	[Serializable()]
    [CacheAttribute]
    public class StOutStockTypeEx : StOutStockType<StOutStockTypeEx>
    {
    }
}
