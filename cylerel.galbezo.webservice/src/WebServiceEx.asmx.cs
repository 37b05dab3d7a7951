/*
 * Carries out room operations: moving a visit to another room, cancelling a reservation, merging a
 * free or reserved room into an open one and undoing that merge, identifying a caller by phone
 * number, and returning the open count from GetCurDateOpenTimes. Moves and merges check the room
 * states first and refuse a disallowed transition with a message; success returns an empty string.
 * A merge is recorded only by storing the target room's name in the merged room's Remarks, which
 * is how a later move finds and frees merged rooms. Each operation that changes a room's state
 * ends with Room_ChangeState for the rooms affected.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Drawing.Imaging;
using System.EnterpriseServices;
using System.Web.Services.Protocols;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.log;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx:AutoGeneration
    {
        #region WebMethod

        #region 系统操作

        #region 房台操作

        /// <summary>
        /// 换房
        /// </summary>
        /// <param name="sourceRoom">原始房台</param>
        /// <param name="currentRoom">目标房台</param>
        /// <param name="dutyUser">责任人</param>
        /// <param name="client">客户端信息</param>
        /// <returns>操作成功返回空字符串，失败返回错误信息</returns>
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string Room_ExChange(RmRoomEx sourceRoom, RmRoomEx currentRoom, SyEmployeeEx dutyUser, ClientInfo client)
        {
            string msg = "";
            try
            {
                // Both rooms are reloaded by ID, so only their IDs are taken from the caller. The
                // visit's op code follows the move: the reservation, and for an opened visit also
                // the open-room record, orders and POS records, are re-pointed to the target room.
                // The target takes over the source's state and op code, and the source becomes
                // empty.
                sourceRoom = new RmRoomEx().Room_Load(sourceRoom.ID);
                if (sourceRoom.RoomStateID != (int)EnumRoomState.订房 && sourceRoom.RoomStateID != (int)EnumRoomState.带位 && sourceRoom.RoomStateID != (int)EnumRoomState.开房 && sourceRoom.RoomStateID != (int)EnumRoomState.消费 && sourceRoom.RoomStateID != (int)EnumRoomState.打单) return "原房间状态错误，无法换房";
                
                currentRoom = new RmRoomEx().Room_Load(currentRoom.ID);
                if (currentRoom.RoomStateID != (int)EnumRoomState.空房) return "目标房间状态错误，无法换房";

                OpReservationEx reservation = new OpReservationEx();
                reservation.OpCode = sourceRoom.RoomOpCode;
                reservation.Load("OpCode");
                reservation.RoomID = currentRoom.ID;
                // The move is appended to the reservation's exchange log as the time and both room
                // names, so repeated moves build up a history.
                reservation.ExchangeLog += DateTime.Now.ToString("HH:mm") + "从" + sourceRoom.RoomName + "转至" + currentRoom.RoomName + "；";
                reservation.MarkEdited();
                reservation.Save();

                // Only an opened visit (开房, 消费 or 打单) has open-room, order and POS records to
                // move; a reserved or 带位 source moves the reservation alone.
                if (sourceRoom.RoomStateID == (int)EnumRoomState.开房 || sourceRoom.RoomStateID == (int)EnumRoomState.消费 || sourceRoom.RoomStateID == (int)EnumRoomState.打单)
                {
                    //换开房
                    OpOpenRoomEx openRoom = new OpOpenRoomEx();
                    openRoom.OpCode = sourceRoom.RoomOpCode;
                    openRoom.Load("OpCode");
                    openRoom.RoomID = currentRoom.ID;
                    
                    // Service settings follow the target room, while the minimum charge keeps the
                    // higher of the two, so 500 and 800 give 800.
                    openRoom.IsService = (currentRoom.ServiceRate > 0 ? true : false);
                    openRoom.ServiceRate = currentRoom.ServiceRate;
                    openRoom.CheckOutMode = currentRoom.CheckOutMode;
                    openRoom.MinConsume = Math.Max(sourceRoom.MinConsume, currentRoom.MinConsume);
                    openRoom.MarkEdited();
                    openRoom.Save();

                    //消费转换
                    OpOrdersEx order = new OpOrdersEx();
                    order.OpCode = sourceRoom.RoomOpCode;
                    OpOrdersEx[] orders = order.LoadAll("OpCode");
                    if (orders != null)
                    {
                        foreach (OpOrdersEx m in orders)
                        {
                            m.RoomID = currentRoom.ID;
                            m.MarkEdited();
                            m.Save();
                        }
                    }

                    //POS单转换
                    OpPosEx pos = new OpPosEx();
                    pos.OpCode = sourceRoom.RoomOpCode;
                    OpPosEx[] poss = pos.LoadAll("OpCode");
                    if (poss != null)
                    {
                        foreach (OpPosEx p in poss)
                        {
                            p.RoomID = currentRoom.ID;
                            p.MarkEdited();
                            p.Save();
                        }
                    }

                    //转关系
                    currentRoom.RoomOpenTimes += 1;

                    // The open counters move with the visit and are saved by the Update calls
                    // below, which list RoomOpenTimes for each room.
                    sourceRoom.RoomOpenTimes -= 1;
                }

                currentRoom.RoomStateID = sourceRoom.RoomStateID;
                // reservation.OpCode was loaded by the source op code, so the target takes over
                // the same visit code.
                currentRoom.RoomOpCode = reservation.OpCode;
                currentRoom.Update(new string[] { "RoomStateID", "RoomOpCode", "RoomOpenTimes" });

                sourceRoom.RoomStateID = (int)EnumRoomState.空房;
                sourceRoom.RoomOpCode = null;
                sourceRoom.Update(new string[] { "RoomStateID", "RoomOpCode", "RoomOpenTimes" });

                //删并房记录
                RmRoomEx desRoom = new RmRoomEx() { Remarks = sourceRoom.RoomName };
                // Rooms merged into the source carry its name in Remarks. They are unlinked and
                // set empty, since the visit they joined has left this room.
                if (desRoom.Exist("Remarks"))
                {
                    RmRoomEx[] desRooms = desRoom.LoadAll("Remarks");
                    foreach (RmRoomEx r in desRooms)
                    {
                        r.RoomOpCode = "";
                        r.Remarks = null;
                        Room_ChangeState(r, EnumRoomState.空房,client);
                    }
                }

                string c = "原房台号：" + sourceRoom.RoomName + "；房台号：" + currentRoom.RoomName + "；订房人：" + reservation.ReservationUser + "；客人：" + reservation.GuestName + "；电话：" + reservation.Telphone + "；责任人：" + dutyUser.EmpName + "；操作人：" + client.User;
                Op_Log(currentRoom, "转房", c, client);

                //直接发短信
                bool isAutoResSms = false;
                // The SMS switch is read from IsAutoResSms. Text that Boolean.Parse does not
                // accept throws, and the catch returns its message after the room changes above
                // have already been saved.
                SyParamSetEx param = new SystemParam().GetParaByCode("IsAutoResSms");
                if (param != null)
                {
                    if (Boolean.Parse(param.ParaValue))
                    {
                        isAutoResSms = true;
                    }
                }
                //转房为预订则发短信
                if (isAutoResSms&&currentRoom.RoomStateID == (int)EnumRoomState.订房)
                {
                    // An SMS to the reservation phone is built only when the moved visit is still
                    // a reservation; the place's address and phone are added when they are set.
                    string msgStr = "尊敬的贵宾," + reservation.GuestName + ",您在" + new SystemParam().GetParaByCode("txtPlaceName").ParaValue +"预订的 "+sourceRoom.RoomName+"已转至 " + currentRoom.RoomName + ",将为您保留至" + reservation.ReservationTime.ToString("HH:mm") + "。";
                    string adress = (new SystemParam().GetParaByCode("txtPlaceAdress", "")).ParaValue;
                    if (!adress.IsEmptyOrNull())
                    {
                        msgStr += adress;
                    }
                    string phone = new SystemParam().GetParaByCode("txtPlacePhone", "").ParaValue;
                    if (!phone.IsEmptyOrNull())
                    {
                        msgStr += " 电话:" + phone;
                    }
                    Sms_Build("订房短信", reservation.Telphone, msgStr, client);
                }
                // State notifications go out last, once both rooms hold their final state.
                Room_ChangeState(sourceRoom, EnumRoomState.空房,client);
                Room_ChangeState(currentRoom, (EnumRoomState)currentRoom.RoomStateID,client);
            }
            catch (Exception exc)
            {
                msg = exc.Message;
                Log.WriteError(exc.Message);
            }

            return msg;
        }

        /// <summary>
        /// 取消订房
        /// </summary>
        /// <param name="reservation">订房单</param>
        /// <param name="client">客户端信息</param>
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string Room_Cancel(OpReservationEx reservation, ClientInfo client)
        {
            // There is no try block here, so exceptions reach the caller. The room is loaded from
            // the reservation's RoomID, and the reservation is saved with its fields as the caller
            // sent them.
            RmRoomEx room = new RmRoomEx();
            room.ID = reservation.RoomID;
            room.Load();

            if (room.RoomStateID != (int)EnumRoomState.订房 && room.RoomStateID != (int)EnumRoomState.带位)
            {
                return "房间状态错误，无法取消订房";
            }

            reservation.MarkEdited();
            reservation.Save();

            room.RoomStateID = (int)EnumRoomState.空房;
            room.RoomOpCode = null;
            room.Update(new string[] { "RoomStateID", "RoomOpCode" });
            Room_ChangeState(room, EnumRoomState.空房,client);

            return "";
        }

        /// <summary>
        /// 房台并台
        /// </summary>
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string Room_Merge(RmRoomEx currentRoom, RmRoomEx desRoom, SyEmployeeEx dutyUser, ClientInfo client)
        {
            string msg = "";
            try
            {
                // Only the merging room is reloaded; desRoom's state is checked as the caller sent
                // it.
                currentRoom.Load();

                if (currentRoom.RoomStateID != (int)EnumRoomState.订房 && currentRoom.RoomStateID != (int)EnumRoomState.带位 && currentRoom.RoomStateID != (int)EnumRoomState.空房)
                {
                    return "原房间状态错误，无法并房";
                }

                if (desRoom.RoomStateID != (int)EnumRoomState.开房 && desRoom.RoomStateID != (int)EnumRoomState.消费 && desRoom.RoomStateID != (int)EnumRoomState.打单)
                {
                    return "目标房间状态错误，无法并房";
                }

                // Storing the target's name in Remarks is the merge link itself; no op code or
                // order moves.
                currentRoom.Remarks = desRoom.RoomName;
                currentRoom.MarkEdited();
                currentRoom.Save();

                string c = "房台号：" + currentRoom.RoomName + "；并入房台号：" + desRoom.RoomName + "；责任人：" + dutyUser.EmpName + "；操作人：" + client.User;
                Op_Log(currentRoom, "并房", c, client);

                Room_ChangeState(currentRoom, (EnumRoomState)currentRoom.RoomStateID, client);
            }
            catch (Exception exc)
            {
                msg = exc.Message;
            }

            return msg;
        }

        /// <summary>
        /// 取消并台
        /// </summary>
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string Room_UnMerge(RmRoomEx room, SyEmployeeEx dutyUser, ClientInfo client)
        {
            string msg = "";
            try
            {
                room.Load();

                if (room.RoomStateID != (int)EnumRoomState.订房 && room.RoomStateID != (int)EnumRoomState.带位 && room.RoomStateID != (int)EnumRoomState.空房)
                {
                    return "房间状态错误，无法取消并房";
                }

                // The log text is built before Remarks is cleared, so it can still name the room
                // the merge pointed to.
                string c = "房台号：" + room.RoomName + "；取消并入房台号：" + room.Remarks + "；责任人：" + dutyUser.EmpName + "；操作人：" + client.User;
                Op_Log(room, "取消并房", c, client);

                room.Remarks = null;
                room.RoomOpCode = "";
                room.MarkEdited();
                room.Save();

                Room_ChangeState(room, EnumRoomState.空房, client);
            }
            catch (Exception exc)
            {
                msg = exc.Message;
            }

            return msg;
        }

        /// <summary>
        /// 根据来电号码查询来电信息
        /// </summary>
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string Reservation_GetByTelephont(string telNo)
        {
            string msg = "";
            try
            {
                // Callers are matched in a fixed order: member, then reservation, then employee.
                // The first match decides the reply, and each reply begins with ok, which a bare
                // exception message does not.
                MbMemberEx memberQuery = new MbMemberEx();
                memberQuery.Telephone = telNo;
                if (memberQuery.Exist("Telephone"))
                {
                    memberQuery.Load("Telephone");
                    MbMemberCardEx mbcard = new MbMemberCardEx();
                    mbcard.MemberID = memberQuery.ID;
                    mbcard.Load("MemberID");
                    // Accumulated spend is charges plus gifted amount minus the balance left, for
                    // example 1000 + 200 − 300 = 900.
                    msg = "ok来电类型:会员;会员姓名:" + mbcard.Member.MemberName + ";卡类别:" + mbcard.Card.CardType.TypeName + ";联系电话:" + mbcard.Member.Telephone + ";卡内余额:" + mbcard.Card.CurrentAmount + ";卡内积分:" + mbcard.Card.CurrentScore + ";累计消费:" + (mbcard.Card.TotalChargeAmount + mbcard.Card.TotalPresentAmount - mbcard.Card.CurrentAmount);
                    return msg;
                }

                OpReservationEx resQuery = new OpReservationEx();
                resQuery.Telphone = telNo;
                if (resQuery.Exist("Telphone"))
                {
                    OpReservationEx res = new OpReservationEx();
                    string guestName=res.GetCustomerByTelNo(telNo);
                    msg = "ok来电类型:客人;客人姓名:"+ guestName + ";联系电话:" + telNo;
                    return msg;
                }

                SyEmployeeEx empQuery = new SyEmployeeEx();
                empQuery.MobileTel = telNo;
                if (empQuery.Exist("MobileTel"))
                {
                    empQuery.Load("MobileTel");
                    msg = "ok来电类型:员工;部门:" + empQuery.Department.DeparmentName + ";员工姓名:" + empQuery.EmpName + ";联系电话:" + empQuery.MobileTel;
                    return msg;
                }

                msg = "ok来电类型:未知来电;联系电话:" + telNo;
            }
            catch (Exception exc)
            {
                msg = exc.Message;
            }

            return msg;
        }

        /// <summary>
        /// 获取当前开房次数
        /// </summary>
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public int OpenRoom_GetByCurDate(string checkMode, ClientInfo client)
        {
            OpOpenRoomEx openRoom = new OpOpenRoomEx();
            return openRoom.GetCurDateOpenTimes(checkMode);
        }
        #endregion

        #endregion

        #endregion
    }
}
