/*
 * Builds a sales summary per dish. Order-detail quantities and amounts are summed for each
 * category, dish, unit and produce site over a range of balance dates. When the range starts on
 * the current balance date, orders not yet balanced are added whatever their date. Rows come back
 * in category display order.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
using System.Data;
using System.Xml.Serialization;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptOrderSell : ReadOnlyDataObject<RptOrderSell>
    {
        public string 出品点;
        public string 类别;
        public string 菜品;
        public string 单位;
        public int 买;
        public int 送;
        public int 出品总计;
        public decimal 成本合计;
        public decimal 销售合计;
        public decimal 赠送合计;

        public RptOrderSell()
        {
        }
        public RptOrderSell[] GetAll(DateTime start, DateTime end)
        {
            // Compared as text with the start date formatted yyyy-MM-dd.
            string curBalanceDate = new AppFun().GetCurBalanceDate();
            // Only detail lines that are not canceled and have a non-empty serial number are
            // counted. Because of that filter, 出品总计 sums every counted line, for example 3 bought
            // plus 1 given gives 4. 成本合计 sums CostPrice as stored on each line.
            string sql = @"SELECT d.ProduceSite 出品点,t.TypeName 类别,
                            g.GoodsName 菜品,
                            SUM(CASE  WHEN d.IsPresent = 0 then d.GoodsCount ELSE 0 END) 买,
                            SUM(CASE  WHEN d.IsPresent = 1 then d.GoodsCount ELSE 0 END) 送,
                            SUM(CASE  WHEN d.IsCanceled = 0 then d.GoodsCount ELSE 0 END) 出品总计,
                            g.Unit 单位,
                            SUM(d.CostPrice) 成本合计,
                            SUM(CASE  WHEN d.IsPresent = 0 AND d.isCanceled = 0 then d.SubTotal ELSE 0 END) 销售合计,
                            SUM(CASE  WHEN d.IsPresent = 1 AND d.isCanceled = 0 then d.SubTotal ELSE 0 END) 赠送合计
                         FROM dbo.opOrderDetail d
                         INNER JOIN dbo.opOrders a ON d.OrderID = a.ID 
                         INNER JOIN dbo.opGoods g
                         ON d.GoodsID = g.ID
                         INNER JOIN dbo.opGoodsType t
                         ON g.GoodsTypeID = t.ID
                         Where ((d.OrderSerialNumber IS NOT NULL AND d.OrderSerialNumber != '') AND d.IsCanceled = 0 
                         AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            // The first condition is wrapped in parentheses, so this OR adds a separate group:
            // unbalanced orders (IsBalance = 0) with the same line filters, on any date.
            if (start.ToString("yyyy-MM-dd") == curBalanceDate)
            {
                sql += @" or ((d.OrderSerialNumber IS NOT NULL AND d.OrderSerialNumber != '') AND d.IsCanceled = 0 
                         AND a.IsBalance = 0)";
            }
            // DisplayOrder is grouped so ORDER BY can use it. A dish sold at two produce sites
            // gives two rows.
            sql += " GROUP BY t.TypeName,t.DisplayOrder,g.GoodsName,g.Unit,d.ProduceSite ORDER BY t.DisplayOrder";
            IDataReader dr = null;
            try
            {
                dr = mdbHelper.ExecuteReader(sql);
                // A null reader yields null, while no matching rows yields an empty array.
                if (dr == null)
                    return null;
                List<RptOrderSell> list = new List<RptOrderSell>();
                RptOrderSell obj;
                while (dr.Read())
                {
                    obj = new RptOrderSell();
                    obj.LoadToFieldsEx(dr);
                    list.Add(obj);
                }
                return list.ToArray();
            }
            finally
            {
                // Releases the reader on every path, including the early return.
                mdbHelper.ReleaseDataReader(dr);
            }
        }
    }
}
