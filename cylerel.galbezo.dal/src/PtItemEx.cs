/*
 * Closes the PtItem generic chain with PtItemEx as its own type argument.
 */
using System;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cylerel.cache.Cache]
    public class PtItemEx : PtItem<PtItemEx>
    {
        public PtItemEx() { }
    }
}
