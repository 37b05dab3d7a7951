/*
 * Exercises the handheld and guest-page JSON methods of WebServiceEx end to end against the test
 * database. Each test builds its own shop through WS_AddMore, and a random six-character key keeps
 * its names and codes apart from other tests' rows. Helpers assemble the single-quoted order JSON
 * the pages post, open rooms through JSON_OpenRoom, and read orders, order details and guest
 * orders back from the data classes. One test hosts the service in a separate ASP.NET application
 * domain so it can call the JSONP methods over a simulated HTTP GET. Rights, gift limits and
 * set-menu rules are checked through the returned messages and through which rows were written.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using cylerel.galbezo.dal;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 手持终端与微信页面的 JSON / JSONP 方法：员工登录、点单、房台操作、客人扫码自助点单
    /// </summary>
    public class MobileTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this service instance and
        /// everything the helpers build never carry over between tests.
        /// </summary>
        private readonly WebServiceEx ws = new WebServiceEx();

        #region 基础资料
        /// <summary>
        /// 像客户端一样用 WS_AddMore 建一家店：区域、房台、出品点、菜品(含套餐)
        /// </summary>
        private class Shop
        {
            /// <summary>
            /// Six hex characters from a new GUID. It is appended to every name and used as the
            /// area code and the employee number prefix, so each test's rows can be found again by
            /// name.
            /// </summary>
            public string Key;
            public RmRoomEx[] Rooms;
            /// <summary>
            /// Beer is the member goods item at 20, Fruit costs 38 and Cola 8. Set is a 188 set
            /// menu built from those three, and Loose has no goods type.
            /// </summary>
            public OpGoodsEx Beer, Fruit, Cola, Set, Loose;
        }

        /// <summary>
        /// Saves any number of new objects in one WS_AddMore call, as the client would, and casts
        /// the saved objects back to T. Callers read the new IDs from the results and rely on them
        /// coming back in the order they were passed.
        /// </summary>
        private T[] Add<T>(params T[] objs)
        {
            return ws.WS_AddMore("127.0.0.1", "1", "admin", "", objs.Cast<object>().ToArray()).Cast<T>().ToArray();
        }

        /// <summary>
        /// Builds an unsaved goods item with the same room and hall price. It is visible in room
        /// and hall, can be gifted, is on sale, and counts one-to-one in its base unit.
        /// </summary>
        private OpGoodsEx Goods(string name, decimal price, int typeID, int produceTypeID)
        {
            return new OpGoodsEx { GoodsName = name, Unit = "份", GoodsTypeID = typeID, ProduceTypeID = produceTypeID, RoomPrice = price, HallPrice = price,
                IsRoomVisible = true, IsHallVisible = true, IsZengsong = true, IsBusiness = true, UnitToBaseUnitNum = 1 };
        }

        /// <summary>
        /// The order of steps matters: the area must exist before the rooms that point to it, the
        /// produce type before the bar site, and both sites before the rooms are linked to them.
        /// presentRate turns on the room gift ratio of 10 that GiftLimitRefusals runs into.
        /// </summary>
        private Shop NewShop(int roomCount, bool presentRate = false)
        {
            var s = new Shop { Key = Guid.NewGuid().ToString("N").Substring(0, 6) };
            var area = Add(new RmRoomAreaEx { AreaCode = s.Key, AreaName = "区" + s.Key, IsEnabled = true })[0];
            s.Rooms = Add(Enumerable.Range(1, roomCount).Select(i => new RmRoomEx { RoomName = s.Key + "-" + i, RoomAreaID = area.ID, RoomStateID = 1,
                PriceScheme = 1, CheckOutMode = "后结", IsUsePresentRate = presentRate, PresentRate = 10 }).ToArray());
            var type = Add(new OpGoodsTypeEx { TypeName = "酒水" + s.Key, IsEnabled = true })[0];
            var produce = Add(new BaProduceTypeEx { TypeName = "吧台" + s.Key, IsEnabled = true })[0];
            var sites = Add(new BaProduceSiteEx { ProduceSiteName = "收银", IsMain = true, ComputerName = "KTV-Default", PrintCopy = 1, IsEnabled = true },
                new BaProduceSiteEx { ProduceSiteName = "吧台" + s.Key, ProduceTypeID = produce.ID, ComputerName = "KTV-Default", PrintCopy = 1, IsEnabled = true });
            // Writes one link row per room and site pair, so a two-room shop gets 2 × 2 = 4 rows.
            Add(s.Rooms.SelectMany(r => sites.Select(site => new BaProductSiteRoomEx { RoomID = r.ID, ProductSiteID = site.ID })).ToArray());
            var beer = Goods("啤酒" + s.Key, 20, type.ID, produce.ID);
            // Only beer is flagged as member goods, which is why StaffHandheldOrdering finds it in
            // the member goods list.
            beer.IsMember = true;
            var goods = Add(beer, Goods("果盘" + s.Key, 38, type.ID, produce.ID), Goods("可乐" + s.Key, 8, type.ID, produce.ID));
            s.Beer = goods[0]; s.Fruit = goods[1]; s.Cola = goods[2];
            var set = Goods("套餐" + s.Key, 188, type.ID, produce.ID);
            // The fixed part of the set is a goods ID and a count joined by a colon, here six
            // beers.
            set.SetGoodsID = s.Beer.ID + ":6";
            // Optional group 1 offers cola or fruit, and AtchSetCount1 caps it at 2 portions.
            // SetMenuDetailChecks expects 3 colas to be refused with that limit in the message.
            set.AtchSetID1 = s.Cola.ID + "," + s.Fruit.ID;
            set.AtchSetCount1 = 2;
            s.Set = Add(set)[0];
            // 未分类的菜品（GoodsTypeID 为 0）
            s.Loose = Add(Goods("散装" + s.Key, 5, 0, produce.ID))[0];
            return s;
        }

        /// <summary>
        /// 员工：工号 = 店号 + no，密码 123
        /// </summary>
        private SyEmployeeEx Employee(Shop s, string no, string presentWay, params int[] rights)
        {
            // Every employee gets a personal gift ratio of 10, a daily gift amount of 30 and a
            // monthly amount of 300. Rights rows are written only when rights are passed.
            var emp = Add(new SyEmployeeEx { UserNo = s.Key + no, Password = "123", EmpName = "员工" + s.Key + no, PresentWay = presentWay,
                PresentRate = 10, AmountOfDay = 30, AmountOfMonth = 300, PosLimit = 10000 })[0];
            if (rights.Length > 0)
            {
                Add(rights.Select(r => new SyUserRightsEx { UserID = emp.ID, RightsID = r }).ToArray());
            }
            return emp;
        }

        /// <summary>
        /// Reloads the room from the database, because the object passed in still holds the values
        /// from the moment it was saved.
        /// </summary>
        private RmRoomEx Room(RmRoomEx room)
        {
            return new RmRoomEx().Room_Load(room.ID);
        }

        /// <summary>
        /// Opens the room for four guests through the page method and returns the operation code
        /// the server assigned, read from the reloaded room. MobileRoomOperations checks that
        /// reservationNo is stored as the reservation user.
        /// </summary>
        private string Open(RmRoomEx room, SyEmployeeEx user, string reservationNo = "")
        {
            Assert.StartsWith("{ Room:", ws.JSON_OpenRoom(room.ID.ToString(), "王先生", 4, reservationNo, user.UserNo));
            return Room(room).RoomOpCode;
        }

        /// <summary>
        /// 页面提交的点单 JSON（单引号同样被接受）
        /// </summary>
        private static string Submit(RmRoomEx room, string opCode, string userNo, bool isPresent, string orders)
        {
            // Every submission is posted as 落单 with an empty card number. isPresent marks the
            // whole submission as a gift, which is what triggers the gift-limit checks.
            return "{'roomID':" + room.ID + ",'opCode':'" + opCode + "','userNo':'" + userNo + "','cardNo':'','orderType':'落单','isPresent':"
                + (isPresent ? "true" : "false") + ",'SubmitOrders':[" + orders + "]}";
        }

        private static string Line(OpGoodsEx goods, int count, string details = null)
        {
            // Builds one order line priced at the goods' room price, with details nested as
            // GoodsDetails when given. For example, two beers become
            // {'ID':n,'Price':20,'GoodsCount':2}.
            return "{'ID':" + goods.ID + ",'Price':" + goods.RoomPrice + ",'GoodsCount':" + count + (details == null ? "" : ",'GoodsDetails':[" + details + "]") + "}";
        }

        /// <summary>
        /// 套餐明细：固定的 6 瓶啤酒 + 配餐1(最多 2 份) 可乐 cola 份
        /// </summary>
        private static string SetDetails(Shop s, int cola)
        {
            // Produces six fixed beers plus a number of cola portions in group 配餐1, whose
            // GroupCount is 2. Passing cola = 3 exceeds that limit, and any value from 0 to 2
            // stays within it.
            return "{'ID':" + s.Beer.ID + ",'GroupName':'套餐','GoodsDetailCount':6,'IsFixed':true},{'ID':" + s.Cola.ID
                + ",'GroupName':'配餐1','GroupCount':2,'GoodsDetailCount':" + cola + "}";
        }

        private static OpOrderDetailEx[] Details(string opCode)
        {
            // Collects every order detail of one operation: first the orders by OpCode, then the
            // details of each order. A null result from LoadAll is treated as empty.
            var orders = new OpOrdersEx { OpCode = opCode }.LoadAll("OpCode") ?? new OpOrdersEx[0];
            return orders.SelectMany(o => new OpOrderDetailEx { OrderID = o.ID }.LoadAll("OrderID") ?? new OpOrderDetailEx[0]).ToArray();
        }

        private static OpOrderCustomerEx[] CustomerOrders(RmRoomEx room, string opCode)
        {
            // Returns the guest self-orders that staff have not yet taken over, filtered by both
            // room and operation code.
            return new OpOrderCustomerEx { RoomID = room.ID, OpCode = opCode }.LoadAll("RoomID", "OpCode") ?? new OpOrderCustomerEx[0];
        }
        #endregion

        #region 员工登录与房台
        [Fact]
        public void StaffLoginAndRooms()
        {
            var s = NewShop(1);
            var emp = Employee(s, "1", "超送");
            var right = Add(new SyRightsEx { RightsName = "赠送" + s.Key })[0];
            Add(new SyUserRightsEx { UserID = emp.ID, RightsID = right.ID });

            // A correct password returns the employee name and rights list and stores the third
            // argument as WeChatID. A wrong password returns an empty string.
            Assert.Equal("{user:'" + emp.EmpName + "',rights:['赠送" + s.Key + "']}", ws.JSON_CheckPassword(emp.UserNo, "123", "wx" + s.Key));
            Assert.Equal("wx" + s.Key, new SyEmployeeEx { UserNo = emp.UserNo }.LoadAll("UserNo")[0].WeChatID);
            Assert.Equal("", ws.JSON_CheckPassword(emp.UserNo, "124", ""));

            // A freshly built room appears in the full room list as 空房 with no room code.
            Assert.Contains("\"RoomName\":\"" + s.Key + "-1\",\"RoomCode\":null,\"RoomStateName\":\"空房\"", ws.JSON_Get_Room());

            string phone = "139" + s.Key;
            var member = Add(new MbMemberEx { MemberName = "会员" + s.Key, Telephone = phone, CreateTime = DateTime.Now })[0];
            var card = Add(new MbCardEx { CardNo = "C" + s.Key, CurrentAmount = 500, ExpireTime = DateTime.Today.AddYears(1),
                CreateTime = DateTime.Now })[0];
            Add(new MbMemberCardEx { MemberID = member.ID, CardID = card.ID });
            // The phone lookup returns the member's name and card balance, or 手机号不存在 for an
            // unknown number.
            Assert.StartsWith("ok会员:会员" + s.Key + ";卡内余额:500", ws.JSON_CheckMemberCard(phone));
            Assert.Equal("手机号不存在", ws.JSON_CheckMemberCard("138" + s.Key));
        }

        /// <summary>
        /// 页面经 HTTP GET 调用：在本进程内另起 ASP.NET 应用域（003 的 Web.config，测试库的 appSettings）
        /// </summary>
        public class PageHost : MarshalByRefObject
        {
            /// <summary>
            /// Runs one request through the ASP.NET pipeline inside the hosted domain and returns
            /// whatever the handler wrote to the response.
            /// </summary>
            public string Get(string page, string query)
            {
                var writer = new StringWriter();
                HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
                return writer.ToString();
            }

            /// <summary>
            /// Builds a temporary site folder containing the test binaries under bin, the service's
            /// asmx entry point, and its Web.config. The bin copy lets the hosted domain load
            /// PageHost and the service. The caller removes the folder through the returned path.
            /// </summary>
            public static PageHost Start(out string site)
            {
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                // Goes four directory levels up from the test output directory to reach the
                // service project's source folder.
                string src = Path.GetFullPath(Path.Combine(bin, "../../../../cylerel.galbezo.webservice"));
                site = Path.Combine(Path.GetTempPath(), "ktv-site-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(site, "bin"));
                foreach (string dll in Directory.GetFiles(bin, "*.dll"))
                {
                    File.Copy(dll, Path.Combine(site, "bin", Path.GetFileName(dll)));
                }
                File.Copy(Path.Combine(src, "WebServiceEx.asmx"), Path.Combine(site, "WebServiceEx.asmx"));
                // 测试库的 appSettings 取自测试的配置文件（本进程的 AppSettings 在 System.Web 启动后可能被清空）
                string appSettings = Regex.Match(File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile),
                    "<appSettings>.*</appSettings>", RegexOptions.Singleline).Value;
                // Singleline lets .* span the whole multi-line section. Because the match is
                // greedy, everything from the first opening tag to the last closing tag is
                // replaced.
                File.WriteAllText(Path.Combine(site, "Web.config"),
                    Regex.Replace(File.ReadAllText(Path.Combine(src, "Web.config")), "<appSettings>.*</appSettings>", appSettings, RegexOptions.Singleline));
                // Returns a proxy into the new application domain, which is why PageHost derives
                // from MarshalByRefObject.
                return (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", site);
            }
        }

        [Fact]
        public void JsonpGetRoom_WrapsInCallbackAndDropsBadName()
        {
            var s = NewShop(1);
            string site;
            var host = PageHost.Start(out site);

            // A named callback wraps the room array in a call to that name.
            string named = host.Get("WebServiceEx.asmx/JSONP_Get_Room", "callback=page.rooms");
            Assert.StartsWith("page.rooms([", named);
            Assert.Contains("\"RoomName\":\"" + s.Key + "-1\"", named);
            // A callback such as alert(1)// is dropped, leaving only the bare parenthesised array.
            Assert.StartsWith("([", host.Get("WebServiceEx.asmx/JSONP_Get_Room", "callback=alert(1)//"));
            // A JSON_ method called over GET returns its text inside an XML string element rather
            // than as raw text.
            Assert.EndsWith("<string xmlns=\"http://tempuri.org/\">手机号不存在</string>", host.Get("WebServiceEx.asmx/JSON_CheckMemberCard", "cardNo=138" + s.Key));
            Directory.Delete(site, true);
        }
        #endregion

        #region 手持点单
        [Fact]
        public void StaffHandheldOrdering()
        {
            var s = NewShop(2);
            var emp = Employee(s, "1", "超送");
            var none = Employee(s, "2", "无");
            string op = Open(s.Rooms[0], emp);

            // The room goods JSON lists set menus with their group details, showing cola with
            // GroupCount 2 and IsFixed false. Loose goods carry an empty type name, and the
            // unopened second room returns an empty string.
            string goods = ws.JSON_Get_RoomGoods(s.Rooms[0].ID.ToString());
            Assert.Contains("{\"ID\":" + s.Set.ID + ",\"GoodsName\":\"套餐" + s.Key + "\",\"GoodsTypeName\":\"酒水" + s.Key + "\"", goods);
            Assert.Contains("{\"ID\":" + s.Cola.ID + ",\"PackGoodsID\":" + s.Set.ID + ",\"GoodsName\":\"可乐" + s.Key + "\",\"GoodsDetailCount\":0,\"Remarks\":null,\"GroupName\":\"配餐1\",\"GroupCount\":2,\"IsFixed\":false}", goods);
            Assert.Contains("{\"ID\":" + s.Loose.ID + ",\"GoodsName\":\"散装" + s.Key + "\",\"GoodsTypeName\":\"\"", goods);
            Assert.Equal("", ws.JSON_Get_RoomGoods(s.Rooms[1].ID.ToString()));
            Assert.Contains("\"GoodsName\":\"啤酒" + s.Key + "\"", ws.JSON_Get_RoomMemberGoods(s.Rooms[0].ID.ToString()));
            // The gift goods list depends on the employee: one with PresentWay 超送 sees the fruit
            // platter, while one with 无 gets an empty list.
            Assert.Contains("\"GoodsName\":\"果盘" + s.Key + "\"", ws.JSON_Get_PresentGoods(s.Rooms[0].ID.ToString(), emp.UserNo));
            // 没有赠送范围的员工：空列表
            Assert.Equal("[]", ws.JSON_Get_PresentGoods(s.Rooms[0].ID.ToString(), none.UserNo));

            // Two beers at 20 plus one set at 188 give a ConsumeAmount of 40 + 188 = 228.
            string r = ws.JSON_Add_Orders(Submit(s.Rooms[0], op, emp.UserNo, false, Line(s.Beer, 2) + "," + Line(s.Set, 1, SetDetails(s, 2))));
            Assert.Contains("\"RoomStateName\":\"消费\"", r);
            Assert.Contains("\"ConsumeAmount\":\"228.00\"", r);
            var lines = Details(op);
            // Each submitted line gets a serial number and PackNo 0. The set's detail rows have no
            // serial number, carry PackNo 2 (the set line's serial), keep the submitted counts 6
            // and 2, and have a zero subtotal, so the set is charged only once.
            Assert.Equal(new[] { "1:0:2:40.00", "2:0:1:188.00", ":2:6:0.00", ":2:2:0.00" },
                lines.OrderBy(d => d.ID).Select(d => d.OrderSerialNumber + ":" + d.PackNo + ":" + d.GoodsCount + ":" + d.SubTotal.ToString("0.00")));

            string list = ws.JSON_GetRoomOrderList(s.Rooms[0].ID.ToString(), op);
            Assert.Contains("\"GoodsName\":\"套餐" + s.Key + "\",\"GoodsCount\":1", list);
            // A wrong operation code returns an empty string instead of another bill's orders.
            Assert.Equal("", ws.JSON_GetRoomOrderList(s.Rooms[0].ID.ToString(), op + "x"));

            var beer = lines.First(d => d.GoodsID == s.Beer.ID && d.PackNo == 0);
            // Cancelling one beer adds a new detail with count -1 and subtotal -20 rather than
            // changing the original line.
            Assert.StartsWith("{ Room:", ws.JSON_CancelOrders("[{'OrderID':" + beer.OrderID + ",'OrderDetailID':" + beer.ID + ",'GoodsCount':-1}]", emp.UserNo));
            Assert.Equal(-20m, Details(op).Single(d => d.GoodsCount == -1).SubTotal);
            // An empty cancel list returns an empty string.
            Assert.Equal("", ws.JSON_CancelOrders("[]", emp.UserNo));

            // Ordering into a room that was never opened is refused, and the message names the
            // room.
            Assert.Equal(s.Key + "-2 未开房消费,不能点单.", ws.JSON_Add_Orders(Submit(s.Rooms[1], "", emp.UserNo, false, Line(s.Beer, 1))));
        }
        #endregion

        #region 房台操作
        [Fact]
        public void MobileRoomOperations()
        {
            var s = NewShop(2);
            var emp = Employee(s, "1", "超送");
            // The reservation-number argument is stored as the reservation user of the opened
            // bill.
            string op = Open(s.Rooms[0], emp, "张三");
            Assert.Equal("张三", new OpReservationEx { OpCode = op }.LoadAll("OpCode")[0].ReservationUser);
            // Opening a room that is already open is refused.
            Assert.Equal("房间状态错误，无法开房", ws.JSON_OpenRoom(s.Rooms[0].ID.ToString(), "", 0, "", emp.UserNo));
            ws.JSON_Add_Orders(Submit(s.Rooms[0], op, emp.UserNo, false, Line(s.Fruit, 1)));

            // The first argument is the source room, so an exchange from the empty second room
            // fails.
            Assert.Equal(s.Key + "-2不是消费状态.", ws.JSON_ExchangeRoom(s.Rooms[1].ID.ToString(), s.Rooms[0].ID.ToString(), emp.UserNo));
            // Moving the bill clears the first room's operation code, gives it to the second room
            // and repoints the orders' RoomID.
            Assert.Contains("\"RoomName\":\"" + s.Key + "-2\"", ws.JSON_ExchangeRoom(s.Rooms[0].ID.ToString(), s.Rooms[1].ID.ToString(), emp.UserNo));
            Assert.Null(Room(s.Rooms[0]).RoomOpCode);
            Assert.Equal(op, Room(s.Rooms[1]).RoomOpCode);
            Assert.Equal(s.Rooms[1].ID, new OpOrdersEx { OpCode = op }.LoadAll("OpCode")[0].RoomID);

            // Ending the business day is refused while any room is in use, and closing a room is
            // refused while it still has unpaid items.
            Assert.Equal("当前还有营业中的房台，请将所有房台置空后再做营业结束！", ws.JSON_BoBalance(emp.UserNo));
            Assert.Equal("房台还有未买单菜品,请买单或取消菜品.", ws.JSON_CloseRoom(s.Rooms[1].ID.ToString(), emp.UserNo));

            // Paying "30" by 现金 with "38" passed first moves the room to 收银. It stores 30 as
            // TruePayAmount with a 现金 detail row and links the orders to the payment record.
            Assert.Contains("\"RoomStateName\":\"收银\"", ws.JSON_PosRoom(s.Rooms[1].ID.ToString(), "38", "30", "现金", emp.UserNo));
            var pos = new OpPosEx { OpCode = op }.LoadAll("OpCode")[0];
            Assert.Equal(30m, pos.TruePayAmount);
            Assert.Equal("现金", new OpPosDetailEx { PosID = pos.ID }.LoadAll("PosID")[0].PayModeName);
            Assert.Equal(pos.ID, new OpOrdersEx { OpCode = op }.LoadAll("OpCode")[0].PosID);

            // Once paid, the room closes to 空房 and its orders appear in the history list.
            Assert.Contains("\"RoomStateName\":\"空房\"", ws.JSON_CloseRoom(s.Rooms[1].ID.ToString(), emp.UserNo));
            Assert.Contains("\"GoodsName\":\"果盘" + s.Key + "\"", ws.JSON_GetRoomHisOrderList(s.Rooms[1].ID.ToString()));
        }
        #endregion

        #region 客人扫码自助点单
        [Fact]
        public void GuestSelfOrder()
        {
            var s = NewShop(1);
            var emp = Employee(s, "1", "超送");
            string op = Open(s.Rooms[0], emp);
            string room = s.Rooms[0].ID.ToString();

            // The guest page checks its address by operation code and room, and a mismatching code
            // gets 地址错误!.
            string chk = ws.JSON_ChkCustomerOp(op, room);
            Assert.StartsWith("{ \"Room\":", chk);
            Assert.Contains("\"RoomOpCode\":\"" + op + "\"", chk);
            Assert.Equal("地址错误!", ws.JSON_ChkCustomerOp(op + "x", room));

            // Guest submissions return an empty string on success.
            Assert.Equal("", ws.JSON_Add_CustomerOrders(Submit(s.Rooms[0], op, "", false, Line(s.Set, 1, SetDetails(s, 2)) + "," + Line(s.Beer, 2))));
            // This second batch adds one beer to the two already ordered, so the loose beer row
            // becomes count 3. The set's beer detail stays a separate row under the set.
            Assert.Equal("", ws.JSON_Add_CustomerOrders(Submit(s.Rooms[0], op, "", false, Line(s.Beer, 1) + "," + Line(s.Fruit, 1) + "," + Line(s.Loose, 1))));
            // A wrong operation code is refused with Wrong key.
            Assert.Equal("Wrong key", ws.JSON_Add_CustomerOrders(Submit(s.Rooms[0], op + "x", "", false, Line(s.Beer, 1))));
            // 套餐明细按 PackNo 挂在套餐下，不与单点的啤酒合并
            Assert.Equal(new[] { "0:" + s.Set.ID + ":1", s.Set.ID + ":" + s.Beer.ID + ":0", s.Set.ID + ":" + s.Cola.ID + ":0", "0:" + s.Beer.ID + ":3", "0:" + s.Fruit.ID + ":1", "0:" + s.Loose.ID + ":1" },
                CustomerOrders(s.Rooms[0], op).OrderBy(c => c.ID).Select(c => c.PackNo + ":" + c.GoodsID + ":" + c.GoodsCount));

            // A modify submission sets counts instead of adding to them. Beer drops from 3 to 1,
            // and a count of 0 removes the fruit row.
            Assert.Equal("", ws.JSON_Mod_CustomerOrders(Submit(s.Rooms[0], op, "", false, Line(s.Beer, 1) + "," + Line(s.Fruit, 0))));
            // 再次修改套餐：原有明细换成新提交的，不重复累加
            Assert.Equal("", ws.JSON_Mod_CustomerOrders(Submit(s.Rooms[0], op, "", false, Line(s.Set, 1, SetDetails(s, 2)))));
            // Resubmitting the set replaced its two detail rows rather than adding two more.
            Assert.Equal(2, CustomerOrders(s.Rooms[0], op).Count(c => c.PackNo == s.Set.ID));
            // 价格按房台的价格方案取，不取页面提交的价格
            Assert.Equal("", ws.JSON_Add_CustomerOrders(Submit(s.Rooms[0], op, "", false, "{'ID':" + s.Cola.ID + ",'Price':1,'GoodsCount':1}")));
            Assert.Equal("", ws.JSON_Mod_CustomerOrders(Submit(s.Rooms[0], op, "", false, "{'ID':" + s.Loose.ID + ",'Price':1,'GoodsCount':2}")));
            // Rows are ordered by ID, so loose goods come first. Its modified count gives 2 × 5 =
            // 10, and the cola posted at a price of 1 is charged at its room price of 8.
            Assert.Equal(new[] { 10m, 8m }, CustomerOrders(s.Rooms[0], op).Where(c => c.GoodsID == s.Cola.ID && c.PackNo == 0 || c.GoodsID == s.Loose.ID).OrderBy(c => c.ID).Select(c => c.SubTotal));
            // The guest order list shows the modified counts, nests set details by PackGoodsID and
            // leaves out the removed fruit.
            string list = ws.JSON_GetRoomCustomerOrderList(room, op);
            Assert.Contains("\"GoodsName\":\"啤酒" + s.Key + "\",\"GoodsTypeName\":\"酒水" + s.Key + "\",\"Unit\":\"份\",\"Price\":", list);
            Assert.Contains("\"GoodsCount\":1,\"Remarks\":null,\"GoodsDetails\":null", list);
            Assert.Contains("\"PackGoodsID\":" + s.Set.ID + ",\"GoodsName\":\"可乐" + s.Key + "\",\"GoodsDetailCount\":2", list);
            Assert.DoesNotContain("果盘", list);
            Assert.Contains("\"GoodsName\":\"散装" + s.Key + "\",\"GoodsTypeName\":\"\"", list);
            // 套餐数量改为 0：套餐与其明细一并删除
            Assert.Equal("", ws.JSON_Mod_CustomerOrders(Submit(s.Rooms[0], op, "", false, Line(s.Set, 0))));
            // After this, neither the set row nor any row with PackNo equal to the set ID remains.
            Assert.DoesNotContain(CustomerOrders(s.Rooms[0], op), c => c.GoodsID == s.Set.ID || c.PackNo == s.Set.ID);

            // Staff clearing the room's guest orders removes every remaining row.
            Assert.Equal("", ws.JSON_ClearRoomCustomerOrders(room, op, emp.UserNo));
            Assert.Empty(CustomerOrders(s.Rooms[0], op));
        }
        #endregion

        #region 规则
        [Fact]
        public void SetMenuDetailChecks()
        {
            // A set submitted without details, or with more of group 配餐1 than its limit of 2, is
            // refused on both the staff and the guest path, and nothing is written.
            var s = NewShop(1);
            var emp = Employee(s, "1", "超送");
            string op = Open(s.Rooms[0], emp);

            Assert.Equal("请选择套餐中的配餐.", ws.JSON_Add_Orders(Submit(s.Rooms[0], op, emp.UserNo, false, Line(s.Set, 1))));
            Assert.Equal("配餐1数量不能大于 2", ws.JSON_Add_Orders(Submit(s.Rooms[0], op, emp.UserNo, false, Line(s.Set, 1, SetDetails(s, 3)))));
            Assert.Equal("配餐1数量不能大于 2", ws.JSON_Add_CustomerOrders(Submit(s.Rooms[0], op, "", false, Line(s.Set, 1, SetDetails(s, 3)))));
            Assert.Empty(Details(op));
            Assert.Empty(CustomerOrders(s.Rooms[0], op));
        }

        [Fact]
        public void GiftLimitRefusals()
        {
            // Both rooms use the gift ratio of 10. The first room is opened with a reservation and
            // the second as a walk-in.
            var s = NewShop(2, presentRate: true);
            var boss = Employee(s, "1", "超送");
            var amount = Employee(s, "2", "金额", (int)EnumRights.赠送其它房台, (int)EnumRights.超出房台比例);
            var goods = Employee(s, "3", "物品", (int)EnumRights.超出房台比例);
            var noRoomRight = Employee(s, "4", "金额");
            // Only employee 3 has per-item limits: beer or fruit, 2 a day and 10 a month.
            Add(new SyUserPresentGoodsEx { UserID = goods.ID, GoodsID = s.Beer.ID + "," + s.Fruit.ID, NumOfEveryday = 2, NumOfEverymonth = 10 });
            string reserved = Open(s.Rooms[0], boss, "张三");
            string walkIn = Open(s.Rooms[1], boss);
            // Every call made through present posts its lines as a gift.
            Func<RmRoomEx, string, SyEmployeeEx, string, string> present = (room, op, user, lines) => ws.JSON_Add_Orders(Submit(room, op, user.UserNo, true, lines));

            // Employee 4 has no rights. A gift on the reserved room is refused for lacking 赠送其它房台,
            // and a gift on the walk-in room is refused by the room gift ratio without 超出房台比例.
            Assert.Equal("没有赠送该房台的权限.", present(s.Rooms[0], reserved, noRoomRight, Line(s.Beer, 1)));
            Assert.Equal("超出房台赠送比例!", present(s.Rooms[1], walkIn, noRoomRight, Line(s.Beer, 1)));
            // Employee 2 gets past the room ratio, but one fruit platter at 38 exceeds the daily
            // amount of 30 with 0 gifted so far. Employee 3 asks for 3 beers against a daily count
            // of 2.
            Assert.Equal("超出个人每日金额限制30;已赠送0", present(s.Rooms[1], walkIn, amount, Line(s.Fruit, 1)));
            Assert.Equal("超出物品每日数量限制", present(s.Rooms[1], walkIn, goods, Line(s.Beer, 3)));
            // None of the refused gifts left an order detail behind.
            Assert.Empty(Details(walkIn));

            Assert.StartsWith("{ Room:", present(s.Rooms[1], walkIn, goods, Line(s.Beer, 2)));
            Assert.StartsWith("{ Room:", present(s.Rooms[1], walkIn, boss, Line(s.Fruit, 1)));
            // Accepted gifts record how they were allowed: 员工赠送 for employee 3's 2 beers and 超送
            // for the 超送 employee's fruit. All of them are flagged IsPresent.
            Assert.Equal(new[] { "员工赠送:2", "超送:1" }, Details(walkIn).OrderBy(d => d.ID).Select(d => d.PresentWay + ":" + d.GoodsCount));
            Assert.True(Details(walkIn).All(d => d.IsPresent));
        }

        [Fact]
        public void GuestOrdersMovedIntoStaffOrder()
        {
            var s = NewShop(1);
            var emp = Employee(s, "1", "超送");
            string op = Open(s.Rooms[0], emp);
            ws.JSON_Add_CustomerOrders(Submit(s.Rooms[0], op, "", false, Line(s.Set, 1, SetDetails(s, 1)) + "," + Line(s.Beer, 2) + "," + Line(s.Fruit, 1)));

            // 服务员确认套餐和啤酒，果盘留待客人
            Assert.StartsWith("{ Room:", ws.JSON_Add_Orders(Submit(s.Rooms[0], op, emp.UserNo, false, Line(s.Set, 1, SetDetails(s, 1)) + "," + Line(s.Beer, 2))));
            // Lines that staff confirmed are taken out of the guest orders, so only the fruit
            // remains. The staff bill totals 188 + 2 × 20 = 228.
            Assert.Equal(new[] { s.Fruit.ID }, CustomerOrders(s.Rooms[0], op).Select(c => c.GoodsID));
            Assert.Equal(228m, Details(op).Sum(d => d.SubTotal));
        }
        #endregion
    }
}
