using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// syModule表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class SyModuleEx : SyModule<SyModuleEx>
    { 
		
	}
}
