/*
 * Builds a per-balance-date report of reservation counts and open-room counts, limited to rooms
 * whose RoomType is not '外卖' and whose PriceScheme is 1. Reservations count when not cancelled and
 * not booked under ReservationUser '自来客'. Open rooms count only when they join to a reservation by
 * OpCode. Get counts settled records grouped by BalanceDate. When AppFun's current balance date
 * lies in the range, Get appends one row from GetCurrent for the unsettled period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using cylerel.dal;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Web.Services;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class MngReserTimeView : ReadOnlyDataObject<MngReserTimeView>
    {
        /// <summary>
        /// 预订次数
        /// </summary>
        public int ReserTimes;

        /// <summary>
        /// 开房次数
        /// </summary>
        public int OpenroomTimes;

        /// <summary>
        /// 统计日期
        /// </summary>
        public string BalanceDate;

        public MngReserTimeView()
        {
        }

        public List<MngReserTimeView> Get(DateTime start, DateTime end)
        {
            string starts = start.ToString("yyyy-MM-dd");
            string ends = end.ToString("yyyy-MM-dd");
            List<MngReserTimeView> list = new List<MngReserTimeView>();

            // The two grouped subqueries are joined on BalanceDate, so a date appears only when it
            // has both reservations and open rooms; a date with just one of them is left out.
            // Dates are embedded as yyyy-MM-dd, and BETWEEN includes both ends.
            string select = "SELECT aa.ReserTimes,bb.OpenroomTimes,aa.BalanceDate from " +
                            "(SELECT COUNT(*) ReserTimes,BalanceDate FROM dbo.opReservation a WHERE a.Canceled = 0 AND a.ReservationUser <> '自来客' AND a.RoomID IN (SELECT ID FROM dbo.rmRoom WHERE RoomType != '外卖' AND PriceScheme = 1) AND a.BalanceDate BETWEEN '" + starts + "' AND '" + ends + "'" +
                            " GROUP BY BalanceDate) as aa , " +
                            "(SELECT COUNT(*) OpenroomTimes,a.BalanceDate FROM dbo.opOpenRoom a INNER JOIN dbo.opReservation b ON a.OpCode = b.OpCode WHERE a.RoomID IN (SELECT ID FROM dbo.rmRoom WHERE RoomType != '外卖' AND PriceScheme = 1) AND a.BalanceDate BETWEEN '" + starts + "' AND '" + ends + "'" +
                            " GROUP BY a.BalanceDate) AS bb  WHERE aa.BalanceDate = bb.BalanceDate";
            IDataReader reader = null;

            try
            {
                reader = mdbHelper.ExecuteReader(select);
                // Returns null here, whereas GetCurrent returns an empty instance when no reader
                // is available.
                if (reader == null)
                    return null;
                while (reader.Read())
                {
                    MngReserTimeView ur = new MngReserTimeView();
                    ur.LoadToFieldsEx(reader);
                    list.Add(ur);
                }
                string curBalanceDate = new AppFun().GetCurBalanceDate();
                DateTime oDate = DateTime.Parse(curBalanceDate);
                if (oDate >= start && oDate <= end)
                {
                    // Exactly one instance is appended, labelled with the current balance date,
                    // even if both its counts are zero.
                    list.Add(GetCurrent(curBalanceDate));
                }
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }

            return list;
        }


        public MngReserTimeView GetCurrent(string curDate)
        {
            // Doubling single quotes keeps curDate inside its SQL string literal; a null curDate
            // becomes an empty label.
            string safeDate = (curDate ?? string.Empty).Replace("'", "''");
            // Each subquery is an ungrouped COUNT, which yields one row even with no matches, so
            // the cross join returns exactly one row. The date comes back as a literal aliased
            // BalanceDate.
            string select = "SELECT aa.ReserTimes,bb.OpenroomTimes,'" + safeDate + "' BalanceDate from " +
                            "(SELECT COUNT(*) ReserTimes FROM dbo.opReservation a WHERE a.Canceled = 0 AND a.ReservationUser <> '自来客' AND a.RoomID IN (SELECT ID FROM dbo.rmRoom WHERE RoomType != '外卖' AND PriceScheme = 1) AND a.IsBalance = 0) as aa , " +
                            "(SELECT COUNT(*) OpenroomTimes FROM dbo.opOpenRoom a INNER JOIN dbo.opReservation b ON a.OpCode = b.OpCode " +
                            " WHERE a.RoomID IN (SELECT ID FROM dbo.rmRoom WHERE RoomType != '外卖' AND PriceScheme = 1) AND a.IsBalance = 0) AS bb ";

            IDataReader reader = null;
            MngReserTimeView ur = new MngReserTimeView();
            try
            {
                reader = mdbHelper.ExecuteReader(select);
                // With no reader, the instance keeps its defaults: both counts are 0 and
                // BalanceDate is null.
                if (reader == null)
                    return ur;
                if (reader.Read())
                {
                    ur.LoadToFieldsEx(reader);
                }
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }

            return ur;
        }

    }
}
