using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// mbMemberEvent表对应类
	/// </summary>
	[Serializable()]
	public class MbMemberEventEx : MbMemberEvent<MbMemberEventEx>
    { 
    }
}
