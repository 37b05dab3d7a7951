using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// OpRoomService object for datacenter.opRoomService
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class OpRoomServiceEx : OpRoomService<OpRoomServiceEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OpRoomServiceEx()
        {
        }
    }
}
