/*
 * Reports stock for each store and goods item. Current quantity and cost value come from stStock,
 * along with purchase-receipt and requisition-issue totals within a date range and a running
 * balance up to the end date. Each row comes from stStock joined to its store, goods and goods
 * type, and an optional store narrows the result to that store.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptStore : ReadOnlyDataObject<RptStore>
    {
        public RptStore(){
            
        }
        public string 库房;
        public string 货品分类;
        public string 货品;
        public string 单位;
        public decimal 数量;
        public decimal 入库数量;
        public decimal 出库数量;
        public decimal 结余数量;
        public decimal 进货价格;
        public decimal 小计;

        /// <summary>
        /// start and end bound only the receipt, issue and balance subqueries, so 数量 and 小计 reflect
        /// stStock as it is now.
        /// </summary>
        public RptStore[] GetAll(DateTime start, DateTime end, StStoreEx store)
        {
            string strStart = start.ToString("yyyy-MM-dd");
            // A SUM over no rows is NULL, so 入库数量 or 出库数量 comes back NULL rather than 0 when
            // nothing moved in the range. 结余数量 is cumulative: receipts of 10 and 5 up to the end
            // date, minus issues of 3, give 12.
            string strEnd = end.ToString("yyyy-MM-dd");
            // The subtotal is cost × current stock, e.g. 12.5 × 4 = 50. Only purchase receipts and
            // requisition issues are counted; no issues count as 0.
            string sql = "SELECT so.StockName 库房,gt.TypeName 货品分类, sg.GoodsName 货品,sg.Unit 单位,sk.StockQuantity 数量,sg.CostPrice 进货价格"
                         + ",sg.CostPrice*sk.StockQuantity 小计, "
                         + " (SELECT SUM(a.Qty) FROM dbo.stStockI a WHERE a.GoodsID = sk.GoodsID AND a.StockInType = '采购入库' AND a.StockID = sk.StoreID"
                         + " AND a.StockInDate BETWEEN '"+strStart+"' AND '"+strEnd+"') 入库数量,"
                         + " (SELECT SUM(a.Qty) FROM dbo.stStockO a WHERE a.GoodsID = sk.GoodsID AND a.StockOutType = '领料出库' AND a.SrcStockID = sk.StoreID"
                         + " AND a.StockOutDate BETWEEN '"+strStart+"' AND '"+strEnd+"') 出库数量,"
                         + " ((SELECT SUM(a.Qty) FROM dbo.stStockI a WHERE a.GoodsID = sk.GoodsID AND a.StockInType = '采购入库' AND a.StockID = sk.StoreID AND a.StockInDate <='"+strEnd+"') "
                         + " -ISNULL((SELECT SUM(b.Qty) FROM dbo.stStockO b WHERE b.GoodsID = sk.GoodsID AND b.StockOutType = '领料出库' AND b.SrcStockID = sk.StoreID AND b.StockOutDate <='"+strEnd+"'),0)) 结余数量"
                         + " FROM dbo.stStock sk INNER JOIN dbo.stStore so ON sk.StoreID = so.ID INNER JOIN dbo.stGoods sg ON sk.GoodsID = sg.ID"
                         +" INNER JOIN dbo.stGoodsType gt ON sg.GoodsTypeID = gt.ID";
            if (store != null)
            {
                // A null store lists every store; otherwise only rows for store.ID are returned.
                sql += " where sk.StoreID = "+store.ID;
            }

            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                if (reader == null)
                {
                    // A null reader returns null, while no rows give an empty array.
                    return null;
                }
                List<RptStore> items = new List<RptStore>();
                while (reader.Read())
                {
                    var entity = new RptStore();
                    entity.LoadToFieldsEx(reader);
                    items.Add(entity);
                }
                return items.ToArray();
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }
        }
    }
}
