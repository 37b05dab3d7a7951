/*
 * Adds to the card record a CardType property that resolves the card type for _CardTypeID on its
 * first read and keeps the result in _CardType for later reads.
 */
using System;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [cache.Cache]
    public class MbCardEx : MbCard<MbCardEx>
    {
        private MbCardTypeEx _CardType;
        public MbCardEx()
        {
        }

        public MbCardTypeEx CardType
        {
            get
            {
                if (this._CardType == null)
                {
                    _CardType = new MbCardTypeEx().GetCache(_CardTypeID);
                    // On a cache miss, a fresh type with that ID is loaded directly.
                    if (_CardType == null)
                    {
                        _CardType = new MbCardTypeEx();
                        _CardType.ID = _CardTypeID;
                        _CardType.Load();
                    }
                }
                return this._CardType;
            }
            set { }
        }
    }
}
