/*
 * Builds one reporting day through the web service the way the client does and checks the reports
 * against hand-computed figures. ReportDay is shared by all ReportTests through an xUnit class
 * fixture. It closes a prior shift, snapshots site-wide totals, runs the day's business, closes
 * it, snapshots again, runs part of the next business day and snapshots a third time. Every name
 * it creates ends with the suffix u; ReportTests keeps only report rows whose key ends with u and
 * strips the suffix. Totals that can't be filtered that way are compared as differences between
 * snapshots through Delta.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cylerel.galbezo.dal;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 报表用的一个营业日，经各项业务建一次：开房、点单、赠送、取消、收银（现金、会员卡、签单、记账）、记账还款、开卡充值退款、存取酒、入库出库、营业结束；
    /// 营业结束后的新营业日：订房开房、点单、超送、现金收银，另一房台未买单。
    /// 报表按本营业日自己的房台、菜品、员工、付款方式、卡、仓库取行；全场合计取营业结束前后、新营业日前后之差（上一班先结束，当天各视图的行已在）
    /// </summary>
    public class ReportDay
    {
        /// <summary>
        /// The service instance and client identity are public so ReportTests calls the same
        /// service and passes the same client to the manager views.
        /// </summary>
        public readonly WebServiceEx ws = new WebServiceEx();
        public readonly ClientInfo client = new ClientInfo { IPAddr = "127.0.0.1", User = "admin", UserID = 1, ClientModel = "收银模块" };
        /// <summary>
        /// Appended to every name and code created for this day; prior-shift data puts u in front
        /// instead, so the EndsWith filter in Rows skips it.
        /// </summary>
        public readonly string u = Guid.NewGuid().ToString("N").Substring(0, 6);
        public SyEmployeeEx emp, emp2;
        public RmRoomEx r1, r2, r4, r5;
        public OpGoodsEx beer, fruit, cola;
        public BaPayModeEx cash, cardPay, sign, credit;
        public MbCardEx card;
        public StStoreEx store, bar;
        public StGoodsEx malt;
        public OpKeepBeerEx keep;
        public DateTime closed, open;
        /// <summary>全场合计：本营业日之前、营业结束之后、新营业日之后</summary>
        public Dictionary<string, decimal> before, after, opened;
        BaProduceSiteEx site;
        /// <summary>
        /// Numbers order lines across the whole fixture, so every detail gets a distinct
        /// OrderSerialNumber.
        /// </summary>
        int sn;

        /// <summary>
        /// WS_AddMore takes an array and returns the saved objects; the first is cast back so
        /// callers can use stored values such as ID.
        /// </summary>
        T Add<T>(T obj) => (T)ws.WS_AddMore("127.0.0.1", "1", "admin", "", new object[] { obj })[0];
        /// <summary>
        /// Short tuple builder for the (goods, count) lines of Order and the (pay mode, amount)
        /// lines of Pos.
        /// </summary>
        static Tuple<A, B> L<A, B>(A a, B b) => Tuple.Create(a, b);

        public ReportDay()
        {
            var dept = Add(new SyDepartmentEx { DepartmentCode = u, DeparmentName = "营销" + u });
            emp = Add(new SyEmployeeEx { UserNo = u, EmpName = "订房" + u, DepartmentID = dept.ID });
            emp2 = Add(new SyEmployeeEx { UserNo = "L" + u, EmpName = "领班" + u, DepartmentID = dept.ID });
            var ptype = Add(new BaProduceTypeEx { TypeName = "酒水" + u, TypeCode = u, IsEnabled = true });
            site = Add(new BaProduceSiteEx { ProduceSiteName = "吧台" + u, ProduceTypeID = ptype.ID, ComputerName = "KTV-Default", PrintCopy = 1, IsEnabled = true });
            var area = Add(new RmRoomAreaEx { AreaCode = u, AreaName = "A区" + u, IsEnabled = true });
            Func<string, RmRoomEx> room = n =>
            {
                // Rooms carry ServiceRate 10 and PresentRate 10; with V1's 110 consumption this
                // matches the 11 maximum-gift figure expected in the reservation report.
                var r = Add(new RmRoomEx { RoomName = n, RoomAreaID = area.ID, RoomType = "中包", RoomStateID = 1, PriceScheme = 1, CheckOutMode = "后结", ServiceRate = 10, PresentRate = 10 });
                // Every room is linked to the one bar site, which is why the BOM report lists 吧台
                // as the produce site.
                Add(new BaProductSiteRoomEx { ProductSiteID = site.ID, RoomID = r.ID });
                return r;
            };
            r1 = room("V1" + u); r2 = room("V2" + u); r4 = room("V4" + u); r5 = room("V5" + u);
            var type = Add(new OpGoodsTypeEx { TypeCode = u, TypeName = "酒水" + u, DisplayOrder = 1, IsEnabled = true });
            // 酒水：营业、收服务费、落单与订房提成，按配方出原料；果盘：非营业
            Func<string, decimal, decimal, string, OpGoodsEx> goods = (n, price, cost, bom) => Add(new OpGoodsEx { GoodsName = n + u, Unit = bom == null ? "份" : "瓶",
                GoodsTypeID = type.ID, ProduceTypeID = ptype.ID, RoomPrice = price, CostPrice = cost, IsBusiness = bom != null, IsZuidixiao = true, IsFuwufei = bom != null,
                IsTichengLuodan = bom != null, IsTichenDingfang = bom != null, GoodsBom = bom, IsRoomVisible = true });
            // Beer sells at 20, costs 8 and uses 2 grams of malt per bottle, so the day's 5
            // bottles produce the 10 grams checked in the BOM report.
            beer = goods("啤酒", 20, 8, "麦芽" + u + ":2:克");
            // Fruit has no BOM, so it is not a business item, takes no service charge and earns no
            // commission; V1's service charge is therefore 6, on the 60 of beer only.
            fruit = goods("果盘", 50, 15, null);
            cola = goods("可乐", 10, 3, "糖浆" + u + ":1:升");
            Func<string, bool, BaPayModeEx> mode = (n, truePay) => Add(new BaPayModeEx { PayModeName = n + u, IsTruePay = truePay, IsUsing = true });
            // Only cash is a true payment, which is why the collected total in the receipts
            // summary adds up just the cash lines.
            cash = mode("现金", true); cardPay = mode("会员卡", false); sign = mode("签单", false); credit = mode("记账", false);
            store = Add(new StStoreEx { StockName = "总仓" + u, IsEnabled = true });
            bar = Add(new StStoreEx { StockName = "吧仓" + u, IsEnabled = true });
            malt = Add(new StGoodsEx { GoodsName = "麦芽" + u, Unit = "克", GoodsTypeID = Add(new StGoodsTypeEx { TypeName = "原料" + u, IsEnabled = true }).ID });

            // 上一班：订房、赠送、收银后营业结束（其他测试未结的单据一并结掉），当天各视图先有了行；名字不带后缀结尾，不在取行之列
            var prev = new SyEmployeeEx { EmpName = "前班" };
            var snack = Add(new OpGoodsEx { GoodsName = u + "小吃", Unit = "份", GoodsTypeID = type.ID, ProduceTypeID = ptype.ID, RoomPrice = 30 });
            var r0 = room(u + "V0");
            Book(r0, prev);
            r0 = Open(r0);
            Order(r0, prev, null, L(snack, 1));
            Order(r0, prev, "员工赠送", L(snack, 1));
            // The payment uses a bare 现金 mode without the suffix; only its PayModeName reaches the
            // receipt, and it is never the cardPay instance.
            Pos(r0, 30, "", L(new BaPayModeEx { PayModeName = "现金" }, 30m));
            ws.DoBalance(client);
            // Baseline taken after the prior close and before any of this day's business.
            before = Globals();

            var pos1 = BuildDay();
            ws.DoBalance(client);
            // The first receipt is reloaded after the close so its BalanceDate gives the closed
            // business day; open is the business date the service reports afterwards.
            pos1.Load();
            closed = DateTime.Parse(pos1.BalanceDate);
            open = DateTime.Parse(new AppFun().GetCurBalanceDate());
            // after minus before is the closed day's effect on site totals and opened minus after
            // the new day's, which is how Delta reads them.
            after = Globals();
            BuildOpenDay();
            opened = Globals();
        }

        #region 业务（与客户端一样调用）

        OpReservationEx Book(RmRoomEx r, SyEmployeeEx by)
        {
            // The booking code is BK plus ten GUID characters; the room takes it as RoomOpCode
            // before being set to the booked state.
            var res = Add(new OpReservationEx { OpCode = "BK" + Guid.NewGuid().ToString("N").Substring(0, 10), RoomID = r.ID, GuestName = "王先生", GuestCount = 4,
                ReservationUser = by.EmpName, ReservationTime = DateTime.Now, CreateTime = DateTime.Now, UpdateTime = DateTime.Now });
            r.RoomOpCode = res.OpCode;
            ws.Room_ChangeState(r, EnumRoomState.订房, client);
            return res;
        }

        RmRoomEx Open(RmRoomEx r)
        {
            // Room_Open returns an empty string on success, the convention asserted for each
            // service call here; the room is reloaded so later steps see what opening stored, such
            // as the RoomOpCode used by Order and Pos.
            Assert.Equal("", ws.Room_Open(new OpOpenRoomEx { RoomID = r.ID, CheckOutMode = "后结", CreateUserID = 1, CreateUserName = "admin", IsService = true, ServiceRate = 10, DiscountRate = 100 }, client, false));
            return new RmRoomEx().Room_Load(r.ID);
        }

        /// <summary>点单，或按赠送方式赠送：每行 (菜品, 数量)，按包房价</summary>
        OpOrdersEx Order(RmRoomEx r, SyEmployeeEx by, string presentWay, params Tuple<OpGoodsEx, int>[] lines)
        {
            // Without presentWay the order type is 落单 and goes through Room_Order; with one it is
            // 赠送 and goes through Room_Present.
            var main = new OpOrdersEx { RoomID = r.ID, OpCode = r.RoomOpCode, OrderType = presentWay == null ? "落单" : "赠送", CreateUserID = by.ID, CreateUserName = by.EmpName };
            // Lines are priced at the goods' RoomPrice: 3 beers give Price 20 and SubTotal 60;
            // IsBusiness is copied from the goods.
            var details = lines.Select(l => new OpOrderDetailEx { GoodsID = l.Item1.ID, Goods = l.Item1, GoodsCount = l.Item2, Price = l.Item1.RoomPrice, SubTotal = l.Item1.RoomPrice * l.Item2,
                OrderSerialNumber = (++sn).ToString(), OrderUserName = by.EmpName, IsPresent = presentWay != null, PresentWay = presentWay, IsBusiness = l.Item1.IsBusiness }).ToArray();
            Assert.Equal("", presentWay == null ? ws.Room_Order(by, main, details, null, client) : ws.Room_Present(by, main, details, client));
            return main;
        }

        /// <summary>算账后收银：付款行 (付款方式, 金额)，会员卡行带卡号</summary>
        OpPosEx Pos(RmRoomEx r, decimal truePay, string duty, params Tuple<BaPayModeEx, decimal>[] pays)
        {
            // The room is recalculated first so the TotalAmount read back includes service charge:
            // 116 for V1, against which truePay 115 leaves a rounding-off of 1.
            Assert.Equal("", ws.OpenRoom_Calc(r, null, client));
            var pos = new OpPosEx { PosMode = "营业收入", OpCode = r.RoomOpCode, RoomID = r.ID, TotalAmount = ws.Room_GetOpenRoom(r, client).TotalAmount, TruePayAmount = truePay,
                PosUserID = 1, PosUserName = "admin", DutyUserName = duty, UpdateUserID = 1 };
            // A payment row gets the card number only when its mode is the exact cardPay instance.
            var details = pays.Select(p => new OpPosDetailEx { PayModeName = p.Item1.PayModeName, Amount = p.Item2, MemberCard = p.Item1 == cardPay ? card.CardNo : null }).ToArray();
            // Every order sharing the room's OpCode is loaded and handed over with the receipt.
            Assert.Equal("", ws.Room_Pos(r, pos, details, new OpOrdersEx { OpCode = r.RoomOpCode }.LoadAll("OpCode"), client));
            return pos;
        }

        /// <summary>
        /// V1：领班订房，开房后订房人改为订房员工；点 3 啤酒 + 1 果盘（消费 110，服务费 6，应收 116），员工赠送 2 果盘，现金 65 + 会员卡 50 收 115。
        /// V2：自来客点 2 啤酒 + 1 果盘，取消果盘（应收 44），签单 30 + 记账 14，记账部分以现金还清。
        /// 会员卡开卡实收 500 赠 100，充值 200，收银扣 50（先扣赠送），退款 10 回赠送余额。存 6 瓶啤酒取 2。麦芽采购 24、回收 2、领料出库 6
        /// </summary>
        OpPosEx BuildDay()
        {
            var res = Book(r1, emp2);
            r1 = Open(r1);
            // After opening, the booking's reserver changes from emp2 to emp and is saved and
            // logged, giving the single edit-report row and op-log entry checked in
            // Reservations_OpLog.
            res.ReservationUser = emp.EmpName;
            ws.WS_EditMore("127.0.0.1", "1", "admin", "", new object[] { res });
            Assert.Equal("", ws.Op_Log(r1, "修改订房人", "房台号：" + r1.RoomName + "；原订房人：" + emp2.EmpName + "；修改后订房人：" + emp.EmpName + "；责任人：" + emp.EmpName + "；操作人：admin", client));

            // The card starts with its balances already set: 500 charged plus 100 gift makes 600;
            // Member_Add then issues it against a cash payment written as name|500.
            card = Add(new MbCardEx { CardTypeID = Add(new MbCardTypeEx { TypeName = "金卡" + u }).ID, CardNo = "C" + u, Status = "未发卡", ExpireTime = DateTime.Now.AddYears(1), CreateTime = DateTime.Now,
                CurrentAmount = 600, CurrentChargeAmount = 500, TotalChargeAmount = 500, CurrentPresentAmount = 100, TotalPresentAmount = 100 });
            Assert.Equal("", ws.Member_Add(new MbMemberEx { MemberName = "会员" + u, Telephone = "138" + u, CreateTime = DateTime.Now }, card, cash.PayModeName + "|500", emp.EmpName, client));
            // Charging 200 in cash takes the balance to 800.
            Assert.Equal("", ws.Card_Charge(card, cash.PayModeName + "|200", 200, null, emp.EmpName, client));

            Order(r1, emp, null, L(beer, 3), L(fruit, 1));
            Order(r1, emp, "员工赠送", L(fruit, 2));
            // V1: 60 + 50 = 110 consumption, 6 service charge, 116 due; 65 cash plus 50 from the
            // card makes 115.
            var pos1 = Pos(r1, 115, "", L(cash, 65m), L(cardPay, 50m));
            // A refund of 10 after the 50 deduction; the member reports expect it back in the gift
            // balance, leaving 60 there and 760 in total.
            Assert.Equal("", ws.Card_ReturnMoney(card, 10, 0, 10, emp.EmpName, "退单", client));

            r2 = Open(r2);
            // The returned main order's ID locates V2's fruit line by OrderID and GoodsID.
            var cancel = new OpOrderDetailEx { OrderID = Order(r2, emp, null, L(beer, 2), L(fruit, 1)).ID, GoodsID = fruit.ID };
            cancel.Load("OrderID", "GoodsID");
            cancel.IsCanceled = true; cancel.CancelUserName = "admin"; cancel.CancelTime = DateTime.Now;
            // Saving the cancelled fruit drops V2 to 40 consumption plus 4 service charge, 44 due,
            // paid as 30 signed and 14 on credit.
            ws.WS_EditMore("127.0.0.1", "1", "admin", "", new object[] { cancel });
            var pos2 = Pos(r2, 44, emp.EmpName, L(sign, 30m), L(credit, 14m));
            // Settles the 14 on credit in cash against the same receipt, giving the separate 记账还款
            // bill row and the 14 repayment total.
            Assert.Equal("", ws.Jizhang_Pos(new OpPosEx { ID = pos2.ID, RoomID = r2.ID, PosCode = pos2.PosCode, PosUserID = 1, PosUserName = "admin", DutyUserName = emp.EmpName, UpdateUserID = 1 },
                new[] { new OpPosDetailEx { PayModeName = cash.PayModeName, Amount = 14 } }, client));

            keep = ws.KeepBeer_Add(new OpKeepBeerEx { RoomID = r1.ID, RoomName = r1.RoomName, ReservationUser = emp.EmpName, Customer = "赵先生", GoodsID = beer.ID, GoodsName = beer.GoodsName,
                KeepNum = 6, RemainNum = 6, Unit = "瓶", KeepDate = DateTime.Now, ExpireDate = DateTime.Today.AddDays(30), DutyUser = emp.EmpName, ProduceSiteID = site.ID,
                ProduceSite = site.ProduceSiteName, BalanceDate = new AppFun().GetCurBalanceDate() }, client);      // 存酒单的营业日期由客户端填
            // The keep object passed to PickBeer_Add already shows 4 left after taking 2 of the 6
            // bottles, as the wine reports expect.
            keep.RemainNum = 4;
            Assert.NotNull(ws.PickBeer_Add(new OpPickBeerEx { KeepBeerID = keep.ID, GoodsID = beer.ID, GoodsName = beer.GoodsName, PickNum = 2, Unit = "瓶", DutyUser = emp.EmpName,
                RoomID = r1.ID, RoomName = r1.RoomName, OpCode = r1.RoomOpCode }, keep, client));

            // Every stock line prices malt at 5, so SubTotal is 5 × qty: 24 gives 120 and 2 gives
            // 10.
            Func<string, StStoreEx, decimal, string, StStockIEx> stockIn = (t, s, qty, remarks) => new StStockIEx { StockInType = t, StockInDate = DateTime.Today.ToString("yyyy-MM-dd"),
                StockID = s.ID, StockName = s.StockName, ProviderID = 1, ProviderName = "供应商" + u, GoodsID = malt.ID, GoodsName = malt.GoodsName, Unit = "克", Price = 5, Qty = qty,
                SubTotal = 5 * qty, DutyUser = emp.EmpName, Remarks = remarks };
            Assert.Equal("", ws.StockIn_Add(new[] { stockIn("采购入库", store, 24, null) }, client));
            // The recycle entry into the bar store carries V1's name in Remarks, which the recycle
            // report shows as its room.
            Assert.Equal("", ws.StockIn_Add(new[] { stockIn("回收入库", bar, 2, r1.RoomName) }, client));
            // Moving 6 from the main store to the bar leaves 24 − 6 = 18 in the main store, worth
            // 90 at 5 each.
            Assert.Equal("", ws.StockOut_Add(new[] { new StStockOEx { StockOutType = "领料出库", StockOutDate = DateTime.Today.ToString("yyyy-MM-dd"), SrcStockID = store.ID,
                SrcStockName = store.StockName, DesStockID = bar.ID, DesStockName = bar.StockName, GoodsID = malt.ID, GoodsName = malt.GoodsName, Unit = "克", Price = 5, Qty = 6,
                SubTotal = 30, DutyUser = emp.EmpName } }, client));
            // Returned so the constructor can read the closed day's BalanceDate after DoBalance.
            return pos1;
        }

        /// <summary>V4：领班订房开房点 4 可乐，领班超送 1 可乐，现金收 44；V5：自来客点 1 可乐未买单</summary>
        void BuildOpenDay()
        {
            Book(r4, emp2);
            r4 = Open(r4);
            Order(r4, emp2, null, L(cola, 4));
            // V4: 4 colas at 10 are 40, service 4, 44 due; the extra cola given as 超送 is worth 10
            // and costs 3.
            Order(r4, emp2, "超送", L(cola, 1));
            Pos(r4, 44, "", L(cash, 44m));
            // V5 is opened and ordered but never paid, so it counts as 10 pending in the overview.
            r5 = Open(r5);
            Order(r5, emp2, null, L(cola, 1));
        }

        #endregion

        /// <summary>不能按本营业日的东西取行的全场合计（前一日到当前营业日）</summary>
        Dictionary<string, decimal> Globals()
        {
            // The window runs from the day before the current business date up to it; every
            // snapshot uses the same window, so differences isolate what happened between
            // snapshots.
            DateTime d = DateTime.Parse(new AppFun().GetCurBalanceDate()), from = d.AddDays(-1);
            var g = new Dictionary<string, decimal>();
            // Bill-summary rows are keyed by category, and a repeated category overwrites the
            // earlier amount.
            foreach (var b in ws.RptBillSum_GetAll(from, d, null, null, null)) g[b.类别] = b.金额;
            var t = ws.Manage_ReserTimeView(from, d, "", client);
            g["订房次数"] = t.Sum(x => x.ReserTimes); g["订房开房次数"] = t.Sum(x => x.OpenroomTimes);
            var a = ws.Manage_ReserAmountView(from, d, "", client);
            g["订房金额"] = a.Sum(x => x.ReserAmount); g["订房总金额"] = a.Sum(x => x.TotalAmount);
            g["开房次数"] = ws.Manage_OpenRoomView(from, d, "", client).Sum(x => x.OpenRoomTimes);
            // Gift amounts are stored per way under 赠送方式 followed by the way's name.
            foreach (var p in ws.Manage_PrtPieView(from, d, "", client)) g["赠送方式" + p.PresentWay] = p.Amount;
            var rate = ws.Manage_PrtRateView(from, d, "", client);
            g["赠送额"] = rate.Sum(x => x.PrtAmt); g["收款额"] = rate.Sum(x => x.TotalAmount);
            var o = ws.Manage_Overview(client);
            // Every public field declared directly on MngOverview is copied under its own name as
            // a decimal; inherited fields are skipped.
            foreach (var f in typeof(MngOverview).GetFields().Where(f => f.DeclaringType == typeof(MngOverview))) g[f.Name] = Convert.ToDecimal(f.GetValue(o));
            return g;
        }
    }

    /// <summary>
    /// 报表与经理查询：营业结束的那天和当前营业日，数字按上面的单据手算
    /// </summary>
    public class ReportTests : IClassFixture<ReportDay>
    {
        private readonly ReportDay d;
        private readonly WebServiceEx ws;
        private readonly DateTime closed, open;

        public ReportTests(ReportDay day)
        {
            d = day; ws = day.ws; closed = day.closed; open = day.open;
        }

        /// <summary>一行报表写成 "a|b|c"，金额去掉多余的 0，名字去掉本营业日的后缀</summary>
        private string Row(params object[] v) => string.Join("|", v.Select(x => x is decimal m ? m.ToString("0.##") : Convert.ToString(x))).Replace(d.u, "");

        /// <summary>
        /// Null results count as empty; rows whose key ends with u are kept, formatted by Row
        /// (60.00 becomes 60, u removed) and sorted ordinally so expected arrays have a fixed
        /// order.
        /// </summary>
        private IEnumerable<string> Rows<T>(IEnumerable<T> rows, Func<T, string> key, Func<T, object[]> cols) =>
            (rows ?? new T[0]).Where(x => key(x) != null && key(x).EndsWith(d.u)).Select(x => Row(cols(x))).OrderBy(s => s, StringComparer.Ordinal);

        /// <summary>全场合计：营业结束带来的变化、新营业日带来的变化</summary>
        private decimal[] Delta(string key)
        {
            Func<Dictionary<string, decimal>, decimal> v = g => g.ContainsKey(key) ? g[key] : 0;
            // A key missing from a snapshot counts as 0; the first element is the closed day's
            // change, the second the new day's.
            return new[] { v(d.after) - v(d.before), v(d.opened) - v(d.after) };
        }

        [Fact]
        public void Sales_Gifts_Cancel_Commission()
        {
            Func<DateTime, IEnumerable<string>> order = t => Rows(ws.RptOrder_GetAll(t, t, null, null, null), x => x.房台, x => new object[] { x.房台, x.员工, x.菜品, x.数量, x.金额小计, x.成本, x.是否赠送 });
            // The closed-day rows leave out V4 and V5; V2's cancelled fruit is absent, and beer
            // cost is 3 × 8 = 24.
            Assert.Equal(new[] { "V1|订房|啤酒|3|60|24|买", "V1|订房|果盘|1|50|15|买", "V1|订房|果盘|2|100|30|送", "V2|自来客|啤酒|2|40|16|买" }, order(closed).Where(s => !s.StartsWith("V4") && !s.StartsWith("V5")));
            Assert.Equal(new[] { "V4|领班|可乐|1|10|3|送", "V4|领班|可乐|4|40|12|买", "V5|自来客|可乐|1|10|3|买" }, order(open).Where(s => s.StartsWith("V4") || s.StartsWith("V5")));
            Assert.Equal(new[] { "V1|3|24", "V2|2|16" }, Rows(ws.RptOrder_GetOne(closed, closed, d.beer.GoodsName), x => x.房台, x => new object[] { x.房台, x.数量, x.成本 }));

            // 菜品汇总：买、送、出品；销售：成本、销售、赠送合计（成本是整行的成本）；原料：啤酒 5 瓶 × 2 克，可乐 6 瓶（含送）× 1 升
            Func<DateTime, IEnumerable<string>> sum = t => Rows(ws.RptOrderSum_GetAll(t, t, null, null, null), x => x.菜品, x => new object[] { x.菜品, x.买, x.单买, x.送, x.出品总计 });
            Func<DateTime, IEnumerable<string>> sell = t => Rows(ws.RptOrderSell_GetAll(t, t, null, null, null), x => x.菜品, x => new object[] { x.菜品, x.买, x.送, x.成本合计, x.销售合计, x.赠送合计 });
            Func<DateTime, IEnumerable<string>> bom = t => Rows(ws.RptGoodsBomSum_GetAll(t, t, null, null, null), x => x.菜品, x => new object[] { x.出品点, x.菜品, x.数量, x.单位 });
            // Beer is 3 + 2 bought; fruit has V1's 1 bought and 2 given, so 3 produced, with V2's
            // cancelled one not counted.
            Assert.Equal(new[] { "啤酒|5|5|0|5", "果盘|1|1|2|3" }, sum(closed).Where(s => !s.StartsWith("可乐")));
            Assert.Equal(new[] { "可乐|5|5|1|6" }, sum(open).Where(s => s.StartsWith("可乐")));
            // Costs cover all units produced: beer 5 × 8 = 40, fruit 3 × 15 = 45.
            Assert.Equal(new[] { "啤酒|5|0|40|100|0", "果盘|1|2|45|50|100" }, sell(closed).Where(s => !s.StartsWith("可乐")));
            // Cola cost 6 × 3 = 18 includes V5's unpaid bottle and V4's given one.
            Assert.Equal(new[] { "可乐|5|1|18|50|10" }, sell(open).Where(s => s.StartsWith("可乐")));
            Assert.Equal(new[] { "吧台|麦芽|10|克" }, bom(closed).Where(s => s.Contains("麦芽")));
            Assert.Equal(new[] { "吧台|糖浆|6|升" }, bom(open).Where(s => s.Contains("糖浆")));

            // V1's gift is 2 fruit at 50, 100 in total, costing 15 each and 30 together, by emp of
            // department 营销.
            Assert.Equal(new[] { "V1|订房|营销|员工赠送|果盘|2|100|15|30" }, Rows(ws.RptPresent_GetAll(closed, closed, null, null, null), x => x.房台,
                x => new object[] { x.房台, x.赠送人, x.部门, x.赠送方式, x.菜品, x.数量, x.金额小计, x.成本价, x.成本小计 }).Where(s => s.StartsWith("V1")));
            Assert.Equal(new[] { "V4|领班|超送|可乐|1|10" }, Rows(ws.RptPresent_GetAll(open, open, null, null, null), x => x.房台,
                x => new object[] { x.房台, x.赠送人, x.赠送方式, x.菜品, x.数量, x.金额小计 }).Where(s => s.StartsWith("V4")));
            Func<DateTime, IEnumerable<string>> presentSum = t => Rows(ws.RptPresentSum_GetAll(t, t, null, null, null), x => x.菜品, x => new object[] { x.菜品, x.数量, x.金额小计, x.成本合计 });
            Assert.Equal(new[] { "果盘|2|100|30" }, presentSum(closed).Where(s => s.StartsWith("果盘")));
            Assert.Equal(new[] { "可乐|1|10|3" }, presentSum(open).Where(s => s.StartsWith("可乐")));
            // Only V2's cancelled fruit appears, cancelled by admin.
            Assert.Equal(new[] { "V2|果盘|1|50|admin" }, Rows(ws.RptOrderCancel_GetAll(closed, closed, null, null, null), x => x.房台, x => new object[] { x.房台, x.菜品, x.数量, x.金额小计, x.取消人 }));

            // 落单提成：只算提成菜品的买单行
            Assert.Equal(new[] { "营销|订房|啤酒|2", "营销|订房|啤酒|3" }, Rows(ws.RptEmpDDTC_GetAll(closed, closed, null, null, null), x => x.员工, x => new object[] { x.部门, x.员工, x.菜品, x.数量 }));
            // emp's beer lines, 3 in V1 and 2 in V2, add to 5 worth 100; fruit isn't a commission
            // item.
            Assert.Equal(new[] { "营销|订房|啤酒|5|100" }, Rows(ws.RptEmpDDTCHZ_GetAll(closed, closed, null, null, null), x => x.员工, x => new object[] { x.部门, x.员工, x.菜品, x.数量, x.金额 }));
        }

        [Fact]
        public void CashAndBills()
        {
            // The card payment carries card number C once the suffix is stripped; V2's rows show
            // emp as handler because Pos received emp's name as duty.
            Assert.Equal(new[] { "V1|后结|会员卡|50||C", "V1|后结|现金|65||", "V2|后结|签单|30|订房|", "V2|后结|记账|14|订房|" },
                Rows(ws.RptPos_GetAll(closed, closed, null, null, null), x => x.房台, x => new object[] { x.房台, x.结账方式, x.付款方式, x.金额, x.经办人, x.会员卡号 }));
            // 毛利润 = 实收 - 成本（V1：24 + 15 + 30；V2：16）；记账还款单不对应开房
            Assert.Equal(new[] { "V1|110|       100%|6|116|1|115|现金:65,会员卡:50,|营业收入|46", "V2|0||0|14|0|14|现金:14,|记账还款|0",
                "V2|40|       100%|4|44|0|44|签单:30,记账:14,|营业收入|28" }, Rows(ws.RptBill_GetAll(closed, closed, null, null, null), x => x.房台,
                x => new object[] { x.房台, x.消费金额, x.折扣率, x.服务费, x.应收金额, x.抹零, x.实收金额, x.付款方式, x.收入类别, x.毛利润 }));
            // V2's credit bill is marked repaid after Jizhang_Pos.
            Assert.Equal(new[] { "V2|44|签单:30,记账:14,|订房|是" }, Rows(ws.RptBillJizhang_GetAll(closed, closed, null, null, null), x => x.房台, x => new object[] { x.房台, x.实收金额, x.付款摘要, x.担保人, x.是否还款 }));
            Assert.Equal(new[] { "订房|44" }, Rows(ws.RptBillQiandan_GetAll(closed, closed, null, null, null), x => x.签单人, x => new object[] { x.签单人, x.签单金额 }));
            // The day before the closed day has no signed bills under these names.
            Assert.Empty(Rows(ws.RptBillQiandan_GetAll(closed.AddDays(-1), closed.AddDays(-1), null, null, null), x => x.签单人, x => new object[] { x.签单人 }));
            Assert.Equal(new[] { "V2|40|4|44|签单:30,记账:14,|订房" }, Rows(ws.RptBillQiandanDetail_GetAll(closed, closed, d.emp.EmpName), x => x.房台,
                x => new object[] { x.房台, x.消费金额, x.服务费, x.实收金额, x.付款摘要, x.签单人 }));

            // 收款汇总：各段按付款方式，实收只算实收方式（现金 65 + 还款 14 + 开卡 500 + 充值 200）
            Assert.Equal(new[] { "会员卡|50", "现金|14", "现金|200", "现金|500", "现金|65", "现金|779", "签单|30", "记账|14" },
                Rows(ws.RptBillSum_GetAll(closed, closed, null, null, null), x => x.类别, x => new object[] { x.类别, x.金额 }));
            // Closed-day changes: business income 115 + 44 = 159, card income 500 + 200 = 700,
            // receipts 779 as above, gifts 100, all of them staff gifts.
            Assert.Equal(new[] { 159m, 14m, 700m, 500m, 200m, 779m, 100m, 100m }, new[] { "营业收入合计", "记账还款合计", "会员卡收入合计", "会员开卡", "会员充值", "实收金额合计", "赠送合计", "员工赠送" }
                .Select(k => Delta(k)[0]));
        }

        [Fact]
        public void Reservations_OpLog()
        {
            Func<DateTime, DateTime, SyEmployeeEx, IEnumerable<string>> res = (f, t, e) => Rows(ws.RptReservation_GetAll(f, t, null, e, null), x => x.房号, x => new object[] { x.房号, x.员工, x.部门,
                x.消费金额, x.房台最大赠送额, x.应收金额, x.实收金额, x.服务费, x.抹零, x.付款方式, x.会员卡赠, x.订房提成, x.员工赠送, x.超送 });
            // V1: maximum gift 11 is 10% of 110, card gift 50 is the deduction taken from the gift
            // balance, reservation commission 60 is the beer only, staff gift 100.
            Assert.Equal(new[] { "V1|订房|营销|110|11|116|115|6|1|现金:65.00,会员卡:50.00,|50|60|100|0" }, res(closed, closed, d.emp));
            Assert.Equal(new[] { "V4|领班|营销|40|4|44|44|4|0|现金:44.00,|0|40|0|10" }, res(open, open, d.emp2));
            // 从前一天到当前营业日的范围：未结账单的付款方式也载入
            Assert.Equal(new[] { "V4|领班|营销|40|4|44|44|4|0|现金:44.00,|0|40|0|10" }, res(open.AddDays(-1), open, d.emp2));
            Func<DateTime, IEnumerable<string>> sum = t => Rows(ws.RptReservationSum_GetAll(t, t, null, null, null), x => x.员工, x => new object[] { x.部门, x.员工, x.订房次数, x.开房次数, x.实收金额, x.抹零合计, x.订房提成 });
            // emp booked and opened once, received 115, rounded off 1 and earned 60 commission.
            Assert.Equal(new[] { "营销|订房|1|1|115|1|60" }, sum(closed).Where(s => s.Contains("订房|")));
            Assert.Equal(new[] { "营销|领班|1|1|44|0|40" }, sum(open).Where(s => s.Contains("领班|")));

            // The edit report is queried by calendar date, today to tomorrow, since the booker
            // change was logged at run time.
            Assert.Equal(new[] { "V1|领班|订房|订房|admin" }, Rows(ws.RptReservationEdit_GetAll(DateTime.Today, DateTime.Today.AddDays(1), d.client), x => x.房台号, x => new object[] { x.房台号, x.原订房人, x.修改后订房人, x.责任人, x.操作人 }));
            Assert.Equal("admin", ws.Op_Log_Get(d.r1, "修改订房人", DateTime.Today, DateTime.Today.AddDays(1), d.client).Single().CreateUserName);
        }

        [Fact]
        public void MemberCards()
        {
            // 余额 600 + 200 - 50 + 10；累计消费 = 累计充值 + 累计赠送 - 余额
            Assert.Equal(new[] { "金卡|会员|C|138|760|700|60|700|100|40|正常" }, Rows(ws.RptMemberCard_GetAll(closed, closed), x => x.卡号,
                x => new object[] { x.卡类型, x.会员名, x.卡号, x.电话, x.当前余额, x.当前充值余额, x.当前赠送余额, x.累计充值额, x.累计赠送额, x.累计消费额, x.状态 }));
            // 按卡号取行：删掉的卡留下的事件可能挂在重用的卡 ID 上
            string no = d.card.CardNo;
            // Balance after each event: 600 on opening, 800 after charging, 750 after deducting
            // 50, 760 after refunding 10; total consumption goes from 50 to 40.
            Assert.Equal(new[] { "会员充值|200|0|200|0||800|0", "会员开卡|500|100|600|0||600|0", "会员扣款|0|0|0|50|V1消费扣款|750|50", "会员退款|0|0|0|-10|退单|760|40" },
                Rows(ws.RptMemberCardUse_GetAll(closed, closed, "", no), x => x.卡号, x => new object[] { x.事件, x.实收金额, x.赠送金额, x.充值金额, x.扣款金额, x.操作原因, x.当前余额, x.累计消费额 }));
            // Both funding events were paid in cash with emp as responsible person.
            Assert.Equal(new[] { "金卡|会员|C|200|0|200|现金|200|订房", "金卡|会员|C|500|100|600|现金|500|订房" }, Rows(ws.RptMemberCardCharge_GetAll(closed, closed, "", no), x => x.卡号,
                x => new object[] { x.卡类型, x.会员名, x.卡号, x.实收金额, x.赠送金额, x.充值金额, x.收款方式, x.责任人 }));
            // 消费：收银扣款先扣赠送；退款记负数
            Assert.Equal(new[] { "金卡|会员|C|会员扣款|50|0|50|V1消费扣款|admin", "金卡|会员|C|会员退款|-10|0|-10|退单|订房" }, Rows(ws.RptMemberCardConsume_GetAll(closed, closed, "", no), x => x.卡号,
                x => new object[] { x.卡类型, x.会员名, x.卡号, x.事件, x.扣款金额, x.充值扣款, x.赠送扣款, x.操作原因, x.责任人 }));
        }

        [Fact]
        public void StockAndWine()
        {
            // 库存按日历日期与存酒时的营业日期记
            DateTime today = DateTime.Today, keepDay = DateTime.Parse(d.keep.BalanceDate);
            // Main store: 24 in, 6 out, 18 left at 5, worth 90.
            Assert.Equal(new[] { "总仓|原料|麦芽|18|24|6|18|5|90" }, Rows(ws.RptStore_GetAll(today, today, d.store), x => x.库房,
                x => new object[] { x.库房, x.货品分类, x.货品, x.数量, x.入库数量, x.出库数量, x.结余数量, x.进货价格, x.小计 }));
            Assert.Equal(new[] { "吧仓|供应商|麦芽|2|5|10|", "总仓|供应商|麦芽|24|5|120|" }, Rows(ws.RptStockIn_GetAll(today, today.AddDays(1)), x => x.货品,
                x => new object[] { x.库房, x.供应商, x.货品, x.数量, x.进货价格, x.小计, x.状态 }));
            Assert.Equal(new[] { "总仓|吧仓|麦芽|6|5|30|" }, Rows(ws.RptStockOut_GetAll(today, today.AddDays(1)), x => x.货品, x => new object[] { x.发出仓库, x.提货仓库, x.货品, x.数量, x.进货价格, x.小计, x.状态 }));
            Assert.Equal(new[] { "吧仓|订房|麦芽|2|V1" }, Rows(ws.RptRecyle_GetAll(today, today), x => x.货品, x => new object[] { x.回收点, x.回收人, x.货品, x.数量, x.房台 }));
            // V1's keep: 6 stored by emp at the bar site, 4 left after the pick.
            Assert.Equal(new[] { "V1|订房|赵先生|啤酒|6|4|订房|吧台" }, Rows(ws.RptKeep_GetAll(keepDay, keepDay), x => x.品名,
                x => new object[] { x.房台, x.订房人, x.客人, x.品名, x.存酒数量, x.现有数量, x.存酒人, x.存酒出品点 }));
            // The pick row's serial is V1's RoomOpCode.
            Assert.Equal(new[] { "啤酒|6|4|订房|2|V1|" + d.r1.RoomOpCode }, Rows(ws.RptPick_GetAll(keepDay, keepDay), x => x.品名,
                x => new object[] { x.品名, x.存酒数量, x.现有数量, x.取酒人, x.取酒数量, x.房台, x.流水号 }));
        }

        [Fact]
        public void ManagerViews()
        {
            // 营业结束：订房 1 次（V1），开房 2 次；订房收款 115，总收款 115 + 44 + 还款 14；员工赠送 100
            // 新营业日：订房 1 次（V4），开房 2 次；收款 44；超送 10
            var keys = new[] { "订房次数", "订房开房次数", "订房金额", "订房总金额", "开房次数", "赠送方式员工赠送", "赠送方式超送", "赠送额", "收款额" };
            // Values pair up per key as closed-day then new-day change, so 173 and 44 belong to
            // 订房总金额 and again to 收款额; 173 is 115 + 44 + the 14 repayment.
            Assert.Equal(new[] { 1m, 1, 2, 2, 115, 44, 173, 44, 2, 2, 100, 0, 0, 10, 100, 10, 173, 44 }, keys.SelectMany(k => Delta(k)));
            // 当前营业日总览：V5 在消费，V4 已收银；已收 44，未买单 10；自来客 1；消费 40 + 10；超送 10
            var overview = new[] { "RoomOpen", "RoomOpenTotal", "RoomPosed", "PosedAmount", "PosedRoomAmount", "PosingAmount", "ReserTimes", "OpenRoomTimes", "ZilaikeRoomTimes",
                "ConsumeAmount", "PresentAmount", "SuperPresentAmount", "TotalAmount", "SumServiceAmount" };
            // Only the new day's change is taken for each overview field; SumServiceAmount 4 is
            // V4's service charge.
            Assert.Equal(new[] { 1m, 2, 1, 44, 44, 10, 1, 1, 1, 50, 10, 10, 44, 4 }, overview.Select(k => Delta(k)[1]));
            string json = ws.JSON_GetManagerOverView();
            // 54 is the 44 collected plus V5's unpaid 10.
            Assert.Contains("\"PosFinallyAmount\":54.00,", json);
            Assert.Contains("\"CurrentBill\":[{\"PayName\":\"" + d.cash.PayModeName + "\",\"Amount\":44.00}]", json);

            // The range spans closed to open, so both days' bookers appear: emp with 115 and emp2
            // with 44.
            Assert.Equal(new[] { "订房|115", "领班|44" }, Rows(ws.Manage_ReserEmpAmountView(closed, open, "", d.client), x => x.ReservationUser, x => new object[] { x.ReservationUser, x.ReserAmount }));
            Assert.Equal(new[] { "订房|100", "领班|10" }, Rows(ws.Manage_PrtEmpView(closed, open, "", d.client), x => x.OrderUserName, x => new object[] { x.OrderUserName, x.Amount }));
            // 菜品金额与数量：结账的与当前的分行（V5 未买单的可乐也算）
            Assert.Equal(new[] { "可乐|50", "啤酒|100", "果盘|50" }, Rows(ws.Manage_OrderAmtView(closed, open, "", d.client), x => x.GoodsName, x => new object[] { x.GoodsName, x.Amount }));
            Assert.Equal(new[] { "可乐|5", "啤酒|5", "果盘|1" }, Rows(ws.Manage_OrderNumView(closed, open, "", d.client), x => x.GoodsName, x => new object[] { x.GoodsName, x.Num }));
        }
    }
}
