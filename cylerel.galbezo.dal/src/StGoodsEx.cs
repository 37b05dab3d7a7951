/*
 * Closes StGoods<T> over itself and carries no cache attribute.
 */
using System;
using cylerel.dal;
using System.Data.SqlClient;

namespace cylerel.galbezo.dal
{
    [Serializable]
    public class StGoodsEx : StGoods<StGoodsEx>
    {
        public StGoodsEx()
        {
        }
    }
}
