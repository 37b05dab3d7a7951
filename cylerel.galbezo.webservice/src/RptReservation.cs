/*
 * Builds a reservation report, plus a helper that loads payment-detail lines. One SQL query joins
 * reservation, employee, department, room, area, opened room and bill. A subquery sums
 * commission-flagged goods for each open code. Because the bill is left-joined, one open code can
 * produce several rows. GetAll therefore groups rows by OpCode and keeps the first row as the
 * result, with bill amounts summed. It then fills complimentary amounts from the present remarks,
 * and card-present and payment-method text from PosDetail rows with the same OpCode.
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
    public class RptReservation : ReadOnlyDataObject<RptReservation>
    {
        /// <summary>
        /// This is the grouping key for the joined rows and the key that matches PosDetail lines to
        /// a reservation.
        /// </summary>
        public string OpCode;
        /// <summary>
        /// 营业日期
        /// </summary>
        public string 营业日期;
        /// <summary>
        /// 部门
        /// </summary>
        public string 部门;
        /// <summary>
        /// 员工
        /// </summary>
        public string 员工;
        /// <summary>
        /// 客人
        /// </summary>
        public string 客人;
        /// <summary>
        /// 房区
        /// </summary>
        public string 房区;
        /// <summary>
        /// 房号
        /// </summary>
        public string 房号;
        /// <summary>
        /// 订房时间
        /// </summary>
        public DateTime 订房时间;
        /// <summary>
        /// 开房时间
        /// </summary>
        public DateTime 开房时间;
        /// <summary>
        /// 置空时间
        /// </summary>
        public DateTime? 置空时间;
        /// <summary>
        /// 最低消费
        /// </summary>
        public int 最低消费;
        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal 消费金额;
        /// <summary>
        /// 房台赠送比例
        /// </summary>
        public int 房台赠送比例;
        /// <summary>
        /// 房台赠送最大额
        /// </summary>
        public decimal 房台最大赠送额;
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal 应收金额;
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal 实收金额;
        /// <summary>
        /// 服务费
        /// </summary>
        public decimal 服务费;
        /// <summary>
        /// 折扣率
        /// </summary>
        public int 折扣率;
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal 折扣金额;
        /// <summary>
        /// 折扣人
        /// </summary>
        public string 折扣人;
        /// <summary>
        /// 抹零
        /// </summary>
        public decimal 抹零;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string 付款方式;
        /// <summary>
        /// 会员卡赠
        /// </summary>
        public decimal 会员卡赠;
        /// <summary>
        /// 订房提成
        /// </summary>
        public decimal 订房提成;
        /// <summary>
        /// 赠送明细
        /// </summary>
        public string 赠送明细;
        /// <summary>
        /// 员工赠送
        /// </summary>
        public decimal 员工赠送;
        /// <summary>
        /// 有限超送
        /// </summary>
        public decimal 有限超送;
        /// <summary>
        /// 超送
        /// </summary>
        public decimal 超送;
        /// <summary>
        /// 会员赠送
        /// </summary>
        public decimal 会员赠送;
        /// <summary>
        /// 储物卡点单
        /// </summary>
        public decimal 储物卡点单;
        /// <summary>
        /// 积分兑换
        /// </summary>
        public decimal 积分兑换;
        /// <summary>
        /// 转房记录
        /// </summary>
        public string 转房记录;
        /// <summary>
        /// 发票
        /// </summary>
        public string 发票;

        public RptReservation()
        {
        }

        /// <summary>
        /// A null user reports all employees. Otherwise only reservations whose ReservationUser
        /// equals the user's EmpName are kept, with single quotes doubled inside the literal.
        /// </summary>
        public RptReservation[] GetAll(SyEmployeeEx user, DateTime start, DateTime end)
        {
            AppFun fun = new AppFun();
            var gDate=fun.GetCurBalanceDate();

            // Every column after 付款方式 is zero or blank here and filled in later. 抹零 is the bill's
            // total minus the amount actually paid, for example 105 − 100 = 5. 房台最大赠送额 is
            // ConsumeAmount × PresentRate / 100, so 800 at 10 gives 80.00.
            var sql = "SELECT o.OpCode,o.Balancedate 营业日期,d.DeparmentName 部门,r.ReservationUser 员工,r.GuestName 客人,m.RoomName 房号,ra.AreaName 房区,r.CreateTime 订房时间, o.CreateTime 开房时间,o.UpdateTime 置空时间,o.MinConsume 最低消费,o.ConsumeAmount 消费金额,m.PresentRate 房台赠送比例,CAST(o.ConsumeAmount * m.PresentRate / 100 AS DECIMAL(18, 2)) 房台最大赠送额, p.TotalAmount 应收金额,p.TruePayAmount 实收金额,o.ServiceAmount 服务费,o.DiscountRate 折扣率,o.DiscountAmount 折扣金额, o.DiscountUserName 折扣人,p.TotalAmount-p.TruePayAmount AS 抹零,'' 付款方式,0.00 会员卡赠,o.PresentRemarks 赠送明细,  (SELECT SUM(d.SubTotal) FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders a ON a.ID = d.OrderID INNER JOIN dbo.opGoods g ON g.ID = d.GoodsID  WHERE a.OpCode = o.OpCode AND d.IsCanceled = 0 AND d.IsPresent = 0 AND g.IsTichenDingfang = 1) 订房提成, 0.0 员工赠送,0.0 有限超送,0.0 超送,0.0 会员赠送,0.0 储物卡点单,0.0 积分兑换, r.ExchangeLog 转房记录,CASE p.IsInvoice WHEN 1 THEN '有' ELSE '' END 发票 FROM dbo.opReservation r LEFT JOIN dbo.syEmployee e ON r.ReservationUser = e.EmpName  LEFT JOIN dbo.syDepartment d ON e.DepartmentID = d.ID  INNER JOIN dbo.rmRoom m ON r.RoomID = m.ID INNER JOIN dbo.rmRoomArea ra ON m.RoomAreaID = ra.ID  INNER JOIN dbo.opOpenRoom o ON r.OpCode = o.OpCode  LEFT JOIN dbo.opPos p ON r.OpCode = p.OpCode Where r.Canceled = 0 ";
            if (user != null)
            {
                sql += " AND r.ReservationUser = '" + (user.EmpName ?? "").Replace("'", "''") + "'";
            }
            sql += " AND (r.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";
            // This check compares end, not start, with the current balance date. The OR is inside
            // the parenthesis, so unbalanced reservations are still subject to the Canceled and
            // user filters.
            if (end.ToString("yyyy-MM-dd") == gDate)
            {
                sql += " or r.IsBalance = 0";
            }
            sql += ")";
            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                if (reader == null) return null;
                var datas = new List<RptReservation>();
                var result = new List<RptReservation>();
                while (reader.Read())
                {
                    var it = new RptReservation();
                    it.LoadToFieldsEx(reader);
                    // A row with no balance date is shown under the current balance date.
                    if (it.营业日期.IsEmptyOrNull()) it.营业日期 = gDate;
                    datas.Add(it);
                }
                // Payment lines for the whole range are loaded once, then filtered per open code
                // in memory.
                var posDetails =new PosDetail().GetAll(start, end);
                var vips = datas.GroupBy(item => item.OpCode);
                foreach (var vip in vips)
                {
                    // The first row of each group is the row that is returned, and its own values
                    // are overwritten below.
                    var v = vip.First();
                    v.赠送明细 = vip.First().赠送明细;
                    // Each present type is read from the remarks by its label. Types that are
                    // absent, and groups with no remarks, keep 0.
                    if (!vip.First().赠送明细.IsEmptyOrNull())
                    {
                        v.员工赠送 = GetPresentAmount("员工赠送", v.赠送明细);
                        v.有限超送 = GetPresentAmount("有限超送", v.赠送明细);
                        v.超送 = GetPresentAmount("超送", v.赠送明细);
                        v.会员赠送 = GetPresentAmount("会员赠送", v.赠送明细);
                        v.储物卡点单 = GetPresentAmount("储物卡点单", v.赠送明细);
                        v.积分兑换 = GetPresentAmount("积分兑换", v.赠送明细);
                    }
                    // Amounts from each joined bill row are summed. For example, two bills paying
                    // 100 and 50 give 150. The other columns keep the values of the first row.
                    v.实收金额 = vip.Sum(item => item.实收金额);
                    v.抹零 = vip.Sum(item => item.抹零);
                    v.应收金额 = vip.Sum(item => item.应收金额);

                    var pdetails = posDetails.Where(item => item.OpCode == v.OpCode).ToArrayEx();
                    // Only payment lines that carry remarks are parsed as CardPos. The sum of
                    // their PresentPos becomes 会员卡赠.
                    var mdPosDetails = pdetails.Where(item => !item.Remarks.IsEmptyOrNull()).ToArrayEx();
                    if (mdPosDetails != null)
                    {
                        List<CardPos> member = new List<CardPos>();
                        foreach (var pos in mdPosDetails)
                        {
                            member.Add(new CardPos(pos.Remarks));
                        }
                        var ma = new CardPos() { ChargePos = member.Sum(item => item.ChargePos), PresentPos = member.Sum(item => item.PresentPos) };
                        v.会员卡赠 = ma.PresentPos;
                    }
                    // Appends "name:total," for each payment method. For example, cash lines of 30
                    // and 20 plus one card line of 50 give "cash:50,card:50," with a trailing
                    // comma.
                    var posPayMode = pdetails.GroupBy(item => item.PayModeName);
                    foreach (var it in posPayMode)
                    {
                        v.付款方式 += it.First().PayModeName + ":" + it.Sum(item => item.Amount) + ",";
                    }
                    result.Add(v);
                }

              
                return result.ToArray();
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }

        }



        /// <summary>
        /// An empty or missing label yields 0. Any other value goes through decimal.Parse, which
        /// throws on non-numeric text.
        /// </summary>
        private decimal GetPresentAmount(string presentWay, string remakrs)
        {
            var data = AppFun.Log_GetFieldEng(remakrs, presentWay);
            if (data.IsEmptyOrNull()) return 0;
            return decimal.Parse(data);
        }

    }


    /// <summary>
    /// Holds one payment line of a bill, joined from opPos and opPosDetail by PosID.
    /// </summary>
    public class PosDetail : ReadOnlyDataObject<RptReservation>
    {

        public string OpCode;
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string MemberCard;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string PayModeName;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount;


        /// <summary>
        /// Selects lines by the bill's balance date, in the same date form as the report query.
        /// Returns null only when the reader is null.
        /// </summary>
        public List<PosDetail> GetAll(DateTime start, DateTime end)
        {
            AppFun fun = new AppFun();
            var gDate = fun.GetCurBalanceDate();

            var sql = "SELECT p.OpCode,d.MemberCard,d.PayModeName,d.Remarks,d.Amount FROM dbo.opPos p INNER JOIN dbo.opPosDetail d ON p.ID = d.PosID WHERE  (p.BalanceDate BETWEEN '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            // This check compares end to the current balance date. The OR sits outside
            // the date parenthesis, so it adds every unbalanced bill whatever the date range.
            if (end.ToString("yyyy-MM-dd") == gDate)
            {
                sql += " or (p.IsBalance = 0)";
            }
            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                if (reader == null) return null;
                var data = new List<PosDetail>();
                while (reader.Read())
                {
                    var vp = new PosDetail();
                    // The selected column names equal this class's field names.
                    vp.LoadToFieldsEx(reader);
                    data.Add(vp);
                }
                return data;
            }
            finally
            {
                // Releases the reader in every path, including exceptions.
                mdbHelper.ReleaseDataReader(reader);
            }


        }


    }


}
