/*
 * Totals sales amounts per dish and dish type over a range of balance dates. Get sums SubTotal of
 * order lines on settled orders in the range. If the current balance date from AppFun lies inside
 * the range, Get appends the rows from GetCurrent, which sums the lines on unsettled orders. The
 * two result sets are concatenated, not merged, so a dish sold both on settled days and in the
 * current business day appears as two rows. Get returns null when the helper gives no reader,
 * while GetCurrent returns an empty list in that case.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
namespace cylerel.galbezo.webservice
{

    /// <summary>
    /// 金额转换对象
    /// </summary>
    [Serializable]
    public class MngOrderAmtView : ReadOnlyDataObject<MngOrderAmtView>
    {
        /// <summary>
        /// These three names match the column aliases of both queries.
        /// </summary>
        public string TypeName;
        public string GoodsName;
        public decimal Amount;

        public MngOrderAmtView() { }

        /// <summary>
        /// 获取所有菜品出品统计
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<MngOrderAmtView> Get(DateTime start, DateTime end)
        {
            string ss = start.ToString("yyyy-MM-dd");
            string ee = end.ToString("yyyy-MM-dd");
            List<MngOrderAmtView> views = new List<MngOrderAmtView>();

            // Canceled and given-away lines are excluded, and so are lines with an empty
            // OrderSerialNumber, which RptOrderSum counts as package purchases. Only orders whose
            // isBalance is 1 are kept.
            string sql = "SELECT SUM(d.SubTotal) Amount,g.GoodsName,t.TypeName FROM dbo.opOrderDetail d "
                        + " INNER JOIN dbo.opOrders o ON d.OrderID = o.ID INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID  "
                        + " WHERE d.IsCanceled = 0 AND d.IsPresent = 0 AND d.OrderSerialNumber <> '' AND o.isBalance = 1 "
                        + " AND o.BalanceDate BETWEEN '" + ss + "' AND '" + ee + "' GROUP BY g.GoodsName,t.TypeName";
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                while (rd.Read())
                {
                    MngOrderAmtView view = new MngOrderAmtView();
                    view.LoadToFieldsEx(rd);
                    views.Add(view);
                }

                //加上当前数据的查询。
                string curDate = new AppFun().GetCurBalanceDate();
                // The current date is compared as a full DateTime against start and end, with both
                // bounds inclusive.
                DateTime current = DateTime.Parse(curDate);
                if (current >= start && current <= end)
                {
                    // For example, if a dish has 120 from settled days and 30 from the current
                    // day, the list holds one row of 120 and one row of 30 for it.
                    views.AddRange(GetCurrent(curDate));
                }
            }
            finally
            {
                base.mdbHelper.ReleaseDataReader(rd);
            }
            return views;
        }

        /// <summary>
        /// 获取当前营业日期的菜品金额统计数据
        /// </summary>
        /// <param name="curDate"></param>
        /// <returns></returns>
        public List<MngOrderAmtView> GetCurrent(string curDate)
        {
             List<MngOrderAmtView> views = new List<MngOrderAmtView>();

             // Uses the same line filters as the ranged query, but only for unsettled orders and
             // without any date bound.
             string sql = "SELECT SUM(d.SubTotal) Amount,g.GoodsName,t.TypeName FROM dbo.opOrderDetail d "
                        + " INNER JOIN dbo.opOrders o ON d.OrderID = o.ID INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID  "
                        + " WHERE d.IsCanceled = 0 AND d.IsPresent = 0 AND d.OrderSerialNumber <> '' AND o.IsBalance =0 GROUP BY g.GoodsName,t.TypeName";

            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                // Returns the empty list rather than null, so Get's AddRange never receives null
                // from here.
                if (rd == null)
                    return views;

                while (rd.Read())
                {
                    MngOrderAmtView view = new MngOrderAmtView();
                    view.LoadToFieldsEx(rd);
                    views.Add(view);
                }
            }
            finally
            {
                base.mdbHelper.ReleaseDataReader(rd);
            }
            return views;
        }

    }
}
