/*
 * Closes the generic chain with BaSysPresentEx as its own type argument. It adds a Goods property
 * that fetches the OpGoodsEx row for GoodsId on first read.
 */
using System;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cylerel.cache.Cache]
    public class BaSysPresentEx : BaSysPresent<BaSysPresentEx>
    {
        private OpGoodsEx _Goods;

        public BaSysPresentEx() {}

        public OpGoodsEx Goods
        {
            get
            {
                // The getter tries the cache first, through a throwaway OpGoodsEx, and then loads
                // by ID. The result is kept, so a later change to _GoodsId is not seen.
                if (_Goods == null)
                {
                    _Goods = (new OpGoodsEx()).GetCache(this._GoodsId);


                    if (_Goods == null)
                    {
                        _Goods = new OpGoodsEx();
                        _Goods.ID = this._GoodsId;
                        _Goods.Load();
                    }
                }
                return _Goods;
            }
            set { }
        }
    }
}
