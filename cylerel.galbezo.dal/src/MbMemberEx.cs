using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// mbMember表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class MbMemberEx : MbMember<MbMemberEx>
    {
    }
}
