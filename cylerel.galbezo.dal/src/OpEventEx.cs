/*
 * Closes OpEvent<T> with itself as a concrete, serializable, cache-attributed class.
 */
using System;
using cylerel.dal;
using cylerel.cache;
namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class OpEventEx : OpEvent<OpEventEx>
    {
        public OpEventEx()
        {

        }
    }
}
