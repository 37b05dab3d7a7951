/*
 * Extends the stock-out data object with a goods object that is resolved on first read and with a
 * date-range query over StockOutDate.
 */
namespace cylerel.galbezo.dal
{
using System;
using System.Collections.Generic;
using System.Transactions;
using cylerel.dal;


/// <summary>
/// 物品出库
/// </summary>
[Serializable]
public class StStockOEx : StStockO<StStockOEx>
{
    #region 构造方法

    public StStockOEx()
        : base()
    {
    }

    #endregion

    private StGoodsEx _StGoods;
    /// <summary>
    /// 物品
    /// </summary>
    public StGoodsEx StGoods
    {
        get
        {
            // Checks the cache first and loads by _GoodsID only on a miss. The result is kept and
            // reused on later reads.
            if (_StGoods == null)
            {
                _StGoods = new StGoodsEx().GetCache(this._GoodsID);
                if (_StGoods == null)
                {
                    _StGoods = new StGoodsEx() { ID = this._GoodsID };
                    _StGoods.Load();
                }
            }
            return _StGoods;
        }
        set
        {
        }
    }

    public StStockOEx[] StockOut_Query(DateTime start, DateTime end)
    {
        List<SqlDescribe> list = new List<SqlDescribe>();
        // Both bounds are cut to yyyy-MM-dd, so the time of day is dropped: a start at 10:30 and
        // an end at 18:00 on one day both become that same date.
        list.Add(new SqlDescribe("StockOutDate", CompareOperator.Between, start.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd")));
        return this.LoadByDescribe(list.ToArrayEx());
    }
}
}
