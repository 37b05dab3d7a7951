using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// OpOrderCustomer object for datacenter.opOrderCustomer
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class OpOrderCustomerEx : OpOrderCustomer<OpOrderCustomerEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OpOrderCustomerEx()
        {
        }
    }
}
