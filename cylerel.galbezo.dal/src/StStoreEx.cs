/*
 * Serializable, cache-marked store entity that passes itself as T to StStore.
 */
using System;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo.dal.built;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class StStoreEx : StStore<StStoreEx>
    {
        public StStoreEx():base()
        { }
    }
}
