/*
 * Concrete room present goods record that closes SyRoomPresentGoods<T> over itself.
 */
using System;


namespace cylerel.galbezo.dal
{
    [Serializable]
    [cache.Cache]
    public class SyRoomPresentGoodsEx : SyRoomPresentGoods<SyRoomPresentGoodsEx>
    {
        public SyRoomPresentGoodsEx()
        {
        }
    }
}
