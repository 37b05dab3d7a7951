/*
 * Sets the takings of booked rooms against all takings, per balance date. Get sums TruePayAmount
 * of POS records tied by OpCode to reservations whose ReservationUser differs from the literal in
 * the query, for rooms with PriceScheme 1 whose RoomType is not the excluded literal. It pairs
 * each of those sums with the total takings of the same date. If the current balance date from
 * AppFun lies in the range, GetCurrent adds a row built from unsettled records. Get returns null
 * when no reader comes back, while GetCurrent returns an empty view instead.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 订房统计对象
    /// </summary>
    [Serializable]
    public class MngReserAmountView : ReadOnlyDataObject<MngReserAmountView>
    {
        /// <summary>
        /// 拉订房金额
        /// </summary>
        public decimal ReserAmount;
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotalAmount;
        /// <summary>
        /// 日期
        /// </summary>
        public string BalanceDate;
        
        public MngReserAmountView() { }

        /// <summary>
        /// 获取拉订房统计
        /// </summary>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <returns></returns>
        public List<MngReserAmountView> Get(DateTime start, DateTime end)
        {
            string ss = start.ToString("yyyy-MM-dd");
            string ee = end.ToString("yyyy-MM-dd");
            List<MngReserAmountView> views = new List<MngReserAmountView>();

            // Subquery aa filters on the reservation's BalanceDate but groups by the POS record's
            // BalanceDate. The WHERE join with bb keeps only dates present in both, so a date
            // without booked-room takings produces no row at all rather than a row with 0.
            string sql = "SELECT aa.reserAmount,bb.totalAmount,aa.BalanceDate from "
                    + " (SELECT sum(p.TruePayAmount) reserAmount,p.BalanceDate FROM dbo.opPos p "
                    + " INNER JOIN dbo.opReservation a ON a.OpCode = p.OpCode "
                    + " WHERE a.ReservationUser <> '自来客' AND a.RoomID IN(SELECT ID FROM dbo.rmRoom WHERE RoomType != '外卖' AND PriceScheme = 1) "
                    + " AND a.BalanceDate BETWEEN '" + ss + "' AND '" + ee + "' GROUP BY p.BalanceDate) as aa , "
                    + " (SELECT sum(p.TruePayAmount) totalAmount,p.BalanceDate FROM dbo.opPos p  WHERE p.BalanceDate BETWEEN '" + ss + "' AND '" + ee + "' "
                    + " GROUP BY p.BalanceDate) AS bb "
                    + " WHERE aa.BalanceDate = bb.BalanceDate";
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                while (rd.Read())
                {
                    MngReserAmountView view = new MngReserAmountView();
                    view.LoadToFieldsEx(rd);
                    views.Add(view);
                }

                //加上当前数据的查询
                string curDate = new AppFun().GetCurBalanceDate();
                // The current date parses to midnight and is added only when it lies within start
                // and end inclusive, time of day included.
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
        /// 获取当前拉订房统计
        /// </summary>
        /// <param name="curDate">当前日期</param>
        /// <returns></returns>
        public MngReserAmountView GetCurrent(string curDate)
        {
            // Both subqueries are ungrouped sums over unsettled records, so they give a single
            // joined row labelled with curDate. When no records match, the SQL sums come back as
            // NULL.
            string sql = "SELECT aa.reserAmount,bb.totalAmount,'" + (curDate ?? "").Replace("'", "''") + "' BalanceDate from "
                    + " (SELECT sum(p.TruePayAmount) reserAmount FROM dbo.opPos p "
                    + " INNER JOIN dbo.opReservation a ON a.OpCode = p.OpCode "
                    + " WHERE a.ReservationUser <> '自来客' AND a.IsBalance = 0 AND a.RoomID IN " 
                    + " (SELECT ID FROM dbo.rmRoom WHERE RoomType != '外卖' AND PriceScheme = 1)) as aa , "
                    + " (SELECT sum(p.TruePayAmount) totalAmount FROM dbo.opPos p WHERE p.IsBalance = 0) AS bb";

            System.Data.IDataReader rd = null;
            MngReserAmountView view = new MngReserAmountView();
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                // Unlike the other GetCurrent methods, a missing reader yields the blank view,
                // with amounts 0 and BalanceDate null. As a result, Get never adds null from this
                // path.
                if (rd == null)
                    return view;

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
