using System;

using cylerel.cache;
using cylerel.ObjKit;
using cylerel.dal;
using cylerel.dal.Browse;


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
