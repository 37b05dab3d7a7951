/*
 * Summarises reservations per department and reserving employee: booking count, opening count,
 * takings, rounding-off and booking commission. It covers reservations whose BalanceDate lies in
 * the range, plus unsettled reservations when start equals the current balance date from AppFun.
 * The query joins the per-employee totals aa with the commission totals bb, and the rows are
 * copied into the fields by ordinal.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 可对系统订房进行统计
    /// </summary>
    [Serializable]
    public class RptReservationSum : ReadOnlyDataObject<RptReservationSum>
    {
        /// <summary>
        /// 部门
        /// </summary>
        public string 部门;
        /// <summary>
        /// 员工
        /// </summary>
        public string 员工;
        /// <summary>
        /// 订房次数
        /// </summary>
        public int 订房次数;
        /// <summary>
        /// 开房次数
        /// </summary>
        public int 开房次数;
         /// <summary>
        /// 实收金额
        /// </summary>
        public decimal 实收金额;
        /// <summary>
        /// 抹零合计
        /// </summary>
        public decimal 抹零合计;
        /// <summary>
        /// 订房提成
        /// </summary>
        public decimal 订房提成;

        public RptReservationSum() { }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public RptReservationSum[] GetAll(DateTime start, DateTime end)
        {
            string curDate = new AppFun().GetCurBalanceDate();

            // Counting distinct CreateTime values keeps the extra rows from the open-room and POS
            // joins from raising the counts. 抹零 sums TotalAmount minus TruePayAmount; for example,
            // 305 billed and 300 paid adds 5.
            string sql = "SELECT aa.*,bb.订房提成 FROM"
                        + "(SELECT  d.DeparmentName 部门,r.ReservationUser 员工,COUNT(distinct(r.CreateTime)) 订房次数, COUNT(distinct(o.CreateTime)) 开房次数,SUM(p.TruePayAmount) 实收金额,SUM(p.TotalAmount-p.TruePayAmount) AS 抹零 "
                        + "FROM dbo.opReservation r LEFT JOIN dbo.syEmployee e ON r.ReservationUser = e.EmpName "
                        + "LEFT JOIN dbo.syDepartment d ON e.DepartmentID = d.ID "
                        + "LEFT JOIN dbo.opOpenRoom o ON r.OpCode = o.OpCode "
                        + "LEFT JOIN dbo.opPos p ON r.OpCode = p.OpCode "
                        + "Where (r.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            if (start.ToString("yyyy-MM-dd") == curDate)
            {
                // This OR is added outside the range bracket, so every unsettled reservation is
                // included regardless of BalanceDate.
                sql +=" or (r.IsBalance = 0)";
            }
            sql+= " GROUP BY d.DeparmentName,r.ReservationUser ) aa "
                        + "left JOIN ( "
                        + "SELECT r.ReservationUser, SUM(d.SubTotal) 订房提成 FROM dbo.opOrderDetail d "
			            + "INNER JOIN dbo.opOrders a ON a.ID = d.OrderID  "
			            + "INNER JOIN dbo.opGoods g ON g.ID = d.GoodsID "
			            + "INNER JOIN dbo.opReservation r ON a.OpCode = r.OpCode "
                        + "WHERE d.IsCanceled = 0 AND d.IsPresent = 0 AND g.IsTichenDingfang = 1 AND ((r.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            // Here the OR lands inside the outer bracket opened above and closed next. It
            // therefore still combines with the canceled, present and commission-goods filters.
            if (start.ToString("yyyy-MM-dd") == curDate)
            {
                sql += " or (r.IsBalance = 0)";
            }

            // The LEFT JOIN keeps employees who have no commission goods; their commission is NULL
            // and is read as 0 below.
            sql += ") GROUP BY r.ReservationUser)bb ON aa.员工 = bb.ReservationUser";
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null) return null;
                List<RptReservationSum> rst = new List<RptReservationSum>();
                while (rd.Read())
                {
                    RptReservationSum record = new RptReservationSum();
                    // aa.* yields six columns and bb adds the seventh, so ordinals 0 to 6 follow
                    // that order, and 抹零 at ordinal 5 goes into 抹零合计.
                    record.部门 = rd.IsDBNull(0) ? "" : rd.GetString(0);
                    record.员工 = rd.GetString(1);
                    // COUNT never yields NULL, so the two counts are read without a check.
                    record.订房次数 = rd.GetInt32(2);
                    record.开房次数 = rd.GetInt32(3);
                    record.实收金额 = rd.IsDBNull(4) ? 0 : rd.GetDecimal(4);
                    record.抹零合计 = rd.IsDBNull(5) ? 0 : rd.GetDecimal(5);
                    record.订房提成 = rd.IsDBNull(6) ? 0 : rd.GetDecimal(6);
                    rst.Add(record);
                }
                return rst.ToArray();
            }
            finally
            {
                base.mdbHelper.ReleaseDataReader(rd);
            }
        }
    }
}
