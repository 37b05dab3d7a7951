/*
 * Builds report rows for a billing summary and an order-detail listing by running SQL against the
 * order, pos and member-event tables through mdbHelper. RptBillSum.GetAll(start, end) is the main
 * path: it gathers per-pay-mode sums for three PosMode values through GetRoomBill and member-card
 * takings through GetMemberBill. It then re-adds those rows for each true pay mode into a 实收金额合计
 * block and appends gift totals from GetPresent. Subtotal rows and detail rows sit in the same
 * list, told apart only by their 类别 text. RptOrder reads order-detail lines for a date range or
 * for one dish. Dates are compared as yyyy-MM-dd text in inclusive BETWEEN clauses, so time of day
 * is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using cylerel.dal;
using cylerel.galbezo.dal;
using System.Data;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// Read-only row type shared by every bill query; 类别 holds either a pay-mode name or a label
    /// for a subtotal row, and 金额 holds its amount.
    /// </summary>
    [Serializable]
    public class RptBillSum : ReadOnlyDataObject<RptBillSum>
    {
        public string 类别;
        public decimal 金额;
        public RptBillSum() { }

        /// <summary>
        /// This overload never touches the database; its result is built from an empty list through
        /// ToArrayEx.
        /// </summary>
        public RptBillSum[] GetAll()
        {
            List<RptBillSum> items = new List<RptBillSum>();
            return items.ToArrayEx();
        }

        /// <summary>
        /// The result keeps a fixed order: the three PosMode blocks, the member block, the true-pay
        /// block, then the gift rows.
        /// </summary>
        public RptBillSum[] GetAll(DateTime start, DateTime end)
        {
            List<RptBillSum> infos = new List<RptBillSum>();
            // Each call covers one PosMode, and its block starts with a "<PosMode>合计" row only
            // when that block's total is positive.
            List<RptBillSum> items1 = GetRoomBill(start, end, "营业收入");
            List<RptBillSum> items2 = GetRoomBill(start, end, "非营业收入");
            List<RptBillSum> items3 = GetRoomBill(start, end, "记账还款");
            List<RptBillSum> items4 = GetMemberBill(start, end);

            // 实收金额合计
            List<RptBillSum> pays1 = new List<RptBillSum>();
            {
                // Only pay modes flagged IsTruePay get a row in the 实收金额合计 block; other modes
                // still show up inside the earlier blocks.
                BaPayModeEx[] pays = new BaPayModeEx().LoadAll()
                    .Where(item => item.IsTruePay)
                    .ToArrayEx();
                // 实收金额合计
                decimal realSum = 0;
                if (pays != null)
                {
                    foreach (BaPayModeEx pay in pays)
                    {
                        RptBillSum sum = new RptBillSum();
                        sum.类别 = pay.PayModeName;

                        // Matching compares the exact 类别 text with the pay-mode name, so subtotal
                        // rows such as "营业收入合计" or "会员开卡" are picked up only if a pay mode carries
                        // that same name.
                        RptBillSum[] items11 = items1
                            .Where(item => item.类别 == sum.类别)
                            .ToArrayEx();
                        if (items11 != null)
                        {
                            // Worked example: with 现金 at 100 in 营业收入, 20 in 记账还款 and 300 across
                            // the member rows, the 现金 row ends at 420.
                            sum.金额 += items11.Sum(item => item.金额);
                        }

                        RptBillSum[] items22 = items2
                            .Where(item => item.类别 == sum.类别)
                            .ToArrayEx();
                        if (items22 != null)
                        {
                            sum.金额 += items22.Sum(item => item.金额);
                        }

                        RptBillSum[] items33 = items3
                            .Where(item => item.类别 == sum.类别)
                            .ToArrayEx();
                        if (items33 != null)
                        {
                            sum.金额 += items33.Sum(item => item.金额);
                        }

                        RptBillSum[] items44 = items4
                            .Where(item => item.类别 == sum.类别)
                            .ToArrayEx();
                        if (items44 != null)
                        {
                            sum.金额 += items44.Sum(item => item.金额);
                        }

                        // realSum is the sum of the true-pay rows only, so it can differ from the
                        // sum of the PosMode header rows.
                        realSum += sum.金额;

                        pays1.Add(sum);
                    }

                    // The block total is placed before its rows; when pays is null, neither the
                    // total nor any pay row is added.
                    pays1.Insert(0, new RptBillSum { 类别 = "实收金额合计", 金额 = realSum });
                }
            }

            infos.AddRange(items1);
            infos.AddRange(items2);
            infos.AddRange(items3);
            infos.AddRange(items4);
            infos.AddRange(pays1);
            {
                // Gift lines are summed per PresentWay value below.
                OpOrderDetailEx[] items = GetPresent(start, end);
                if (items != null)
                {
                    // totalPrecent covers every gift line, including PresentWay values outside the
                    // buckets below, so the bucket rows need not add up to it.
                    decimal totalPrecent = items.Sum(item => item.SubTotal);
                    decimal preYg = items.Where(item => item.PresentWay == "员工赠送").Sum(item => item.SubTotal);
                    decimal preYxcs = items.Where(item => item.PresentWay == "有限超送").Sum(item => item.SubTotal);
                    decimal preCs = items.Where(item => item.PresentWay == "超送").Sum(item => item.SubTotal);
                    decimal preGs = items.Where(item => item.PresentWay == "系统赠送").Sum(item => item.SubTotal);
                    // Two PresentWay values fold into the single 会员赠送 bucket.
                    decimal preHy = items.Where(item => item.PresentWay == "会员赠送" || item.PresentWay == "储物卡点单").Sum(item => item.SubTotal);
                    decimal preJf = items.Where(item => item.PresentWay == "积分兑换").Sum(item => item.SubTotal);

                    // Each gift row is added only when its sum is positive, so empty buckets leave
                    // no row.
                    if (totalPrecent > 0)
                    {
                        infos.Add(new RptBillSum { 类别 = "赠送合计", 金额 = totalPrecent });
                    }
                    if (preYg > 0)
                    {
                        infos.Add(new RptBillSum { 类别 = "员工赠送", 金额 = preYg });
                    }
                    if (preYxcs > 0)
                    {
                        infos.Add(new RptBillSum { 类别 = "有限超送", 金额 = preYxcs });
                    }
                    if (preCs > 0)
                    {
                        infos.Add(new RptBillSum { 类别 = "超送", 金额 = preCs });
                    }
                    if (preGs > 0)
                    {
                        // The bucket filtered on "系统赠送" is reported under the label "公司赠送".
                        infos.Add(new RptBillSum { 类别 = "公司赠送", 金额 = preGs });
                    }
                    if (preHy > 0)
                    {
                        infos.Add(new RptBillSum { 类别 = "会员赠送", 金额 = preHy });
                    }
                    if (preJf > 0)
                    {
                        infos.Add(new RptBillSum { 类别 = "积分兑换", 金额 = preJf });
                    }
                }
            }

            return infos.ToArray();
        }

        private OpOrderDetailEx[] GetPresent(DateTime start, DateTime end)
        {
            // Selects uncancelled detail lines flagged IsPresent whose parent order's BalanceDate
            // lies in the range, both end days included.
            string sql = "SELECT d.* FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders a ON d.OrderID = a.ID Where d.IsCanceled = 0 AND d.IsPresent = 1 AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";

            OpOrderDetailEx item = new OpOrderDetailEx();
            OpOrderDetailEx[] items = item.LoadBySql(sql);

            return items;
        }

        /// <summary>
        /// 非营业收入
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public decimal GetNonBusinessBill(DateTime start, DateTime end)
        {
            // Sums lines marked as not business, not cancelled and not gifts; isnull turns an
            // empty sum into 0, so the scalar always parses as a decimal.
            string strSql = "select isnull(sum(d.subtotal),0) " +
                "from oporderdetail d inner join oporders o on d.orderid = o.id " +
                "where d.isbusiness = 0 and d.iscanceled = 0 and d.ispresent = 0  " +
                " and o.BalanceDate BETWEEN '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";

            object obj = mdbHelper.ExcuteScalar(strSql);
            return decimal.Parse(obj.ToString());
        }

        /// <summary>
        /// 非营业收入
        /// </summary>
        /// <returns></returns>
        public decimal GetNonBusinessBill()
        {
            // Same filter as the dated overload, but limited to orders not yet balanced and with
            // no date bound.
            string strSql = "select isnull(sum(d.subtotal),0) " +
                "from oporderdetail d inner join oporders o on d.orderid = o.id " +
                "where d.isbusiness = 0 and d.iscanceled = 0 and d.ispresent = 0  " +
                " and o.IsBalance = 0";

            object obj = mdbHelper.ExcuteScalar(strSql);
            return decimal.Parse(obj.ToString());
        }

        /// <summary>
        /// 取指定日期的台次账单
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="posMode"></param>
        /// <returns></returns>
        public List<RptBillSum> GetRoomBill(DateTime start, DateTime end, string posMode)
        {
            // Sums opPosDetail amounts per PayModeName for pos records of the given PosMode;
            // doubling single quotes keeps posMode inside the SQL literal, and a null posMode is
            // matched as an empty string.
            string strSql = "SELECT b.PayModeName 类别,SUM(b.Amount) 金额 "
                + "FROM dbo.opPosDetail b INNER JOIN dbo.opPos a ON a.ID = b.PosID "
                + "WHERE a.PosMode = '" + (posMode ?? "").Replace("'", "''") + "' and a.BalanceDate BETWEEN '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "' "
                + "GROUP BY b.PayModeName";

            return GetRoomBill(strSql, posMode);
        }

        /// <summary>
        /// 取未结账台次的账单
        /// </summary>
        /// <returns></returns>
        public List<RptBillSum> GetRoomBill(string posMode)
        {
            // Unbalanced variant: it has no date bound and keeps only pos records with IsBalance =
            // 0.
            string strSql = "SELECT b.PayModeName 类别,SUM(b.Amount) 金额 "
                + "FROM dbo.opPosDetail b INNER JOIN dbo.opPos a ON a.ID = b.PosID "
                + "WHERE a.PosMode = '" + (posMode ?? "").Replace("'", "''") + "' and a.IsBalance = 0 "
                + "GROUP BY b.PayModeName";

            return GetRoomBill(strSql, posMode);
        }

        /// <summary>
        /// 组织台次账单数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="posMode"></param>
        /// <returns></returns>
        public List<RptBillSum> GetRoomBill(string strSql, string posMode)
        {
            // The query must return the name in column 0 and a decimal in column 1; a null reader
            // yields null, not an empty list. Trace: rows 现金 150 and 微信 50 with posMode "营业收入"
            // give [营业收入合计 200, 现金 150, 微信 50].
            List<RptBillSum> items = new List<RptBillSum>();

            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(strSql);
                if (reader == null)
                {
                    return null;
                }

                decimal totalMoney = 0;
                RptBillSum info;
                while (reader.Read())
                {
                    info = new RptBillSum();
                    info.类别 = reader.GetString(0);
                    info.金额 = reader.GetDecimal(1);
                    totalMoney += info.金额;

                    items.Add(info);
                }

                // A zero or negative total adds no header row, so a block with no takings comes
                // back as an empty list.
                if (totalMoney > 0)
                {
                    items.Insert(0, new RptBillSum { 类别 = posMode + "合计", 金额 = totalMoney });
                }
            }
            finally
            {
                // The finally block runs after an early return or an exception, with reader
                // possibly still null.
                mdbHelper.ReleaseDataReader(reader);
            }

            return items;
        }

        /// <summary>
        /// 获取指定日期的会员卡账单
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<RptBillSum> GetMemberBill(DateTime start, DateTime end)
        {
            // Keeps only balanced 会员开卡 and 会员充值 events whose BalanceDate lies in the range.
            string strSql = "SELECT * FROM dbo.mbMemberEvent WHERE EventType IN ('会员开卡','会员充值') AND IsBalance = 1 AND BalanceDate BETWEEN '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";
            return GetMemberBill(strSql);
        }

        /// <summary>
        /// 获取当前未结账的会员卡账单
        /// </summary>
        /// <returns></returns>
        public List<RptBillSum> GetMemberBill()
        {
            // Unbalanced variant with no date bound.
            string strSql = "SELECT * FROM dbo.mbMemberEvent WHERE EventType IN ('会员开卡','会员充值') AND IsBalance = 0";
            return GetMemberBill(strSql);
        }

        public List<RptBillSum> GetMemberBill(string strSql)
        {
            // infos1 gathers per-payment entries from 会员开卡 events and infos2 from 会员充值 events;
            // items3 and items4 hold the same entries grouped by 类别.
            List<RptBillSum> infos = new List<RptBillSum>();
            List<RptBillSum> infos1 = new List<RptBillSum>();
            List<RptBillSum> infos2 = new List<RptBillSum>();

            List<RptBillSum> items3 = new List<RptBillSum>();
            List<RptBillSum> items4 = new List<RptBillSum>();

            MbMemberEventEx[] events = new MbMemberEventEx().LoadBySql(strSql);
            if (events != null)
            {
                foreach (MbMemberEventEx ev in events)
                {
                    // The 收款方式 field of EventLog is read as segments separated by '~', each shaped
                    // "name|amount".
                    string log = AppFun.Log_GetField(ev.EventLog, "收款方式");
                    //xxx|xx~xxx|x
                    if (!log.IsEmptyOrNull())
                    {
                        string[] logs = log.Split('~');
                        foreach (string pay in logs)
                        {
                            string[] amtInfo = pay.Split('|');
                            if (amtInfo == null || amtInfo.Length == 0)
                            {
                                continue;
                            }

                            RptBillSum sum = new RptBillSum();
                            sum.类别 = amtInfo[0];

                            // A segment with an empty name is skipped.
                            if (sum.类别.IsEmptyOrNull())
                            {
                                continue;
                            }

                            // Worked example: "现金|100~微信|50" yields entries 现金 100 and 微信 50.
                            sum.金额 = decimal.Parse(amtInfo[1]);
                            if (ev.EventType == "会员开卡")
                            {
                                infos1.Add(sum);
                            }
                            else if (ev.EventType == "会员充值")
                            {
                                infos2.Add(sum);
                            }
                        }
                    }
                }

                {
                    decimal totalVal1 = 0;
                    decimal totalVal2 = 0;
                    {
                        // Grouping merges repeated pay names across all events of one type, so 现金
                        // 100 and 现金 30 become a single 现金 130 row.
                        var groups1 = infos1.GroupBy(item => item.类别);
                        foreach (var group in groups1)
                        {
                            RptBillSum sum = new RptBillSum();
                            sum.类别 = group.First().类别;
                            sum.金额 = group.Sum(item => item.金额);

                            totalVal1 += sum.金额;

                            items3.Add(sum);
                        }
                    }

                    {
                        var groups2 = infos2.GroupBy(item => item.类别);
                        items4.Clear();
                        foreach (var group in groups2)
                        {
                            RptBillSum sum1 = new RptBillSum();
                            sum1.类别 = group.First().类别;
                            sum1.金额 = group.Sum(item => item.金额);

                            totalVal2 += sum1.金额;

                            items4.Add(sum1);
                        }
                    }

                    // The grand-total row is added whenever events is non-null, even when it is 0,
                    // and it comes first. Trace: 会员开卡 "现金|100~微信|50" plus 会员充值 "现金|200" gives
                    // [会员卡收入合计 350, 会员开卡 150, 现金 100, 微信 50, 会员充值 200, 现金 200].
                    infos.Add(new RptBillSum { 类别 = "会员卡收入合计", 金额 = totalVal1 + totalVal2 });

                    // Each event-type header and its rows appear only when that type has at least
                    // one grouped row.
                    if (items3.Count > 0)
                    {
                        infos.Add(new RptBillSum { 类别 = "会员开卡", 金额 = totalVal1 });
                        infos.AddRange(items3);
                    }
                    if (items4.Count > 0)
                    {
                        infos.Add(new RptBillSum { 类别 = "会员充值", 金额 = totalVal2 });
                        infos.AddRange(items4);
                    }
                }
            }

            // When LoadBySql yields null, the list comes back empty with no total row.
            return infos;
        }
    }

    /// <summary>
    /// Row of the order-detail report; the SQL column aliases below are named after these fields.
    /// </summary>
    [Serializable]
    public class RptOrder : ReadOnlyDataObject<RptOrder>
    {
        public RptOrder() { }

        public string 营业日期;
        public string OpCode;
        public string 部门;
        public string 员工;

        public string 流水号;
        public string 房区;
        public string 房台;
        public string 出品点;
        public string 类别;
        public string 菜品;
        public decimal 价格;
        public int 数量;
        public string 单位;
        public decimal 金额小计;
        public decimal 成本;
        public string 点单人赠送人;
        public DateTime 点单时间;
        public DateTime? 出品时间;
        public string 传菜人;
        public DateTime? 传菜时间;
        public string 是否赠送;

        public RptOrder[] GetAll(DateTime start, DateTime end)
        {
            string curBalanceDate = new AppFun().GetCurBalanceDate();
            // The INNER JOINs drop lines that lack a room, area, reservation, goods or goods-type
            // row; the LEFT JOINs keep lines whose ReservationUser matches no employee, leaving 部门
            // null.
            string strSql = "SELECT a.BalanceDate 营业日期,a.OpCode,dp.DeparmentName 部门,re.ReservationUser 员工,d.ProduceSerialNumber 流水号,ra.AreaName 房区,r.RoomName 房台,d.ProduceSite 出品点,t.TypeName 类别,g.GoodsName 菜品,d.Price 价格,d.GoodsCount 数量,g.Unit 单位,d.SubTotal 金额小计, d.CostPrice 成本,d.OrderUserName 点单人赠送人,d.PresentWay 赠送方式,d.OrderTime 点单时间,d.printTime 出品时间,d.SendUserName 传菜人,d.SendTime 传菜时间,CASE d.IsPresent WHEN 1 THEN '送' ELSE '买' END 是否赠送 "
                + "FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders a ON d.OrderID = a.ID "
                + " INNER JOIN dbo.rmRoom r ON a.RoomID = r.ID "
                + "INNER JOIN dbo.rmRoomArea ra ON r.RoomAreaID = ra.ID "
                + "INNER JOIN dbo.opReservation re ON a.OpCode = re.OpCode "
                + "LEFT JOIN dbo.syEmployee e ON re.ReservationUser = e.EmpName "
                + " LEFT JOIN dbo.syDepartment dp ON e.DepartmentID = dp.ID "
                + " INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID "
                + "INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID "
                + "Where (d.IsCanceled = 0 AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            // When start equals the current balance date, uncancelled lines of unbalanced orders
            // are added whatever their date; the OR is appended after the bracketed range, so it
            // widens the result.
            if (start.ToString("yyyy-MM-dd") == curBalanceDate)
            {
                strSql += " or (d.IsCanceled = 0 AND a.IsBalance = 0)";
            }

            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(strSql);
                if (reader == null)
                {
                    // A null reader yields null rather than an empty array.
                    return null;
                }

                List<RptOrder> infos = new List<RptOrder>();
                RptOrder order;
                while (reader.Read())
                {
                    order = new RptOrder();
                    // LoadToFieldsEx fills this row from the current record.
                    order.LoadToFieldsEx(reader);
                    infos.Add(order);
                }

                return infos.ToArray();
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }
        }

        public RptOrder[] GetOne(DateTime start, DateTime end, string goodsName)
        {
            string curBalanceDate = new AppFun().GetCurBalanceDate();
            // Doubling single quotes keeps the dish name inside the SQL literal; a null name is
            // matched as an empty string.
            string safeGoodsName = (goodsName ?? "").Replace("'", "''");
            string strSql = "SELECT d.ProduceSerialNumber 流水号,r.RoomName 房台,g.GoodsName 菜品,d.GoodsCount 数量,g.Unit 单位, d.CostPrice 成本小计,d.OrderUserName 点单人赠送人,d.OrderTime 点单时间,d.printTime 出品时间,d.SendUserName 传菜人,d.SendTime 传菜时间 "
                + "FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders a ON d.OrderID = a.ID "
                + " INNER JOIN dbo.rmRoom r ON a.RoomID = r.ID "
                + " INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID "
                + " Where g.GoodsName = '" + safeGoodsName + "' AND (d.IsCanceled = 0 AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            if (start.ToString("yyyy-MM-dd") == curBalanceDate)
            {
                // The dish-name test is repeated inside the OR branch because the OR applies to
                // the whole WHERE clause; without it, unbalanced lines of every dish would be
                // returned.
                strSql += " or (g.GoodsName = '" + safeGoodsName + "' AND d.IsCanceled = 0 AND a.IsBalance = 0)";
            }

            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(strSql);
                if (reader == null)
                {
                    return null;
                }

                List<RptOrder> infos = new List<RptOrder>();
                RptOrder order;
                while (reader.Read())
                {
                    order = new RptOrder();
                    // Columns are read by position in SELECT order, and only columns 0, 6, 8, 9
                    // and 10 are checked for DBNull. 成本 takes CostPrice, which is selected under
                    // the alias 成本小计.
                    order.流水号 = (reader.IsDBNull(0) ? "" : reader.GetString(0));
                    order.房台 = reader.GetString(1);
                    order.菜品 = reader.GetString(2);
                    order.数量 = reader.GetInt32(3);
                    order.单位 = reader.GetString(4);
                    order.成本 = reader.GetDecimal(5);
                    order.点单人赠送人 = (reader.IsDBNull(6) ? "" : reader.GetString(6));
                    order.点单时间 = reader.GetDateTime(7);
                    order.出品时间 = reader.IsDBNull(8) ? null : (DateTime?)reader.GetDateTime(8);
                    order.传菜人 = (reader.IsDBNull(9) ? "" : reader.GetString(9));
                    order.传菜时间 = reader.IsDBNull(10) ? null : (DateTime?)reader.GetDateTime(10);
                    infos.Add(order);
                }

                return infos.ToArray();
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }
        }
    }
}
