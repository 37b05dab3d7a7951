/*
 * Handles member-card money, stored goods and points as web methods that each take client-sent
 * objects and return a string: empty (or an "ok" summary for the two deductions) on success, or
 * the caught exception message on failure. Each method reloads the card, finds the member-card
 * link through the card's ID, checks its input, changes the fields on the card or goods record,
 * saves, and then writes a member-card log entry through MemberCard_Log. Deductions and refunds
 * may also queue an SMS through Sms_Build. Card_Deduct calls Card_Score, and Card_ScoreExchange
 * may place a room order through Room_Present before it takes the points.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using cylerel.galbezo.dal;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// WebService 的摘要说明
    /// </summary>
    public partial class WebServiceEx : AutoGeneration
    {
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Card_Storage_Off(MbCardEx card, MbMemberGoodsEx[] good, SyEmployeeEx dutyUser, ClientInfo client)
        {
            string retStr = "";
            string log = "";
            try
            {
                // Reloads the card from its ID, so balances sent by the client are not the ones
                // checked; the member-card row found by CardID then gives the member name used in
                // the logs.
                card.Load();
                MbMemberCardEx memCard = new MbMemberCardEx();
                memCard.CardID = card.ID;
                memCard.Load("CardID");
                log = "卡号：" + card.CardNo + "；会员名：" + memCard.Member.MemberName;
                MbMemberGoodsEx memGood = new MbMemberGoodsEx();
                memGood.CardID = card.ID;
                // All goods records currently stored on this card; each requested item is matched
                // against these by GoodsID.
                MbMemberGoodsEx[] hisGood = memGood.LoadAll("CardID");
                // A null goods array skips the withdrawal but still writes the log with only the
                // card, member, duty user and operator.
                if (good != null)
                {
                    // The first pass validates every item and turns each request into the stored
                    // record's new state before anything is saved. One bad item throws before the
                    // save loop, so no record of the batch is saved. A count of zero passes and
                    // leaves the stored count unchanged.
                    foreach (MbMemberGoodsEx g in good)
                    {
                        MbMemberGoodsEx item = hisGood.FirstOrDefault(c => c.GoodsID == g.GoodsID);
                        if (item == null)
                        {
                            throw new Exception("该卡内不含物品" + g.Goods.GoodsName);
                        }
                        if (g.Count < 0)
                        {
                            throw new Exception("物品" + g.Goods.GoodsName + "数量不能为负数");
                        }
                        if (item.Count < g.Count)
                        {
                            throw new Exception("该卡内物品" + g.Goods.GoodsName + "数量不足" + g.Count);
                        }
                        log += "；物品：" + g.Goods.GoodsName + "；数量：" + g.Count;
                        // The request now carries the remaining count under the stored row's ID
                        // and expiry date. Example: 5 stored and 2 requested saves a count of 3 to
                        // the existing record.
                        g.Count = item.Count - g.Count;
                        g.ID = item.ID;
                        g.ExpireDate = item.ExpireDate;
                        g.MarkEdited();
                    }
                    // Saves only after every item has passed, so a failed check leaves the whole
                    // batch unsaved.
                    foreach (MbMemberGoodsEx g in good)
                    {
                        g.Save();
                    }
                }
                log += "；责任人：" + dutyUser.EmpName + "；操作人：" + client.User;
                MemberCard_Log(memCard, "储物消费", log, client);
            }
            catch (Exception ex)
            {
                retStr = ex.Message;
            }
            return retStr;
        }


        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Card_Deduct(MbCardEx card, decimal deductAmount, string dutyUser, string reason, ClientInfo client)
        {
            // Starts as "ok"; on success the charge/present split is appended, and on failure the
            // whole value is replaced by the exception message.
            string retStr = "ok";
            try
            {
                if (deductAmount < 0)
                {
                    throw new Exception("扣款金额不能为负数!");
                }
                card.Load();


                MbMemberCardEx memCard = new MbMemberCardEx();
                memCard.CardID = card.ID;
                memCard.Load("CardID");

                // Only a card whose status equals the expected normal value can be charged; any
                // other status is put into the error text.
                if (memCard.Card.Status != "正常")
                {
                    throw new Exception("卡已经" + memCard.Card.Status);
                }
                if (card.CurrentAmount < deductAmount)
                {
                    throw new Exception("卡内余额不足!");
                }
                // The total balance is reduced in full first; the next steps decide how the same
                // amount is split between the present (bonus) balance and the charged balance.
                card.CurrentAmount -= deductAmount;

                // Present money is used first. Example: present 30, charged 100, deduction 50
                // gives PresentAmount 30. The present balance becomes -20, that -20 moves into the
                // charged balance (100 to 80), and present is reset to 0.
                decimal PresentAmount = 0;
                if (card.CurrentPresentAmount >= deductAmount)//赠送余额>消费金额
                {
                    PresentAmount = deductAmount;
                }
                else//会员赠送金额余额不足
                {
                    PresentAmount = card.CurrentPresentAmount;
                }

                card.CurrentPresentAmount -= deductAmount;
                if (card.CurrentPresentAmount < 0)
                {
                    card.CurrentChargeAmount += card.CurrentPresentAmount;
                    card.CurrentPresentAmount = 0;
                }
                // The result becomes, for that example, "ok" plus the charged part 20, then the
                // present part 30 only when it is above zero.
                retStr += "会员卡:" + (deductAmount - PresentAmount);
                if (PresentAmount > 0)
                {
                    retStr += ",会员卡赠:" + PresentAmount;
                }
                decimal chargeAmount = deductAmount - PresentAmount;

                card.MarkEdited();
                // The card is saved before logging and SMS, so an exception in those later steps
                // returns an error message although the deduction is already stored.
                card.Save();

                string log = "卡号：" + card.CardNo +
                             "；会员名：" + memCard.Member.MemberName +
                             "；扣款金额：" + deductAmount +
                             "；充值扣款：" + chargeAmount +
                             "；赠送扣款：" + PresentAmount +
                             "；扣款原因：" + reason +
                             "；经办人：" + dutyUser +
                             "；操作人：" + client.User;
                MemberCard_Log(memCard, "会员扣款", log, client);

                if (memCard.Member.SmsEnabled)
                {
                    var smsText = memCard.Member.MemberName + "会员您好，您的" + card.CardType.TypeName + "于" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "消费" +
                        deductAmount + "," + reason + ",卡内余额" + card.CurrentAmount + ",卡内积分" + card.CurrentScore;

                    Sms_Build("会员扣款", memCard.Member.Telephone, smsText, client);

                }

                // Points are added only when the parameter value is exactly the string "True".
                // Card_Score reloads the card by itself, and its returned error text is ignored,
                // so a scoring failure still leaves this method's "ok" result.
                var obj = (new SystemParam().GetParaByCode("rbtnScoreOnConsume"));//得到参数中消费卡积分设置
                if (obj.ParaValue == "True")
                {
                    Card_Score(card, deductAmount, dutyUser, client);//调用方法为消费卡加积分

                }

            }
            catch (Exception ex)
            {
                retStr = ex.Message;
            }

            return retStr;
        }


        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Card_ManualDeduct(MbCardEx card, decimal deductAmount, string dutyUser, string reason, ClientInfo client)
        {
            // Applies the same checks and the same present-first split as Card_Deduct. It differs
            // only in the SMS text, which leaves out the reason, and it never adds points.
            string retStr = "ok";
            try
            {
                if (deductAmount < 0)
                {
                    throw new Exception("扣款金额不能为负数!");
                }
                card.Load();


                MbMemberCardEx memCard = new MbMemberCardEx();
                memCard.CardID = card.ID;
                memCard.Load("CardID");

                if (memCard.Card.Status != "正常")
                {
                    throw new Exception("卡已经" + memCard.Card.Status);
                }
                if (card.CurrentAmount < deductAmount)
                {
                    throw new Exception("卡内余额不足!");
                }
                card.CurrentAmount -= deductAmount;

                decimal PresentAmount = 0;
                if (card.CurrentPresentAmount >= deductAmount)//赠送余额>消费金额
                {
                    PresentAmount = deductAmount;
                }
                else//会员赠送金额余额不足
                {
                    PresentAmount = card.CurrentPresentAmount;
                }

                // Same overflow handling as Card_Deduct: a negative present balance is moved into
                // the charged balance and present is reset to zero.
                card.CurrentPresentAmount -= deductAmount;
                if (card.CurrentPresentAmount < 0)
                {
                    card.CurrentChargeAmount += card.CurrentPresentAmount;
                    card.CurrentPresentAmount = 0;
                }
                retStr += "会员卡:" + (deductAmount - PresentAmount);
                if (PresentAmount > 0)
                {
                    retStr += ",会员卡赠:" + PresentAmount;
                }
                decimal chargeAmount = deductAmount - PresentAmount;

                card.MarkEdited();
                // Saved before the log and SMS, so their failures do not undo the deduction.
                card.Save();

                string log = "卡号：" + card.CardNo +
                             "；会员名：" + memCard.Member.MemberName +
                             "；扣款金额：" + deductAmount +
                             "；充值扣款：" + chargeAmount +
                             "；赠送扣款：" + PresentAmount +
                             "；扣款原因：" + reason +
                             "；经办人：" + dutyUser +
                             "；操作人：" + client.User;
                MemberCard_Log(memCard, "会员扣款", log, client);
                if (memCard.Member.SmsEnabled)
                {
                    var smsText = memCard.Member.MemberName + "会员您好，您的" + card.CardType.TypeName + "于" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "手动扣款" +
                        deductAmount + ",卡内余额" + card.CurrentAmount + ",卡内积分" + card.CurrentScore;

                    Sms_Build("会员扣款", memCard.Member.Telephone, smsText, client);
                }
            }
            catch (Exception ex)
            {
                retStr = ex.Message;
            }

            return retStr;
        }



        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Card_ReturnMoney(MbCardEx card, decimal deductAmount, decimal chargeReturn, decimal PresentReturn, string dutyUser, string reason, ClientInfo client)
        {
            string retStr = "";
            try
            {
                // All three amounts must be non-negative; a zero amount is allowed and changes
                // nothing for that balance.
                if (deductAmount < 0 || chargeReturn < 0 || PresentReturn < 0)
                {
                    throw new Exception("退款金额不能为负数!");
                }
                card.Load();

                MbMemberCardEx memCard = new MbMemberCardEx();
                memCard.CardID = card.ID;
                memCard.Load("CardID");
                if (memCard.Card.Status != "正常")
                {
                    throw new Exception("卡已经" + memCard.Card.Status);
                }

                // Points are reversed only under the same "True" setting that makes Card_Deduct
                // add them. The rate comes from a separate percent parameter, not the card-type
                // ratio that Card_Score uses. A value that is not numeric makes decimal.Parse
                // throw, and its message is returned before any balance changes.
                var obj = (new SystemParam().GetParaByCode("rbtnScoreOnConsume"));//得到参数中消费卡积分设置
                if (obj.ParaValue == "True")
                {
                    decimal listScoreVal = decimal.Parse((new SystemParam().GetParaByCode("txtMemScorePercent")).ParaValue);
                    // Example: a refund of 100 with rate 0.5 takes 50 from both current and total
                    // points. Nothing stops the points from going below zero.
                    card.CurrentScore -= deductAmount * listScoreVal;
                    card.TotalScore -= deductAmount * listScoreVal;
                }

                // The three amounts are added separately; nothing requires chargeReturn plus
                // PresentReturn to equal deductAmount.
                card.CurrentAmount += deductAmount;
                card.CurrentChargeAmount += chargeReturn;
                card.CurrentPresentAmount += PresentReturn;

                card.MarkEdited();
                card.Save();

                string log = "卡号：" + card.CardNo +
                             "；会员名：" + memCard.Member.MemberName +
                             "；退款金额：-" + deductAmount +
                             "；充值扣款：-" + chargeReturn +
                             "；赠送扣款：-" + PresentReturn +
                             "；退款原因：" + reason +
                             "；经办人：" + dutyUser +
                             "；操作人：" + client.User;
                MemberCard_Log(memCard, "会员退款", log, client);

                if (memCard.Member.SmsEnabled)
                {
                    var smsText = memCard.Member.MemberName + "会员您好，您的" + card.CardType.TypeName + "于" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "消费退款" +
                       deductAmount + ",卡内余额" + card.CurrentAmount + ",卡内积分" + card.CurrentScore;
                    Sms_Build("会员退款", memCard.Member.Telephone, smsText, client);
                }
            }
            catch (Exception ex)
            {
                retStr = ex.Message;
            }
            return retStr;
        }


        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Card_Score(MbCardEx card, decimal amount, string dutyUser, ClientInfo client)
        {
            // Returns an empty string on success. No card status check is made, so points can be
            // added to a card in any status.
            string retStr = "";
            try
            {
                card.Load();

                MbMemberCardEx memCard = new MbMemberCardEx();
                memCard.CardID = card.ID;
                memCard.Load("CardID");

                // Combines the current balance date with the current time of day, then parses the
                // result. A value that does not parse throws, and the message is returned before
                // points change.
                string now = new AppFun().GetCurBalanceDate() + " " + DateTime.Now.ToShortTimeString();
                DateTime TimeDate = DateTime.Parse(now);

                // The points ratio is looked up from the card type and that timestamp.
                decimal balance = AppFun.JudgeCardScoreBili(memCard.Card.CardType, TimeDate);


                // Example: amount 200 with ratio 0.1 adds 20 to both current and total points.
                card.CurrentScore += amount * balance;
                card.TotalScore += amount * balance;

                card.MarkEdited();
                card.Save();

                string log = "卡号：" + card.CardNo +
                             "；会员名：" + memCard.Member.MemberName +
                             "；积分金额：" + amount +
                             "；增加积分：" + amount * balance +
                             "；经办人：" + dutyUser +
                             "；操作人：" + client.User;
                MemberCard_Log(memCard, "会员积分", log, client);

            }
            catch (Exception ex)
            {
                retStr = ex.Message;
            }

            return retStr;
        }


        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Card_ScoreExchange(MbScoreExchangeSetEx scoreGood, MbCardEx card, SyEmployeeEx dutyUser, RmRoomEx room, ClientInfo client)
        {
            string retStr = "";
            try
            {
                card.Load();

                MbMemberCardEx memCard = new MbMemberCardEx();
                memCard.CardID = card.ID;
                memCard.Load("CardID");

                // The points cost is checked before any room order, so a cost that is negative or
                // larger than the current points stops the exchange with nothing changed.
                if (scoreGood.Score < 0)
                {
                    throw new Exception("兑换物品积分不能为负数!");
                }
                if (card.CurrentScore < scoreGood.Score)
                {
                    throw new Exception("兑换物品积分不能大于卡内剩余积分!");
                }

                // With no room, or a room in neither of the two listed states, only the points are
                // taken and no order is placed.
                if (room != null)
                {
                    room.Load();

                    OpOpenRoomEx oopr = new OpOpenRoomEx();
                    oopr.OpCode = room.RoomOpCode;
                    OpOpenRoomEx opOpenRoom = oopr;
                    if (room.RoomStateID == (int)EnumRoomState.开房 || room.RoomStateID == (int)EnumRoomState.消费)//入住或挂账房台倒单。
                    {
                        OpOrdersEx order = new OpOrdersEx();
                        order.RoomID = room.ID;
                        order.OpCode = room.RoomOpCode;
                        order.CreateUserID = client.UserID;
                        order.CreateUserName = client.User;
                        order.InputCard = memCard.Card.CardNo + "(" + memCard.Member.MemberName + ")";
                        order.OrderType = "积分兑换";

                        var hisDetail = LoadOrderDetail_ByRoom(room, client);
                        // The new order line gets a serial number one above the highest numeric
                        // serial among the room's existing details. Example: existing serials "3"
                        // and "7" give "8"; a room with no details starts at "1".
                        int startNumForNotBusiness = 0;
                        if (hisDetail != null && hisDetail.Length > 0)
                        {
                            startNumForNotBusiness = hisDetail.Where(item => !item.OrderSerialNumber.IsEmptyOrNull()).Max(item => item.OrderSerialNumber.ToInt32());
                        }

                        var roomOrderList = new List<OpOrderDetailEx>();
                        OpOrderDetailEx detail = new OpOrderDetailEx();
                        detail.OrderSerialNumber = (startNumForNotBusiness + 1).ToString();

                        detail.GoodsID = scoreGood.GoodsID;
                        detail.GoodsCount = scoreGood.GoodsCount;
                        // The line is priced by the room's pricing rule and flagged as a present,
                        // so the goods are recorded on the room's bill by points exchange rather
                        // than by payment.
                        detail.Price = AppFun.JudgeRommGoodsPrice(room, opOpenRoom, scoreGood.Goods);
                        detail.SubTotal = detail.Price * detail.GoodsCount;
                        detail.IsPresent = true;
                        detail.IsBusiness = scoreGood.Goods.IsBusiness;
                        detail.PresentWay = "积分兑换";
                        detail.OrderUserName = memCard.Member.MemberName;
                        roomOrderList.Add(detail);
                        startNumForNotBusiness++;

                        // Any non-empty result from Room_Present is re-thrown, so the points are
                        // not taken when the room order fails.
                        retStr = Room_Present(dutyUser, order, roomOrderList.ToArrayEx(), client);
                        if (!retStr.IsEmptyOrNull())
                        {
                            throw new Exception(retStr);
                        }
                    }
                }

                // Points are taken only after the room order, when there is one, has succeeded;
                // goods stock here is not changed.
                card.CurrentScore -= scoreGood.Score;

                card.MarkEdited();
                card.Save();

                string log = "卡号：" + card.CardNo +
                             "；会员名：" + memCard.Member.MemberName +
                             "；扣除积分：" + scoreGood.Score +
                             "；兑换物品：" + scoreGood.Goods.GoodsName +
                             "；数量：" + scoreGood.GoodsCount +
                             "；单位：" + scoreGood.Goods.Unit +
                             "；房台：" + (room == null ? "空" : room.RoomName) +
                             "；兑换人：" + dutyUser.EmpName +
                             "；操作人：" + client.User;
                MemberCard_Log(memCard, "积分兑换", log, client);
            }
            catch (Exception ex)
            {
                retStr = ex.Message;
            }

            return retStr;
        }
    }
}
