/*
 * Totals TruePayAmount from POS records per reservation user. Rows booked as '自来客' are left out,
 * and only rooms whose RoomType is not '外卖' and whose PriceScheme is 1 are counted. Get sums
 * reservations with BalanceDate in the range. If the current business date also lies in the range,
 * Get adds the unsettled reservations from GetCurrent. It then merges the rows so each
 * ReservationUser appears once. ReserAmount and ReservationUser share their names with the query's
 * output columns.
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
    /// 员工拉订房金额统计对象
    /// </summary>
    [Serializable]
    public class MngReserEmpAmountView : ReadOnlyDataObject<MngReserEmpAmountView>
    {
        /// <summary>
        /// 拉订房金额
        /// </summary>
        public decimal ReserAmount;
        /// <summary>
        /// 订房人
        /// </summary>
        public string ReservationUser;

        public MngReserEmpAmountView() { }

        /// <summary>
        /// 获取员工拉订房统计
        /// </summary>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <returns></returns>
        public List<MngReserEmpAmountView> Get(DateTime start, DateTime end)
        {
            List<MngReserEmpAmountView> views = new List<MngReserEmpAmountView>();
            // Joined on OpCode, so a reservation with several opPos rows adds each row's
            // TruePayAmount. The date range here uses the reservation's BalanceDate.
            string sql = "SELECT SUM(p.TruePayAmount) ReserAmount,a.ReservationUser FROM dbo.opPos p "
                    + " INNER JOIN dbo.opReservation a ON a.OpCode = p.OpCode "
                    + " WHERE a.ReservationUser <> '自来客' AND a.RoomID IN(SELECT ID FROM dbo.rmRoom WHERE RoomType != '外卖' AND PriceScheme = 1) "
                    + " AND a.BalanceDate BETWEEN @start AND @end GROUP BY a.ReservationUser";
            // Released by CloseCommand in finally, together with the reader, whether or not the
            // query throws.
            SqlCommand cmd = (SqlCommand)base.mdbHelper.CreateCommond();
            IDataReader rd = null;
            try
            {
                cmd.CommandText = sql;
                // Date-only strings with inclusive BETWEEN: the time part of start and end plays
                // no part in the SQL filter.
                cmd.Parameters.AddWithValue("@start", start.ToString("yyyy-MM-dd"));
                cmd.Parameters.AddWithValue("@end", end.ToString("yyyy-MM-dd"));
                rd = cmd.ExecuteReader();

                List<MngReserEmpAmountView> lst = new List<MngReserEmpAmountView>();
                while (rd.Read())
                {
                    MngReserEmpAmountView view = new MngReserEmpAmountView();
                    view.LoadToFieldsEx(rd);
                    lst.Add(view);
                }

                //加上当前数据的查询
                string curDate = new AppFun().GetCurBalanceDate();
                // DateTime.Parse throws if the business date string is unreadable. The result is
                // midnight and is compared with start and end including their time, so a start
                // later than midnight on the current day skips the current rows.
                DateTime current = DateTime.Parse(curDate);
                if (current >= start && current <= end)
                {
                    lst.AddRange(GetCurrent(curDate));
                }
                //按订房人合并
                foreach (var g in lst.GroupBy(item => item.ReservationUser))
                {
                    views.Add(new MngReserEmpAmountView { ReservationUser = g.Key, ReserAmount = g.Sum(item => item.ReserAmount) });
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
        /// 获取当前员工拉订房统计
        /// </summary>
        /// <param name="curDate">当前日期</param>
        /// <returns></returns>
        public List<MngReserEmpAmountView> GetCurrent(string curDate)
        {
            List<MngReserEmpAmountView> views = new List<MngReserEmpAmountView>();
            // Takes all reservations with IsBalance = 0, with no date condition, under the same
            // user and room filters as Get.
            string sql = "SELECT SUM(p.TruePayAmount) ReserAmount,a.ReservationUser FROM dbo.opPos p "
                    + " INNER JOIN dbo.opReservation a ON a.OpCode = p.OpCode "
                    + " WHERE a.ReservationUser <> '自来客' AND a.IsBalance = 0 AND a.RoomID IN "
                    + " (SELECT ID FROM dbo.rmRoom WHERE RoomType != '外卖' AND PriceScheme = 1) GROUP BY a.ReservationUser";

            IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                // A null reader from the helper yields an empty list.
                if (rd == null)
                    return views;

                while (rd.Read())
                {
                    MngReserEmpAmountView view = new MngReserEmpAmountView();
                    view.LoadToFieldsEx(rd);
                    views.Add(view);
                }
            }
            finally
            {
                // Runs even when rd is null or reading fails.
                base.mdbHelper.ReleaseDataReader(rd);
            }
            return views;
        }
    }
}
