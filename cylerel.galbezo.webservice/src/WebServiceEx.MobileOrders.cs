/*
 * Takes a JSON order from a mobile client for one room and saves it as either a paid order or a
 * gift. It first checks that the room is open or in use, then loads the ordering employee, an
 * optional member card found by the member's telephone, and the open-room record. The submitted
 * goods are turned into order-detail rows, with each package's chosen sub-items added right after
 * it. When the order is a gift and the employee's PresentWay is not "超送", the room's gift limits
 * are checked before saving. It then returns the reloaded room as JSON, or only the exception
 * message if any step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        /// <summary>
        /// 餐台点单
        /// </summary>
        /// <param name="submitMobile"></param>
        /// <returns></returns>
        [WebMethod]
        public string  JSON_Add_Orders(string submitMobile)
        {
            // Holds either the room JSON or an exception message, so callers can only tell success
            // from failure by the content of the string.
            string result = "";
            #region
            try
            {
                JavaScriptSerializer jss = new JavaScriptSerializer(); 

                // submitMobile must deserialize into SubmitMobile; malformed JSON throws, and its
                // message becomes the return value.
                SubmitMobile submitItem = jss.Deserialize<SubmitMobile>(submitMobile);

                RmRoomEx room = new RmRoomEx().Room_Load(submitItem.roomID);
                // Only rooms in the 开房 or 消费 state accept orders; any other state stops here,
                // before anything is saved.
                if (room.RoomStateID != (int)EnumRoomState.开房 && room.RoomStateID!=(int)EnumRoomState.消费)
                {
                    throw new Exception(room.RoomName + " 未开房消费,不能点单.");
                }

                SyEmployeeEx user = new SyEmployeeEx { UserNo = submitItem.userNo };
                // Load("UserNo") fills the employee by matching UserNo; the ID, EmpName and
                // PresentWay used below all come from this record.
                user.Load("UserNo");

                MbMemberCardEx memberCard=new MbMemberCardEx();
                // cardNo is matched against the member's Telephone, and the card is then loaded by
                // MemberID. When cardNo is empty, memberCard stays a new object, and its ID is
                // what decides the pay mode below.
                if(!submitItem.cardNo.IsEmptyOrNull())
                {                    
                    MbMemberEx member = new MbMemberEx { Telephone = submitItem.cardNo}; 

                    member.Load("Telephone");

                    memberCard.MemberID = member.ID;
                    memberCard.Load("MemberID");
                }               

                

                OpOpenRoomEx openroom = new OpOpenRoomEx();
                openroom.RoomID = room.ID;
                openroom.OpCode = room.RoomOpCode;
                // The open-room record is keyed by the room and its current RoomOpCode, so it
                // belongs to the present session.
                openroom.Load("RoomID", "OpCode");

                ClientInfo ci = new ClientInfo { IPAddr = "移动设备", User = user.EmpName, ClientPort = 80 };

                OpOrdersEx orders = new OpOrdersEx();
                orders.RoomID = room.ID;
                orders.OpCode = room.RoomOpCode;
                orders.OrderType = submitItem.orderType;
                orders.CreateUserID = user.ID;
                orders.CreateUserName = user.EmpName;
                if (!submitItem.cardNo.IsEmptyOrNull())
                {
                    // Reads the card and member loaded above under the same cardNo condition.
                    orders.InputCard = memberCard.Card.CardNo + "(" + memberCard.Member.MemberName + ")";
                }
                // Gift orders leave PayModeName unset; other orders pay in cash unless a member
                // card with a positive ID was loaded.
                if (!submitItem.isPresent)
                {
                    orders.PayModeName = "现金";
                    if (memberCard.ID > 0)
                    {
                        orders.PayModeName = "会员卡";
                    }
                }

                RoomOrder[] oldBill = LoadOrderDetail_ByRoom(room, ci);
                int maxOrderSerialNumber = 0;
                if (oldBill != null && oldBill.Length > 0)
                {
                    // Serial numbers are stored as strings, and empty ones are skipped. For
                    // example, existing serials "3" and "5" give 5, so the new goods are numbered
                    // 6, 7 and so on.
                    maxOrderSerialNumber = (from item in oldBill
                                            where !item.OrderSerialNumber.IsEmptyOrNull()
                                            select item.OrderSerialNumber.ToInt32()).Max();
                }
                OpOrderDetailEx[] newBill = SetToOrderDetail(submitItem.SubmitOrders, user, maxOrderSerialNumber, room,openroom,submitItem.isPresent);                
                // Employees whose PresentWay is "超送" skip every gift-limit check.
                if (submitItem.isPresent && user.PresentWay != "超送")
                {
                    ValidatePresentOrders(room, user, oldBill, newBill);
                }

                if (submitItem.isPresent)
                {
                    result= Room_Present(user, orders, newBill, ci); ;
                }
                else
                {
                    result = Room_Order(user, orders, newBill, memberCard, ci);                    
                }
                #region
                // After saving, this room session's customer rows whose GoodsID appears in the new
                // bill are deleted one at a time.
                OpOrderCustomerEx customer_c = new OpOrderCustomerEx();
                customer_c.RoomID = room.ID;
                customer_c.OpCode = room.RoomOpCode;
                OpOrderCustomerEx[] customers = customer_c.LoadAll("RoomID", "OpCode");
                if (customers != null && customers.Length > 0)
                {
                    foreach (OpOrderCustomerEx c in customers)
                    {
                        if (newBill.FirstOrDefault(item => item.GoodsID == c.GoodsID) != null)
                        {
                            c.MarkDeleted();
                            c.Save();
                        }
                    }
                }
                #endregion

                #region 获取点单菜式
                // Reloads the room so that the returned JSON includes the orders just saved; this
                // replaces the result from Room_Present or Room_Order.
                room = room.Room_Load(room.ID);

                result = "{ Room:" + ToJsonEx(new RoomMobile[] { new RoomMobile(room) }) + "}";

                #endregion
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            #endregion
            return result;
        }

        /// <summary>
        /// Builds one row per submitted item, numbered from orderSerialNumber + 1 and counting up
        /// by one for each top-level item. For example, a start of 5 with two items gives "6" and
        /// "7". The price comes from the client, and SubTotal is Price × GoodsCount.
        /// </summary>
        private OpOrderDetailEx[] SetToOrderDetail(GoodsMobile[] submits,SyEmployeeEx user,int orderSerialNumber,RmRoomEx room,OpOpenRoomEx openroom,bool isPresent)
        {
            List<OpOrderDetailEx> items = new List<OpOrderDetailEx>();
            for (int i = 0; i < submits.Length; i++)
            {
                GoodsMobile submit = submits[i];
                OpOrderDetailEx item = new OpOrderDetailEx();
                item.OrderSerialNumber = (orderSerialNumber + 1).ToString();

                OpGoodsEx goods = new OpGoodsEx { ID = submit.ID };
                goods.Load();
                item.Goods = goods;
                item.GoodsID = goods.ID;
                item.GoodsCount = submit.GoodsCount;
                item.Price = submit.Price;
                item.SubTotal = item.Price * item.GoodsCount; 

                item.IsPresent = isPresent;
                item.IsBusiness = goods.IsBusiness;
                item.Remarks = submit.Remarks;

                // On gift rows, PresentWay is "超送" when the employee has that way and "员工赠送"
                // otherwise; rows that are not gifts leave it unset.
                if (item.IsPresent)
                {
                    if (user.PresentWay == "超送")
                    {
                        item.PresentWay = user.PresentWay;
                    }
                    else
                    {                       
                        item.PresentWay = "员工赠送";
                    }
                }
                item.OrderUserName = user.EmpName;

                items.Add(item);

                // Goods that have a package or attachment set must arrive with their chosen
                // sub-items; otherwise the whole order fails before anything is saved.
                if (submit.GoodsDetails != null && submit.GoodsDetails.Length > 0)
                {
                    items.AddRange(SetToOrderDetail(item, submit.GoodsDetails,user));
                }
                else if (!goods.SetGoodsID.IsEmptyOrNull() || !goods.AtchSetID1.IsEmptyOrNull() || 
                    !goods.AtchSetID2.IsEmptyOrNull() || !goods.AtchSetID3.IsEmptyOrNull())
                {
                    throw new Exception("请选择套餐中的配餐.");
                }
                // The number is incremented only after the children are added, so children never
                // use up serial numbers.
                orderSerialNumber++;
            }
            return items.ToArrayEx();
        }
         
        private OpOrderDetailEx[] SetToOrderDetail(OpOrderDetailEx detail,GoodsDetailMobile[] subDetails,SyEmployeeEx user)
        {            
            // For every group except "套餐", the summed counts must not exceed the GroupCount of the
            // group's first item. For example, a GroupCount of 2 with picks of 1 and 2 sums to 3,
            // which throws.
            var groups = from item in subDetails
                        group item by item.GroupName;
            foreach (var group in groups)
            {              
                if (group.First().GroupName != "套餐")
                {
                    if (group.Sum(item1 => item1.GoodsDetailCount) > group.First().GroupCount)
                    {
                        throw new Exception(group.First().GroupName + "数量不能大于 " + group.First().GroupCount);
                    }
                }
            }
            List<OpOrderDetailEx> items = new List<OpOrderDetailEx>();
            for (int i = 0; i < subDetails.Length; i++)
            {
                GoodsDetailMobile subDetail = subDetails[i];
                OpOrderDetailEx item = new OpOrderDetailEx();

                // PackNo ties each child row to its parent's serial number.
                item.PackNo = detail.OrderSerialNumber.ToInt32();
                OpGoodsEx goods = new OpGoodsEx { ID = subDetail.ID };

                goods.Load();
                item.Goods = goods;
                item.GoodsID = goods.ID;
                // The child quantity is scaled by the parent quantity, so 2 per package × 3
                // packages gives 6.
                item.GoodsCount = subDetail.GoodsDetailCount * detail.GoodsCount;

                // Children cost zero, so the package price is carried only by the parent row.
                item.Price = 0;
                item.SubTotal = item.Price * item.GoodsCount;
                item.IsPresent = detail.IsPresent;
                item.IsBusiness = goods.IsBusiness;
                item.Remarks = subDetail.Remarks;

                if (item.IsPresent)
                {
                    if (user.PresentWay == "超送")
                    {
                        item.PresentWay = user.PresentWay;
                    }
                    else
                    {
                        item.PresentWay = "员工赠送";
                    }
                }

                item.OrderUserName = user.EmpName;

                items.Add(item);
            }
            return items.ToArrayEx();
        }

        /// <summary>
        /// Sums the value of earlier non-canceled gifts into amtSended and passes it to both the
        /// room-limit and user-limit checks.
        /// </summary>
        private void ValidatePresentOrders(RmRoomEx room, SyEmployeeEx user, RoomOrder[] oldOrders, OpOrderDetailEx[] newOrders)
        {                    
            decimal amtSended = 0;            

            if (oldOrders != null)
            {
                // The IsSuperPresentCalc parameter decides which earlier gifts count. A missing
                // parameter means false, and text that bool.Parse cannot read throws.
                SyParamSetEx para = new SystemParam().GetParaByCode("IsSuperPresentCalc");

                bool IsSuperPresentCalc = false;
                if (para != null)
                {
                    IsSuperPresentCalc = bool.Parse(para.ParaValue);
                }

                if (IsSuperPresentCalc)
                {
                    // When the parameter is true, both "超送" and "员工赠送" gifts count toward the
                    // amount already given.
                    amtSended = oldOrders.Where(item => item.IsPresent && !item.IsCanceled &&
                    (item.PresentWay == "超送" || item.PresentWay == "员工赠送")).Sum(item => item.SubTotal);
                }
                else
                {
                    // Otherwise only "员工赠送" gifts count, and only when OrderUser does not contain
                    // "超送".
                    amtSended = oldOrders.Where(item => item.IsPresent && !item.IsCanceled &&
                    (item.PresentWay == "员工赠送" && !item.OrderUser.Contains("超送"))).Sum(item => item.SubTotal);
                }
            }      

            ValidatePresentRoomLimit(room, user, oldOrders, newOrders, amtSended);                      

            ValidatePresentUserLimit(room, user, oldOrders, newOrders, amtSended);
        }

        /// <summary>
        /// The checks run in order, and the first one that fails throws and aborts the order.
        /// </summary>
        private void ValidatePresentRoomLimit(RmRoomEx room, SyEmployeeEx user, RoomOrder[] oldOrders, OpOrderDetailEx[] newOrders, decimal amtSended)
        {
            SyUserRightsEx rights_c = new SyUserRightsEx();
            rights_c.UserID = user.ID;
            // A null result becomes an empty array, so every rights lookup below simply finds
            // nothing.
            SyUserRightsEx[] userRights = rights_c.LoadAll("UserID") ?? new SyUserRightsEx[0];
            OpReservationEx reservation = new OpReservationEx();
            reservation.OpCode = room.RoomOpCode;
            reservation.RoomID = room.ID;
            reservation.Load("OpCode", "RoomID");
            // When the reservation user is neither "自来客" nor this employee, right 1035 is
            // required.
            if (reservation.ReservationUser != "自来客" && reservation.ReservationUser != user.EmpName)
            {
                if (userRights.FirstOrDefault(item => item.RightsID == 1035) == null)
                {
                    throw new Exception("没有赠送该房台的权限.");
                }
            }



            // When IsPresentLimit is set and the employee lacks right 1038, the room's non-gift,
            // non-canceled spending must reach PresentLimit.
            if (room.IsPresentLimit)
            {
                if (userRights.FirstOrDefault(item => item.RightsID == 1038) == null)
                {
                    decimal amtPresentab = oldOrders.Where(item => !item.IsCanceled && !item.IsPresent).Sum(item => item.SubTotal);
                    if (amtPresentab < room.PresentLimit)
                    {
                        throw new Exception("房台消费额没有达到要求，不能赠送!");
                    }
                }
            }
            if (room.IsUsePresentRate)
            {
                if (userRights.FirstOrDefault(item => item.RightsID == 1036) == null)
                {
                    decimal amtSendPresent = newOrders.Sum(item => item.SubTotal);
                    // The cap is a percentage of ConsumeAmount. For example, a rate of 10 on 1000
                    // allows 100, so 60 already gifted plus 50 new gives 110, which throws. Right
                    // 1036 bypasses this check.
                    if ((amtSended + amtSendPresent) > room.PresentRate * room.ConsumeAmount / 100)
                    {
                        throw new Exception("超出房台赠送比例!");
                    }
                }
            }

            SyRoomPresentGoodsEx presentGoods_c = new SyRoomPresentGoodsEx();
            presentGoods_c.RoomID = room.ID;
            SyRoomPresentGoodsEx[] roomPresentGoods = presentGoods_c.LoadAll("RoomID");
            if (roomPresentGoods != null && roomPresentGoods.Length > 0)
            {
                if (userRights.FirstOrDefault(item => item.RightsID == 1037) == null)
                {
                    foreach (SyRoomPresentGoodsEx presentGoods in roomPresentGoods)
                    {
                        // Each limit row lists goods IDs separated by commas, and Num caps the
                        // combined count of those goods gifted before and now. For example, with
                        // Num 2, one earlier gift plus two new ones gives 3, which throws. Right
                        // 1037 bypasses this check.
                        string[] ids = presentGoods.GoodsID.Split(',');
                        decimal cntSended = (decimal)oldOrders.Where(item => item.IsPresent && !item.IsCanceled && ids.Contain(item.GoodsID.ToString())).Sum(item => item.GoodsCount);
                        decimal cntPresent = (decimal)newOrders.Where(item => ids.Contain(item.GoodsID.ToString())).Sum(item => item.GoodsCount);
                        if (cntSended + cntPresent > presentGoods.Num)
                        {
                            throw new Exception("超出房台物品限制");
                        }
                    }
                }
            }

        }
    }
}
