/*
 * Closes MbMemberCategory<T> with itself to give a concrete, serializable class marked with the
 * Cache attribute.
 */
using System;
using cylerel.dal;
using cylerel.cache;
namespace cylerel.galbezo.dal
{
   [Serializable]
    [Cache]
    public class MbMemberCategoryEx : MbMemberCategory<MbMemberCategoryEx>
    {
        public MbMemberCategoryEx()
        {

        }
    }
}
