/*
 * Builds the daily open-room statistics for a range of balance dates. Get counts settled open-room
 * records per BalanceDate between the two dates, and each row also carries the total room count.
 * When the current balance date reported by AppFun lies inside the range, Get appends one more row
 * that GetCurrent builds from records not yet settled. Both methods return null when the data
 * helper yields no reader, so callers must expect null as well as an empty list.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 开房统计对象
    /// </summary>
    [Serializable]
    public class MngOpenRoomView : ReadOnlyDataObject<MngOpenRoomView>
    {
        /// <summary>
        /// 开房次数
        /// </summary>
        public int OpenRoomTimes;
        /// <summary>
        /// 总房数
        /// </summary>
        public int RoomCount;
        /// <summary>
        /// 日期
        /// </summary>
        public string BalanceDate;

        public MngOpenRoomView() { }

        /// <summary>
        /// 获取开房统计
        /// </summary>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <returns></returns>
        public List<MngOpenRoomView> Get(DateTime start, DateTime end)
        {
            // Only the day part goes into the SQL, so BETWEEN compares whole dates. The later
            // check against the current balance date still uses the full DateTime values,
            // including their time of day.
            string ss = start.ToString("yyyy-MM-dd");
            string ee = end.ToString("yyyy-MM-dd");
            List<MngOpenRoomView> views = new List<MngOpenRoomView>();

            // The column aliases match the field names of this class. RoomCount is a scalar
            // subquery, so every row repeats the same room total; for example, 3 settled openings
            // and 20 rooms give OpenRoomTimes 3 and RoomCount 20.
            string sql = "SELECT COUNT(*)OpenRoomTimes,(SELECT COUNT(*) FROM dbo.rmRoom) RoomCount,BalanceDate FROM dbo.opOpenRoom o "
                     + " WHERE o.isBalance = 1 AND o.BalanceDate BETWEEN '" + ss + "' AND '" + ee + "' GROUP BY BalanceDate";
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                while (rd.Read())
                {
                    MngOpenRoomView view = new MngOpenRoomView();
                    view.LoadToFieldsEx(rd);
                    views.Add(view);
                }
               
                //加上当前数据的查询
                string curDate = new AppFun().GetCurBalanceDate();
                // The current balance date parses to midnight. It is appended only if it is not
                // earlier than start and not later than end, so a start with a time after midnight
                // on that same day leaves it out.
                DateTime current = DateTime.Parse(curDate);
                if (current >= start && current <= end)
                {
                    // GetCurrent runs its own query while this method's reader is still open; that
                    // reader is released only in the finally block.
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
        /// 获取当前开房统计
        /// </summary>
        /// <param name="curDate">当前日期</param>
        /// <returns></returns>
        public MngOpenRoomView GetCurrent(string curDate)
        {
            // Counts every unsettled open-room record with no date filter and labels the single
            // result row with curDate. Apostrophes in curDate are doubled, and a null curDate
            // becomes an empty label.
            string sql = "SELECT COUNT(*)OpenRoomTimes,(SELECT COUNT(*) FROM dbo.rmRoom) RoomCount,'" + (curDate ?? "").Replace("'", "''") + "' BalanceDate FROM dbo.opOpenRoom o "
                     + " WHERE o.isBalance = 0";

            System.Data.IDataReader rd = null;
            MngOpenRoomView view = new MngOpenRoomView();
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                // Only the first row is loaded, because the aggregate query returns one row. If no
                // row came back, the fresh view with default values is returned.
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
