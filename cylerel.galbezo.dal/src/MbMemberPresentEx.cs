/*
 * Closes MbMemberPresent with itself to give a concrete, cached type, and adds a card-type object
 * that is resolved on first read.
 */
namespace cylerel.galbezo.dal
{
using System;
using cylerel.dal;


/// <summary>
/// 会员充值放案
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class MbMemberPresentEx : MbMemberPresent<MbMemberPresentEx>
{
    #region 构造方法

    public MbMemberPresentEx()
        : base()
    {
    }

    #endregion

    private MbCardTypeEx _CardType;
    /// <summary>
    /// 卡类型
    /// </summary>
    public MbCardTypeEx CardType
    {
        get
        {
            // Tries the cache first and falls back to a database Load by _CardTypeID only on a
            // miss. The result stays in _CardType, so later reads reuse it even if _CardTypeID
            // changes.
            if (_CardType == null)
            {
                _CardType = new MbCardTypeEx().GetCache(this._CardTypeID);
                if (_CardType == null)
                {
                    _CardType = new MbCardTypeEx() { ID = this._CardTypeID };
                    _CardType.Load();
                }
            }
            return _CardType;
        }
        set
        {
        }
    }
}
}
