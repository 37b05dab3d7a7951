/*
 * Drives the membership and stock features end to end through WebServiceEx. Records are created
 * the way the client creates them, through WS_AddMore, and rows are then reloaded from the
 * database to check balances, statuses, card logs and SMS entries. Helpers build card types,
 * cards, members, stock goods, stores and stock-in rows, with Uid-based names so tests do not
 * collide in the shared database. Member cards are opened through Member_Add with separate charge
 * and present balances. The tests check that deductions take from the present balance first and
 * that frozen or lost cards are refused. Stock bills are followed from add through edit (reverse
 * the old quantity, status "A") and confirm (apply the new quantity, status "C") to delete,
 * covering purchase-unit conversion and weighted average cost.
 */
using System;
using System.Linq;
using cylerel.galbezo.dal;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 会员卡（开卡、挂失、冻结、充值、扣款、积分、储物）、存取酒与库存（入库、出库、盘点）
    /// </summary>
    public class MemberStockTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own service
        /// object.
        /// </summary>
        private readonly WebServiceEx ws = new WebServiceEx();
        /// <summary>
        /// Caller identity passed as the last argument to each service call.
        /// </summary>
        private readonly ClientInfo client = new ClientInfo { IPAddr = "127.0.0.1", User = "admin", UserID = 1 };
        /// <summary>
        /// Shared across instances. Random is not thread-safe, so Phone locks on it.
        /// </summary>
        private static readonly Random rnd = new Random();

        #region 资料准备（与客户端一样通过 WS_AddMore）
        /// <summary>
        /// First 8 hex characters of a GUID, used as a short unique suffix for names and card
        /// numbers.
        /// </summary>
        private static string Uid() { return Guid.NewGuid().ToString("N").Substring(0, 8); }
        /// <summary>
        /// "139" plus 8 zero-padded random digits gives an 11-digit number, so repeated runs rarely
        /// hit Member_Add's duplicate-phone check.
        /// </summary>
        private static string Phone() { lock (rnd) return "139" + rnd.Next(0, 100000000).ToString("00000000"); }
        /// <summary>
        /// Sends a single object through WS_AddMore and casts back the first returned element;
        /// callers rely on the ID it carries.
        /// </summary>
        private T Add<T>(T obj) { return (T)ws.WS_AddMore("127.0.0.1", "1", "admin", "", new object[] { obj })[0]; }
        /// <summary>
        /// Creates a fresh instance holding only the ID and loads it, so assertions see stored
        /// state rather than the fields the test set in memory.
        /// </summary>
        private static T Reload<T>(T obj) where T : cylerel.dal.ReadOnlyDataObject<T>, new() { var o = new T { ID = obj.ID }; o.Load(); return o; }
        /// <summary>
        /// Current stock quantity of one goods item in one store, in the goods' stock unit.
        /// </summary>
        private decimal Qty(int store, int goods) { return ws.Stock_Load(store, goods, client).StockQuantity; }

        private MbCardTypeEx CardType(decimal scoreBili, string otherScoreBili = null)
        {
            // otherScoreBili is passed through unchanged; null means only the plain ScoreBili rate
            // applies.
            return Add(new MbCardTypeEx { TypeName = "金卡" + Uid(), ScoreBili = scoreBili, OtherScoreBili = otherScoreBili });
        }
        private MbCardEx NewCard(MbCardTypeEx type)
        {
            // The card starts unissued. MemberCardLife checks that opening a member turns it to 正常
            // and sets IsActived.
            return Add(new MbCardEx { CardTypeID = type.ID, CardNo = Uid(), Status = "未发卡", ExpireTime = DateTime.Now.AddYears(1), CreateTime = DateTime.Now });
        }
        /// <summary>开卡：实收 charge，赠送 present</summary>
        private MbMemberCardEx NewMember(MbCardTypeEx type, decimal charge, decimal present)
        {
            var card = NewCard(type);
            // Example: charge 200 and present 20 give a current amount of 220, split as 200 charge
            // and 20 present; the totals start equal to the current amounts.
            card.CurrentAmount = charge + present; card.CurrentChargeAmount = card.TotalChargeAmount = charge;
            card.CurrentPresentAmount = card.TotalPresentAmount = present;
            var member = new MbMemberEx { MemberName = "会员" + card.CardNo, Telephone = Phone(), SmsEnabled = true, CreateTime = DateTime.Now };
            // The payment string is method and amount separated by '|'. Member_Add returns an
            // empty string on success and an error message otherwise.
            Assert.Equal("", ws.Member_Add(member, card, "现金|" + charge, "王经理", client));
            var mc = new MbMemberCardEx { CardID = card.ID };
            // Loads the member-card link by its CardID column, because only the card's ID is known
            // here.
            mc.Load("CardID");
            return mc;
        }
        private StGoodsEx StGoods(string purchaseUnit = null, int purchaseUnitCount = 0)
        {
            return Add(new StGoodsEx { GoodsName = "酒" + Uid(), Unit = "瓶", PurchaseUnit = purchaseUnit, PurchaseUnitCount = purchaseUnitCount });
        }
        private StStoreEx Store() { return Add(new StStoreEx { StockName = "仓" + Uid(), IsEnabled = true }); }
        private StStockIEx In(StStoreEx store, StGoodsEx goods, string unit, decimal price, decimal qty)
        {
            // Builds an unsaved stock-in row; callers pass it to StockIn_Add, alone or with other
            // rows.
            return new StStockIEx { StockInType = "采购入库", StockInDate = DateTime.Now.ToString("yyyy-MM-dd"), StockID = store.ID, ProviderID = 1, GoodsID = goods.ID, Unit = unit, Price = price, Qty = qty, DutyUser = "王经理" };
        }
        #endregion

        #region 会员卡
        [Fact]
        public void MemberCardLife_FreezeLoseReplaceDelete()
        {
            var type = CardType(1);
            var mc = NewMember(type, 200, 20);
            var member = mc.Member;
            var card = Reload(mc.Card);
            Assert.Equal("正常", card.Status);
            Assert.True(card.IsActived);
            // 手机号重复
            var other = NewCard(type);
            // Reuses the first member's phone with the still unissued card other, so Member_Add
            // must refuse it; other is later used as the replacement card.
            Assert.Equal("该手机号已被其它会员使用!", ws.Member_Add(new MbMemberEx { MemberName = "重复", Telephone = member.Telephone, CreateTime = DateTime.Now }, other, "现金", "", client));

            // Freeze sets 冻結 and loss sets 挂失; each "Off" call restores the card, and loss
            // recovery is checked to return it to 正常.
            ws.Member_Froze(member, card, client);
            Assert.Equal("冻结", Reload(card).Status);
            ws.Member_Froze_Off(member, card, client);
            ws.Member_Lost(member, card, client);
            Assert.Equal("挂失", Reload(card).Status);
            ws.Member_Lost_Off(member, card, client);
            Assert.Equal("正常", Reload(card).Status);
            // Reported lost again, so the replacement below starts from a lost card and the old
            // card's log ends with two loss events.
            ws.Member_Lost(member, card, client);

            // 挂失补办：余额转到新卡，会员卡指向新卡
            Assert.Equal("", ws.Member_LoseHandle(mc, other, client));
            other = Reload(other);
            // The whole balance of 220 (200 charge plus 20 present) moves to the new card.
            Assert.Equal(new[] { 220m, 200m, 20m }, new[] { other.CurrentAmount, other.CurrentChargeAmount, other.CurrentPresentAmount });
            Assert.Equal("正常", other.Status);
            Assert.Contains(ws.MemberCard_LoadAll(client), m => m.CardID == other.ID && m.MemberID == member.ID && m.CurrentAmount == 220);
            // Logs a remark event against the new card only. The quoted filter on the next query
            // finds exactly that one entry.
            Assert.Equal("", ws.MemberCard_Log(new MbMemberCardEx { MemberID = member.ID, CardID = other.ID }, "会员备注", "换卡面", client));
            // Queried by the old card number, so the log runs from opening through each status
            // change to the replacement.
            var log = ws.Card_GetLog(DateTime.Today, DateTime.Today, "", card.CardNo, client).Select(e => e.EventType).ToArray();
            Assert.Equal(new[] { "会员开卡", "会员冻结", "会员冻结恢复", "会员挂失", "会员挂失恢复", "会员挂失", "挂失补办" }, log);
            Assert.Single(ws.Card_GetLog(DateTime.Today, DateTime.Today, "'会员备注'", other.CardNo, client));
            Assert.Contains(ws.Sms_LoadAll(client), s => s.Telphone == member.Telephone && s.CategoryName == "会员挂失");

            // 已用的卡级别、卡不能删除；销卡后卡可删
            Assert.Equal("该卡级别已经被使用，请先删除该级别的卡", ws.CardType_Delete(type, client));
            Assert.Equal("该卡号已被会员使用，不能删除.", ws.Card_Delete(other, client));
            Assert.Equal("", ws.Member_Del(member, other, client));
            Assert.Equal("销卡", Reload(other).Status);
            Assert.False(new MbMemberEx { ID = member.ID }.Exist());
            Assert.Equal("", ws.Card_Delete(other, client));
            Assert.False(new MbCardEx { ID = other.ID }.Exist());
            // A freshly created, unused card type deletes without error.
            Assert.Equal("", ws.CardType_Delete(CardType(1), client));
        }

        [Fact]
        public void CardMoney_ChargeDeductReturn()
        {
            var type = CardType(1);
            var goods = Add(new OpGoodsEx { GoodsName = "果盘" + Uid(), Unit = "份" });
            // GoodsID is "id:count", so charging 500 with this rule also grants 100 present money,
            // 50 points and 2 portions of the goods stored on the card.
            var present = Add(new MbMemberPresentEx { CardTypeID = type.ID, ChargeAmount = 500, PresentAmount = 100, PresentScore = 50, GoodsID = goods.ID + ":2", Goods = "果盘×2" });
            var mc = NewMember(type, 0, 0);
            var card = mc.Card;

            Assert.Equal("", ws.Card_Charge(card, "现金|500", 500, present, "王经理", client));
            card = Reload(card);
            // Example: 500 charged plus 100 present makes a current amount of 600; the 50 points
            // appear both as current score and as total present score.
            Assert.Equal(new[] { 600m, 500m, 100m, 500m, 100m, 50m, 50m }, new[] { card.CurrentAmount, card.CurrentChargeAmount, card.CurrentPresentAmount,
                card.TotalChargeAmount, card.TotalPresentAmount, card.CurrentScore, card.TotalPresentScore });
            var stored = new MbMemberGoodsEx { CardID = card.ID, GoodsID = goods.ID };
            stored.Load("CardID", "GoodsID");
            // The gifted goods become a member-goods row with count 2, which the card log records
            // as 会员储物.
            Assert.Equal(2, stored.Count);

            // 先扣赠送余额，再扣充值余额
            Assert.Equal("ok会员卡:50,会员卡赠:100", ws.Card_Deduct(card, 150, "王经理", "补差价", client));
            Assert.Equal("ok会员卡:50", ws.Card_ManualDeduct(card, 50, "王经理", "调整", client));
            card = Reload(card);
            Assert.Equal(new[] { 400m, 400m, 0m }, new[] { card.CurrentAmount, card.CurrentChargeAmount, card.CurrentPresentAmount });
            // Arguments are total 30, charge 20 and present 10, so 400/400/0 becomes 430/420/10.
            Assert.Equal("", ws.Card_ReturnMoney(card, 30, 20, 10, "王经理", "退单", client));
            card = Reload(card);
            Assert.Equal(new[] { 430m, 420m, 10m }, new[] { card.CurrentAmount, card.CurrentChargeAmount, card.CurrentPresentAmount });
            Assert.Equal("扣款金额不能为负数!", ws.Card_Deduct(card, -1, "王经理", "", client));

            var sms = ws.Sms_LoadAll(client).Where(s => s.Telphone == mc.Member.Telephone).Select(s => s.CategoryName).ToArray();
            // The gifted goods show in the SMS list as a second 会员充值 message, but in the card log
            // as 会员储物.
            Assert.Equal(new[] { "会员开卡", "会员充值", "会员充值", "会员扣款", "会员扣款", "会员退款" }, sms);
            var events = ws.Card_GetLog(DateTime.Today, DateTime.Today, "", card.CardNo, client).Select(e => e.EventType);
            Assert.Equal(new[] { "会员开卡", "会员充值", "会员储物", "会员扣款", "会员扣款", "会员退款" }, events);
        }

        [Fact]
        public void PointsAndStoredGoods_ScoreExchangeStorage()
        {
            // Score rate 2 with no balance; the points tests start from zero.
            var mc = NewMember(CardType(2), 0, 0);
            var card = mc.Card;
            var fruit = Add(new OpGoodsEx { GoodsName = "果盘" + Uid(), Unit = "份", RoomPrice = 68, EnableRoomPrice = true, IsBusiness = true });
            var set = Add(new MbScoreExchangeSetEx { Score = 30, GoodsID = fruit.ID, GoodsCount = 1 });
            var emp = Add(new SyEmployeeEx { UserNo = Uid().Substring(0, 6), EmpName = "王经理" });

            // 100 at rate 2 gives 200 points.
            Assert.Equal("", ws.Card_Score(card, 100, "王经理", client));
            Assert.Equal(200, Reload(card).CurrentScore);
            // With no room, the exchange only subtracts the set's 30 points: 200 becomes 170.
            // Asking 171 against 170 is refused.
            Assert.Equal("", ws.Card_ScoreExchange(set, card, emp, null, client));
            Assert.Equal(170, Reload(card).CurrentScore);
            Assert.Equal("兑换物品积分不能大于卡内剩余积分!", ws.Card_ScoreExchange(new MbScoreExchangeSetEx { Score = 171, GoodsID = fruit.ID }, card, emp, null, client));

            // 兑换进已开的房台：经 Room_Present 赠送下单
            var area = Add(new RmRoomAreaEx { AreaCode = Uid(), AreaName = "一楼", IsEnabled = true });
            // Room state 1 with a produce site bound to it, so the opened room can receive the
            // exchange as an order.
            var room = Add(new RmRoomEx { RoomName = "V" + Uid().Substring(0, 4), RoomAreaID = area.ID, RoomStateID = 1, PriceScheme = 1, CheckOutMode = "后结" });
            var site = Add(new BaProduceSiteEx { ProduceSiteName = "吧台", ComputerName = "KTV-Default", IsEnabled = true });
            Add(new BaProductSiteRoomEx { ProductSiteID = site.ID, RoomID = room.ID });
            Assert.Equal("", ws.Room_Open(new OpOpenRoomEx { RoomID = room.ID, CheckOutMode = "后结", CreateUserID = 1, CreateUserName = "admin" }, client, false));
            // Exchanging into the open room costs another 30 points (170 to 140), moves the room
            // to state 5 and creates an order of type 积分兑换 under the room's current OpCode.
            Assert.Equal("", ws.Card_ScoreExchange(set, card, emp, new RmRoomEx { ID = room.ID }, client));
            Assert.Equal(140, Reload(card).CurrentScore);
            room = Reload(room);
            Assert.Equal(5, room.RoomStateID);
            var order = new OpOrdersEx { RoomID = room.ID, OpCode = room.RoomOpCode };
            order.Load("RoomID", "OpCode");
            Assert.Equal("积分兑换", order.OrderType);

            var beer = Add(new OpGoodsEx { GoodsName = "啤酒" + Uid(), Unit = "瓶" });
            Assert.Equal("", ws.Card_Storage(card, beer, 4, DateTime.Today.AddDays(30), "王经理", client));
            Assert.Equal("", ws.Card_Storage(card, beer, 2, DateTime.Today.AddDays(30), "王经理", client));    //再存同一物品，数量累加
            var g = new MbMemberGoodsEx { CardID = card.ID, GoodsID = beer.ID, Count = 2 };
            // Stored 4 + 2 = 6; taking 2 leaves 4. Asking for 5 afterwards exceeds the 4 left and
            // returns the shortage message.
            Assert.Equal("", ws.Card_Storage_Off(card, new[] { g }, emp, client));
            g.Load("CardID", "GoodsID");
            Assert.Equal(4, g.Count);
            Assert.StartsWith("该卡内物品" + beer.GoodsName + "数量不足", ws.Card_Storage_Off(card, new[] { new MbMemberGoodsEx { CardID = card.ID, GoodsID = beer.ID, Count = 5 } }, emp, client));
        }
        #endregion

        #region 会员卡规则
        [Fact]
        public void Score_FollowsCardTypeRate_AndChargeWithoutPresentAddsNoBonus()
        {
            // 普通比例 2；“其他积分比例”全天 5 时取 5
            var plain = NewMember(CardType(2), 0, 0).Card;
            // Same base rate 2 as plain, so the 50 points come only from the special rate string.
            var special = NewMember(CardType(2, "是|5||00:00-23:59|日"), 0, 0).Card;
            ws.Card_Score(plain, 10, "", client);
            ws.Card_Score(special, 10, "", client);
            Assert.Equal(20, Reload(plain).CurrentScore);
            Assert.Equal(50, Reload(special).CurrentScore);

            // With a null present rule, the charge adds only charge money; the score stays at the
            // 20 earned above.
            Assert.Equal("", ws.Card_Charge(plain, "现金|100", 100, null, "", client));
            var card = Reload(plain);
            Assert.Equal(new[] { 100m, 100m, 0m, 20m }, new[] { card.CurrentAmount, card.CurrentChargeAmount, card.CurrentPresentAmount, card.CurrentScore });
        }

        [Fact]
        public void Deduct_PresentBalanceFirst_RefusedOnFrozenLostOrShort()
        {
            // Opened with 100 charge and 50 present, for a current amount of 150.
            var mc = NewMember(CardType(1), 100, 50);
            var card = Reload(mc.Card);
            // 赠送余额够扣时不动充值余额
            Assert.Equal("ok会员卡:0,会员卡赠:40", ws.Card_Deduct(card, 40, "", "", client));
            card = Reload(card);
            Assert.Equal(new[] { 110m, 100m, 10m }, new[] { card.CurrentAmount, card.CurrentChargeAmount, card.CurrentPresentAmount });

            // 111 exceeds the total balance of 110 and is refused.
            Assert.Equal("卡内余额不足!", ws.Card_ManualDeduct(card, 111, "", "", client));
            ws.Member_Froze(mc.Member, card, client);
            Assert.Equal("卡已经冻结", ws.Card_Deduct(card, 1, "", "", client));
            // Reloads the card so the loss call receives its stored frozen state; afterwards
            // refunds are refused and the balance stays 110.
            ws.Member_Lost(mc.Member, Reload(card), client);
            Assert.Equal("卡已经挂失", ws.Card_ReturnMoney(card, 1, 1, 0, "", "", client));
            Assert.Equal(110, Reload(card).CurrentAmount);
        }
        #endregion

        #region 存酒取酒
        /// <summary>
        /// A produce site bound to a store; expired kept goods are moved into that store.
        /// </summary>
        private BaProduceSiteEx KeepSite(StStoreEx store) { return Add(new BaProduceSiteEx { ProduceSiteName = "吧台", ComputerName = "KTV-Default", StoreID = store.ID, IsEnabled = true }); }
        private OpKeepBeerEx Keep(BaProduceSiteEx site, OpGoodsEx goods, decimal num, DateTime expire)
        {
            // KeepNum and RemainNum start equal because nothing has been picked yet.
            return ws.KeepBeer_Add(new OpKeepBeerEx { GoodsID = goods.ID, GoodsName = goods.GoodsName, KeepNum = num, RemainNum = num, Unit = "瓶", Customer = "赵先生",
                KeepDate = DateTime.Now, ExpireDate = expire, ProduceSiteID = site.ID, ProduceSite = site.ProduceSiteName, DutyUser = "王经理" }, client);
        }

        [Fact]
        public void KeepAndPickBeer_PrintsAndUsesUp()
        {
            var site = KeepSite(Store());
            var goods = Add(new OpGoodsEx { GoodsName = "啤酒" + Uid(), Unit = "瓶" });
            var keep = Keep(site, goods, 6, DateTime.Today.AddDays(30));
            // KeepBeer_Add assigns a keep number to the saved record.
            Assert.False(keep.KeepNo.IsEmptyOrNull());
            Assert.Contains(ws.KeepBeer_GetAll(DateTime.Today, DateTime.Today.AddDays(1), client), k => k.ID == keep.ID);
            // A record without the other fields makes KeepBeer_Add return null instead of a
            // message.
            Assert.Null(ws.KeepBeer_Add(new OpKeepBeerEx { GoodsID = goods.ID }, client));

            // 取酒：打印取酒单（失败时返回 null），剩余数量由客户端算好
            keep.RemainNum = 4;
            var pick = ws.PickBeer_Add(new OpPickBeerEx { KeepBeerID = keep.ID, GoodsID = goods.ID, GoodsName = goods.GoodsName, PickNum = 2, Unit = "瓶", DutyUser = "王经理" }, keep, client);
            Assert.NotNull(pick);
            Assert.Equal(4, Reload(keep).RemainNum);
            Assert.Contains(ws.PickBeer_GetAll(DateTime.Today, DateTime.Today, client), p => p.ID == pick.ID);
            // Picking the last 4 with RemainNum 0 marks the keep IsStocked, and KeepBeer_GetAll no
            // longer lists it.
            keep.RemainNum = 0;
            Assert.NotNull(ws.PickBeer_Add(new OpPickBeerEx { KeepBeerID = keep.ID, GoodsID = goods.ID, PickNum = 4, Unit = "瓶" }, keep, client));
            Assert.True(Reload(keep).IsStocked);
            Assert.DoesNotContain(ws.KeepBeer_GetAll(DateTime.Today, DateTime.Today.AddDays(1), client), k => k.ID == keep.ID);
        }

        [Fact]
        public void ExpiredKeep_MovesIntoKeepingSiteStore()
        {
            var store = Store();
            var site = KeepSite(store);
            var st = StGoods();
            // The sales goods maps to the stock goods at 2 base units per unit.
            var goods = Add(new OpGoodsEx { GoodsName = "啤酒" + Uid(), Unit = "扎", StGoodsID = st.ID, UnitToBaseUnitNum = 2 });
            var expired = Keep(site, goods, 3, DateTime.Today.AddDays(-1));
            // A keep expiring today is not yet listed as expired; only the one dated yesterday is.
            var fresh = Keep(site, goods, 1, DateTime.Today);
            var list = ws.KeepBeer_GetAllExpired(client).Where(k => k.GoodsID == goods.ID).ToArray();
            Assert.Equal(new[] { expired.ID }, list.Select(k => k.ID));

            Assert.Equal("", ws.KeepBeer_ExpiredInStock(list, client));
            Assert.True(Reload(expired).IsStocked);
            Assert.False(Reload(fresh).IsStocked);
            // 3 units × 2 base units each = 6 in the site's store.
            Assert.Equal(6, Qty(store.ID, st.ID));
            var si = new StStockIEx { StockID = store.ID, GoodsID = st.ID };
            si.Load("StockID", "GoodsID");
            // The generated stock-in row is already confirmed (status C) and carries its own type
            // and provider ID.
            Assert.Equal(new object[] { "过期酒入库", 999999, "C" }, new object[] { si.StockInType, si.ProviderID, si.Status });
        }
        #endregion

        #region 库存
        [Fact]
        public void StockIn_AddEditConfirmDelete()
        {
            var store = Store();
            // Purchase unit 箱, holding 24 stock units.
            var beer = StGoods("箱", 24);
            var cola = StGoods();
            // 第二行空白处取第一行的仓库、供应商、日期；按采购单位入库时折成库存单位
            var second = In(store, cola, "瓶", 2, 10);
            // With store, provider and date blank, this row alone is not complete, so the first
            // call is refused.
            second.StockID = 0; second.ProviderID = 0; second.StockInDate = null;
            Assert.Equal("请至少输入一行完整入库数据!", ws.StockIn_Add(new[] { second }, client));
            Assert.Equal("", ws.StockIn_Add(new[] { In(store, beer, "箱", 96, 2), second }, client));
            // 2 箱 × 24 = 48 bottles.
            Assert.Equal(48, Qty(store.ID, beer.ID));
            Assert.Equal(10, Qty(store.ID, cola.ID));
            cola = Reload(cola);
            Assert.Equal(new[] { 2m, 10m, 2m }, new[] { cola.CostPrice, cola.TotalPurchaseNum, cola.LastPurchasePrice });
            // 成本价按库存单位：每箱 96、每箱 24 瓶，每瓶 4
            beer = Reload(beer);
            Assert.Equal(new[] { 4m, 48m, 96m }, new[] { beer.CostPrice, beer.TotalPurchaseNum, beer.LastPurchasePrice });

            var rows = ws.StockIn_Query(DateTime.Today, DateTime.Today, client).Where(r => r.StockID == store.ID).ToArray();
            Assert.Equal(2, rows.Length);
            // Both rows of one StockIn_Add call share a single bill code.
            Assert.Equal(2, ws.StockIn_QueryByBillNo(rows[0].StockInCode, client).Length);

            // 修改：冲回原数量并置为未审核；审核：按新数量入库
            var row = rows.Single(r => r.GoodsID == beer.ID);
            // Editing to 3 箱 first reverses the original 48 (stock and total purchase drop to 0,
            // status A). Confirming then applies 3 × 24 = 72 and sets status C.
            row.Qty = 3;
            Assert.Equal("", ws.StockIn_Edit(new[] { row }, client));
            Assert.Equal(0, Qty(store.ID, beer.ID));
            Assert.Equal("A", Reload(row).Status);
            Assert.Equal(0, Reload(beer).TotalPurchaseNum);
            Assert.Equal("", ws.StockIn_EditConfirm(new[] { row }, client));
            Assert.Equal(72, Qty(store.ID, beer.ID));
            Assert.Equal(72, Reload(beer).TotalPurchaseNum);
            Assert.Equal("C", Reload(row).Status);

            // Deleting the cola row reverses its 10 bottles and leaves only the beer row on the
            // bill.
            Assert.Equal("", ws.StockIn_Del(rows.Single(r => r.GoodsID == cola.ID), client));
            Assert.Equal(0, Qty(store.ID, cola.ID));
            Assert.Single(ws.StockIn_QueryByBillNo(row.StockInCode, client));

            // 加权平均成本：(10×2 + 10×3) / 20
            Assert.Equal("", ws.StGoods_CostpriceUpdate(new StStockIEx { GoodsID = cola.ID, Price = 3, StockInType = "采购入库" }, 10, client));
            cola = Reload(cola);
            Assert.Equal(new[] { 2.5m, 20m, 3m }, new[] { cola.CostPrice, cola.TotalPurchaseNum, cola.LastPurchasePrice });
        }

        [Fact]
        public void StoreReport_NoIssues_BalanceIsPurchases()
        {
            var store = Store();
            var hops = Add(new StGoodsEx { GoodsName = "啤酒花" + Uid(), Unit = "克", GoodsTypeID = Add(new StGoodsTypeEx { TypeName = "原料" + Uid(), IsEnabled = true }).ID });
            Assert.Equal("", ws.StockIn_Add(new[] { In(store, hops, "克", 5, 10) }, client));
            // With one purchase of 10 and no issues, the report's balance quantity for the store
            // is that 10.
            Assert.Equal(10m, ws.RptStore_GetAll(DateTime.Today, DateTime.Today, store).Single().结余数量);
        }

        [Fact]
        public void StockOut_AddEditConfirmDelete()
        {
            StStoreEx src = Store(), des = Store();
            var beer = StGoods("箱", 24);
            Assert.Equal("", ws.StockIn_Add(new[] { In(src, beer, "箱", 96, 3) }, client));
            // Only the first row is complete: a transfer from src to des. The second row gives
            // just goods, unit and quantity and takes the rest from the first.
            var first = new StStockOEx { StockOutType = "调拨", StockOutDate = DateTime.Now.ToString("yyyy-MM-dd"), SrcStockID = src.ID, DesStockID = des.ID, DutyUser = "王经理", GoodsID = beer.ID, Unit = "箱", Qty = 1 };
            var second = new StStockOEx { GoodsID = beer.ID, Unit = "瓶", Qty = 6 };
            Assert.Equal("请至少输入一行完整入库数据!", ws.StockOut_Add(new[] { second }, client));
            Assert.Equal("", ws.StockOut_Add(new[] { first, second }, client));
            // src held 3 箱 = 72. Moving 1 箱 (24) plus 6 bottles takes 30, leaving 42 and putting
            // 30 in des.
            Assert.Equal(new[] { 42m, 30m }, new[] { Qty(src.ID, beer.ID), Qty(des.ID, beer.ID) });

            // StockOut_Add writes StockOutCode back onto the first row object, so the bill can be
            // queried by it.
            var rows = ws.StockOut_QueryByBillNo(first.StockOutCode, client);
            Assert.Equal(2, rows.Length);
            Assert.Equal(2, ws.StockOut_Query(DateTime.Today, DateTime.Today, client).Count(r => r.SrcStockID == src.ID));

            var row = rows.Single(r => r.Unit == "箱");
            row.Qty = 2;
            Assert.Equal("", ws.StockOut_Edit(new[] { row }, client));
            // Editing to 2 箱 reverses the original 24 (src 66, des 6, status A). Confirming moves
            // 48, giving 18 and 54.
            Assert.Equal(new[] { 66m, 6m }, new[] { Qty(src.ID, beer.ID), Qty(des.ID, beer.ID) });
            Assert.Equal("A", Reload(row).Status);
            Assert.Equal("", ws.StockOut_EditConfirm(new[] { row }, client));
            Assert.Equal(new[] { 18m, 54m }, new[] { Qty(src.ID, beer.ID), Qty(des.ID, beer.ID) });

            // Deleting the 6-bottle row reverses it: src 18 + 6 = 24, des 54 − 6 = 48.
            Assert.Equal("", ws.StockOut_Del(rows.Single(r => r.Unit == "瓶"), client));
            Assert.Equal(new[] { 24m, 48m }, new[] { Qty(src.ID, beer.ID), Qty(des.ID, beer.ID) });
            Assert.Single(ws.StockOut_QueryByBillNo(first.StockOutCode, client));
        }

        [Fact]
        public void StockCount_SetsQuantity_AndGoodsDeleteClearsStock()
        {
            var store = Store();
            var st = StGoods();
            Assert.Equal("", ws.StockIn_Add(new[] { In(store, st, "瓶", 5, 10) }, client));
            // The count sets stock straight to ActualQty 7 and returns the saved rows with their
            // bill code.
            var ck = ws.StockCk_Add(new[] { new StStockCEx { StoreID = store.ID, GoodsID = st.ID, OldQty = 10, ActualQty = 7, Difference = -3, DutyUser = "王经理" } }, client)[0];
            Assert.Equal(7, Qty(store.ID, st.ID));
            Assert.Single(ws.StockCheck_QueryByBillNo(ck.StockCkCode, client));
            // The upper bound is a minute ahead, so the count saved moments ago falls inside the
            // range.
            Assert.Contains(ws.StockCheck_Query(DateTime.Today, DateTime.Now.AddMinutes(1), client), c => c.ID == ck.ID);

            var linked = StGoods();
            Add(new OpGoodsEx { GoodsName = linked.GoodsName, Unit = "瓶", StGoodsID = linked.ID });
            // A stock goods item linked to a sales goods item cannot be deleted.
            Assert.Equal("该货品已经与销售菜品关联，不能删除!", ws.StGoods_Delete(linked, client));
            Assert.Equal("", ws.StGoods_Delete(st, client));
            Assert.False(new StGoodsEx { ID = st.ID }.Exist());
            // Deleting the goods also removes its stock row (Stock_Load returns ID 0) and its
            // count rows; the bill query may return null, hence the fallback to an empty array.
            Assert.Equal(0, ws.Stock_Load(store.ID, st.ID, client).ID);
            Assert.Empty(ws.StockCheck_QueryByBillNo(ck.StockCkCode, client) ?? new StStockCEx[0]);
        }
        #endregion
    }
}
