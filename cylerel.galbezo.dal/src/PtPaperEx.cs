/*
 * Concrete paper record that closes PtPaper<T> over itself and adds nothing.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cache.Cache]
    public class PtPaperEx : PtPaper<PtPaperEx>
    {
        public PtPaperEx()
        {
        }
    }
}
