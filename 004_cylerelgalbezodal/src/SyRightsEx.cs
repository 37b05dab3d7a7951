using System;

using cylerel.cache;
using cylerel.ObjKit;
using cylerel.dal;
using cylerel.dal.Browse;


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
