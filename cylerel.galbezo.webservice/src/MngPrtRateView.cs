/*
 * Compares the value of given-away order lines with the takings recorded in POS records, per
 * balance date. Get builds one row for each date in the range that has POS takings. When the
 * current balance date from AppFun falls in the range, Get appends a row for the unsettled
 * business day built by GetCurrent. Both methods return null when the helper yields no reader.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 赠送统计
    /// </summary>
    [Serializable]
    public class MngPrtRateView : ReadOnlyDataObject<MngPrtRateView>
    {
        /// <summary>
        /// These names match the column aliases of both queries.
        /// </summary>
        public string BalanceDate;
        public decimal PrtAmt;
        public decimal TotalAmount;

        public MngPrtRateView() { }

        /// <summary>
        /// 获取赠送统计
        /// </summary>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <returns></returns>
        public List<MngPrtRateView> Get(DateTime start, DateTime end)
        {
            string ss = start.ToString("yyyy-MM-dd");
            string ee = end.ToString("yyyy-MM-dd");
            List<MngPrtRateView> views = new List<MngPrtRateView>();

            // Subquery aa sums given-away lines per date on settled orders, and bb sums
            // TruePayAmount of POS records per date. The RIGHT JOIN keeps every date of bb, and
            // IsNull turns a missing present total into 0, so a day with 800 taken and nothing
            // given away gives PrtAmt 0 and TotalAmount 800. Dates with presents but no POS
            // takings are dropped.
            string sql = "SELECT IsNull(aa.PrtAmt,0) PrtAmt,bb.TotalAmount,bb.BalanceDate FROM " 
                    + " (SELECT SUM(d.SubTotal) PrtAmt,o.BalanceDate FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders o ON d.OrderID = o.ID "
                    + " WHERE d.IsCanceled = 0 AND d.IsPresent = 1 AND d.OrderSerialNumber <> '' AND o.isBalance = 1 "
                    + " AND o.BalanceDate BETWEEN '" + ss + "' AND '" + ee + "' GROUP BY o.BalanceDate) AS aa "
                    + " RIGHT JOIN  "
                    + " (SELECT SUM(p.TruePayAmount) TotalAmount,p.BalanceDate FROM dbo.opPos p WHERE p.BalanceDate BETWEEN '" + ss + "' AND '" + ee + "' GROUP BY p.BalanceDate )AS bb "
                    + " ON aa.BalanceDate = bb.BalanceDate";
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                while (rd.Read())
                {
                    MngPrtRateView view = new MngPrtRateView();
                    view.LoadToFieldsEx(rd);
                    views.Add(view);
                }

                //加上当前数据的查询
                string curDate = new AppFun().GetCurBalanceDate();
                // The current date parses to midnight and must lie within start and end inclusive,
                // time of day included.
                DateTime current = DateTime.Parse(curDate);
                if (current >= start && current <= end)
                {
                    views.Add(GetCurrent(curDate));
                }
            }
            finally
            {
                base.mdbHelper.ReleaseDataReader(rd);
            }
            return views;
        }

        /// <summary>
        /// 获取当前赠送统计
        /// </summary>
        /// <param name="curDate">当前日期</param>
        /// <returns></returns>
        public MngPrtRateView GetCurrent(string curDate)
        {
            // Neither subquery has a GROUP BY, so each yields exactly one row and the comma join
            // gives a single row. PrtAmt falls back to 0 when there are no unsettled present
            // lines, and the row is labelled with curDate with its apostrophes doubled.
            string sql = "SELECT IsNull(aa.PrtAmt,0) PrtAmt,bb.TotalAmount,'" + (curDate ?? "").Replace("'", "''") + "' BalanceDate FROM "
                        + " (SELECT SUM(d.SubTotal) PrtAmt FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders o ON d.OrderID = o.ID "
                        + " WHERE d.IsCanceled = 0 AND d.IsPresent = 1 AND d.OrderSerialNumber <> '' AND o.isBalance = 0) AS aa , "
                        + " (SELECT SUM(p.TruePayAmount) TotalAmount FROM dbo.opPos p WHERE p.isBalance = 0)AS bb ";

            System.Data.IDataReader rd = null;
            MngPrtRateView view = new MngPrtRateView();
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                // Loads only the first row; the single-row join above never produces a second.
                while (rd.Read())
                {
                    view.LoadToFieldsEx(rd);
                    break;
                }
            }
            finally
            {
                base.mdbHelper.ReleaseDataReader(rd);
            }
            return view;
        }
    }
}
