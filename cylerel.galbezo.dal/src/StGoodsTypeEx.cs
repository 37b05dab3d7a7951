/*
 * Serializable, cache-marked goods-type entity; all behaviour comes from its generic base.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo.dal.built;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class StGoodsTypeEx : StGoodsType<StGoodsTypeEx>
    {
        public StGoodsTypeEx() : base() { }
    }
}
