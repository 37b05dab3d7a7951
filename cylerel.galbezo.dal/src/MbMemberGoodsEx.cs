/*
 * Extends MbMemberGoods<T> with three related objects, each loaded on first read from _CardID or
 * _GoodsID and kept in a private field. Member goes through a MbMemberCardEx looked up by CardID.
 * Card and Goods try GetCache first and fall back to a Load by ID.
 */
using System;
using cylerel.dal;
using cylerel.cache;
namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class MbMemberGoodsEx : MbMemberGoods<MbMemberGoodsEx>
    {
        private MbMemberEx _Member;
        public MbMemberGoodsEx()
        {

        }
        public MbMemberEx Member
        {
            get
            {
                // When no MbMemberCardEx row matches the card ID, _Member stays null, so the whole
                // lookup runs again on every later read.
                if (_Member == null)
                {
                    MbMemberCardEx mc = new MbMemberCardEx();
                    mc.CardID = this._CardID;
                    if (mc.Exist("CardID"))
                    {
                        mc.Load("CardID");
                        _Member = mc.Member;
                    }
                }
                return _Member;
            }
            set
            {
                ;   
            }
        }
        private MbCardEx _Card;
        public MbCardEx Card
        {
            get
            {
                if (_Card == null)
                {
                    // A null from the cache leads to a fresh MbCardEx whose ID is set to _CardID
                    // and which is loaded directly; Goods below follows the same steps with
                    // _GoodsID.
                    _Card = new MbCardEx().GetCache(this._CardID);
                    if (_Card == null)
                    {
                        _Card = new MbCardEx();
                        _Card.ID = this._CardID;
                        _Card.Load();
                    }
                }
                return _Card;
            }
            set
            {
                ;
            }
        }
        private OpGoodsEx _Goods;
        public OpGoodsEx Goods
        {
            get
            {
                if (_Goods == null)
                {
                    _Goods = new OpGoodsEx().GetCache(this._GoodsID);
                    if (_Goods == null)
                    {
                        _Goods = new OpGoodsEx();
                        _Goods.ID = this._GoodsID;
                        _Goods.Load();
                    }
                }
                return _Goods;
            }
            set
            {
                ;
            }
        }

    }
}
