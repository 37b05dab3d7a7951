/*
 * Totals gift amounts by present way for a date range. Get sums settled orders whose BalanceDate
 * is in the range. When the current business date from AppFun.GetCurBalanceDate also falls in the
 * range, Get adds the unsettled orders from GetCurrent. It then regroups so each present way
 * appears once. Both queries count only gift detail lines that are not canceled and have a
 * non-empty OrderSerialNumber. The fields Amount and PresentWay carry the same names as the column
 * aliases the queries return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 赠送方式统计
    /// </summary>
    [Serializable]
    public class MngPrtPieView : ReadOnlyDataObject<MngPrtPieView>
    {
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal Amount;
        /// <summary>
        /// 赠送方式
        /// </summary>
        public string PresentWay;

        public MngPrtPieView() { }

        /// <summary>
        /// 获取赠送方式统计
        /// </summary>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <returns></returns>
        public List<MngPrtPieView> Get(DateTime start, DateTime end)
        {
            List<MngPrtPieView> views = new List<MngPrtPieView>();
            // BETWEEN includes both ends. The bounds are sent as "yyyy-MM-dd" strings, so any time
            // part of start and end is dropped.
            string sql = "SELECT SUM(d.SubTotal) Amount,d.PresentWay FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders o ON d.OrderID = o.ID "
                    + " WHERE d.IsCanceled = 0 AND d.IsPresent = 1 AND d.OrderSerialNumber <> '' AND o.isBalance = 1 "
                    + " AND o.BalanceDate BETWEEN @start AND @end GROUP BY d.PresentWay";
            // The command comes from the base helper and is handed back through CloseCommand in
            // the finally block, even if the query throws.
            SqlCommand cmd = (SqlCommand)base.mdbHelper.CreateCommond();
            IDataReader rd = null;
            try
            {
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@start", start.ToString("yyyy-MM-dd"));
                cmd.Parameters.AddWithValue("@end", end.ToString("yyyy-MM-dd"));
                rd = cmd.ExecuteReader();

                List<MngPrtPieView> lst = new List<MngPrtPieView>();
                while (rd.Read())
                {
                    MngPrtPieView view = new MngPrtPieView();
                    view.LoadToFieldsEx(rd);
                    lst.Add(view);
                }

                //加上当前数据的查询
                string curDate = new AppFun().GetCurBalanceDate();
                // DateTime.Parse throws on an unreadable date. The parsed value is midnight, but
                // start and end are compared with their time part, so a start of 10:00 on the
                // current day excludes the current rows.
                DateTime current = DateTime.Parse(curDate);
                if (current >= start && current <= end)
                {
                    lst.AddRange(GetCurrent(curDate));
                }
                //按赠送方式合并
                foreach (var g in lst.GroupBy(item => item.PresentWay))
                {
                    views.Add(new MngPrtPieView { PresentWay = g.Key, Amount = g.Sum(item => item.Amount) });
                }
            }
            finally
            {
                if (rd != null) rd.Close();
                base.mdbHelper.CloseCommand(cmd);
            }
            return views;
        }

        /// <summary>
        /// 获取当前赠送方式统计
        /// </summary>
        /// <param name="curDate">当前日期</param>
        /// <returns></returns>
        public List<MngPrtPieView> GetCurrent(string curDate)
        {
            List<MngPrtPieView> views = new List<MngPrtPieView>();
            // Takes every order with isBalance = 0, with no date filter.
            string sql = "SELECT SUM(d.SubTotal) Amount,d.PresentWay FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders o ON d.OrderID = o.ID "
                    + " WHERE d.IsCanceled = 0 AND d.IsPresent = 1 AND d.OrderSerialNumber <> '' AND o.isBalance = 0 GROUP BY d.PresentWay";

            IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                // The helper's reader can be null; the caller then gets an empty list.
                if (rd == null)
                    return views;

                while (rd.Read())
                {
                    MngPrtPieView view = new MngPrtPieView();
                    view.LoadToFieldsEx(rd);
                    views.Add(view);
                }
            }
            finally
            {
                // Called even when rd is null or the loop throws.
                base.mdbHelper.ReleaseDataReader(rd);
            }
            return views;
        }
    }
}
