/*
 * Closes SyUserRights over itself, giving the concrete user-rights type.
 */
using System;

namespace cylerel.galbezo.dal
{
	[Serializable]
	public class SyUserRightsEx : SyUserRights<SyUserRightsEx>
	{
        public SyUserRightsEx()
            : base()
        { 
        
        }
    }
}
