using System;
using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    ///<summary>
    /// MbMemberTypeGoods object for datacenter.mbMemberTypeGoods
    ///</summary>
    [Serializable()]
    [cylerel.cache.Cache()]
    public class MbMemberTypeGoodsEx : MbMemberTypeGoods<MbMemberTypeGoodsEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public MbMemberTypeGoodsEx()
        {
        }
    }
}
