/*
 * Web methods that open a room and load the goods a room may order or be given. Room_Open checks
 * the room state and finds or creates a reservation whose OpCode ties the room, the open-room
 * record and any orders together. It then saves the open-room record, may send a notice SMS and
 * moves the room to 开房. If asked, it also places an order for the goods set up for that room. The
 * goods loaders each read the open-room record by the room's RoomOpCode, pick goods by a query or
 * an ID list, and reprice every item through AppFun.JudgeRommGoodsPrice. Some of them catch and
 * log failures and return whatever array they had; MemberPresentGoods_Load and
 * UserPresentGoodsRange_Load let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Services;
using cylerel.galbezo.dal;
using cylerel.dal;
using cylerel.log;
using cylerel.galbezo.print;
using System.Data;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_Open(OpOpenRoomEx openroom, ClientInfo client, bool isAutoOrder)
        {
            // Result text: empty when the room opens with no auto order, otherwise a refusal
            // message, the Room_Present or Room_Order result, or an exception message.
            string strInfo = "";
            try
            {
                var room = new RmRoomEx().Room_Load(openroom.RoomID);
                // Only rooms in 空房, 订房 or 带位 can be opened; any other state returns a message and
                // nothing is written.
                if (room.RoomStateID != (int)EnumRoomState.空房 &&
                    room.RoomStateID != (int)EnumRoomState.订房 &&
                    room.RoomStateID != (int)EnumRoomState.带位)
                {
                    return "房间状态错误，无法开房";
                }

                OpReservationEx reservation = new OpReservationEx();
                // A room with no RoomOpCode has no reservation yet, so one is created for a
                // walk-in guest. A room that already has an OpCode reuses the reservation saved
                // under it.
                if (room.RoomOpCode.IsEmptyOrNull())
                {
                    reservation.RoomID = room.ID;
                    reservation.ReservationTime = DateTime.Now;
                    reservation.GuestCount = 1;
                    reservation.ReservationUser = "自来客";
                    reservation.CreateTime = DateTime.Now;
                    reservation.CreateUserID = openroom.CreateUserID;
                    reservation.UpdateUserID = openroom.CreateUserID;
                    reservation.UpdateTime = DateTime.Now;

                    // The room gets a fresh OpCode from SyConfigEx and is stored as 订房 before the
                    // reservation is saved. The reservation then copies that same code, so both
                    // records share it.
                    room.RoomStateID = (int)EnumRoomState.订房;
                    room.RoomOpCode = (new SyConfigEx().LoadOpCode());
                    room.Update("RoomStateID", "RoomOpCode");
                    reservation.OpCode = room.RoomOpCode;
                    reservation.MarkAdded();
                    reservation.Save();

                }
                else
                {
                    reservation.RoomID = room.ID;
                    reservation.OpCode = room.RoomOpCode;
                    // The existing reservation is looked up by both RoomID and the room's current
                    // OpCode.
                    reservation.Load("RoomID", "OpCode");
                }

                openroom.OpCode = reservation.OpCode;

                // An open-room record already stored under this OpCode means the room was opened
                // before, so the call stops here. Any reservation created above is left in place.
                if (openroom.Exist("OpCode"))
                {
                    return "房间已经开房.";
                }
                openroom.CreateTime = DateTime.Now;
                openroom.UpdateTime = DateTime.Now;
                openroom.MarkAdded();
                openroom.Save();

                // The SMS is sent only when the reservation asks for a notice and has a phone
                // number.
                if (reservation.IsNotice && !reservation.ResTelphone.IsEmptyOrNull())
                {
                    string content = reservation.ReservationUser + "您好，您的客人" + reservation.GuestName + " 预订的房台" + room.RoomName + "已经到达！";
                    Sms_Build("开房短信", reservation.ResTelphone, content, client);
                }

                
                // The OpCode and the raised RoomOpenTimes count are set on the room object before
                // it is passed to Room_ChangeState with the 开房 state.
                room.RoomOpCode = reservation.OpCode;
                room.RoomOpenTimes += 1;
                Room_ChangeState(room, EnumRoomState.开房, client);

                if (isAutoOrder)
                {
                    // Auto ordering uses the goods configured for this room (RmRoomGoodsEx rows by
                    // RoomID). If there are none, no order is built.
                    var goods = new RmRoomGoodsEx { RoomID = room.ID }.LoadAll("RoomID");
                    if (goods != null && goods.Length > 0)
                    {
                        var orderDetails = new List<OpOrderDetailEx>();
                        var order = new OpOrdersEx();
                        order.RoomID = room.ID;
                        order.OpCode = reservation.OpCode;
                        order.OrderType = "落单";
                        order.CreateUserName = "自动落单";
                        order.CreateUserID = 9999;
                        // index numbers the top-level lines and goes up once per room-goods item.
                        // Example: item A with no set and item B with a two-entry set give A
                        // serial "1" and B serial "2". B's two set lines get an empty serial and
                        // PackNo 2.
                        int index = 1;
                        var orderTime = DateTime.Now;
                        foreach (var item in goods)
                        {

                            #region 构建订单明细对象

                            // Top-level lines are priced at the goods' RoomPrice. Example:
                            // RoomPrice 30 and Count 2 give SubTotal 60.
                            var orderDetail = new OpOrderDetailEx
                            {
                                Goods = item.Goods,
                                GoodsID = item.GoodsID,
                                GoodsCount = item.Count,
                                OrderSerialNumber = index.ToString(),
                                Price = item.Goods.RoomPrice,
                                SubTotal = item.Goods.RoomPrice * item.Count,
                                OrderUserName = "自动落单",
                                OrderTime = orderTime,
                                Status = "已落单",
                                IsPresent = false,
                                PresentWay = "",
                                IsBusiness = item.Goods.IsBusiness,
                            };

                            orderDetails.Add(orderDetail);
                            #endregion

                            #region 构建套餐信息
                            // A goods item with no SetGoodsID has no set contents, so only its own
                            // line is added.
                            if (item.Goods.SetGoodsID.IsEmptyOrNull())
                            {
                                index++;
                                continue;
                            }

                            // SetGoodsID is read as comma-separated "id:count" pairs. Example:
                            // "12:2,15:1" adds a line for goods 12 with count 2 and a line for
                            // goods 15 with count 1. Both lines are priced 0 and carry the
                            // parent's index as PackNo.
                            var goodsSet = item.Goods.SetGoodsID.Split(',');
                            foreach (var str in goodsSet)
                            {
                                var goodsStr = str.Split(':');

                                var detail = new OpOrderDetailEx
                                {
                                    GoodsID = goodsStr[0].ToInt32(),
                                    GoodsCount = goodsStr[1].ToInt32(),
                                    OrderSerialNumber = "",
                                    Price = 0,
                                    SubTotal = 0,
                                    PackNo = index,
                                    OrderUserName = "自动落单",
                                    OrderTime = orderTime,
                                    Status = "已落单",
                                    IsPresent = false,
                                    PresentWay = "",
                                    IsBusiness = orderDetail.IsBusiness
                                };

                                orderDetails.Add(detail);
                            }
                            #endregion
                            index++;
                        }

                        #region 赠送功能验证，如果是先结开房，显示结账时金额是0，就是赠送了
                        // Any CheckOutMode other than "后结" sends the order through Room_Present as
                        // type 赠送. "后结" sends it through Room_Order.
                        if (openroom.CheckOutMode != "后结")
                        {
                            order.OrderType = "赠送";
                            // Lines are marked as presented only when the whole order sums to 0,
                            // set lines included. Example: two items with RoomPrice 0 give a sum
                            // of 0, so every line gets IsPresent and 系统赠送. One item at 30 leaves
                            // all lines unmarked.
                            if (orderDetails.Sum(item=>item.SubTotal) == 0)
                            {
                                orderDetails.ForEach(item=>
                                    {
                                        item.IsPresent = true;
                                        item.PresentWay = "系统赠送";
                                    });
                            }
                            strInfo = Room_Present(null, order, orderDetails.ToArrayEx(), client);
                        }
                        else
                        {
                            strInfo = Room_Order(null, order, orderDetails.ToArrayEx(), null,client);
                        }
                        #endregion

                    }
                }

                
            }
            catch (Exception err)
            {
                // Failures are logged and the exception message becomes the return value, so
                // callers get text rather than a fault.
                cylerel.log.Log.WriteError(err.Message);
                strInfo = err.Message;
            }

            return strInfo;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpOpenRoomEx Room_GetOpenRoom(RmRoomEx room, ClientInfo client)
        {
            // When room is null or no open-room record matches its RoomOpCode, an empty
            // OpOpenRoomEx is returned instead of null.
            OpOpenRoomEx openRoom = new OpOpenRoomEx();
            if (room != null)
            {
                openRoom.OpCode = room.RoomOpCode;
                if (openRoom.Exist("OpCode"))
                {
                    openRoom.Load("OpCode");
                }
            }
            return openRoom;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string[] UserPresented_Load(SyEmployeeEx user, string cardNo, ClientInfo client)
        {
            // Delegates to SyEmployeeEx.UserPresented_Load with the same user and card number.
            return new SyEmployeeEx().UserPresented_Load(user, cardNo);
        }

        /// <summary>
        /// POS端动态加载菜品，根据打折设置验证折扣
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpGoodsEx[] RoomGoods_PosLoad(RmRoomEx room, ClientInfo client)
        {
            OpGoodsEx[] goods = null;
            try
            {
                // The room is reloaded here, so the state check uses stored values rather than the
                // caller's copy.
                room.Load();
                if (room.RoomStateID != (int)EnumRoomState.开房 &&
                    room.RoomStateID != (int)EnumRoomState.消费)
                {
                    // The exception is caught below and only logged, so the caller gets null for a
                    // room that is not in 开房 or 消费.
                    throw new Exception("房台没有开房或者消费,无法点单!");
                }

                OpOpenRoomEx openRoom = new OpOpenRoomEx { OpCode = room.RoomOpCode };
                openRoom.Load("OpCode");
                // Only goods flagged IsPosVisible are loaded, whatever the room's PriceScheme.
                string sql = "select * from opGoods WHERE IsPosVisible = 1";
                
                goods = new OpGoodsEx().LoadBySql(sql);
                #region 验证是否是会员商品
                if (goods != null)
                {
                    foreach (OpGoodsEx item in goods)
                    {
                        // The price on each goods object is overwritten with the value computed
                        // for this room and its open-room record.
                        item.Price = AppFun.JudgeRommGoodsPrice(room, openRoom, item);
                    }
                }
                #endregion
            }
            catch (Exception err)
            {
                // Errors are logged with the client's IP and user. goods is returned anyway: null
                // if the failure came before loading, otherwise the array as far as repricing got.
                Log.Write("菜品加载错误:" + err.Message +
                     " 地址:" + client.IPAddr +
                     " 点单人:" + client.User);
            }
            return goods;
        }

        /// <summary>
        /// 根据房台信息加载菜品，会对菜品的类型，时段，房台的优惠类型方案验证
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpGoodsEx[] RoomGoods_Load(RmRoomEx room, ClientInfo client)
        {
            OpGoodsEx[] goods = null;
            try
            {
                room.Load();
                if (room.RoomStateID != (int)EnumRoomState.开房 &&
                    room.RoomStateID != (int)EnumRoomState.消费)
                {
                    throw new Exception("房台没有开房或者消费,无法点单!");
                }

                OpOpenRoomEx openRoom = new OpOpenRoomEx { OpCode = room.RoomOpCode };
                openRoom.Load("OpCode");

                #region 按菜单类型筛选商品
                string sql = "select * from opGoods";
                // PriceScheme picks the visibility flag used to filter goods. A value matching
                // none of the three cases adds no WHERE clause, so all goods are loaded.
                switch (room.PriceScheme)
                {
                    case (int)GoodsHallVisibleType.大厅类型:
                        sql += " WHERE IsHallVisible = 1";
                        break;
                    case (int)GoodsHallVisibleType.包房类型:
                        sql += " WHERE IsRoomVisible = 1";
                        break;
                    case (int)GoodsHallVisibleType.会员类型:
                        sql += " WHERE IsMemberVisible = 1";
                        break;
                }
                #endregion

                goods = new OpGoodsEx().LoadBySql(sql);
                #region 验证是否是会员商品
                if (goods != null)
                {
                    foreach (OpGoodsEx item in goods)
                    {
                        item.Price = AppFun.JudgeRommGoodsPrice(room, openRoom, item);
                    }
                }
                #endregion
            }
            catch (Exception err)
            {
                Log.Write("菜品加载错误:"+err.Message +
                     " 地址:"+client.IPAddr+
                     " 点单人:"+client.User);
            }
            return goods;
        }

        /// <summary>
        /// 会员特价菜品加载
        /// </summary>
        /// <returns></returns>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpGoodsEx[] RoomGoods_MemberLoad(RmRoomEx room, ClientInfo client)
        {
            OpGoodsEx[] goods = null;
            try
            {
                room.Load();
                if (room.RoomStateID != (int)EnumRoomState.开房 &&
                    room.RoomStateID != (int)EnumRoomState.消费)
                {
                    throw new Exception("房台没有开房或者消费,无法点单!");
                }

                OpOpenRoomEx openRoom = new OpOpenRoomEx { OpCode = room.RoomOpCode };
                openRoom.Load("OpCode");

                #region 加载会员菜品
                // Only goods flagged IsMember are loaded for this member list.
                string sql = "select * from opGoods WHERE IsMember = 1";

                goods = new OpGoodsEx().LoadBySql(sql);
                #endregion

                if (goods != null)
                {
                    foreach (OpGoodsEx item in goods)
                    {
                        // The extra true argument is the only difference from the other loaders'
                        // repricing calls.
                        item.Price = AppFun.JudgeRommGoodsPrice(room, openRoom, item,true);
                    }
                }

            }
            catch (Exception err)
            {
                Log.Write("菜品加载错误:" + err.Message +
                     " 地址:" + client.IPAddr +
                     " 点单人:" + client.User);
            }
            return goods; 
        }

        /// <summary>
        /// 根据会员卡的会员等级加载赠送菜品
        /// </summary>
        /// <param name="membercard"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpGoodsEx[] MemberPresentGoods_Load(MbMemberCardEx membercard,RmRoomEx room, ClientInfo client)
        {
            OpGoodsEx[] goods = null;
            // Unlike the loaders above, the room is not reloaded, so the state check uses the room
            // object the caller sent. It has no try/catch, so load errors reach the caller.
            if (room.RoomStateID != (int)EnumRoomState.开房 &&
                    room.RoomStateID != (int)EnumRoomState.消费)
            {
                return null;
            }

            OpOpenRoomEx openRoom = new OpOpenRoomEx { OpCode = room.RoomOpCode };
            openRoom.Load("OpCode");

            #region 加载会员菜品
            // The card type's SetGoodsID uses the same "id:count" list as set goods. Only the IDs
            // are kept, so "12:2,15:1" loads goods 12 and 15 and drops the counts.
            var setGoodsId = membercard.Card.CardType.SetGoodsID;
            // With an empty SetGoodsID no query runs and null is returned.
            if (!setGoodsId.IsEmptyOrNull())
            {
                var strGoodsId = new List<string>();
                var setGoods = setGoodsId.Split(',');
                if (setGoods != null)
                {
                    foreach (var item in setGoods)
                    {
                        strGoodsId.Add(item.Split(':')[0]);
                    }
                }
                goods = new OpGoodsEx().LoadByDescribe(new SqlDescribe("ID", CompareOperator.In, strGoodsId.ToArrayEx()));
            }
            #endregion

            if (goods != null)
            {
                foreach (OpGoodsEx item in goods)
                {
                    item.Price = AppFun.JudgeRommGoodsPrice(room, openRoom, item);
                }
            }

            return goods;
        }

        

        /// <summary>
        /// 已赠送菜品加载
        /// </summary>
        /// <returns></returns>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpOrderDetailEx[] MemberPresentedGoods_Load(MbMemberCardEx membercard, ClientInfo client)
        {
            // Delegates to OpOrderDetailEx.MemberPresentedGoods_Load for the given card.
            return new OpOrderDetailEx().MemberPresentedGoods_Load(membercard);
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpGoodsEx[] UserPresentGoodsRange_Load(SyEmployeeEx user,RmRoomEx room, ClientInfo client)
        {
            OpGoodsEx[] goods = null;
            // As in MemberPresentGoods_Load, the caller's room object is checked without reloading
            // it, and exceptions are not caught.
            if (room.RoomStateID != (int)EnumRoomState.开房 &&
                    room.RoomStateID != (int)EnumRoomState.消费)
            {
                return null;
            }

            OpOpenRoomEx openRoom = new OpOpenRoomEx { OpCode = room.RoomOpCode };
            openRoom.Load("OpCode");


            // The user's PresentWay decides the range. "超送" allows every goods item flagged
            // IsZengsong. A value containing 比例, 金额 or 物品 uses the user's own SyUserPresentGoods
            // rows. Any other value leaves goods null.
            if (user.PresentWay == "超送")
            {
                goods = new OpGoodsEx().LoadAll().Where(item => item.IsZengsong).ToArrayEx();
            }
            else if (user.PresentWay.Contains("比例") ||
                user.PresentWay.Contains("金额") ||
                user.PresentWay.Contains("物品"))
            {
                var userPresent = new SyUserPresentGoodsEx { UserID = user.ID };
                var userPresents = userPresent.LoadAll("UserID");
                List<string> strGoods = new List<string>();
                if (userPresents != null && userPresents.Length > 0)
                {
                    foreach (var item in userPresents)
                    {
                        // Each row's GoodsID holds a comma-separated ID list. All rows' lists are
                        // merged into one IN query, so an ID found in several rows is still
                        // queried once.
                        strGoods.AddRange(item.GoodsID.Split(','));
                    }
                    goods = new OpGoodsEx().LoadByDescribe(new SqlDescribe("ID", CompareOperator.In, strGoods.ToArrayEx()));
                }
            }

            #region 验证是否是会员商品
            if (goods != null)
            {
                foreach (OpGoodsEx item in goods)
                {
                    item.Price = AppFun.JudgeRommGoodsPrice(room, openRoom, item);
                }
            }
            #endregion
            return goods;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public SyUserPresentGoodsEx[] UserPresentGoods_Load(SyEmployeeEx user, string cardNo, ClientInfo client)
        {
            // Delegates to SyEmployeeEx.UserPresentGoods_Load with the same user and card number.
            return new SyEmployeeEx().UserPresentGoods_Load(user,cardNo);
        }

        

    }
}
