using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// StProvider object for datacenter.stProvider
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class StProviderEx : StProvider<StProviderEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public StProviderEx()
        {
        }
    }
}
