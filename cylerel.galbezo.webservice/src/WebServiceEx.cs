/*
 * Serves room ordering over web methods: loading present rules and order lines for a room, and
 * placing a new room order. Most loaders pass the room or POS data straight to entity load
 * methods. Room_Order runs in a fixed order: it checks room state and production sites, validates
 * the lines and the cashier limit, and saves the order header. It then adds system present lines
 * from the buy-send rules, deducts stock, saves every line against the header's ID, sets the room
 * to consumption and prints. One timestamp taken at the start is shared by the header, cash fields
 * and every detail line.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Web.Script.Services;

using cylerel.log;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;
using System.Data;
using System.Linq;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        /// <summary>
        /// 获取系统赠送配置的菜品信息
        /// </summary>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public BaSysPresentEx[] SysPresentGoods_Load(RmRoomEx room, ClientInfo client)
        {
            // Stays null if any step below throws, because failures are only logged and the caller
            // receives null instead of an exception.
            BaSysPresentEx[] presents = null;

            try
            {
                // Load fills the room whose RoomStateID and RoomOpCode drive the check and the
                // open-room lookup below.
                room.Load();
                // Only the 开房 and 消费 states allow ordering; any other state aborts before presents
                // are loaded.
                if (room.RoomStateID != (int)EnumRoomState.开房 && room.RoomStateID != (int)EnumRoomState.消费) 
                {
                    throw new Exception("房台没有开房或者消费,无法点单!");
                }

                // The open-room record for the room's current op code is needed to work out
                // room-specific prices.
                OpOpenRoomEx openroom = new OpOpenRoomEx() { OpCode = room.RoomOpCode };
                openroom.Load("OpCode");

                BaSysPresentEx present = new BaSysPresentEx()
                {
                    IsEnabled = true
                };
                // LoadAll is given the property set just above as its filter key, the same pattern
                // used with RoomID and OpCode elsewhere.
                presents = present.LoadAll("IsEnabled");
                if (presents != null)
                {
                    foreach (BaSysPresentEx item in presents)
                    {
                        // Each present's goods price is overwritten with the price AppFun works
                        // out for this room and open record, so the returned prices are room
                        // prices.
                        item.Goods.Price = AppFun.JudgeRommGoodsPrice(room, openroom, item.Goods);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message);
            }

            return presents;
        }

        /// <summary>
        /// 获取房台赠送配置的菜品信息
        /// </summary>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public SyRoomPresentGoodsEx[] RoomPresentGoods_Load(RmRoomEx room, ClientInfo client)
        {
            // Unlike the system presents, this loader has no state check and no try/catch, so a
            // load failure reaches the caller.
            SyRoomPresentGoodsEx item = new SyRoomPresentGoodsEx();
            item.RoomID = room.ID;
            return item.LoadAll("RoomID");
        }

        /// <summary>
        /// 根据OPCode只查询出已落单，且未结账的单子。
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpOrderDetailEx[] LoadOrderDetail_ByOpCode(RmRoomEx room, ClientInfo client)
        {
            // Delegates entirely to the detail entity, passing the whole room.
            return new OpOrderDetailEx().LoadAllByOpCode(room);

        }

        /// <summary>
        /// 根据【 房台 】获取这个房台(有开房记录)的所有菜品。
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RoomOrder[] LoadOrderDetail_ByRoom(RmRoomEx room, ClientInfo client)
        {
            // Returns the room's order groups built by RoomOrder; Room_Order also calls this to
            // read earlier orders.
            return new RoomOrder().LoadRoomOrder(room);
        }

        /// <summary>
        /// 根据房台获取历史订单
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RoomOrder[] LoadHistoryOrder_ByRoom(RmRoomEx room, ClientInfo client)
        {
            // Same shape as the current-order loader but reads history through a separate
            // RoomOrder method.
            return new RoomOrder().LoadRoomHistoryOrder(room);
        }

        /// <summary>
        /// 根据房台和POS编号获取订单明细
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpOrderDetailEx[] LoadOrderDetail_ByPosCode(RoomPos pos, ClientInfo client)
        {
            // Only the room ID and POS code are passed on; the client info is unused.
            return new OpOrderDetailEx().LoadAllByPosCode(pos.RoomID, pos.PosCode);
        }

        /// <summary>
        /// 获取所有买赠配置
        /// </summary>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public BaBuySendEx[] BaBuySend_LoadALl()
        {
            // Loads every buy-send rule with no room argument; Room_Order uses the room-specific
            // overload instead.
            return new BaBuySendEx().BaBuySend_LoadALl();

        }

        /// <summary>
        /// 房台下单：系统赠送、扣减库存、更新房态并打印
        /// </summary>
        /// <param name="user"></param>
        /// <param name="orderMain"></param>
        /// <param name="orderDetails"></param>
        /// <param name="membercard"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_Order(SyEmployeeEx user, OpOrdersEx orderMain, OpOrderDetailEx[] orderDetails, MbMemberCardEx membercard, ClientInfo client)
        {
            // An empty string means success; otherwise it holds the message of the exception that
            // stopped the order.
            string message = "";

            // Taken once so OrderCode, CreateTime, CashTime and each line's OrderTime all carry
            // the same instant.
            DateTime now = DateTime.Now;
            // Begins with the client's lines, and system presents are appended later; this
            // combined list is what gets stock-deducted and saved.
            List<OpOrderDetailEx> presentOrderDetails = new List<OpOrderDetailEx>();
            presentOrderDetails.AddRange(orderDetails);
            try
            {

                RmRoomEx room = new RmRoomEx() { ID = orderMain.RoomID };
                room.Load();

                // The same two states accepted by the present loader are required here.
                if (room.RoomStateID != (int)EnumRoomState.消费 && room.RoomStateID != (int)EnumRoomState.开房)
                {
                    throw new Exception("房台不是消费状态,无法下单!");
                }

                OpOpenRoomEx openroom = new OpOpenRoomEx() { OpCode = room.RoomOpCode };
                openroom.Load("OpCode");

                #region 出品点指派
                // A room with no linked production site cannot be ordered for.
                BaProductSiteRoomEx[] siteRooms = new BaProductSiteRoomEx() { RoomID = orderMain.RoomID }.LoadAll("RoomID");
                if (siteRooms == null || siteRooms.Length == 0)
                {
                    throw new Exception("房台未设置出品点");
                }
                // Only the non-main sites are passed to the stock update.
                BaProductSiteRoomEx[] otherSites = siteRooms.Where(item => !item.ProductSite.IsMain).ToArrayEx();
                #endregion

                #region 落单验证
                // Read before the new header and lines are saved, so it holds only earlier orders,
                // which the present calculation counts against.
                RoomOrder[] orderDetail = LoadOrderDetail_ByRoom(room, client);
                #endregion

                #region 是否营业验证
                // Grouping by IsBusiness gives two groups when flags are mixed, so outside 后结 mode
                // one order must be all business or all non-business lines.
                if (openroom.CheckOutMode != EnumCheckOutMode.后结.ToString())
                {
                    var IsBuiness = orderDetails.GroupBy(item => item.IsBusiness);
                    if (IsBuiness.Count() > 1)
                    {
                        throw new Exception("营业性菜品和非营业性菜品必须分开下单");
                    }
                }
                #endregion

                #region 个性状态
                // The cashier and reception modules skip the collection-limit check and the cash
                // stamping.
                if (client.ClientModel != "收银模块" && client.ClientModel != "咨客模块")
                {
                    if (openroom.CheckOutMode == EnumCheckOutMode.点单即出品.ToString() || openroom.CheckOutMode == EnumCheckOutMode.先收银后出品.ToString())
                    {
                        // Example: 800 already taken plus a 300 order against a limit of 1000
                        // gives 1100, which exceeds it, and the message reports 100.
                        decimal userPay = new SyEmployeeEx().GetUserPosLimt(user);
                        decimal orderPay = orderDetails.Sum(item => item.SubTotal);
                        if (userPay + orderPay > (decimal)user.PosLimit)
                        {
                            throw new Exception("超出收款限额 " + (userPay + orderPay - (decimal)user.PosLimit));
                        }

                        // In these modes the order counts as paid by its creator at the moment of
                        // ordering.
                        orderMain.CashTime = now;
                        orderMain.CashUserName = orderMain.CreateUserName;
                        orderMain.CashUserID = orderMain.CreateUserID;
                    }
                }
                #endregion

                #region 下单
                // The code is the timestamp to the second, so two orders placed in the same second
                // share a code.
                orderMain.OrderCode = now.ToString("yyMMddHHmmss");
                orderMain.CreateTime = now;
                // The header is inserted before any line so that orderMain.ID exists when the
                // lines are linked to it.
                orderMain.MarkAdded();
                orderMain.Save();
                #endregion

                #region 系统赠送
                // Buy-send rules for this room; with none, no presents are added.
                BaBuySendEx[] sends = new BaBuySendEx().BaBuySend_LoadALl(room);
                int presentOrderSerialNumber = 0;
                if (sends != null)
                {
                    //计算已经存在F3点菜里赠送菜品的订单序列号
                    if (orderDetails != null && orderDetails.Length > 0)
                    {
                        // New present lines are numbered after the highest numeric serial number
                        // among the submitted lines.
                        presentOrderSerialNumber =
                            orderDetails.Where(item => !String.IsNullOrEmpty(item.OrderSerialNumber)).Max(item =>
                                                                                                           item.
                                                                                                               OrderSerialNumber
                                                                                                               .ToInt32());
                    }
                    if (orderDetail != null)
                    {
                        // Earlier lines that were cancelled or have no serial number are dropped
                        // so they don't count toward presents.
                        orderDetail =
                            orderDetail.Where(item => !item.IsCanceled && !String.IsNullOrEmpty(item.OrderSerialNumber)).
                                ToArrayEx();
                    }
                    //获取所有配送送菜的不系统赠送就是送菜的
                    var orderDetailsGroup = orderDetails.Where(item => !item.IsPresent && !String.IsNullOrEmpty(item.OrderSerialNumber))
                        .GroupBy(item => item.GoodsID);
                    // Groups the submitted paid lines that have serial numbers by goods; each
                    // group is matched to the rules whose buy goods is that item.
                    if (orderDetailsGroup.Count() > 0)
                    {
                        foreach (var group in orderDetailsGroup)
                        {
                            // Several rules can share one buy goods, and each produces its own
                            // present line.
                            BaBuySendEx[] s = sends.Where(item => item.BuyGoodsId == group.Key).ToArrayEx();
                            if (s != null && s.Length > 0)
                            {
                                //购买菜品的量
                                int buyCount = group.Sum(item => item.GoodsCount);
                                //已经点了送菜的菜品的数量
                                int orderedCount = orderDetail.Where(item => item.GoodsID == group.Key && !item.IsPresent)
                                    .Sum(item => item.GoodsCount);
                                foreach (var send in s)
                                {
                                    #region 计算购买多少菜送多少菜
                                    // Example with BuyCount 2 and SendCount 1: a once-only rule
                                    // with 3 bought gives 3/2=1 present. Otherwise, 3 bought plus
                                    // 1 ordered earlier gives 4/2=2, minus 1 already given, so 1
                                    // more. Integer division drops any remainder.
                                    int sendCount = 0;
                                    int presentCount = 0;
                                    //已经系统赠送过的数量
                                    int oldSendCount = orderDetail.Where(item => item.GoodsID == send.SendGoodsId && item.IsPresent
                                        && item.OrderUser == "配送" && item.PresentWay == "系统赠送")
                                        .Sum(item => item.GoodsCount);
                                    //购买的菜加入菜单里的就是已经点送的
                                    //买一品送一品只能送一次
                                    //买二品送一品只能赠送一次
                                    // 送过菜的不在送，已经存在的送菜，加入总菜品
                                    if (send.IsOncePresent)
                                        sendCount = buyCount;
                                    else
                                        sendCount = buyCount + orderedCount;
                                    //买一品送一品只能送一次
                                    //买二品送一品只能赠送一次
                                    // 送过菜的不在送，已经存在的送菜，加入总菜品
                                    if (send.IsOncePresent)
                                        presentCount = (sendCount / send.BuyCount) * send.SendCount;
                                    else
                                        presentCount = (sendCount / send.BuyCount) * send.SendCount - oldSendCount;
                                    #endregion
                                    //赠送菜品大于0添加订单
                                    if (presentCount > 0)
                                    {
                                        // Builds a present line for the rule's send goods; rules
                                        // that yield zero or less add nothing.
                                        OpOrderDetailEx presentOrderDetail = new OpOrderDetailEx();
                                        // Serial numbers continue from the running maximum, which
                                        // is advanced after each present is added.
                                        presentOrderDetail.OrderSerialNumber =
                                            (presentOrderSerialNumber + 1).ToString();
                                        presentOrderDetail.Goods = send.SendGoods;
                                        presentOrderDetail.IsBusiness = send.SendGoods.IsBusiness;
                                        presentOrderDetail.GoodsID = send.SendGoods.ID;
                                        presentOrderDetail.GoodsCount = presentCount;
                                        // PackNo holds the serial number of the first buying line
                                        // in the group, tying the present to what was bought.
                                        presentOrderDetail.PackNo =
                                            (group.First().OrderSerialNumber.ToInt32());
                                        // Priced at the room price, so SubTotal is price times
                                        // count, for example 2 × 15 = 30.
                                        presentOrderDetail.Price = AppFun.JudgeRommGoodsPrice(room, openroom, send.SendGoods);
                                        presentOrderDetail.SubTotal = presentOrderDetail.Price * presentOrderDetail.GoodsCount;
                                        presentOrderDetail.IsPresent = true;
                                        // These markers, with IsPresent, are what later orders
                                        // match when counting presents already given.
                                        presentOrderDetail.OrderUserName = "配送";
                                        presentOrderDetail.PresentWay = "系统赠送";
                                        presentOrderDetails.Add(presentOrderDetail);
                                        presentOrderSerialNumber++;
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

                #region 下库库存
                // Stock is reduced for the client's lines and the generated presents together.
                StockQty_Update(presentOrderDetails, otherSites);
                #endregion

                #region 统一操作
                // Every line, present or not, is linked to the saved header, given the shared time
                // and status 已落单, and inserted.
                foreach (OpOrderDetailEx item in presentOrderDetails)
                {
                    item.OrderID = orderMain.ID;
                    item.OrderTime = now;
                    item.Status = EnumOrderStatus.已落单.ToString();

                    item.MarkAdded();
                    item.Save();
                }

                // The room moves to consumption only after all lines are saved.
                Room_ChangeState(room, EnumRoomState.消费, client);

                #endregion

                #region 打印

                // The open-room record is looked up again by the order's own OpCode to decide
                // whether to print the order slip.
                OpOpenRoomEx openRoom = new OpOpenRoomEx { OpCode = orderMain.OpCode };
                openRoom.Load("OpCode");
                // In 先收银后出品 mode no order slip is printed at ordering time.
                if (openRoom.CheckOutMode != EnumCheckOutMode.先收银后出品.ToString())
                {
                    OrderPrint(orderMain, client);
                }

                // The production slip goes to the first main site not named 收银; with none, nothing
                // is sent.
                BaProductSiteRoomEx siteRoom = siteRooms.FirstOrDefault(
                    item => item.ProductSite.IsMain && item.ProductSite.ProduceSiteName != "收银");
                if (siteRoom != null)
                {
                    // Only the client's submitted lines are sent to production, not the generated
                    // presents.
                    Produce_PrintOrder(orderDetails, "", siteRoom.ProductSite, client);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is logged and returned as the message; steps already done, such as
                // the saved header, are not reversed in this method.
                Log.WriteError(ex.Message);
                message = ex.Message;
            }

            return message;
        }
    }
}
