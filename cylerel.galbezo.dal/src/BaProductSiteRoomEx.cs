/*
 * Serializable, cache-marked product-site-room entity whose behaviour all comes from its generic
 * base.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo.dal.built;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class BaProductSiteRoomEx : BaProductSiteRoom<BaProductSiteRoomEx>
    {
        public BaProductSiteRoomEx() : base() { }
    }
}
