/*
 * Runs the ordering web service end to end against a live database and the CUPS print queue. Each
 * test builds its own room, goods, produce sites, stock and employee through NewShop. Every name
 * carries a random key, so rows from other tests and runs never collide. Open must come before
 * ordering, because the menu and order calls need the room's opening code that it reloads. Orders
 * are made of a Main header plus Line details and sent through Order. Results are checked through
 * web service queries, through raw SQL in Lines and Scalar, and through printed tickets found with
 * PrintedTickets.Wait from a start time taken just before the action.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 点单与出品：菜单和赠送范围、落单、赠送、换菜、订单查询、出品单、传菜、打印格式。
    /// 出品单打到 CUPS 的 KTV-Default 队列(cups-pdf)，在 ~/PDF 里按内容找。
    /// </summary>
    public class OrderTests
    {
        /// <summary>
        /// Every produce site created here prints to this CUPS queue, and
        /// PrintersOnServer_ListsCupsQueues checks that the server reports it.
        /// </summary>
        private const string Printer = "KTV-Default";
        /// <summary>
        /// Shared by all calls in a test, except in the concurrent print test, where each thread
        /// makes its own instance.
        /// </summary>
        private readonly WebServiceEx ws = new WebServiceEx();
        /// <summary>
        /// Client identity passed to most calls. Its ordering-module ClientModel is subject to the
        /// employee cash limit, while the cashier-module client in
        /// Order_PosLimitRefusedBeyondCashLimit is not.
        /// </summary>
        private readonly ClientInfo client = new ClientInfo { IPAddr = "127.0.0.1", User = "测试", UserID = 1, ClientModel = "点单模块" };

        #region 基础资料(客户端经 WS_AddMore 建立)

        /// <summary>
        /// Handles to the rows that one NewShop call creates. Room is replaced after Open so that
        /// it carries the opening code.
        /// </summary>
        private class Shop
        {
            /// <summary>
            /// Key is the random tag appended to every name, and menu queries filter by it to drop
            /// goods from other shops. Mode is the checkout mode used both for the room and when
            /// opening it.
            /// </summary>
            public string Key, Mode;
            public RmRoomEx Room;
            public OpGoodsEx Beer, Dish, Snack;
            /// <summary>
            /// Kitchen serves the dish and snack, Bar serves beer from the stocked store, and Main
            /// is the summary site that prints the cash ticket.
            /// </summary>
            public BaProduceSiteEx Kitchen, Bar, Main;
            public StStockEx Stock;
            public SyEmployeeEx Emp;
        }

        /// <summary>
        /// Inserts one object through WS_AddMore, the same path the client uses. It returns the
        /// saved copy at index 0, so generated IDs are ready for the next insert.
        /// </summary>
        private T Add<T>(T obj)
        {
            return (T)ws.WS_AddMore("127.0.0.1", "1", "admin", "", new object[] { obj })[0];
        }

        /// <summary>
        /// 一个房台：厨房、吧台(吧台仓库存100，打两联)、总单三个出品点；菜品全天时段价33，啤酒会员时段价8
        /// </summary>
        private Shop NewShop(int priceScheme = 1, int posLimit = 1000, string checkOutMode = "后结")
        {
            // Six hex digits of a new GUID give a key unique enough to keep shops from separate
            // tests and runs apart.
            var s = new Shop { Key = "T" + Guid.NewGuid().ToString("N").Substring(0, 6), Mode = checkOutMode };
            var area = Add(new RmRoomAreaEx { AreaCode = s.Key, AreaName = s.Key, IsEnabled = true });
            var goodsType = Add(new OpGoodsTypeEx { TypeCode = s.Key, TypeName = s.Key, IsEnabled = true });
            var kitchenType = Add(new BaProduceTypeEx { TypeName = "厨房" + s.Key, IsEnabled = true });
            var barType = Add(new BaProduceTypeEx { TypeName = "吧台" + s.Key, IsEnabled = true });
            var store = Add(new StStoreEx { StockName = s.Key, IsEnabled = true });
            var stGoods = Add(new StGoodsEx { GoodsName = "啤酒" + s.Key, CostPrice = 4.5m, Unit = "瓶" });
            // 100 bottles in the bar's store. Tests that order beer check that the count drops by
            // the bottles ordered, for example 4 bottles leave 96.
            s.Stock = Add(new StStockEx { StoreID = store.ID, GoodsID = stGoods.ID, StockQuantity = 100 });
            s.Kitchen = Add(new BaProduceSiteEx { ProduceSiteName = "厨房" + s.Key, ComputerName = Printer, PrintCopy = 1, ProduceTypeID = kitchenType.ID, IsEnabled = true });
            // PrintCopy 2 is why bar tickets are expected twice. StoreID ties beer stock deduction
            // to this site's store.
            s.Bar = Add(new BaProduceSiteEx { ProduceSiteName = "吧台" + s.Key, ComputerName = Printer, PrintCopy = 2, ProduceTypeID = barType.ID, StoreID = store.ID, IsEnabled = true });
            s.Main = Add(new BaProduceSiteEx { ProduceSiteName = "总单" + s.Key, ComputerName = Printer, PrintCopy = 1, IsMain = true, IsEnabled = true });
            // Price scheme 0 gives hall prices and 1 gives room prices, so beer costs 10 in the
            // hall shop and 12 in the room shop.
            s.Room = Add(new RmRoomEx { RoomName = s.Key, RoomCode = s.Key, RoomAreaID = area.ID, RoomStateID = (int)EnumRoomState.空房, PriceScheme = priceScheme, CheckOutMode = checkOutMode });
            // Links all three sites to the room so that its orders route tickets to them.
            foreach (var site in new[] { s.Kitchen, s.Bar, s.Main })
                Add(new BaProductSiteRoomEx { ProductSiteID = site.ID, RoomID = s.Room.ID });
            // Beer links to the stock goods at one base unit per bottle with cost 4.5, so 4
            // bottles cost 18. It is member goods and giftable, and its member price is 8.
            s.Beer = Add(new OpGoodsEx { GoodsName = "啤酒" + s.Key, Unit = "瓶", ProduceTypeID = barType.ID, GoodsTypeID = goodsType.ID, StGoodsID = stGoods.ID, UnitToBaseUnitNum = 1,
                HallPrice = 10, RoomPrice = 12, OtherPrice2 = "是|8||00:00-23:59|日|是", IsHallVisible = true, IsRoomVisible = true, IsPosVisible = true, IsMember = true, IsZengsong = true, IsBusiness = true });
            // The dish is hidden in the hall, so the hall menu omits it. In a room its time-slot
            // price of 33 replaces RoomPrice 38. It costs 10 per portion and cannot be given away.
            s.Dish = Add(new OpGoodsEx { GoodsName = "鸡丁" + s.Key, Unit = "份", ProduceTypeID = kitchenType.ID, GoodsTypeID = goodsType.ID, UnitToBaseUnitNum = 1,
                HallPrice = 30, RoomPrice = 38, OtherPrice2 = "是|33||00:00-23:59|日|否", IsRoomVisible = true, IsPosVisible = true, IsBusiness = true, CostPrice = 10 });
            // The snack has no time-slot price and is not POS-visible, so it is absent from the
            // POS menu. Buy-send rules give it away.
            s.Snack = Add(new OpGoodsEx { GoodsName = "果盘" + s.Key, Unit = "份", ProduceTypeID = kitchenType.ID, GoodsTypeID = goodsType.ID, UnitToBaseUnitNum = 1,
                HallPrice = 20, RoomPrice = 25, IsHallVisible = true, IsRoomVisible = true, IsZengsong = true, IsBusiness = true });
            // With PresentWay 物品, the employee's gift range is the goods in their quota. PosLimit
            // caps the cash this employee collects from the ordering module.
            s.Emp = Add(new SyEmployeeEx { UserNo = s.Key, EmpName = "员工" + s.Key, PresentWay = "物品", PosLimit = posLimit });
            return s;
        }

        private void Open(Shop s)
        {
            // An empty string means success for this and most other service calls; any other
            // string is the error message.
            Assert.Equal("", ws.Room_Open(new OpOpenRoomEx { RoomID = s.Room.ID, CheckOutMode = s.Mode, CreateUserName = s.Emp.EmpName, CreateUserID = s.Emp.ID }, client, false));
            // Reloads the room so that RoomOpCode, which Main and Pos need, is filled in.
            s.Room = new RmRoomEx().Room_Load(s.Room.ID);
        }

        /// <summary>
        /// Builds one detail line with SubTotal = price × count. Passing presentWay marks the line
        /// as a gift with that way.
        /// </summary>
        private static OpOrderDetailEx Line(OpGoodsEx goods, int count, decimal price, int no, string presentWay = null)
        {
            return new OpOrderDetailEx { GoodsID = goods.ID, GoodsCount = count, Price = price, SubTotal = price * count, OrderSerialNumber = no.ToString(),
                OrderUserName = "点单员", IsBusiness = true, IsPresent = presentWay != null, PresentWay = presentWay };
        }

        private OpOrdersEx Main(Shop s)
        {
            // Order header for the room's current session, paid in cash by the shop's employee.
            return new OpOrdersEx { OpCode = s.Room.RoomOpCode, RoomID = s.Room.ID, OrderType = "落单", CreateUserName = s.Emp.EmpName, CreateUserID = s.Emp.ID, PayModeName = "现金" };
        }

        /// <summary>
        /// Places an ordinary order from the ordering-module client and returns the service's
        /// message.
        /// </summary>
        private string Order(Shop s, params OpOrderDetailEx[] lines)
        {
            return ws.Room_Order(s.Emp, Main(s), lines, null, client);
        }

        private static OpPosEx Pos(Shop s, decimal total)
        {
            // Cash ticket header where the amount due equals the amount paid.
            return new OpPosEx { PosMode = "营业收入", OpCode = s.Room.RoomOpCode, RoomID = s.Room.ID, TotalAmount = total, TruePayAmount = total,
                PosUserID = s.Emp.ID, PosUserName = s.Emp.EmpName, DutyUserName = s.Emp.EmpName };
        }

        private OpOrderDetailEx[] Lines(Shop s)
        {
            // Reads every detail line of every order of the room straight from the database,
            // oldest first. This includes gift lines the service adds on its own.
            return new OpOrderDetailEx().LoadBySql("select d.* from opOrderDetail d inner join opOrders o on o.ID = d.OrderID where o.RoomID = " + s.Room.ID + " order by d.ID");
        }

        private static object Scalar(string sql)
        {
            // Returns one value from raw SQL. NULL columns come back as DBNull.Value, which
            // several asserts compare against.
            return new DbHelper().ExcuteScalar(sql);
        }

        #endregion

        #region 菜单和赠送范围

        [Fact]
        public void Menus_PriceByPriceSchemeTimeSlotAndMember()
        {
            Shop hall = NewShop(0), room = NewShop(1);
            // Before the room is opened, the menu call returns null instead of a list.
            Assert.Null(ws.RoomGoods_Load(hall.Room, client));    //未开房不能点单
            Open(hall);
            Open(room);

            // Filtering by the key keeps goods created by other shops out of the comparison.
            var hallMenu = ws.RoomGoods_Load(hall.Room, client).Where(g => g.GoodsName.EndsWith(hall.Key)).ToDictionary(g => g.ID, g => g.Price);
            // Hall prices: beer 10, snack 20. The dish is missing because it is not hall-visible.
            Assert.Equal(new Dictionary<int, decimal> { { hall.Beer.ID, 10 }, { hall.Snack.ID, 20 } }, hallMenu);

            var roomMenu = ws.RoomGoods_Load(room.Room, client).Where(g => g.GoodsName.EndsWith(room.Key)).ToDictionary(g => g.ID, g => g.Price);
            // Room prices: beer 12 and snack 25, while the dish takes its time-slot price of 33.
            Assert.Equal(new Dictionary<int, decimal> { { room.Beer.ID, 12 }, { room.Dish.ID, 33 }, { room.Snack.ID, 25 } }, roomMenu);

            var pos = ws.RoomGoods_PosLoad(room.Room, client).Where(g => g.GoodsName.EndsWith(room.Key)).Select(g => g.ID);
            // Only goods flagged POS-visible appear, so the snack is excluded.
            Assert.Equal(new[] { room.Beer.ID, room.Dish.ID }, pos.OrderBy(i => i));

            //会员菜品取会员时段价
            var member = ws.RoomGoods_MemberLoad(room.Room, client).Single(g => g.GoodsName.EndsWith(room.Key));
            // Only beer is member goods, and it gets the member price of 8 instead of 12.
            Assert.Equal(room.Beer.ID, member.ID);
            Assert.Equal(8, member.Price);
        }

        [Fact]
        public void GiftRanges_SystemRoomMemberAndEmployee()
        {
            var s = NewShop();
            Open(s);
            // Registers one gift source of each kind: a system opening gift, a room gift, an
            // employee quota of 3 a day and 10 a month, a buy-send rule, and a card type with
            // preset gift goods.
            Add(new BaSysPresentEx { SysPresentWay = "开房赠送", GoodsId = s.Snack.ID, GoodsCount = 1, IsEnabled = true });
            Add(new SyRoomPresentGoodsEx { RoomID = s.Room.ID, GoodsID = s.Snack.ID.ToString(), GoodsName = s.Snack.GoodsName, Num = 2 });
            Add(new SyUserPresentGoodsEx { UserID = s.Emp.ID, GoodsID = s.Snack.ID + "," + s.Beer.ID, NumOfEveryday = 3, NumOfEverymonth = 10 });
            var send = Add(new BaBuySendEx { BuyGoodsId = s.Beer.ID, BuyCount = 2, SendGoodsId = s.Snack.ID, SendCount = 1, IsRoom = true, IsEnabled = true });
            var cardType = Add(new MbCardTypeEx { TypeName = s.Key, SetGoodsID = s.Snack.ID + ":1," + s.Beer.ID + ":2" });
            var card = Add(new MbCardEx { CardTypeID = cardType.ID, CardNo = s.Key, Status = "正常", ExpireTime = DateTime.Today.AddYears(1), CreateTime = DateTime.Now });
            var member = Add(new MbMemberEx { MemberName = s.Key, CreateTime = DateTime.Now });
            var memberCard = Add(new MbMemberCardEx { MemberID = member.ID, CardID = card.ID });

            // The system gift carries the goods priced for this room, 25 rather than the hall's
            // 20.
            Assert.Equal(25, ws.SysPresentGoods_Load(s.Room, client).Single(p => p.GoodsId == s.Snack.ID).Goods.Price);
            Assert.Equal(2, ws.RoomPresentGoods_Load(s.Room, client).Single().Num);
            // The card type lists snack and beer, priced at the room prices 25 and 12.
            Assert.Equal(new[] { 12m, 25m }, ws.MemberPresentGoods_Load(memberCard, s.Room, client).Select(g => g.Price).OrderBy(p => p));
            // With PresentWay 物品, the employee's range is exactly the two goods in the quota.
            Assert.Equal(new[] { s.Beer.ID, s.Snack.ID }, ws.UserPresentGoodsRange_Load(s.Emp, s.Room, client).Select(g => g.ID).OrderBy(i => i));
            // Only the in-memory object changes; the employee row is not saved.
            s.Emp.PresentWay = "超送";    //超送：所有可赠送菜品
            var super = ws.UserPresentGoodsRange_Load(s.Emp, s.Room, client).Where(g => g.GoodsName.EndsWith(s.Key)).Select(g => g.ID);
            // Super gift returns every giftable goods. Of this shop's goods that is beer and
            // snack, since the dish is not giftable.
            Assert.Equal(new[] { s.Beer.ID, s.Snack.ID }, super.OrderBy(i => i));
            // The buy-send rule added above appears in the full list.
            Assert.Contains(ws.BaBuySend_LoadALl(), b => b.ID == send.ID);
        }

        #endregion

        #region 落单

        [Fact]
        public void Order_TicketPerProduceSiteStockAndBuySend()
        {
            var s = NewShop();
            // Buy two beers and get one snack, for room orders.
            Add(new BaBuySendEx { BuyGoodsId = s.Beer.ID, BuyCount = 2, SendGoodsId = s.Snack.ID, SendCount = 1, IsRoom = true, IsEnabled = true });
            Open(s);
            // Tickets are matched from one second before ordering.
            DateTime since = DateTime.Now.AddSeconds(-1);
            // Orders four beers at 12 and one dish at 33.
            Assert.Equal("", Order(s, Line(s.Beer, 4, 12, 1), Line(s.Dish, 1, 33, 2)));

            // Ordering moves the room from empty to consuming.
            Assert.Equal((int)EnumRoomState.消费, new RmRoomEx().Room_Load(s.Room.ID).RoomStateID);
            var lines = Lines(s);
            // Three lines: beer, dish, and the snack added by the buy-send rule.
            Assert.Equal(3, lines.Length);
            var gift = lines.Single(l => l.GoodsID == s.Snack.ID);
            // 4 beers ÷ 2 × 1 gives 2 snacks. They are marked as a system gift with 配送 as the
            // orderer and PackNo 1.
            Assert.Equal(new object[] { 2, true, "系统赠送", "配送", 1 }, new object[] { gift.GoodsCount, gift.IsPresent, gift.PresentWay, gift.OrderUserName, gift.PackNo });
            // Every line, gift included, is printed once at order time and marked as issued.
            Assert.All(lines, l => Assert.Equal(new object[] { "已出单", 1 }, new object[] { l.Status, l.PrintCount }));
            //每个出品点一个流水号
            var beer = lines.Single(l => l.GoodsID == s.Beer.ID);
            Assert.Equal(s.Bar.ProduceSiteName, beer.ProduceSite);
            // Cost is 4 bottles × 4.5 = 18.
            Assert.Equal(18m, beer.CostPrice);
            Assert.Equal(new[] { s.Kitchen.ProduceSiteName }, lines.Where(l => l.GoodsID != s.Beer.ID).Select(l => l.ProduceSite).Distinct());
            // The dish and the gift share the kitchen's single serial number, which differs from
            // the bar's.
            Assert.Single(lines.Where(l => l.GoodsID != s.Beer.ID).Select(l => l.ProduceSerialNumber).Distinct());
            Assert.NotEqual(beer.ProduceSerialNumber, gift.ProduceSerialNumber);
            //库存从出品点的仓库扣
            Assert.Equal(96m, Scalar("select StockQuantity from stStock where ID = " + s.Stock.ID));

            // The bar prints two copies of its ticket and the kitchen prints one. The main site
            // prints one cash ticket that carries the room key.
            Assert.Equal(2, PrintedTickets.Wait(since, 2, "出品单", beer.ProduceSerialNumber).Count);
            Assert.Single(PrintedTickets.Wait(since, 1, "出品单", gift.ProduceSerialNumber));
            Assert.Single(PrintedTickets.Wait(since, 1, "收款单", s.Main.ProduceSiteName, s.Key));
        }

        [Fact]
        public void BuySend_CountsEarlierOrdersUnlessOncePresent()
        {
            var s = NewShop();
            Add(new BaBuySendEx { BuyGoodsId = s.Beer.ID, BuyCount = 2, SendGoodsId = s.Snack.ID, SendCount = 1, IsRoom = true, IsEnabled = true });
            // The dish rule is IsOncePresent, so only the quantity within a single order counts
            // toward it.
            Add(new BaBuySendEx { BuyGoodsId = s.Dish.ID, BuyCount = 2, SendGoodsId = s.Snack.ID, SendCount = 1, IsRoom = true, IsOncePresent = true, IsEnabled = true });
            Open(s);
            // One beer and one dish: neither rule reaches 2.
            Assert.Equal("", Order(s, Line(s.Beer, 1, 12, 1), Line(s.Dish, 1, 33, 2)));
            Assert.DoesNotContain(Lines(s), l => l.IsPresent);

            //啤酒累计满2送1；菜品只按本单数量
            Assert.Equal("", Order(s, Line(s.Beer, 1, 12, 1), Line(s.Dish, 1, 33, 2)));
            // Beer now totals 2 across both orders, which gives one snack. The dish is again 1
            // within this order, so it gives nothing.
            Assert.Equal(1, Lines(s).Where(l => l.IsPresent).Sum(l => l.GoodsCount));

            //已送过的不再送
            Assert.Equal("", Order(s, Line(s.Beer, 1, 12, 1)));
            // Beer reaches 3, but the total given stays at 1.
            Assert.Equal(1, Lines(s).Where(l => l.IsPresent).Sum(l => l.GoodsCount));
        }

        [Fact]
        public void Order_PosLimitRefusedBeyondCashLimit()
        {
            // Limit of 50. In 点单即出品 mode, the orderer is recorded as cash collector at order time.
            var s = NewShop(posLimit: 50, checkOutMode: "点单即出品");
            Open(s);
            Assert.Equal("", Order(s, Line(s.Dish, 1, 40, 1)));
            Assert.Equal(s.Emp.ID, Scalar("select CashUserID from opOrders where RoomID = " + s.Room.ID));

            // 40 already collected plus 20 makes 60, which is 10.00 over the limit of 50. The
            // order is refused and no line is written.
            Assert.Equal("超出收款限额 10.00", Order(s, Line(s.Dish, 1, 20, 1)));
            Assert.Single(Lines(s));

            //收银模块不受限额
            var cashier = new ClientInfo { IPAddr = "127.0.0.1", User = "收银", ClientModel = "收银模块" };
            // The same order from the cashier module is accepted despite the limit.
            Assert.Equal("", ws.Room_Order(s.Emp, Main(s), new[] { Line(s.Dish, 1, 20, 1) }, null, cashier));
        }

        #endregion

        #region 赠送

        [Fact]
        public void Gifts_LimitsCountAndPaidLineReturnsPayment()
        {
            // In 先收银后出品 mode, lines print only after payment.
            var s = NewShop(checkOutMode: "先收银后出品");
            Open(s);
            // The employee may give 3 a day and 10 a month of snack or beer.
            Add(new SyUserPresentGoodsEx { UserID = s.Emp.ID, GoodsID = s.Snack.ID + "," + s.Beer.ID, NumOfEveryday = 3, NumOfEverymonth = 10 });
            var cardType = Add(new MbCardTypeEx { TypeName = s.Key });
            // A card with a balance of 100, used for the member gift and later for part of the
            // payment.
            var card = Add(new MbCardEx { CardTypeID = cardType.ID, CardNo = s.Key, Status = "正常", CurrentAmount = 100, CurrentChargeAmount = 100, ExpireTime = DateTime.Today.AddYears(1), CreateTime = DateTime.Now });
            var member = Add(new MbMemberEx { MemberName = s.Key, CreateTime = DateTime.Now });
            var memberCard = Add(new MbMemberCardEx { MemberID = member.ID, CardID = card.ID });

            var present = Main(s);
            // InputCard names the card that the member gift line is charged against.
            present.InputCard = s.Key + "(" + s.Key + ")";
            var staffGift = Line(s.Snack, 1, 25, 1, "员工赠送");
            var memberGift = Line(s.Beer, 1, 12, 2, "会员赠送");
            staffGift.OrderUserName = memberGift.OrderUserName = s.Emp.EmpName;
            Assert.Equal("", ws.Room_Present(s.Emp, present, new[] { staffGift, memberGift }, client));

            //员工赠送额度只扣员工赠送的
            var limit = ws.UserPresentGoods_Load(s.Emp, "", client).Single();
            // Only the staff gift counts against the quota: 3 − 1 and 10 − 1.
            Assert.Equal(new[] { 2, 9 }, new[] { limit.NumOfEveryday, limit.NumOfEverymonth });
            // The second field is the total value given, which includes both gifts: 25 for the
            // snack + 12 for the beer = 37.
            Assert.Equal(37m, decimal.Parse(ws.UserPresented_Load(s.Emp, "", client)[1]));
            // The member gift is recorded against the card.
            Assert.Equal(s.Beer.ID, ws.MemberPresentedGoods_Load(memberCard, client).Single().GoodsID);

            //先收银后出品：未出品的菜不能赠送，收银后才出品
            Assert.Equal("", Order(s, Line(s.Dish, 1, 33, 1), Line(s.Beer, 1, 12, 2)));
            var order = ws.LoadOrderDetail_ByRoom(s.Room, client).Single(o => o.GoodsID == s.Dish.ID);
            // Unpaid lines in this mode have not printed yet.
            Assert.Equal(0, Lines(s).Single(l => l.ID == order.OpOrderDetailID).PrintCount);
            Assert.Equal("未出品菜品请取消后再做赠送操作.", ws.Order_ToPresent(order, s.Emp, client));

            var pos = Pos(s, 45);
            var pays = new[] { new OpPosDetailEx { PayModeName = "会员卡", MemberCard = card.CardNo, Amount = 20 }, new OpPosDetailEx { PayModeName = "现金", Amount = 25 } };
            // Pays 45 = 33 + 12, with 20 from the card and 25 in cash. Paying triggers printing,
            // so the dish's count becomes 1.
            Assert.Equal("", ws.Room_Pos(s.Room, pos, pays, new[] { new OpOrdersEx { ID = order.OrderID } }, client));
            Assert.Equal(1, Lines(s).Single(l => l.ID == order.OpOrderDetailID).PrintCount);

            //已收银的菜改赠送：先退会员卡，再退现金
            order = ws.LoadOrderDetail_ByRoom(s.Room, client).Single(o => o.GoodsID == s.Dish.ID);
            Assert.Equal(pos.ID, order.PosID);
            // Turning the paid dish (33) into a gift refunds 33: first the card's 20, then 13 of
            // the cash. That leaves 12 in cash, a ticket total of 12, and a card balance back at
            // 100.
            Assert.Equal("", ws.Order_ToPresent(order, s.Emp, client));
            Assert.Equal(12m, Scalar("select TotalAmount from opPos where ID = " + pos.ID));
            Assert.Equal(12m, Scalar("select TruePayAmount from opPos where ID = " + pos.ID));
            Assert.Equal(0m, Scalar("select Amount from opPosDetail where PayModeName = '会员卡' and PosID = " + pos.ID));
            Assert.Equal(12m, Scalar("select Amount from opPosDetail where PayModeName = '现金' and PosID = " + pos.ID));
            Assert.Equal(100m, Scalar("select CurrentAmount from mbCard where ID = " + card.ID));
            Assert.True(Lines(s).Single(l => l.ID == order.OpOrderDetailID).IsPresent);
        }

        #endregion

        #region 换菜、换单、改价

        [Fact]
        public void ChangeReplaceEditPrice_TicketsAndStock()
        {
            var s = NewShop();
            Open(s);
            Assert.Equal("", Order(s, Line(s.Beer, 4, 12, 1)));
            Assert.Equal(96m, Scalar("select StockQuantity from stStock where ID = " + s.Stock.ID));

            // Taken after the first order, so only the change and replace tickets are matched.
            DateTime since = DateTime.Now.AddSeconds(-1);
            var order = ws.LoadOrderDetail_ByRoom(s.Room, client).Single();
            // Swaps the 4 beers for 2 dishes within the same line.
            Assert.Equal("", ws.Order_Change(order, new OpGoodsEx { ID = s.Dish.ID }, 2, client));
            var line = Lines(s).Single();
            Assert.Equal(new[] { s.Dish.ID, 2 }, new[] { line.GoodsID, line.GoodsCount });
            Assert.Equal(20m, line.CostPrice);    //成本按换成的菜品 10 × 2
            Assert.Equal(100m, Scalar("select StockQuantity from stStock where ID = " + s.Stock.ID));    //退回的啤酒回库
            // The kitchen prints a change ticket under the line's serial.
            Assert.Single(PrintedTickets.Wait(since, 1, "出品换单", line.ProduceSerialNumber));

            line.Price = 20;
            line.SubTotal = 40;
            // Only a non-null result is checked here; the stored SubTotal of 40 confirms the edit.
            Assert.NotNull(ws.Order_EditPrice(line, client));
            Assert.Equal(40m, Scalar("select SubTotal from opOrderDetail where ID = " + line.ID));

            var main = Main(s);
            // A PosID on the header is expected to be cleared when the replacement order is saved.
            main.PosID = 1;
            Assert.Equal("", ws.Order_Replace(main, new[] { Line(s.Beer, 3, 12, 1) }, s.Emp, client));
            Assert.Equal(DBNull.Value, Scalar("select PosID from opOrders where ID = " + Lines(s).Last().OrderID));
            // 3 new beers taken from 100 leave 97.
            Assert.Equal(97m, Scalar("select StockQuantity from stStock where ID = " + s.Stock.ID));
            // The bar prints two copies for the new order's serial.
            Assert.Equal(2, PrintedTickets.Wait(since, 2, "出品单", Lines(s).Last().ProduceSerialNumber).Count);
        }

        #endregion

        #region 订单查询

        [Fact]
        public void OrderQueries_BeforeAndAfterPayment()
        {
            var s = NewShop();
            Open(s);
            Assert.Equal("", Order(s, Line(s.Beer, 1, 12, 1), Line(s.Dish, 1, 33, 2)));
            // ByOpCode lists the unpaid lines of the current session.
            Assert.Equal(2, ws.LoadOrderDetail_ByOpCode(s.Room, client).Length);
            Assert.Equal(new[] { s.Beer.ID, s.Dish.ID }, ws.LoadOrderDetail_ByRoom(s.Room, client).Select(o => o.GoodsID).OrderBy(i => i));

            var pos = Pos(s, 45);
            // Pays both lines in full with cash. Both lines came from one Order call, so the first
            // line's order ID covers them.
            Assert.Equal("", ws.Room_Pos(s.Room, pos, new[] { new OpPosDetailEx { PayModeName = "现金", Amount = 45 } },
                new[] { new OpOrdersEx { ID = Lines(s)[0].OrderID } }, client));

            //收银后：未收银的查询为空，房台、历史和收银单查询仍有
            Assert.Null(ws.LoadOrderDetail_ByOpCode(s.Room, client));
            Assert.Equal(2, ws.LoadOrderDetail_ByRoom(s.Room, client).Length);
            Assert.Equal(2, ws.LoadHistoryOrder_ByRoom(s.Room, client).Length);
            Assert.Equal(2, ws.LoadOrderDetail_ByPosCode(new RoomPos { RoomID = s.Room.ID, PosCode = pos.PosCode }, client).Length);
        }

        #endregion

        #region 出品单打印、传菜

        [Fact]
        public void ProducePrint_ReprintCountsAndMainTicket()
        {
            var s = NewShop();
            Open(s);
            Assert.Equal("", Order(s, Line(s.Dish, 1, 33, 1)));
            // Taken after the order's own print, so only the reprints below are matched.
            DateTime since = DateTime.Now.AddSeconds(-1);
            var details = ws.LoadOrderDetail_ByOpCode(s.Room, client);

            // Reprinting by serial with no site prints again at the kitchen and raises PrintCount
            // from 1 to 2.
            Assert.Equal("", ws.Produce_PrintOrder(details, details[0].ProduceSerialNumber, null, client));
            Assert.Equal(2, Lines(s).Single().PrintCount);
            Assert.Single(PrintedTickets.Wait(since, 1, "出品单", details[0].ProduceSerialNumber));

            //没有流水号打总单，不计打印次数
            Assert.Equal("", ws.Produce_PrintOrder(Lines(s), "", s.Main, client));
            Assert.Equal(2, Lines(s).Single().PrintCount);
            Assert.Single(PrintedTickets.Wait(since, 1, "收款单", s.Main.ProduceSiteName));
        }

        /// <summary>
        /// 两个请求同时补打出品单：一次只打一张（打印锁），两张都打出
        /// </summary>
        [Fact]
        public void ProducePrint_TwoAtOnce_BothPrint()
        {
            Shop[] shops = { NewShop(), NewShop() };
            var serials = new List<string>();
            foreach (var s in shops)
            {
                Open(s);
                Assert.Equal("", Order(s, Line(s.Dish, 1, 33, 1)));
                serials.Add(Lines(s).Single().ProduceSerialNumber);
                // Waits out each order's own first print, looking back ten seconds, before the
                // reprint window starts.
                Assert.Single(PrintedTickets.Wait(DateTime.Now.AddSeconds(-10), 1, "出品单", serials.Last()));
            }
            // Reprints are matched only from this moment on.
            DateTime since = DateTime.Now;
            // The barrier releases both threads together so that the two print calls overlap.
            var start = new Barrier(shops.Length);
            var results = new string[shops.Length];
            var threads = shops.Select((s, i) => new Thread(() =>
            {
                // Details are loaded before the barrier, so only the print calls run at the same
                // time.
                var details = ws.LoadOrderDetail_ByOpCode(s.Room, client);
                start.SignalAndWait();
                // Each thread uses its own service instance and stores its message by index.
                results[i] = new WebServiceEx().Produce_PrintOrder(details, details[0].ProduceSerialNumber, null, client);
            })).ToList();
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());
            Assert.Equal(new[] { "", "" }, results);
            // Each line has printed once at ordering and once here.
            Assert.Equal(new[] { 2, 2 }, shops.Select(s => Lines(s).Single().PrintCount));
            Assert.All(serials, n => Assert.Single(PrintedTickets.Wait(since, 1, "出品单", n)));
        }

        [Fact]
        public void DishRunner_CheckSendAndCancel()
        {
            var s = NewShop(checkOutMode: "点单即出品");
            Open(s);
            Assert.Equal("", Order(s, Line(s.Dish, 1, 33, 1), Line(s.Beer, 1, 12, 2)));
            var dish = Lines(s).Single(l => l.GoodsID == s.Dish.ID);
            var beer = Lines(s).Single(l => l.GoodsID == s.Beer.ID);
            // A runner ticket is the letter F followed by the serial number.
            string ticket = "F" + dish.ProduceSerialNumber;

            Assert.Equal("", ws.CheckProduceOrderNo(ticket, s.Kitchen));
            // Scanning at the wrong site returns the site that owns the serial.
            Assert.Equal(dish.ProduceSerialNumber + " 应在 " + s.Kitchen.ProduceSiteName + " 出品", ws.CheckProduceOrderNo(ticket, s.Bar));
            // The dish's serial is the kitchen's next unsent one.
            Assert.Equal(dish.ProduceSerialNumber, ws.SendGoods_GetProduceserialNumber(s.Kitchen, client));

            // The first send succeeds. A second send of the same ticket is refused with the name
            // of whoever sent it.
            Assert.StartsWith("ok:", ws.SendGoods_Send(s.Emp, ticket, s.Kitchen, client));
            Assert.Equal("该单已被 " + s.Emp.EmpName + " 传送", ws.SendGoods_Send(s.Emp, ticket, s.Kitchen, client));
            // Nothing is left unsent at the kitchen.
            Assert.Equal("", ws.SendGoods_GetProduceserialNumber(s.Kitchen, client));
            // Cancelling clears the sender, so the line can be sent again.
            Assert.Equal("", ws.SendGoods_Cancel(ticket));
            Assert.Null(Lines(s).Single(l => l.ID == dish.ID).SendUserName);

            //扫出品点：传最早的一单
            Assert.Equal("ok:流水单号 " + beer.ProduceSerialNumber + "\r\n传菜人 " + s.Emp.EmpName, ws.SendGoods_Send(s.Emp, "", s.Bar, client));
            // After the cancel, the dish is back in the kitchen's list.
            Assert.Equal(dish.ID, ws.LoadOrderDetail_ByProduce(s.Kitchen.ProduceSiteName).Single().OpOrderDetailID);

            //总单条码：取消收款人
            Assert.Equal("", ws.SendGoods_Cancel("M" + dish.OrderID));
            Assert.Equal(DBNull.Value, Scalar("select CashUserID from opOrders where ID = " + dish.OrderID));
        }

        #endregion

        #region 打印格式、打印机

        [Fact]
        public void PrintLayouts_PaperAndPrintedItems()
        {
            // The CPD paper layout is expected to be 76 wide.
            Assert.Equal(76, ws.PrintPaper_Load("CPD", client).PaperWidth);
            // A random print type, so only the two items added here are loaded.
            string type = "T" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Add(new PtItemEx { PrintType = type, Position = "头部", Name = "房台", Field = "房台", IsPrint = true });
            Add(new PtItemEx { PrintType = type, Position = "底部", Name = "备注", Field = "备注", IsPrint = false });
            // PrintDetail_Load returns only IsPrint items, while PrintDetail_LoadAll returns both.
            Assert.Equal(new[] { "房台" }, ws.PrintDetail_Load(type, client).Select(i => i.Name));
            Assert.Equal(2, ws.PrintDetail_LoadAll(type, client).Length);
        }

        [Fact]
        public void PrintersOnServer_ListsCupsQueues()
        {
            Assert.Contains(Printer, ws.PrintersOnServer_LoadAll(client));
        }

        #endregion
    }
}
