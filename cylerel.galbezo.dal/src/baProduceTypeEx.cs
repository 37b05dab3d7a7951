using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// baProduceType表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class BaProduceTypeEx : BaProduceType<BaProduceTypeEx>
    { 
    }
}
