/*
 * Drives the cashier-side room methods of WebServiceEx: opening, state changes, reset and resume,
 * continuing consumption, exchange, merge, booking cancellation, bill calculation, member pricing,
 * caller lookup and state push. Each test instance creates its own area, and NewRoom builds rooms
 * in a requested state the way the client does, opening first when the state requires a bill.
 * Results are checked through the returned message strings and by reloading rooms, open-room
 * records, reservations, SMS logs and event rows. The class belongs to the 房台 collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using cylerel.galbezo.dal;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 房台操作独占运行：批量复位空房处理所有房台，推送监听本机 5568 端口
    /// </summary>
    [CollectionDefinition("房台", DisableParallelization = true)]
    public class RoomCollection { }

    /// <summary>
    /// 房台：开房、状态、复位、换房、并房、取消订房、结算、会员价、来电、推送
    /// </summary>
    [Collection("房台")]
    public class RoomTests
    {
        private readonly WebServiceEx ws = new WebServiceEx();
        /// <summary>
        /// Caller identity passed to every cashier-side call. Its UserID 1 matches the CreateUserID
        /// that Opening sets.
        /// </summary>
        private readonly ClientInfo client = new ClientInfo { IPAddr = "127.0.0.1", User = "admin", UserID = 1, ClientModel = "收银模块" };
        /// <summary>
        /// Duty employee passed to exchange, merge and resume.
        /// </summary>
        private readonly SyEmployeeEx duty = new SyEmployeeEx { ID = 1, EmpName = "张经理" };
        private readonly int areaID;

        public RoomTests()
        {
            // xUnit builds a new instance for each test, so each test gets its own area with a
            // random code.
            areaID = Add(new RmRoomAreaEx { AreaCode = Uid(), AreaName = "包厢区", IsEnabled = true }).ID;
        }

        #region 准备数据（客户端经 WS_AddMore 录入）

        private static string Uid() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Masks the sign bit so the modulo can never be negative, then pads to nine digits,
        /// producing an 11-digit number that starts with 13.
        /// </summary>
        private static string Phone() => "13" + ((Guid.NewGuid().GetHashCode() & 0x7fffffff) % 1000000000).ToString("D9");

        /// <summary>
        /// Saves a single object through WS_AddMore and returns the saved copy, which carries the
        /// new ID.
        /// </summary>
        private T Add<T>(T obj) => (T)ws.WS_AddMore("127.0.0.1", "1", "admin", "", new object[] { obj })[0];

        private RmRoomEx Load(int id) => new RmRoomEx().Room_Load(id);

        /// <summary>
        /// 新房台；开房以后的状态先开房再改状态，与客户端操作一致
        /// </summary>
        private RmRoomEx NewRoom(EnumRoomState state = EnumRoomState.空房)
        {
            // Every room starts empty, uses price scheme 1 with a service rate of 10, and has a
            // minimum consumption of 300 switched on.
            var room = Load(Add(new RmRoomEx { RoomName = "R" + Uid(), RoomAreaID = areaID, RoomStateID = (int)EnumRoomState.空房, PriceScheme = 1,
                CheckOutMode = "后结", ServiceRate = 10, IsBaseMin = true, BaseMinConsume = 300 }).ID);
            // This relies on the enum order. States from 开房 onward, except 坏房, need an open bill,
            // so the room is opened first and reloaded to pick up its operation code.
            if (state >= EnumRoomState.开房 && state != EnumRoomState.坏房)
            {
                ws.Room_Open(Opening(room), client, false);
                room = Load(room.ID);
            }
            // The state is changed only when the open left the room in a different state.
            if (room.RoomStateID != (int)state) ws.Room_ChangeState(room, state, client);
            return room;
        }

        /// <summary>
        /// Builds an open request for a post-pay bill with a 10% service charge and discount rate
        /// 100. Minimum consumption applies only when isMin is set.
        /// </summary>
        private static OpOpenRoomEx Opening(RmRoomEx room, bool isMin = false, int min = 0) => new OpOpenRoomEx { RoomID = room.ID,
            CheckOutMode = "后结", CreateUserID = 1, CreateUserName = "admin", IsService = true, ServiceRate = 10, IsMinConsume = isMin, MinConsume = min, DiscountRate = 100 };

        /// <summary>
        /// 房台带一份开房自动落单的菜品（100 元，会员时段价 88），开房时自动落单；出品点不对应出品类型，不打单
        /// </summary>
        private RmRoomEx OpenWithOrder(bool isMin = false, int min = 0)
        {
            var room = NewRoom();
            var type = Add(new OpGoodsTypeEx { TypeCode = Uid(), TypeName = "果盘", IsEnabled = true });
            // The goods item is priced at 100 in room, hall and member price. It can be discounted
            // down to 80, carries the service charge and counts toward minimum consumption.
            var goods = Add(new OpGoodsEx { GoodsName = "果盘" + Uid(), GoodsTypeID = type.ID, HallPrice = 100, RoomPrice = 100, MemberPrice = 100,
                OtherPrice2 = "是|88|1|00:00-23:59|日|是", IsDazhe = true, MaxDazhe = 80, IsFuwufei = true, IsZuidixiao = true, IsBusiness = true, CostPrice = 10 });
            var site = Add(new BaProduceSiteEx { ProduceSiteName = "厨房", ProduceTypeID = -1, ComputerName = "KTV-Default", PrintCopy = 1, IsEnabled = true });
            Add(new BaProductSiteRoomEx { ProductSiteID = site.ID, RoomID = room.ID });
            // This single room goods row with count 1 is what the auto order picks up when
            // Room_Open is called with true.
            Add(new RmRoomGoodsEx { RoomID = room.ID, GoodsID = goods.ID, Count = 1 });
            Assert.Equal("", ws.Room_Open(Opening(room, isMin, min), client, true));
            return Load(room.ID);
        }

        /// <summary>
        /// Saves a reservation under a fresh BK operation code and puts the room into 订房 with that
        /// code, so a later open reuses it.
        /// </summary>
        private OpReservationEx Book(RmRoomEx room, string phone)
        {
            var res = Add(new OpReservationEx { OpCode = "BK" + Uid(), RoomID = room.ID, GuestName = "王先生", GuestCount = 4, Telphone = phone, ResTelphone = phone,
                IsNotice = true, ReservationUser = "张经理", ReservationTime = DateTime.Now.AddHours(2), CreateTime = DateTime.Now, UpdateTime = DateTime.Now });
            room.RoomOpCode = res.OpCode;
            ws.Room_ChangeState(room, EnumRoomState.订房, client);
            return res;
        }

        /// <summary>
        /// Returns the SMS log rows sent to a phone. Phones are random per test, so Single() finds
        /// only this test's message.
        /// </summary>
        private SmsLogingEx[] Sms(string phone) => new SmsLogingEx { Telphone = phone }.LoadAll("Telphone");

        /// <summary>
        /// Returns the event types logged for the room, or an empty array when there are none.
        /// </summary>
        private string[] Events(RmRoomEx room) => (new OpEventEx { RoomID = room.ID }.LoadAll("RoomID") ?? new OpEventEx[0]).Select(e => e.EventType).ToArray();

        #endregion

        #region 每项业务一例

        [Fact]
        public void Open_WalkInAndBooked()
        {
            // Reads today's post-pay open count first, so the later +1 check does not depend on
            // rooms opened elsewhere today.
            int before = ws.OpenRoom_GetByCurDate("后结", client);
            var room = NewRoom();
            Assert.Equal("", ws.Room_Open(Opening(room), client, false));
            room = Load(room.ID);
            Assert.Equal((int)EnumRoomState.开房, room.RoomStateID);
            Assert.Equal(1, room.RoomOpenTimes);
            // A walk-in open creates a reservation row whose reservation user is 自来客.
            Assert.Equal("自来客", new OpReservationEx { OpCode = room.RoomOpCode }.LoadAll("OpCode").Single().ReservationUser);
            Assert.Equal(room.ID, ws.Room_GetOpenRoom(room, client).RoomID);
            Assert.Equal(before + 1, ws.OpenRoom_GetByCurDate("后结", client));
            var beer = Add(new OpGoodsEx { GoodsName = "啤酒" + Uid(), RoomPrice = 20, IsRoomVisible = true });
            Assert.Contains(ws.RoomGoods_Load(room, client), g => g.ID == beer.ID);   // 开房后可点单
            Assert.Equal("房间状态错误，无法开房", ws.Room_Open(Opening(room), client, false));

            // 订房到达：用订房单的操作号开房，通知订房人
            string phone = Phone();
            var booked = NewRoom();
            var res = Book(booked, phone);
            // Opening a booked room keeps the booking's operation code and sends a 开房短信 to the
            // booking phone.
            Assert.Equal("", ws.Room_Open(Opening(booked), client, false));
            Assert.Equal(res.OpCode, Load(booked.ID).RoomOpCode);
            Assert.Equal("开房短信", Sms(phone).Single().CategoryName);

            // 自动落单：房台菜品按包房价落单，房台转消费
            var ordered = OpenWithOrder();
            Assert.Equal((int)EnumRoomState.消费, ordered.RoomStateID);
            // The 100 is the auto-ordered platter at its room price.
            Assert.Equal(100m, ordered.ConsumeAmount);
        }

        [Fact]
        public void ChangeState_Broken_ResetEmpty_Resume()
        {
            var room = NewRoom();
            room.RoomStateID = (int)EnumRoomState.坏房;
            ws.Room_Broken(room, client);
            Assert.Equal((int)EnumRoomState.坏房, Load(room.ID).RoomStateID);
            // Room_Resume refuses first because of the wrong state, and then because the empty
            // room was not opened today.
            Assert.Equal("房间状态错误，无法恢复房台", ws.Room_Resume(room, "X", duty, client));
            ws.Room_ChangeState(room, EnumRoomState.空房, client);
            Assert.Equal("房间今天没有开房，无法恢复房台", ws.Room_Resume(room, "X", duty, client));

            ws.Room_Open(Opening(room), client, false);
            string opCode = Load(room.ID).RoomOpCode;
            // After a reset the room has an empty code, yet resuming with the old code restores
            // both the code and the 消费 state.
            Assert.Equal("", ws.Room_ResetEmpty(room, client));
            room = Load(room.ID);
            Assert.Equal((int)EnumRoomState.空房, room.RoomStateID);
            Assert.Equal("", room.RoomOpCode);
            Assert.Equal("", ws.Room_Resume(room, opCode, duty, client));
            room = Load(room.ID);
            Assert.Equal((int)EnumRoomState.消费, room.RoomStateID);
            Assert.Equal(opCode, room.RoomOpCode);

            // 未买单的房台不复位；批量复位只复位已收银且全部买单的房台
            var unpaid = OpenWithOrder();
            Assert.Equal("房台还有未买单菜品,请买单或取消菜品.", ws.Room_ResetEmpty(unpaid, client));
            ws.Room_ChangeState(unpaid, EnumRoomState.收银, client);
            ws.Room_ChangeState(room, EnumRoomState.收银, client);
            // A null first argument runs the batch reset. The unpaid room stays in 收银 while the
            // paid one becomes 空房.
            Assert.Equal("", ws.Room_ResetEmptyAll(null, client));
            Assert.Equal((int)EnumRoomState.收银, Load(unpaid.ID).RoomStateID);
            Assert.Equal((int)EnumRoomState.空房, Load(room.ID).RoomStateID);
        }

        [Fact]
        public void ContinueConsume_SameBillOrNewBill()
        {
            var room = OpenWithOrder();
            string opCode = room.RoomOpCode;
            ws.Room_ChangeState(room, EnumRoomState.收银, client);
            // From 收银, the same bill continues under the same operation code.
            Assert.Equal("", ws.Room_ContinueConsume(room, client));
            room = Load(room.ID);
            Assert.Equal((int)EnumRoomState.消费, room.RoomStateID);
            Assert.Equal(opCode, room.RoomOpCode);

            // From 续单, a new bill starts: it gets a new operation code, an open record marked 续单
            // in Ext1, no minimum consumption and nothing consumed yet.
            ws.Room_ChangeState(room, EnumRoomState.续单, client);
            Assert.Equal("", ws.Room_ContinueConsume(room, client));
            room = Load(room.ID);
            Assert.Equal((int)EnumRoomState.消费, room.RoomStateID);
            Assert.NotEqual(opCode, room.RoomOpCode);
            var open = ws.Room_GetOpenRoom(room, client);
            Assert.Equal("续单", open.Ext1);
            Assert.False(open.IsMinConsume);
            Assert.Equal(0m, room.ConsumeAmount);
        }

        [Fact]
        public void ExChange_MovesBillAndLogs_BookingSms()
        {
            var source = OpenWithOrder();
            string opCode = source.RoomOpCode;
            var target = NewRoom();
            // A target room that already holds a bill is refused.
            Assert.Equal("目标房间状态错误，无法换房", ws.Room_ExChange(source, OpenWithOrder(), duty, client));
            // Keeps a copy of the source taken before the move, for use below.
            var stale = Load(source.ID);
            // The bill and its 100 move to the target, the source returns to 空房, and a 转房 event is
            // logged on the target.
            Assert.Equal("", ws.Room_ExChange(source, target, duty, client));
            target = Load(target.ID);
            Assert.Equal((int)EnumRoomState.消费, target.RoomStateID);
            Assert.Equal(opCode, target.RoomOpCode);
            Assert.Equal(100m, target.ConsumeAmount);
            Assert.Equal(target.ID, ws.Room_GetOpenRoom(target, client).RoomID);
            Assert.Equal((int)EnumRoomState.空房, Load(source.ID).RoomStateID);
            Assert.Contains("转房", Events(target));
            // 原房台按库中状态判断：已换走的旧房台对象不能再换
            Assert.Equal("原房间状态错误，无法换房", ws.Room_ExChange(stale, NewRoom(), duty, client));

            // 转订房：参数 IsAutoResSms 时通知客人
            var param = new SystemParam().GetParaByCode("IsAutoResSms");
            param.ParaValue = "True";
            ws.WS_EditMore("127.0.0.1", "1", "admin", "", new object[] { param });
            try
            {
                string phone = Phone();
                var booked = NewRoom();
                Book(booked, phone);
                // Exchanging a booked room sends the guest a 订房短信.
                Assert.Equal("", ws.Room_ExChange(Load(booked.ID), NewRoom(), duty, client));
                Assert.Equal("订房短信", Sms(phone).Single().CategoryName);
            }
            finally
            {
                param.ParaValue = "False";
                ws.WS_EditMore("127.0.0.1", "1", "admin", "", new object[] { param });
            }
        }

        [Fact]
        public void Merge_UnMerge_ClearedWithHostRoom()
        {
            var host = NewRoom();
            ws.Room_Open(Opening(host), client, false);
            host = Load(host.ID);
            var guest = NewRoom();
            // An empty room merged into an open one stores the host's name in Remarks. Undoing the
            // merge has to start from the merged room, not from the host.
            Assert.Equal("", ws.Room_Merge(guest, host, duty, client));
            Assert.Equal(host.RoomName, Load(guest.ID).Remarks);
            Assert.Equal("房间状态错误，无法取消并房", ws.Room_UnMerge(host, duty, client));
            Assert.Equal("", ws.Room_UnMerge(guest, duty, client));
            Assert.Null(Load(guest.ID).Remarks);
            Assert.Contains("并房", Events(guest));
            Assert.Contains("取消并房", Events(guest));

            ws.Room_Merge(guest, host, duty, client);
            // Resetting the host also clears the merge on the guest room.
            Assert.Equal("", ws.Room_ResetEmpty(host, client));
            Assert.Null(Load(guest.ID).Remarks);
        }

        [Fact]
        public void Cancel_Booking()
        {
            var room = NewRoom();
            var res = Book(room, Phone());
            res.Canceled = true;
            res.CancelReason = "客人不来了";
            // Cancelling returns the room to 空房 with no operation code and marks the reservation
            // as canceled. A second cancel is refused because the room is no longer booked.
            Assert.Equal("", ws.Room_Cancel(res, client));
            room = Load(room.ID);
            Assert.Equal((int)EnumRoomState.空房, room.RoomStateID);
            Assert.Null(room.RoomOpCode);
            Assert.True(new OpReservationEx { OpCode = res.OpCode }.LoadAll("OpCode").Single().Canceled);
            Assert.Equal("房间状态错误，无法取消订房", ws.Room_Cancel(res, client));
        }

        [Theory]
        [InlineData(true, 500, false, 100, 50, 400, 550)]   // 低消不足：补足差额，服务费按低消计
        [InlineData(false, 0, true, 80, 10, 0, 90)]         // 整单八折
        [InlineData(false, 0, false, 90, 10, 0, 100)]       // 单品折扣取菜品最大折扣与房台折扣中较大者
        public void OpenRoomCalc_Bill(bool isMin, int min, bool fullDiscount, int rate, int service, int lack, int total)
        {
            // Consumption is 100 in every row. Row 1: lack is 500 - 100 = 400, service is 10% of
            // 500 = 50, total is 100 + 400 + 50 = 550. Row 2: the whole-bill 80% gives 80, plus
            // service 10 = 90. Row 3: 90% gives 90, plus 10 = 100.
            var room = OpenWithOrder(isMin, min);
            var open = ws.Room_GetOpenRoom(room, client);
            open.IsFullDiscount = fullDiscount;
            open.DiscountRate = rate;
            Assert.Equal("", ws.OpenRoom_Calc(room, open, client));
            open = ws.Room_GetOpenRoom(room, client);
            Assert.Equal(100m, open.ConsumeAmount);
            Assert.Equal(service, open.ServiceAmount);
            Assert.Equal(lack, open.MinConsumeLackAmount);
            Assert.Equal(total, open.TotalAmount);
            // A fresh empty room has no open bill, so the calculation is refused even when the
            // open data is null.
            Assert.Equal("房间状态错误，请退出系统重进.", ws.OpenRoom_Calc(NewRoom(), null, client));
        }

        [Fact]
        public void ChangeToMember_RepricesAndKeepsGuestType()
        {
            var room = OpenWithOrder();
            // Switching to member pricing reprices the single auto-ordered line to its member time
            // price of 88 and sets IsMember. Switching back restores 100.
            Assert.Equal(88m, ws.Room_ChangeToMember(room, true, client).Single().Price);
            Assert.True(ws.Room_GetOpenRoom(room, client).IsMember);
            Assert.Equal(100m, ws.Room_ChangeToMember(room, false, client).Single().Price);
            Assert.False(ws.Room_GetOpenRoom(room, client).IsMember);
        }

        [Fact]
        public void CallerID_MemberGuestEmployeeUnknown()
        {
            // Four random numbers, one for each caller type checked below.
            string member = Phone(), guest = Phone(), emp = Phone(), unknown = Phone();
            var type = Add(new MbCardTypeEx { TypeName = "金卡" + Uid() });
            var card = Add(new MbCardEx { CardTypeID = type.ID, CardNo = Uid(), CurrentAmount = 300, TotalChargeAmount = 1000, TotalPresentAmount = 200,
                CurrentScore = 50, ExpireTime = DateTime.Now.AddYears(1), CreateTime = DateTime.Now });
            var mb = Add(new MbMemberEx { MemberName = "赵会员", Telephone = member, CreateTime = DateTime.Now });
            Add(new MbMemberCardEx { MemberID = mb.ID, CardID = card.ID });
            // The booking makes the guest's number known to the lookup.
            Book(NewRoom(), guest);
            var dept = Add(new SyDepartmentEx { DepartmentCode = Uid(), DeparmentName = "营销部" });
            // The employee number is cut to six characters.
            Add(new SyEmployeeEx { UserNo = Uid().Substring(0, 6), EmpName = "张经理", DepartmentID = dept.ID, MobileTel = emp });

            // Accumulated consumption of 900 matches 1000 charged plus 200 presented minus the 300
            // balance.
            Assert.Equal("ok来电类型:会员;会员姓名:赵会员;卡类别:" + type.TypeName + ";联系电话:" + member + ";卡内余额:300;卡内积分:50;累计消费:900",
                ws.Reservation_GetByTelephont(member));
            Assert.Equal("ok来电类型:客人;客人姓名:王先生;联系电话:" + guest, ws.Reservation_GetByTelephont(guest));
            Assert.Equal("ok来电类型:员工;部门:营销部;员工姓名:张经理;联系电话:" + emp, ws.Reservation_GetByTelephont(emp));
            Assert.Equal("ok来电类型:未知来电;联系电话:" + unknown, ws.Reservation_GetByTelephont(unknown));
        }

        [Fact]
        public void Push_ToLoggedInTerminal_UnreachableLoggedOut()
        {
            var room = NewRoom();
            // Listens on the loopback address where the registered terminal is expected.
            var listener = new TcpListener(IPAddress.Loopback, 5568);
            listener.Start();
            OpIPEx ip = null;
            try
            {
                ip = Add(new OpIPEx { Model = "收银模块", IPAdress = "127.0.0.1", IsLogined = true });
                ws.Room_ChangeState(room, EnumRoomState.带位, client);
                string msg = "";
                var until = DateTime.Now.AddSeconds(30);
                // Changes to other rooms may be pushed too, so connections are read one at a time
                // until one names this room, within a 30-second deadline.
                while (!msg.Contains("<RoomName>" + room.RoomName + "<") && DateTime.Now < until)
                {
                    var accept = listener.AcceptTcpClientAsync();
                    // Stops waiting once the deadline passes without a new connection.
                    if (!accept.Wait(until - DateTime.Now)) break;
                    using (var tcp = accept.Result)
                    using (var reader = new StreamReader(tcp.GetStream(), Encoding.Default))
                        msg = reader.ReadToEnd();
                }
                Assert.StartsWith("Room|", msg);
                Assert.Contains("<RoomStateID>3</RoomStateID>", msg);
            }
            finally
            {
                // After the listener stops, the terminal can no longer be reached by the next
                // push.
                listener.Stop();
            }

            ws.Room_ChangeState(room, EnumRoomState.空房, client);
            // Polls for up to 60 × 500 ms for the failed push to mark the terminal as logged out.
            for (int i = 0; i < 60 && ip.IsLogined; i++)
            {
                Thread.Sleep(500);
                ip.Load();
            }
            Assert.False(ip.IsLogined);
        }

        #endregion

        #region 状态规则

        /// <summary>
        /// 各状态下开房、换房（原房）、并房（原房/目标房）、取消订房、继续消费是否通过状态检查
        /// </summary>
        [Theory]
        [InlineData(EnumRoomState.空房, true, false, true, false, false, false)]
        [InlineData(EnumRoomState.订房, true, true, true, false, true, false)]
        [InlineData(EnumRoomState.带位, true, true, true, false, true, false)]
        [InlineData(EnumRoomState.开房, false, true, false, true, false, false)]
        [InlineData(EnumRoomState.消费, false, true, false, true, false, false)]
        [InlineData(EnumRoomState.打单, false, true, false, true, false, false)]
        [InlineData(EnumRoomState.收银, false, false, false, false, false, true)]
        [InlineData(EnumRoomState.坏房, false, false, false, false, false, false)]
        [InlineData(EnumRoomState.续单, false, false, false, false, false, true)]
        public void StateRules(EnumRoomState state, bool open, bool exchange, bool mergeFrom, bool mergeInto, bool cancel, bool continueConsume)
        {
            // Each check compares only against the specific state message. A call refused for
            // another reason, such as the blank target room, still counts as passing the state
            // check.
            Assert.Equal(open, ws.Room_Open(Opening(NewRoom(state)), client, false) != "房间状态错误，无法开房");
            Assert.Equal(exchange, ws.Room_ExChange(NewRoom(state), new RmRoomEx(), duty, client) != "原房间状态错误，无法换房");
            Assert.Equal(mergeFrom, ws.Room_Merge(NewRoom(state), new RmRoomEx { RoomName = "X", RoomStateID = (int)EnumRoomState.消费 }, duty, client) != "原房间状态错误，无法并房");
            Assert.Equal(mergeInto, ws.Room_Merge(NewRoom(), NewRoom(state), duty, client) != "目标房间状态错误，无法并房");
            // The reservation is attached to a room in the given state, and only that room's state
            // matters for the check.
            var res = Add(new OpReservationEx { RoomID = NewRoom(state).ID, ReservationUser = "张经理", ReservationTime = DateTime.Now, CreateTime = DateTime.Now, UpdateTime = DateTime.Now });
            Assert.Equal(cancel, ws.Room_Cancel(res, client) != "房间状态错误，无法取消订房");
            Assert.Equal(continueConsume, ws.Room_ContinueConsume(NewRoom(state), client) != "房间状态错误，无法继续消费");
        }

        #endregion
    }
}
