using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// BaPayMode object for datacenter.baPayMode
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class BaPayModeEx : BaPayMode<BaPayModeEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public BaPayModeEx()
        {
        }
    }
}
