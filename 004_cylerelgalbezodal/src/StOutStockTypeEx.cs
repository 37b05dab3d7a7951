using System;

using cylerel.cache;
using cylerel.ObjKit;
using cylerel.dal;
using cylerel.dal.Browse;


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
