/*
 * Closes MbScoreExchangeSet with itself and adds a Goods property that resolves the goods row for
 * _GoodsID on first read.
 */
namespace cylerel.galbezo.dal
{
using System;
using cylerel.dal;


/// <summary>
/// 积分兑换设置数据对象
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class MbScoreExchangeSetEx : MbScoreExchangeSet<MbScoreExchangeSetEx>
{
    #region 构造方法

    public MbScoreExchangeSetEx() : base()
    {
    }

    #endregion

    private OpGoodsEx _Goods;
    /// <summary>
    /// Goods
    /// </summary>
    public OpGoodsEx Goods
    {
        get
        {
            // Checks the cache first, then loads a new OpGoodsEx with that ID on a miss. The
            // object found is kept in _Goods and reused on every later read.
            if (_Goods == null)
            {
                _Goods = new OpGoodsEx().GetCache(this._GoodsID);
                if (_Goods == null)
                {
                    _Goods = new OpGoodsEx() { ID = this._GoodsID };
                    _Goods.Load();
                }
            }
            return _Goods;
        }
        set
        {
        }
    }
}
}
