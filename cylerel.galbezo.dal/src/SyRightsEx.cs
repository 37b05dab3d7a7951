using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// syRights表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class SyRightsEx : SyRights<SyRightsEx>
    { 
    }
}
