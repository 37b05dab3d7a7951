/*
 * Web methods for a room-and-cashier service. One method re-prices a room's open orders after its
 * guest type changes. Others rewrite a payment's pay modes, load open or historical payment
 * records, and return an open-payment total. Room_ContinueConsume moves a room back to 消费,
 * starting a new operation code when the room is in 续单. Jizhang_Pos records a repayment against an
 * earlier payment record. Card pay modes go through Card_Deduct, which must return a string
 * starting with "ok"; any other reply is thrown, and string-returning methods give back the
 * message, with an empty string meaning success.
 */
using System;
using System.Web.Services;
using System.Web;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.log;
using cylerel;
using cylerel.galbezo.print;
using System.Drawing.Imaging;
using System.Drawing.Text;


namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx:AutoGeneration
    {

        #region 房台管理

        /// <summary>
        /// 修改宾客类型
        /// </summary>
        /// <param name="room"></param>
        /// <param name="isMember"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RoomOrder[] Room_ChangeToMember(RmRoomEx room, bool isMember, ClientInfo client)
        {
            // Any failure is logged and swallowed, and the method still returns the room's order
            // list, so the caller sees whatever was saved before the error.
            try
            {
                // The open-room record is found through the room's current operation code, and its
                // member flag is saved before any price is recomputed.
                OpOpenRoomEx open = new OpOpenRoomEx();
                open.OpCode = room.RoomOpCode;
                open.Load("OpCode");
                open.IsMember = isMember;
                open.MarkEdited();
                open.Save();        //修改开台表
                // The loop below uses the saved member flag held in open, not the client's copy of
                // the room.
                OpOrderDetailEx[] details = this.LoadOrderDetail_ByOpCode(room, client);        //获取消费订单详细
                if (details != null)
                {
                    decimal price;
                    foreach (OpOrderDetailEx detail in details)
                    {
                        // Gift lines, lines without an order serial number and goods whose price
                        // may be edited at the till keep their stored price.
                        if (!detail.IsPresent
                            && !(detail.OrderSerialNumber.IsEmptyOrNull())
                            && !detail.Goods.IsPosEidtPrice)
                        {
                            price = 0;
                            // PriceScheme picks which pair of goods prices goes to JudgePrice with
                            // the member flag; a scheme other than 0, 1 or 2 leaves the price at
                            // 0.
                            switch (room.PriceScheme)
                            {
                                case 0:
                                    price = AppFun.JudgePrice(detail.Goods.HallPrice, detail.Goods.OtherPrice1, open.IsMember);
                                    break;
                                case 1:
                                    price = AppFun.JudgePrice(detail.Goods.RoomPrice, detail.Goods.OtherPrice2, open.IsMember);
                                    break;
                                case 2:
                                    price = AppFun.JudgePrice(detail.Goods.MemberPrice, detail.Goods.OtherPrice3, open.IsMember);
                                    break;

                            }
                            detail.Price = price;
                            // For example, a price of 12.5 with a goods count of 2 gives a
                            // subtotal of 25.
                            detail.SubTotal = detail.Price * (decimal)detail.GoodsCount;
                            detail.MarkEdited();
                            detail.Save();
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                Log.WriteError(ee.Message);
            }
            // The result is reloaded by room rather than returned from the edited details.
            return this.LoadOrderDetail_ByRoom(room, client);
        }

        #endregion

        #region 收银管理

        /// <summary>
        /// 修改付款方式
        /// </summary>
        /// <param name="rmPos">OpPosEx实体</param>
        /// <param name="details">OpPosDetailEx实体数组</param>
        /// <param name="client">操作员</param>
        /// <returns>返回结果</returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Pos_ChangePayMode(OpPosEx rmPos, OpPosDetailEx[] details, ClientInfo client)
        {
            // Stays empty on success; otherwise it receives the exception message from the catch
            // below.
            string result = "";
            try
            {
                // The operator is looked up by user name so its ID and name can be stamped on the
                // payment record.
                SyEmployeeEx emp = new SyEmployeeEx();
                emp.EmpName = client.User;
                emp.Load("EmpName");
                RmRoomEx room = new RmRoomEx();
                room.ID = rmPos.RoomID;
                room.Load();
                for (int i = 0; i < details.Length; i++)
                {
                    OpPosDetailEx opPosDetail = details[i];
                    // Only details that carry a card number and use one of the two card pay-mode
                    // names deduct from a card.
                    if (!opPosDetail.MemberCard.IsEmptyOrNull()
                        && (opPosDetail.PayModeName == "会员卡"
                        || opPosDetail.PayModeName == "股东卡"))
                    {
                        MbCardEx card = new MbCardEx();
                        card.CardNo = details[i].MemberCard;
                        card.Load("CardNo");
                        // The deduction is made and kept before this detail is saved; a reply not
                        // starting with "ok" aborts the remaining details.
                        string res = Card_Deduct(card, details[i].Amount,
                            client.User, room.RoomName + "修改付款方式", client);
                        if (!res.StartsWith("ok"))
                        {
                            throw new Exception(res);
                        }
                        // Drops the two-character "ok" prefix, so a reply of "ok123" stores "123"
                        // in Remarks.
                        res = res.Substring(2);
                        opPosDetail.Remarks = res;
                    }
                    // Every passed detail is saved as edited, whether or not a card was charged.
                    opPosDetail.MarkEdited();
                    opPosDetail.Save();
                }
                string subSummary = "";
                OpPosDetailEx de = new OpPosDetailEx();
                de.PosID = rmPos.ID;
                // Reading back by PosID makes the summary cover all stored details of this
                // payment, not only those passed in.
                OpPosDetailEx[] detailList = de.LoadAll("PosID");        //重新读取明细
                foreach (OpPosDetailEx detail in detailList)
                {
                    if (detail.PayModeName == "会员卡" || detail.PayModeName == "股东卡")
                    {
                        // Builds name:amount pairs with a trailing comma, e.g.
                        // "Cash:100,Card:50,".
                        subSummary += detail.PayModeName + ":" + detail.Amount + ",";
                    }
                    else
                    {
                        subSummary += detail.PayModeName + ":" + detail.Amount + ",";
                    }
                }
                rmPos.SubSummary = subSummary;
                rmPos.PosUserID = emp.ID;
                rmPos.PosUserName = emp.EmpName;
                rmPos.UpdateTime = DateTime.Now;
                rmPos.UpdateUserID = emp.ID;
                // Clearing the balance flag and date puts the record back among the open payments
                // that Pos_LoadAll returns.
                rmPos.IsBalance = false;
                rmPos.BalanceDate = null;
                rmPos.MarkEdited();
                rmPos.Save();
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// 加载所有收款
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpPosEx[] Pos_LoadAll(RmRoomEx room, ClientInfo client)
        {
            OpPosEx[] result = null;
            // A null room or one without an operation code returns every open payment. Otherwise
            // only that room's open payments are returned.
            if (room == null||room.RoomOpCode.IsEmptyOrNull())
            {
                OpPosEx pos = new OpPosEx();
                pos.IsBalance = false;
                result = pos.LoadAll("IsBalance");
            }
            else
            {
                OpPosEx pos = new OpPosEx();
                pos.IsBalance = false;
                pos.OpCode = room.RoomOpCode;
                result = pos.LoadAll("IsBalance","OpCode");
            }
            return result;
        }
        /// <summary>
        /// 查询指定结账日期的收款记录
        /// </summary>
        /// <param name="balanceDate">结账日期</param>
        /// <param name="client">客户端</param>
        /// <returns>返回收款实体数组</returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpPosEx[] Pos_LoadAllHistory(string balanceDate, ClientInfo client)
        {
            OpPosEx[] list = null;
            OpPosEx pos = new OpPosEx();
            // The date string is used as the lookup key for BalanceDate, so it has to be in the
            // same form as the stored value.
            pos.BalanceDate = balanceDate;
            list = pos.LoadAll("BalanceDate");
            return list;
        }

        /// <summary>
        /// 获取所有收款(从消费费表)
        /// </summary>
        /// <returns>Pos实体数组</returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RoomPos[] RoomPos_LoadAll(RmRoomEx room, ClientInfo client)
        {
            // Reading is delegated to RoomPos, which builds the list from the room's consumption
            // data.
            return new RoomPos().LoadRoomPos(room);
        }


        /// <summary>
        /// 获取所有历史收款(从历史消费费表)
        /// </summary>
        /// <returns>Pos实体数组</returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RoomPos[] RoomPosHistory_LoadAll(RmRoomEx room, ClientInfo client)
        {
            // Same as RoomPos_LoadAll but reads the historical consumption data.
            return new RoomPos().LoadRoomPosHistory(room);
        }

        #endregion

        #region 继续消费

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_ContinueConsume(RmRoomEx room, ClientInfo client)
        {
            string result = "";
            try
            {
                // Reloading replaces the client's room values with stored ones, so the state check
                // below uses the current state.
                room.Load();
                if (room.RoomStateID != (int)EnumRoomState.收银
                    && room.RoomStateID != (int)EnumRoomState.续单)
                {
                    return "房间状态错误，无法继续消费";
                }
                // In 续单 the old reservation and open-room rows are copied under a fresh operation
                // code. In 收银 only the state changes.
                if (room.RoomStateID == (int)EnumRoomState.续单)
                {
                    OpReservationEx opre = new OpReservationEx();
                    opre.OpCode = room.RoomOpCode;                          //原预定订单
                    opre.RoomID = room.ID;
                    opre.Load("OpCode", "RoomID");
                    OpOpenRoomEx open = new OpOpenRoomEx();
                    open.OpCode = room.RoomOpCode;                          //原开台信息
                    open.Load("OpCode");
                    string opCode = new SyConfigEx().LoadOpCode();          //构造操作号
                    opre.OpCode = opCode;
                    // MarkAdded with ID reset to 0 turns the loaded copy into a new record instead
                    // of editing the original.
                    opre.MarkAdded();
                    opre.ID = 0;
                    opre.Save();
                    open.OpCode = opCode;
                    // The new operation starts with no minimum consumption and is tagged in Ext1.
                    open.IsMinConsume = false;
                    open.MinConsume = 0;
                    open.Ext1 = "续单";
                    open.MarkAdded();
                    open.ID = 0;
                    open.Save();
                    // The room must carry the new code before Room_ChangeState so the consumption
                    // state is tied to the new operation.
                    room.RoomOpCode = opCode;
                }
                // Appended, so the state-change result becomes this method's return value.
                result += Room_ChangeState(room, EnumRoomState.消费, client);
            }
            catch (Exception ex)
            {
                result += ex.Message;
            }
            return result;
        }


        #endregion

        #region 参数设置

        /// <summary>
        /// 获取收款汇总
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public decimal PosingSummary(ClientInfo client)
        {
            // The total is computed by OpPosEx.PosingSummary.
            OpPosEx em = new OpPosEx();
            return em.PosingSummary();
        }

        #endregion

        #region 记账还款

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Jizhang_Pos(OpPosEx posMain, OpPosDetailEx[] posDetails, ClientInfo client)
        {
            string result = "";
            try
            {
                string subSummary = "";
                // The original payment is loaded by the incoming ID before that ID is reset below;
                // reversing the order would lose it.
                OpPosEx jzPosMain = new OpPosEx();
                jzPosMain.ID = posMain.ID;
                jzPosMain.Load();
                // posMain is reused as a new repayment record: ID 0, empty operation code and no
                // balance date.
                posMain.ID = 0;
                posMain.OpCode = "";
                posMain.PosMode = "记账还款";
                posMain.BalanceDate = null;
                posMain.UpdateTime = DateTime.Now;
                posMain.MarkAdded();
                // Saving first gives posMain the ID that each detail stores as its PosID.
                posMain.Save();
                //saving posdetails
                subSummary = "";
                decimal totalAmount = 0;
                foreach (OpPosDetailEx item in posDetails)
                {
                    subSummary += item.PayModeName + ":" + item.Amount + ",";
                    // Unlike Pos_ChangePayMode, any detail with a card number is deducted,
                    // whatever its pay-mode name.
                    if (!item.MemberCard.IsEmptyOrNull())
                    {
                        MbCardEx card = new MbCardEx();
                        card.CardNo = item.MemberCard;
                        card.Load("CardNo");
                        string ret = this.Card_Deduct(card, item.Amount, client.User,
                                posMain.PosCode + "记账还款", client);
                        if (!ret.StartsWith("ok")) { throw new Exception(ret); }
                        ret = ret.Substring(2);
                        item.Remarks = ret;
                    }
                    // For details of 100 and 50, the total and the amount actually paid both
                    // become 150.
                    totalAmount += item.Amount;
                    item.PosID = posMain.ID;
                    item.ID = 0;
                    item.MarkAdded();
                    item.Save();
                }
                posMain.TotalAmount = totalAmount;
                posMain.TruePayAmount = totalAmount;
                posMain.SubSummary = subSummary;
                // Only these three columns are written, since the rest was stored by the first
                // save.
                posMain.Update("SubSummary", "TotalAmount", "TruePayAmount");
                jzPosMain.IsClear = true;
                // The original is marked cleared. Its remarks become a space, the date as
                // yyyy-MM-dd, a repayment marker, "|", and the new summary.
                jzPosMain.Remarks = " " + DateTime.Now.ToString("yyyy-MM-dd") + "还款|" + posMain.SubSummary;
                jzPosMain.MarkEdited();
                jzPosMain.Save();
            }
            catch (Exception ex)
            {
                // The error is logged and also returned, while records saved before the failure
                // stay stored.
                Log.WriteError(ex.Message);
                result = ex.Message;
            }
            return result;
        }
        #endregion

    }
}
