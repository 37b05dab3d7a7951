/*
 * Totals the sales subtotal and the cost of order lines per production site. Cancelled and
 * complimentary lines are left out. Orders are chosen by a balance-date range, and unbalanced
 * orders are added when start is today's balance date. One row comes back per site.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptOrderProduce : ReadOnlyDataObject<RptOrderProduce>
    {
        /// <summary>
        /// 出品点
        /// </summary>
        public string 出品点;
        /// <summary>
        /// 金额小计
        /// </summary>
        public decimal 金额小计;

        /// <summary>
        /// 成本合计
        /// </summary>
        public decimal 成本合计;


        public RptOrderProduce()
        {
        }

        public RptOrderProduce[] GetAll(DateTime start, DateTime end)
        {
            AppFun fun = new AppFun();
            var gDate = fun.GetCurBalanceDate();

            // The column aliases match the field names, which LoadToFieldsEx fills from the
            // reader.
            var sql = "SELECT d.ProduceSite 出品点,SUM(d.SubTotal) 金额小计,SUM(d.CostPrice) 成本合计 FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders a ON d.OrderID = a.ID  Where (d.IsCanceled = 0 AND d.IsPresent = 0 AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            if (start.ToString("yyyy-MM-dd") == gDate)
            {
                // This OR sits outside the date parenthesis, so unbalanced orders from any date
                // are included.
                sql += " or (d.IsCanceled = 0 AND d.IsPresent = 0 AND a.IsBalance = 0)";
            }
            sql += " GROUP BY d.ProduceSite";
            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                if (reader == null) return null;
                var datas = new List<RptOrderProduce>();
                while (reader.Read())
                {
                    var it = new RptOrderProduce();
                    it.LoadToFieldsEx(reader);
                    // Lines with no production site form one group, and that row is relabelled
                    // "套餐".
                    if (it.出品点.IsEmptyOrNull()) it.出品点 = "套餐";
                    datas.Add(it);
                }
               
                return datas.ToArray();
            }
            finally
            {
                // Releases the reader whether the loop finished, returned early or threw.
                mdbHelper.ReleaseDataReader(reader);
            }

        }




    }
}
