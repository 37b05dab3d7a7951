/*
 * Extends StStockI<T> with a StGoods object loaded on first read and a query for rows whose
 * StockInDate falls in a date range. StGoods reads the cache by _GoodsID and falls back to a
 * direct Load.
 */
using cylerel.dal;
using System;
using System.Collections.Generic;

namespace cylerel.galbezo.dal
{
    [Serializable]
    public class StStockIEx:StStockI<StStockIEx>
    {
        private StGoodsEx _StGoods;
        public StStockIEx()
        { }

        /// <summary>
        /// 商品
        /// </summary>
        public StGoodsEx StGoods
        {
            get
            {
                if (_StGoods == null)
                {
                    _StGoods = new StGoodsEx().GetCache(_GoodsID);
                    if (_StGoods == null)
                    {
                        _StGoods = new StGoodsEx();
                        _StGoods.ID = _GoodsID;
                        _StGoods.Load();
                    }
                }
                return _StGoods;
            }
            set
            {
                ;

            }
        }

        public StStockIEx[] StockIn_Query(DateTime start, DateTime end)
        {
            // Builds a single Between condition from the two date strings in the order given, with
            // start as the lower bound.
            var l = new List<SqlDescribe>();
            // Dates are cut to yyyy-MM-dd, the form StockInDate is stored in as text, so the
            // whole end day is included.
            l.Add(new SqlDescribe("StockInDate", CompareOperator.Between, new object[] { start.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd") }));
            // Results come back typed as StStockIEx[] through the self-referencing base.
            return this.LoadByDescribe(l.ToArrayEx());
        }
    }
}
