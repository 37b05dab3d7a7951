/*
 * Drives the cashier web service end to end. The constructor seeds an employee, a room area, a
 * produce type, a goods type and two goods through WS_AddMore. Each test then opens its own room
 * with Open, places orders with Order and settles them through Room_Pos or related calls, and
 * reads back bills, pay lines, cards and room state from the database. Every code and name carries
 * uid, and xUnit builds a fresh instance per test, so each test's rows can be found by name
 * without clashing. Tests that change shared system parameters or day counters put them back in
 * finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using cylerel.galbezo.dal;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 收银：结账、修改付款方式、收款查询、发票、记账还款、系统参数、账单金额、营业结束
    /// </summary>
    public class CheckoutTests
    {
        #region 准备数据（客户端经 WS_AddMore 录入房台、菜品、出品点、会员卡，开房下单）

        /// <summary>
        /// One service object per test instance; most calls pass client as the caller's identity.
        /// </summary>
        private readonly WebServiceEx ws = new WebServiceEx();
        private readonly ClientInfo client;
        /// <summary>
        /// Eight hex characters from a new GUID. They suffix every code and name, and the first six
        /// become the employee's UserNo.
        /// </summary>
        private readonly string uid = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly SyEmployeeEx emp;
        private readonly OpGoodsEx fruit, beer;
        private readonly int areaID, produceTypeID;
        /// <summary>
        /// Counts rooms opened by this instance, so each Open call gets a distinct suffix.
        /// </summary>
        private int rooms;

        /// <summary>
        /// Seeds the rows in dependency order. The employee comes first because client needs its
        /// name and ID. Area, produce type and goods type follow, because rooms and goods reference
        /// their IDs. Fruit costs 100 and beer 20, and the expected amounts in every test are built
        /// from these two prices.
        /// </summary>
        public CheckoutTests()
        {
            emp = Add(new SyEmployeeEx { UserNo = uid.Substring(0, 6), EmpName = "收银员" + uid, PosLimit = 100000 });
            client = new ClientInfo { IPAddr = "127.0.0.1", User = emp.EmpName, UserID = emp.ID, ClientModel = "收银模块" };
            areaID = Add(new RmRoomAreaEx { AreaCode = uid, AreaName = "收银区", IsEnabled = true }).ID;
            produceTypeID = Add(new BaProduceTypeEx { TypeName = "厨房" + uid, IsEnabled = true }).ID;
            int typeID = Add(new OpGoodsTypeEx { TypeCode = uid, TypeName = "果盘酒水", IsEnabled = true }).ID;
            fruit = Goods("果盘" + uid, 100, typeID);
            beer = Goods("啤酒" + uid, 20, typeID);
        }

        /// <summary>
        /// Sends one object through WS_AddMore with the admin login and casts the first returned
        /// element back to T. Callers rely on that returned object carrying the ID the service
        /// assigned.
        /// </summary>
        private T Add<T>(T obj) => (T)ws.WS_AddMore("127.0.0.1", "1", "admin", "", new object[] { obj })[0];

        /// <summary>
        /// All three prices are equal, so the RoomPrice used by Order is also the hall and member
        /// price. The flags make each item discountable, service-charged and counted towards
        /// minimum spend, which the BillAmounts cases depend on.
        /// </summary>
        private OpGoodsEx Goods(string name, decimal price, int typeID) => Add(new OpGoodsEx { GoodsName = name, GoodsTypeID = typeID, ProduceTypeID = produceTypeID,
            Unit = "份", HallPrice = price, RoomPrice = price, MemberPrice = price, IsDazhe = true, IsFuwufei = true, IsZuidixiao = true, IsBusiness = true, CostPrice = 10 });

        /// <summary>
        /// Reloads by ID, so values set by the service (RoomOpCode, state, open times) are visible
        /// instead of the stale test object.
        /// </summary>
        private RmRoomEx Load(RmRoomEx room) => new RmRoomEx().Room_Load(room.ID);

        /// <summary>
        /// 开房（服务费 10%）；print 时出品点对应菜品的出品类型并另设"收银"主出品点，出品单和收款单打到默认打印机
        /// </summary>
        private RmRoomEx Open(string mode, bool isMin = false, int min = 0, int rate = 100, bool print = false)
        {
            string no = uid + ++rooms;     // 出品点按名称取用，名称不重复
            var room = Add(new RmRoomEx { RoomName = "C" + no, RoomAreaID = areaID, RoomStateID = (int)EnumRoomState.空房, PriceScheme = 1, CheckOutMode = mode, ServiceRate = 10 });
            // Without print, the site gets produce type -1, which differs from the produceTypeID
            // the goods use. With print, it shares that type, so the goods' produce tickets are
            // routed to this kitchen.
            var site = Add(new BaProduceSiteEx { ProduceSiteName = "厨房" + no, ProduceTypeID = print ? produceTypeID : -1, ComputerName = "KTV-Default", PrintCopy = 1, IsEnabled = true });
            Add(new BaProductSiteRoomEx { ProductSiteID = site.ID, RoomID = room.ID });
            if (print)
            {
                var main = Add(new BaProduceSiteEx { ProduceSiteName = "收银", IsMain = true, ProduceTypeID = -1, ComputerName = "KTV-Default", PrintCopy = 1, IsEnabled = true });
                Add(new BaProductSiteRoomEx { ProductSiteID = main.ID, RoomID = room.ID });
            }
            // An empty string means success; any other text is the service's refusal message. The
            // room is reloaded afterwards because opening assigns the RoomOpCode that Order and
            // PosMain copy.
            Assert.Equal("", ws.Room_Open(new OpOpenRoomEx { RoomID = room.ID, CheckOutMode = mode, CreateUserID = emp.ID, CreateUserName = emp.EmpName,
                IsService = true, ServiceRate = 10, IsMinConsume = isMin, MinConsume = min, DiscountRate = rate }, client, false));
            return Load(room);
        }

        /// <summary>
        /// Builds one order under the room's current open code and one detail per (goods, count)
        /// pair. Details are numbered from 1 and priced at RoomPrice. For example, (fruit, 2),
        /// (beer, 3) gives subtotals 200 and 60. The same order object is returned, so tests use
        /// its ID afterwards.
        /// </summary>
        private OpOrdersEx Order(RmRoomEx room, params (OpGoodsEx goods, int count)[] lines)
        {
            var order = new OpOrdersEx { RoomID = room.ID, OpCode = room.RoomOpCode, OrderType = "落单", CreateUserID = emp.ID, CreateUserName = emp.EmpName };
            var details = lines.Select((l, i) => new OpOrderDetailEx { GoodsID = l.goods.ID, GoodsCount = l.count, Price = l.goods.RoomPrice,
                SubTotal = l.goods.RoomPrice * l.count, OrderSerialNumber = (i + 1).ToString(), OrderUserName = emp.EmpName, PresentWay = "", IsBusiness = true }).ToArray();
            Assert.Equal("", ws.Room_Order(emp, order, details, null, client));
            return order;
        }

        /// <summary>
        /// Header of a 营业收入 bill. Total and paid amounts are set separately so each test states
        /// both; pay lines go to Room_Pos as a separate array.
        /// </summary>
        private OpPosEx PosMain(RmRoomEx room, decimal total, decimal truePay, bool invoice = false) => new OpPosEx { PosMode = "营业收入", OpCode = room.RoomOpCode,
            RoomID = room.ID, TotalAmount = total, TruePayAmount = truePay, PosUserID = emp.ID, PosUserName = emp.EmpName, DutyUserName = emp.EmpName, IsInvoice = invoice };

        /// <summary>
        /// One pay line; card is only given for 会员卡 lines.
        /// </summary>
        private static OpPosDetailEx Pay(string mode, decimal amount, string card = null) => new OpPosDetailEx { PayModeName = mode, Amount = amount, MemberCard = card };

        /// <summary>
        /// 会员卡：余额 300，其中赠送 50
        /// </summary>
        private MbCardEx Card()
        {
            var type = Add(new MbCardTypeEx { TypeName = "金卡" + uid, DisCount = 100, ScoreBili = 1 });
            // The 300 balance is split into 250 charged and 50 present, so the tests can see which
            // part a deduction takes from.
            var card = Add(new MbCardEx { CardTypeID = type.ID, CardNo = "K" + uid, Status = "正常", IsActived = true, CurrentAmount = 300, CurrentChargeAmount = 250,
                CurrentPresentAmount = 50, CreateTime = DateTime.Now, ExpireTime = DateTime.Now.AddYears(1) });
            var member = Add(new MbMemberEx { MemberName = "会员" + uid, CreateTime = DateTime.Now });
            Add(new MbMemberCardEx { MemberID = member.ID, CardID = card.ID });
            return card;
        }

        /// <summary>
        /// A new instance with only ID set is loaded. The result therefore shows the stored row,
        /// not values still held by the test's own object.
        /// </summary>
        private static T Reload<T>(T obj) where T : cylerel.dal.ReadOnlyDataObject<T>, new()
        {
            var fresh = new T { ID = obj.ID };
            fresh.Load();
            return fresh;
        }

        /// <summary>
        /// Loads all pay lines of a bill by PosID and falls back to an empty array when LoadAll
        /// gives null.
        /// </summary>
        private static OpPosDetailEx[] Lines(OpPosEx pos) => new OpPosDetailEx { PosID = pos.ID }.LoadAll("PosID") ?? new OpPosDetailEx[0];

        /// <summary>
        /// Loads the parameter by code, replaces its value and saves it through WS_EditMore.
        /// Parameters are global, so callers reset them in finally.
        /// </summary>
        private void SetParam(string code, string value)
        {
            var p = new SystemParam().GetParaByCode(code);
            p.ParaValue = value;
            ws.WS_EditMore("127.0.0.1", "1", "admin", "", new object[] { p });
        }

        #endregion

        [Fact]
        public void RoomPos_CashAndCard_PostsOrdersAndClosesRoom()
        {
            var card = Card();
            var room = Open("后结");
            var order = Order(room, (fruit, 2), (beer, 3));
            // 260 is 2 fruit × 100 plus 3 beer × 20. It is paid below as 160 cash and 100 by card.
            var pos = PosMain(room, 260, 260);

            Assert.Equal("", ws.Room_Pos(new RmRoomEx { ID = room.ID }, pos, new[] { Pay("现金", 160), Pay("会员卡", 100, card.CardNo) }, new[] { order }, client));

            // The bill code begins with the current balance date with its dashes removed, giving
            // eight digits.
            Assert.Equal(new SyConfigEx().LoadBalanceDate().Replace("-", ""), pos.PosCode.Substring(0, 8));
            // SubSummary lists each pay mode with its amount, each entry followed by a comma.
            Assert.Equal("现金:160,会员卡:100,", Reload(pos).SubSummary);
            // 先扣赠送余额，卡扣款的流水记在明细备注
            Assert.Equal("会员卡:50,会员卡赠:50", Lines(pos).Single(l => l.MemberCard == card.CardNo).Remarks);
            card = Reload(card);
            // The card drops from 300 to 200. The 100 first used up all 50 present, then 50 of the
            // 250 charged, leaving 200 charged and 0 present.
            Assert.Equal(new[] { 200m, 200m, 0m }, new[] { card.CurrentAmount, card.CurrentChargeAmount, card.CurrentPresentAmount });
            // Settling links the order to the bill, marks every detail 已收银 and, in 后结 mode, moves
            // the room to the 收银 state.
            Assert.Equal(pos.ID, Reload(order).PosID);
            Assert.All(new OpOrderDetailEx { OrderID = order.ID }.LoadAll("OrderID"), d => Assert.Equal("已收银", d.Status));
            Assert.Equal((int)EnumRoomState.收银, Load(room).RoomStateID);

            // 同一账单再结账
            Assert.Equal("该账单已经收银!", ws.Room_Pos(new RmRoomEx { ID = room.ID }, PosMain(room, 260, 260), new[] { Pay("现金", 260) }, new[] { order }, client));
        }

        [Fact]
        public void RoomPos_PayBeforeProduce_PrintsTicketsAfterPayment()
        {
            var room = Open("先收银后出品", print: true);
            var order = Order(room, (fruit, 1));
            // The order has one detail, and it has not been printed before payment.
            var detail = new OpOrderDetailEx { OrderID = order.ID }.LoadAll("OrderID").Single();
            Assert.Equal(0, detail.PrintCount);

            // Starts one second early so a ticket printed while Room_Pos runs is not missed by the
            // time filter.
            DateTime since = DateTime.Now.AddSeconds(-1);
            Assert.Equal("", ws.Room_Pos(new RmRoomEx { ID = room.ID }, PosMain(room, 100, 100), new[] { Pay("现金", 100) }, new[] { order }, client));

            detail = Reload(detail);
            // In this mode, payment triggers production: the detail is printed once and gets a
            // produce serial number. The room stays in 消费 instead of moving to 收银.
            Assert.Equal(1, detail.PrintCount);
            Assert.False(string.IsNullOrEmpty(detail.ProduceSerialNumber));
            Assert.Equal((int)EnumRoomState.消费, Load(room).RoomStateID);
            // The kitchen name and the room name pick out this test's tickets among any others
            // printed since.
            Assert.NotEmpty(PrintedTickets.Wait(since, 1, "出品单", "厨房" + uid));
            Assert.NotEmpty(PrintedTickets.Wait(since, 1, "收款单", room.RoomName));
        }

        [Fact]
        public void ChangePayMode_ToCredit_ThenRepay()
        {
            var room = Open("先收银后出品");
            var order = Order(room, (beer, 5));
            var pos = PosMain(room, 100, 100);
            // In 先收银后出品 mode the paid order still stays open, which is why it shows up in the 挂账
            // query below.
            Assert.Equal("", ws.Room_Pos(new RmRoomEx { ID = room.ID }, pos, new[] { Pay("现金", 100) }, new[] { order }, client));

            // 先收银的订单在挂账查询里
            Assert.Contains(ws.Jifukuan_Query(client), j => j.OrderID == order.ID && j.Amount == 100);
            Assert.Equal(room.RoomName, ws.Jifukuan_LoadByID(order.ID, client).RoomName);

            // The single cash line is switched to 记账. The bill is reloaded first so the change
            // call gets stored values, plus a guarantor name in DutyUserName.
            var line = Lines(pos).Single();
            line.PayModeName = "记账";
            pos = Reload(pos);
            pos.DutyUserName = "担保人" + uid;
            Assert.Equal("", ws.Pos_ChangePayMode(pos, new[] { line }, client));
            pos = Reload(pos);
            // SubSummary is rebuilt from the changed line, and the cashier on the bill is
            // unchanged.
            Assert.Equal("记账:100,", pos.SubSummary);
            Assert.Equal(emp.ID, pos.PosUserID);

            // Repays the 100 on credit with 100 in cash.
            Assert.Equal("", ws.Jizhang_Pos(pos, new[] { Pay("现金", 100) }, client));
            // line.PosID is the original bill's ID, reloaded to see what the repayment changed.
            var signed = Reload(new OpPosEx { ID = line.PosID });
            Assert.True(signed.IsClear);
            // The credit bill is marked clear, and its remarks end with the repayment's pay
            // summary.
            Assert.EndsWith("还款|现金:100,", signed.Remarks);
            // Repayment creates a separate 记账还款 bill under the same PosCode, with 100 total and
            // 100 paid and an empty OpCode.
            var repay = new OpPosEx { PosCode = signed.PosCode, PosMode = "记账还款" }.LoadAll("PosCode", "PosMode").Single();
            Assert.Equal(new[] { 100m, 100m }, new[] { repay.TotalAmount, repay.TruePayAmount });
            Assert.Equal("", repay.OpCode);
        }

        [Fact]
        public void PaymentQueries_ListAndSum()
        {
            var card = Card();
            var room = Open("后结");
            var order = Order(room, (fruit, 1), (beer, 1));
            var pos = PosMain(room, 120, 120);
            // 120 is one fruit plus one beer, paid as 70 cash and 50 by card.
            Assert.Equal("", ws.Room_Pos(new RmRoomEx { ID = room.ID }, pos, new[] { Pay("现金", 70), Pay("会员卡", 50, card.CardNo) }, new[] { order }, client));

            // Filtered by room, exactly this bill is listed; with null, the list covers all rooms
            // and still includes it.
            Assert.Equal(pos.ID, ws.Pos_LoadAll(room, client).Single().ID);
            Assert.Contains(ws.Pos_LoadAll(null, client), p => p.ID == pos.ID);
            // 每种付款方式一行
            var rows = ws.RoomPos_LoadAll(room, client);
            // Sorted, so the order in which the service returns the rows does not matter.
            Assert.Equal(new[] { "会员卡", "现金" }, rows.Select(r => r.PayModeName).OrderBy(n => n));
            Assert.All(rows, r => Assert.Equal(pos.PosCode, r.PosCode));
            // The history query also gives one row per pay mode, hence 2.
            Assert.Equal(2, ws.RoomPosHistory_LoadAll(room, client).Length);
            Assert.Contains(ws.RoomPos_LoadAll(null, client), r => r.PosCode == pos.PosCode);

            // Filtered by this test's cashier name, because other tests add rows to the same
            // report.
            var report = ws.LoadPosReport(client).Where(r => r.PosUserName == pos.PosUserName).ToArray();
            Assert.Equal(70m, report.Single(r => r.PosType == "营业收入" && r.PayModeName == "现金").Amount);
            Assert.Equal(50m, report.Single(r => r.PayModeName == "会员卡").Amount);
        }

        [Fact]
        public void RoomInvoice_EachBillOnce()
        {
            var room = Open("后结");
            var order = Order(room, (beer, 2));
            // The bill is flagged for an invoice, which makes it appear in RoomInvoice_Load.
            var pos = PosMain(room, 40, 40, invoice: true);
            Assert.Equal("", ws.Room_Pos(new RmRoomEx { ID = room.ID }, pos, new[] { Pay("现金", 40) }, new[] { order }, client));

            var invoice = ws.RoomInvoice_Load(client).Single(i => i.PosCode == pos.PosCode);
            Assert.Equal(room.RoomName, invoice.RoomName);
            Assert.Equal(40m, invoice.TruePayAmount);
            Assert.Equal("现金", invoice.PosDetails.Single().PayModeName);
            // 已打印的记在 syConfig 的 InvoicePosID，不再打印
            Assert.DoesNotContain(ws.RoomInvoice_Load(client), i => i.PosCode == pos.PosCode);
            // The stored value is a bill ID mark. The check uses ≥ because other invoiced bills
            // loaded meanwhile can raise it past this one.
            var printed = new SyConfigEx { Code = "InvoicePosID" };
            printed.Load("Code");
            Assert.True(int.Parse(printed.Value) >= pos.ID);
        }

        [Fact]
        public void SysParam_AndDes()
        {
            Assert.Equal("营业结束后打印出品汇总单", ws.SysParam_Load("IsPrintSumAfterBalance", client).ParaName);
            // SysParam_Load throws for an unknown code, whereas JSON_GetSysParam returns an empty
            // parameter for it.
            Assert.ThrowsAny<Exception>(() => ws.SysParam_Load("无此参数" + uid, client));
            Assert.Contains("\"ParaCode\":\"txtPlaceName\"", ws.JSON_GetSysParam("txtPlaceName"));
            // 没有的参数给出默认值为空的参数
            Assert.Contains("\"ParaCode\":null,\"ParaName\":null,\"ParaValue\":\"\"", ws.JSON_GetSysParam("无此参数" + uid));

            // Encrypting must change the text, and decrypting must give it back. Input that is not
            // ciphertext raises FormatException.
            string secret = ws.JSON_Encrypt("收银台" + uid);
            Assert.NotEqual("收银台" + uid, secret);
            Assert.Equal("收银台" + uid, ws.JSON_Decrypt(secret));
            Assert.Throws<FormatException>(() => ws.JSON_Decrypt("不是密文"));
        }

        [Fact]
        public void CardPaymentAboveBalance_Refused()
        {
            var card = Card();
            var room = Open("后结");
            var order = Order(room, (fruit, 4));

            // 400 is four fruit and exceeds the 300 balance. The payment is refused, the order
            // stays unlinked and the card keeps 300.
            Assert.Equal("卡内余额不足!", ws.Room_Pos(new RmRoomEx { ID = room.ID }, PosMain(room, 400, 400), new[] { Pay("会员卡", 400, card.CardNo) }, new[] { order }, client));
            Assert.Null(Reload(order).PosID);
            Assert.Equal(300m, Reload(card).CurrentAmount);

            // 改付款方式为会员卡时扣卡
            var pos = PosMain(room, 400, 400);
            // The same order is now paid in cash, so it gets a pay line that can be changed.
            Assert.Equal("", ws.Room_Pos(new RmRoomEx { ID = room.ID }, pos, new[] { Pay("现金", 400) }, new[] { order }, client));
            var line = Lines(pos).Single();
            line.PayModeName = "会员卡";
            line.MemberCard = card.CardNo;
            // Changing the line to the card is refused for the same reason. The stored line stays
            // 现金 and the balance is untouched.
            Assert.Equal("卡内余额不足!", ws.Pos_ChangePayMode(Reload(pos), new[] { line }, client));
            Assert.Equal("现金", Lines(pos).Single().PayModeName);
            Assert.Equal(300m, Reload(card).CurrentAmount);

            // 改为现金时，行上留着的卡号不扣卡
            line.PayModeName = "现金";
            // The card number is still on the line, and only the amount and mode change; the card
            // is not charged.
            line.Amount = 100;
            Assert.Equal("", ws.Pos_ChangePayMode(Reload(pos), new[] { line }, client));
            Assert.Equal(300m, Reload(card).CurrentAmount);
        }

        /// <summary>
        /// 果盘 2×100 + 啤酒 3×20 = 260，服务费 10%，菜品都打折、收服务费、计低消
        /// </summary>
        [Theory]
        [InlineData(true, false, false, true, 300, 90, 6, 30, 40, 324)]     // 已收银的订单不打折不收服务费，但计入低消
        [InlineData(false, true, false, false, 0, 90, 28.6, 26, 0, 258)]    // 服务费参与折扣（按房台折扣）；合计向上取整
        [InlineData(false, false, true, true, 300, 90, 26, 30, 66, 330)]    // 折扣后补足最低消费
        public void BillAmounts(bool payFruitFirst, bool serviceDiscount, bool minAfterDiscount, bool isMin, int min, int rate,
            double discount, double service, double lack, double total)
        {
            // Both switches are global system parameters; finally sets them back to False for the
            // other tests.
            SetParam("IsServiceAmountDiscount", serviceDiscount.ToString());
            SetParam("IsMinConsumeAfterDiscount", minAfterDiscount.ToString());
            try
            {
                // A rate of 90 is 10% off: 10% of 260 gives the 26 discount expected in the third
                // case.
                var room = Open("先收银后出品", isMin, min, rate);
                var first = Order(room, (fruit, 2));
                // When set, the fruit (200) is paid before beer is ordered. It still counts
                // towards consumption and minimum spend, but not towards the discount, which drops
                // to 6, that is 10% of beer's 60.
                if (payFruitFirst)
                    Assert.Equal("", ws.Room_Pos(new RmRoomEx { ID = room.ID }, PosMain(room, 200, 200), new[] { Pay("现金", 200) }, new[] { first }, client));
                Order(room, (beer, 3));

                // Recalculates the amounts and stores them on the open-room row, which is then
                // read back by OpCode.
                Assert.Equal("", ws.OpenRoom_Calc(room, null, client));
                var open = new OpOpenRoomEx { OpCode = room.RoomOpCode };
                open.Load("OpCode");
                // Total is consumption minus discount plus service plus the shortfall. Case 1: 260
                // − 6 + 30 + 40 = 324, with the shortfall 300 − 260. Case 2: the discount of 28.6
                // includes 10% of the 26 service, and 260 − 28.6 + 26 = 257.4, which rounds up to
                // 258. Case 3: the shortfall is 300 − 234 = 66, and 260 − 26 + 30 + 66 = 330. In
                // both minimum-spend cases, service is 30, or 10% of 300.
                Assert.Equal(new[] { 260m, (decimal)discount, (decimal)service, (decimal)lack, (decimal)total },
                    new[] { open.ConsumeAmount, open.DiscountAmount, open.ServiceAmount, open.MinConsumeLackAmount, open.TotalAmount });
            }
            finally
            {
                SetParam("IsServiceAmountDiscount", "False");
                SetParam("IsMinConsumeAfterDiscount", "False");
            }
        }

        [Fact]
        public void DoBalance_ClosesTheDay()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd"), yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            string balanceDate = DateTime.Now.Hour < 8 ? yesterday : today;     // 8 点前结束的算前一天
            string lastDate = DateTime.Now.AddDays(-new Random().Next(2, 3650)).ToString("yyyy-MM-dd");   // 上一营业日：每次运行不同，不重号
            // 今天的流水号已被前面的测试用过：测试后还原，免得重号
            var counters = new[] { "BalanceDate", "OpCode", "PosCode", "ProduceSerialNumber" }.Select(code => new SyConfigEx { Code = code }).ToArray();
            // Keeps the current row of each counter so finally can write those values back after
            // DoBalance has moved them.
            Array.ForEach(counters, c => c.Load("Code"));
            try
            {
                // 上一营业日里开房结账；营业结束短信按实收的付款方式汇总
                Add(new BaPayModeEx { PayModeName = "现金", IsTruePay = true, IsUsing = true });
                // Only Value is written, on the existing BalanceDate row picked by ID.
                new SyConfigEx { ID = counters[0].ID, Code = "BalanceDate", Value = lastDate }.Update("Value");
                var room = Open("后结", print: true);
                var order = Order(room, (fruit, 2), (beer, 1));
                var pos = PosMain(room, 220, 220);
                Assert.Equal("", ws.Room_Pos(new RmRoomEx { ID = room.ID }, pos, new[] { Pay("现金", 220) }, new[] { order }, client));
                // It is the first bill on that earlier day: its date digits followed by 0001.
                Assert.Equal(lastDate.Replace("-", "") + "0001", pos.PosCode);
                // One opening so far. DoBalance resets this to 0, as checked further down.
                Assert.Equal(1, Load(room).RoomOpenTimes);

                // The mask clears the sign bit, so the modulo gives 0 to 99999999, which is padded
                // to eight digits. For example, a hash remainder of 1234 gives 13900001234, an
                // eleven-digit number that finds this test's SMS log row.
                string phone = "139" + ((uid.GetHashCode() & 0x7fffffff) % 100000000).ToString("D8");
                // These settings turn on the summary tickets and the SMS for this balance; the
                // inner finally turns them off again.
                SetParam("IsPrintSumAfterBalance", "True");
                SetParam("txtBalanceTelPhone", phone);
                DateTime since = DateTime.Now.AddSeconds(-1);
                try
                {
                    // 返回各出品点汇总单的打印错误（别的测试的出品点不归本测试管）
                    Assert.DoesNotContain("厨房" + uid, ws.DoBalance(client));
                }
                finally
                {
                    SetParam("IsPrintSumAfterBalance", "False");
                    SetParam("txtBalanceTelPhone", "");
                }

                // After balancing, the bill and the order carry the balance date chosen by the
                // before-8-o'clock rule.
                pos = Reload(pos);
                Assert.True(pos.IsBalance);
                Assert.Equal(balanceDate, pos.BalanceDate);
                Assert.Equal(balanceDate, Reload(order).BalanceDate);
                Assert.Contains(ws.Pos_LoadAllHistory(balanceDate, client), p => p.ID == pos.ID);
                // No unbalanced bills remain, so the list comes back null and the pending sum is
                // 0.
                Assert.Null(ws.Pos_LoadAll(null, client));
                Assert.Equal(0m, ws.PosingSummary(client));
                // The fruit's sales count rises by the 2 fruit settled in this test.
                Assert.Equal(2, Reload(fruit).Sales);
                Assert.Equal(0, Load(room).RoomOpenTimes);
                Assert.StartsWith("营业日期:" + balanceDate, new SmsLogingEx { Telphone = phone }.LoadAll("Telphone").Single().Sms);
                // 出品汇总单：每个出品点一张
                Assert.NotEmpty(PrintedTickets.Wait(since, 1, "出品汇总单", "厨房" + uid));

                // 营业日期改为今天，流水号从 0001 重新开始
                Assert.Equal(today, new SyConfigEx().LoadBalanceDate());
                // The day changes, so the opening code and the bill number both restart at today's
                // 0001.
                Assert.Equal(today.Replace("-", "") + "0001", new SyConfigEx().LoadOpCode());
                Assert.Equal(today.Replace("-", "") + "0001", new SyConfigEx().LoadPosNumber());
            }
            finally
            {
                // The balance date is written as today, and the other counters get back the values
                // loaded before the test.
                counters[0].Value = today;
                Array.ForEach(counters, c => c.Update("Value"));
            }
            // 营业结束后新的未收银订单
            Order(Open("后结"), (beer, 2));
            // The new unsettled order of 2 beers after closing makes the pending sum 2 × 20 = 40.
            Assert.Equal(40m, ws.PosingSummary(client));
        }
    }
}
