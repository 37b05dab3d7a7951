/*
 * Web methods for mobile clients that read a room's orders and goods and drive its life cycle:
 * reservation and opening, room exchange, checkout, closing and the end-of-business balance. Each
 * method parses the room ID with ToInt32, loads the room, and either serialises data through the
 * mobile wrapper classes with ToJsonEx or delegates to the shared Room_* methods of this partial
 * class. Those calls receive a ClientInfo tagged "移动设备", and a non-empty string from them means
 * failure. State-changing methods catch every exception and return its message as the result, so a
 * client tells success from failure by whether the text is the JSON-shaped room payload. After a
 * successful change, the room is reloaded so the returned state is what was saved.
 */
using cylerel.dal;
using cylerel.log;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Web.Script.Serialization;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// WebServiceEx 的摘要说明
    /// </summary>
    public partial class WebServiceEx : AutoGeneration
    {

        /// <summary>
        /// Returns the current orders only when the caller's opCode equals the room's current op
        /// code; a mismatch returns an empty string, so a client holding an old op code gets
        /// nothing. Nothing here is caught, so a parse or load failure escapes the method.
        /// </summary>
        [WebMethod]
        public string JSON_GetRoomOrderList(string roomID,string opCode)
        {
            string result = "";

            RmRoomEx room = new RmRoomEx().Room_Load(roomID.ToInt32());
            //房台存在相同的OPCODE
            if (room.RoomOpCode == opCode)
            {
                var llstOrder = new RoomOrder().LoadRoomOrder(room);
                result = ToJsonEx(new OrdersMobile().Convert(llstOrder));
            }
            return result;
        }

        /// <summary>
        /// Returns today's orders from earlier sessions of this room by dropping those carrying its
        /// current op code; for example, with current code B and today's orders A, A, B, the two A
        /// orders remain.
        /// </summary>
        [WebMethod]
        public string JSON_GetRoomHisOrderList(string roomID)
        {
            RmRoomEx room = new RmRoomEx().Room_Load(roomID.ToInt32());
            var llstOrder = new RoomOrder().LoadRoomCurrentDayOrder(room);
            // LoadRoomCurrentDayOrder may return null, and the filter is skipped in that case so
            // that null goes straight to Convert.
            if (llstOrder != null)
            {
                llstOrder = llstOrder.Where(item => item.OpCode != room.RoomOpCode).ToArrayEx();
            }
            string strOrder = ToJsonEx(new OrdersMobile().Convert(llstOrder));

            // The response is built by hand: the room wrapped in a one-element array, followed by
            // the converted orders.
            string strRoom = ToJsonEx(new RoomMobile[1] { new RoomMobile(room) });
            string result = "{ Room:" + strRoom + ",Orders:" + strOrder + "}";
            return result;
        }
        /// <summary>
        /// 取酒单
        /// </summary>
        /// <param name="roomID"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_Get_RoomGoods(string roomID)
        {
            RmRoomEx room = new RmRoomEx().Room_Load(roomID.ToInt32());
            // Goods are listed only for rooms in state 开房 or 消费; any other state returns an empty
            // string instead of an error.
            if (room.RoomStateID != (int)EnumRoomState.开房 && room.RoomStateID != (int)EnumRoomState.消费)
            {
                return "";
            }
            // No employee is known here, so the client info carries an empty user name, the "移动设备"
            // address and port 80.
            OpGoodsEx[] pList = RoomGoods_Load(room, new ClientInfo() { IPAddr = "移动设备", User = "", ClientPort = 80 });
            
            // Lines with IsClear set are removed; a null list is passed to Convert as null rather
            // than as an empty array.
            OpGoodsEx[] goodslst = pList == null ? null : pList.Where(item => item.IsClear == false).ToArrayEx();

            string strJson = ToJsonEx(new GoodsMobile().Convert(goodslst));
            return strJson;
        }

        /// <summary>
        /// 消费房台累计酒单
        /// </summary>
        /// <param name="roomID"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_Get_RoomMemberGoods(string roomID)
        {
            RmRoomEx room = new RmRoomEx().Room_Load(roomID.ToInt32());
            // Same state gate and IsClear filter as JSON_Get_RoomGoods, but the goods come from
            // RoomGoods_MemberLoad.
            if (room.RoomStateID != (int)EnumRoomState.开房 && room.RoomStateID != (int)EnumRoomState.消费)
            {
                return "";
            }
            OpGoodsEx[] pList = RoomGoods_MemberLoad(room, new ClientInfo() { IPAddr = "移动设备", User = "", ClientPort = 80 });

            OpGoodsEx[] goodslst = pList == null ? null : pList.Where(item => item.IsClear == false).ToArrayEx();

            string strJson = ToJsonEx(new GoodsMobile().Convert(goodslst));
            return strJson;
        }

        /// <summary>
        /// 获取赠送范围酒
        /// </summary>
        /// <param name="roomID"></param>
        /// <param name="PresentUserNO"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_Get_PresentGoods(string roomID,string PresentUserNO)
        {
            RmRoomEx room = new RmRoomEx().Room_Load(roomID.ToInt32());
            // Same state gate as the other goods lists; the presenting employee is then looked up
            // by PresentUserNO, and the range of goods depends on both that employee and the room.
            if (room.RoomStateID != (int)EnumRoomState.开房 && room.RoomStateID != (int)EnumRoomState.消费)
            {
                return "";
            }
            SyEmployeeEx user=new SyEmployeeEx(){UserNo = PresentUserNO};
            user.Load("UserNo");
            // The employee's EmpName becomes the client user name. The employee object is used as
            // loaded, with no check that a record matched.
            OpGoodsEx[] pList = UserPresentGoodsRange_Load(user, room,new ClientInfo() { IPAddr = "移动设备", User =user.EmpName, ClientPort = 80 });

            OpGoodsEx[] goodslst = pList == null ? null : pList.Where(item => item.IsClear == false).ToArrayEx();

            string strJson = ToJsonEx(new GoodsMobile().Convert(goodslst));
            return strJson;
        }

        /// <summary>
        /// 按工号加载员工
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        private SyEmployeeEx SyEmployeeEx_ByUserNo(string userNo)
        {
            // Load is keyed on the UserNo column set just above; callers read ID and EmpName from
            // the result directly.
            SyEmployeeEx user = new SyEmployeeEx { UserNo = userNo };
            user.Load("UserNo");
            return user;
        }

        /// <summary>
        /// 预定开台
        /// </summary>
        /// <param name="roomID"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_OpenRoom(string roomID,string guestName,int guestNum,string reservationNo ,string userNo)
        {
            string result = "";
            try
            {
                var room = new RmRoomEx().Room_Load(roomID.ToInt32());
                SyEmployeeEx user = SyEmployeeEx_ByUserNo(userNo);
                // A non-empty reservationNo first records a reservation. The room is switched to
                // 订房 and given a new op code, and both are saved before the open below runs.
                if (!reservationNo.IsEmptyOrNull())
                {
                    var rese = new OpReservationEx();
                    rese.CreateUserID = user.ID;
                    rese.CreateTime = DateTime.Now;
                    rese.GuestName = guestName;
                    rese.GuestCount = guestNum;
                    rese.RoomID = room.ID;
                    rese.ReservationTime = DateTime.Now;
                    rese.ReservationUser = reservationNo;
                    rese.UpdateUserID = user.ID;
                    rese.UpdateTime = DateTime.Now;
                    rese.MarkAdded();

                    room.RoomStateID = (int)EnumRoomState.订房;
                    // The op code must be assigned to the room before it is copied into
                    // rese.OpCode; Update writes only the two named columns.
                    room.RoomOpCode = new SyConfigEx().LoadOpCode();
                    room.Update("RoomStateID","RoomOpCode");
                    rese.OpCode = room.RoomOpCode;
                    rese.MarkAdded();
                    rese.Save();

                    Log.Write(room.RoomName + ":" + room.RoomOpCode + " 订台人:" + reservationNo);
                }
                // The open request takes minimum consumption, service rate and checkout mode from
                // the room. Discount is fixed at 100, and service is on only when ServiceRate is
                // above zero, so a rate of 10 gives IsService true and 0 gives false.
                OpOpenRoomEx op = new OpOpenRoomEx();
                op.RoomID = room.ID;
                op.CheckOutMode = room.CheckOutMode;
                op.IsMinConsume = room.IsBaseMin;
                op.MinConsume = room.BaseMinConsume;
                op.ServiceRate = room.ServiceRate;
                op.DiscountRate = 100;
                op.IsService = room.ServiceRate > 0;
                op.CreateUserID = user.ID;
                op.UpdateUserID = user.ID;

                result = Room_Open(op, new ClientInfo() { User = user.EmpName, UserID = user.ID,ClientModel = "移动设备" },false);
                // A non-empty reply from Room_Open is rethrown so the catch below returns it as
                // the method's result.
                if (!result.IsEmptyOrNull())
                {
                    throw new Exception(result);
                }
                //返回更新的房台状态
                room = room.Room_Load(room.ID);
                result = "{ Room:" + ToJsonEx(new RoomMobile[1] { new RoomMobile(room) }) + "}";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        #region 打印
        /// <summary>
        /// 云打印
        /// </summary>
        /// <param name="printStr"></param>
        /// <param name="roomID"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_YunPrint(string printStr, string roomID,string userNo)
        {
            string result = "";
            try
            {
                // Returns an empty string on success or the error message. The raw print text is
                // logged before any lookup, so it is logged even when no printer is found.
                Log.Write(printStr);

                var roomSites = new BaProductSiteRoomEx() { RoomID = roomID.ToInt32() }.LoadAll("RoomID");
                if (roomSites == null || roomSites.Length == 0)
                {
                    throw new Exception("房台未设置出品点");
                }
                // The target is the first site bound to this room whose name is "收银" and which is
                // both main and a cloud printer; other sites of the room are ignored.
                var mainSite = roomSites.FirstOrDefault(item => item.ProductSite.ProduceSiteName == "收银" && item.ProductSite.IsMain && item.ProductSite.IsYunPrinter);
                if (mainSite == null)
                {
                    throw new Exception("未找到该房台的总单云打印机");
                }
                var printSite = mainSite.ProductSite;
                // The text goes to that site's cloud printer with its serial number, key, server
                // and copy count.
                YunProducePrint.print(printStr, printSite.YunPrinterSN, printSite.YunPrinterKey, printSite.YunPrinterServer, printSite.PrintCopy);
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="oldRoomID"></param>
        /// <param name="newRoomID"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_ExchangeRoom(string oldRoomID,string newRoomID, string userNo)
        {
            string result;
            try
            {
                var oldRm = new RmRoomEx().Room_Load(oldRoomID.ToInt32());
                // The source room must be 开房 or 消费 and the target must be 空房; either check failing
                // returns a message naming the room.
                if (oldRm.RoomStateID != (int)EnumRoomState.开房 && oldRm.RoomStateID != (int)EnumRoomState.消费)
                {
                    throw new Exception(oldRm.RoomName + "不是消费状态.");
                }
                var newRm = new RmRoomEx().Room_Load(newRoomID.ToInt32());
                if (newRm.RoomStateID != (int)EnumRoomState.空房)
                {
                    throw new Exception(newRm.RoomName + "不是空闲状态.");
                }

                SyEmployeeEx user = SyEmployeeEx_ByUserNo(userNo);
                result = Room_ExChange(oldRm, newRm, user, new ClientInfo() { User = user.EmpName, UserID = user.ID, ClientModel = "移动设备" });
                if (!result.IsEmptyOrNull())
                {
                    throw new Exception(result);
                }
                oldRm = oldRm.Room_Load(oldRm.ID);
                newRm = newRm.Room_Load(newRm.ID);
                // Both rooms are reloaded and returned in a two-element array, old room first and
                // new room second.
                result = "{\"Room\":" + ToJsonEx(new RoomMobile[2] { new RoomMobile(oldRm), new RoomMobile(newRm) }) + "}";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// 餐台结账
        /// </summary>
        /// <param name="roomID"></param>
        /// <param name="totalMoney"></param>
        /// <param name="trueMoney"></param>
        /// <param name="payMode"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_PosRoom(string roomID, string totalMoney, string trueMoney, string payMode, string userNo)
        {
            string result;
            try
            {
                var room = new RmRoomEx().Room_Load(roomID.ToInt32());
                SyEmployeeEx user = SyEmployeeEx_ByUserNo(userNo);

                // Orders passed to checkout are those of type 落单 with the room's current op code
                // and ID, with PosID filtered by CompareOperator.Is.
                var orders = new OpOrdersEx().LoadByDescribe(
                        new SqlDescribe("OrderType", CompareOperator.Equal, "落单"),
                        new SqlDescribe("OpCode", CompareOperator.Equal, room.RoomOpCode),
                        new SqlDescribe("PosID", CompareOperator.Is),
                        new SqlDescribe("RoomID", CompareOperator.Equal, room.ID)
                    ).CastEx<OpOrdersEx>().ToArrayEx();
                // This second query exists only for the amount check: the sum of SubTotal over
                // orders with no PosID that are neither cancelled nor presented.
                var roomOrders = new RoomOrder().LoadRoomOrder(room).Where(item => !item.PosID.HasValue && !item.IsCanceled && !item.IsPresent).ToArrayEx();
                var orderAmount = roomOrders.Sum(item => item.SubTotal);
                // A mismatch with totalMoney is only logged as a warning; checkout still proceeds.
                // A non-numeric totalMoney makes decimal.Parse throw, and its message is returned.
                if (orderAmount != decimal.Parse(totalMoney))
                {
                    Log.WriteWarn("应收金额与出品金额不一致");
                }
                OpPosEx pos = new OpPosEx();
                pos.PosMode = "营业收入";
                pos.OpCode = room.RoomOpCode;
                pos.RoomID = room.ID;
                pos.PosUserName = user.EmpName;
                pos.PosUserID = user.ID;
                pos.DutyUserName = "";
                // TotalAmount and TruePayAmount come straight from the strings; for totalMoney
                // "100" and trueMoney "90", the record holds 100 and 90.
                pos.TotalAmount = decimal.Parse(totalMoney);
                pos.TruePayAmount = decimal.Parse(trueMoney);
                pos.IsInvoice = false;
                pos.Remarks = "";

                // Payment is recorded as a single detail line for the whole trueMoney under the
                // given pay mode, so split payments cannot be expressed here.
                var payDetails = new List<OpPosDetailEx>();
                var payDetail = new OpPosDetailEx();
                payDetail.PayModeName = payMode;
                payDetail.Amount = decimal.Parse(trueMoney);
                payDetails.Add(payDetail);
                result = Room_Pos(room, pos, payDetails.ToArrayEx(), orders, new ClientInfo() { User = user.EmpName, UserID = user.ID, ClientModel = "移动设备" });
                if (!result.IsEmptyOrNull())
                {
                    throw new Exception(result);
                }
                //返回更新的房台状态
                room = room.Room_Load(room.ID);
                result = "{ Room:" + ToJsonEx(new RoomMobile[1] { new RoomMobile(room) }) + "}";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 清台
        /// </summary>
        /// <param name="roomID"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_CloseRoom(string roomID, string userNo)
        {
            string result;
            try
            {
                var room = new RmRoomEx().Room_Load(roomID.ToInt32());
                SyEmployeeEx user = SyEmployeeEx_ByUserNo(userNo);
                // Customer orders are cleared first, using the op code read before the reset; the
                // return value of that call is ignored.
                JSON_ClearRoomCustomerOrders(room.ID.ToString(), room.RoomOpCode, user.UserNo);
                // Room_ResetEmpty does the actual reset, and a non-empty reply is rethrown as the
                // result.
                result = Room_ResetEmpty(room, new ClientInfo() { User = user.EmpName, UserID = user.ID, ClientModel = "移动设备" });
                if (!result.IsEmptyOrNull())
                {
                    throw new Exception(result);
                }
                room = room.Room_Load(room.ID);
                result = "{ Room:" + ToJsonEx(new RoomMobile[1] { new RoomMobile(room) }) + "}";
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// 营业结束
        /// </summary>
        /// <param name="userNo"></param>
        /// <returns></returns>
        [WebMethod]
        public string JSON_BoBalance(string userNo)
        {
            string result = "";
            try
            {
                SyEmployeeEx user = SyEmployeeEx_ByUserNo(userNo);
                var lstRoom = new RmRoomEx().LoadAll();
                // Any room still holding an op code blocks the balance. The business day must also
                // have started, checked by the sum of RoomOpenTimes over all rooms.
                var count = lstRoom.Count(item => !item.RoomOpCode.IsEmptyOrNull());
                if (count > 0)
                {
                    throw new Exception("当前还有营业中的房台，请将所有房台置空后再做营业结束！");
                }
                // For example, three rooms with no op code and open times 0, 2 and 1 sum to 3, so
                // DoBalance runs; a sum of 0 is rejected.
                count = lstRoom.Sum(item => item.RoomOpenTimes);
                if (count == 0)
                {
                    throw new Exception("营业还未开始，不能做营业结束！");
                }
                // Success returns an empty string, with no room payload.
                DoBalance(new ClientInfo() { User = user.EmpName, UserID = user.ID, ClientModel = "移动设备" });
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }
    }
}
