/*
 * Web methods for a membership-card system: kept-beer pickups, card types, cards, members,
 * recharges and stored goods. Each method takes entity objects sent by the client, marks them
 * added, edited or deleted, and calls Save. The card and member operations then record an entry
 * through MemberCard_Log, and they queue a text through Sms_Build when the member has SMS enabled.
 * Most methods return an empty string on success or a message on refusal or caught error, while
 * PickBeer_Add returns the saved pick or null. Card_Charge also calls Card_Score when a system
 * parameter switches on points for recharges.
 */
using System;
using System.Web;
using System.Web.Services;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.log;
namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : cylerel.galbezo.webservice.AutoGeneration {
        /// <summary>
        /// Saves a pickup against a kept-beer record, updates that record, prints a pickup slip and
        /// logs the operator; any exception is logged and the caller receives null instead of the
        /// pick.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpPickBeerEx PickBeer_Add(OpPickBeerEx pick, OpKeepBeerEx keep, ClientInfo client) {
            try
            {
                // The pick is stamped with the current business balance date from AppFun as well
                // as the wall-clock pick time.
                pick.BalanceDate = new AppFun().GetCurBalanceDate();
                pick.PickDate = DateTime.Now;
                pick.MarkAdded();
                pick.Save();
                // RemainNum is written as it arrives on the client's keep object; nothing here
                // subtracts the picked quantity, so the client must send the already reduced
                // count.
                keep.Update("RemainNum");
                //刷新余额
                if (keep.RemainNum == 0) {
                    keep.IsStocked = true;
                    keep.Update("IsStocked");
                }
                // Printing is done inside a lock on the shared PrintLock.SyncRoot, so threads in
                // this process that use the same lock cannot print at the same time.
                lock (cylerel.galbezo.print.PrintLock.SyncRoot)
                {
                    cylerel.galbezo.print.PrintBeerPick print = new cylerel.galbezo.print.PrintBeerPick(pick);
                    print.Print();
                }
                Log.Write(client.User + "取酒,存酒单号:" + keep.KeepNo);
                return pick;
            }
            catch (Exception e)
            {
                // Only the exception message reaches the log, and the caller gets null, so it
                // cannot tell which step failed or whether the pick was already saved.
                Log.WriteError(e.Message);
                return null;
            }
        }
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MemberCard[] MemberCard_LoadAll(ClientInfo client)
        {
            // The list comes straight from MemberCard.GetAllMemberCard, with no filtering by the
            // client info.
            MemberCard memberCard = new MemberCard();
            return memberCard.GetAllMemberCard();
        }
        /// <summary>
        /// 删除卡级别(若该级别已被使用会删除失败)
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string CardType_Delete(MbCardTypeEx cardType, ClientInfo client)
        {
            // A probe card with only CardTypeID set is checked with Exist on that column, which
            // asks whether any card uses this type; if one does, the message is returned and the
            // type is not deleted.
            MbCardEx card = new MbCardEx();
            card.CardTypeID = cardType.ID;
            if (card.Exist("CardTypeID"))
            {
                return "该卡级别已经被使用，请先删除该级别的卡";
            }
            cardType.MarkDeleted();
            cardType.Save();
            return "";
        }
        /// <summary>
        /// 删除卡(若已经被使用或删除失败)
        /// </summary>
        /// <param name="card"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Card_Delete(MbCardEx card, ClientInfo client)
        {
            // Same guard pattern as CardType_Delete: a probe member-card link carrying only CardID
            // tests whether any member holds this card before the card is deleted.
            MbMemberCardEx cond = new MbMemberCardEx();
            cond.CardID = card.ID;
            if (cond.Exist("CardID"))
            {
                return "该卡号已被会员使用，不能删除.";
            }
            else
            {
                card.MarkDeleted();
                card.Save();
            }
            return "";
        }

        /// <summary>
        /// Opens a card for a new member: it rejects a telephone number already in use, activates
        /// the card, saves the member, links the two, logs the operation and optionally sends an
        /// SMS; any exception becomes the returned message.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        /// <summary>
        /// 会员开卡增加会员
        /// </summary>
        /// <param name="member"></param>
        /// <param name="card"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public string Member_Add(MbMemberEx member, MbCardEx card, string payMode, string dutyUser, ClientInfo client)
        {
            string result = "";
            try
            {
                // The duplicate check is on Telephone alone; throwing here reaches the catch
                // below, so the client receives this text as the result and nothing has been saved
                // yet.
                if (member.Exist("Telephone"))
                {
                    throw (new Exception("该手机号已被其它会员使用!"));
                }
                // The card is saved before the member, so if the member save fails afterwards, the
                // card stays activated with no link row.
                card.IsActived = true;
                card.Status = "正常";
                card.MarkEdited();
                card.Save();
                member.Added = true;
                member.Save();
                //增加会员卡
                MbMemberCardEx memberCard = new MbMemberCardEx();
                // The link row reads member.ID and card.ID after both saves, so it refers to the
                // rows just written.
                memberCard.MemberID = member.ID;
                memberCard.CardID = card.ID;
                memberCard.MarkAdded();
                memberCard.Save();
                // The amounts in the log come from the card object as sent by the client, not from
                // any value computed here.
                string logMsg = "卡号：" + card.CardNo + "；会员名：" + member.MemberName + "；实收金额：" + card.TotalChargeAmount +
                    "；赠送金额：" + card.TotalPresentAmount + "；充值金额：" + card.CurrentAmount + "；经办人：" + dutyUser +
                    "；操作人：" + client.User + "；收款方式：" + payMode;
                MemberCard_Log(memberCard, "会员开卡", logMsg, client);

                if (member.SmsEnabled)
                {
                    // card.CardType is read for the type name, so the card object must carry its
                    // type when SMS is enabled.
                    string message = member.MemberName + "会员您好，您的" + card.CardType.TypeName + "于" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                        + "办卡成功,卡号:" + card.CardNo + ",卡内余额:" + card.CurrentAmount + ",卡内积分:" + card.CurrentScore;
                    Sms_Build("会员开卡", member.Telephone, message, client);
                }
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            return result;
        }

        /// <summary>
        /// 卡充值
        /// </summary>
        /// <param name="card"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Card_Charge(MbCardEx card, string payMode, decimal actualyMoney, MbMemberPresentEx present, string dutyUser, ClientInfo client)
        {
            string result = "";
            try
            {
                // The card is loaded before any balance is touched, so the additions below start
                // from the loaded figures.
                card.Load();
                //会员卡
                MbMemberCardEx memberCard = new MbMemberCardEx();
                memberCard.CardID = card.ID;
                // The member-card link is loaded by CardID to reach the member for the log and
                // SMS, so the card must already be linked to a member.
                memberCard.Load("CardID");
                // A null present counts as zero gift money and zero points. Example: balance 100,
                // paid 200, gift 50 and 10 points gives CurrentAmount 350; the charge fields grow
                // by 200 and the present fields by 50.
                decimal chargePresentMoney = (present == null) ? 0 : present.PresentAmount;
                decimal chargePresentScore = (present == null) ? 0 : present.PresentScore;
                card.CurrentAmount = card.CurrentAmount + actualyMoney + chargePresentMoney;
                card.CurrentChargeAmount = card.CurrentChargeAmount + actualyMoney;
                card.CurrentPresentAmount = card.CurrentPresentAmount + chargePresentMoney;
                card.TotalChargeAmount = card.TotalChargeAmount + actualyMoney;
                card.TotalPresentAmount = card.TotalPresentAmount + chargePresentMoney;
                // Gift points are added to the current, present and total score alike, while the
                // paid money adds no points here.
                card.CurrentScore = card.CurrentScore + chargePresentScore;
                card.TotalPresentScore = card.TotalPresentScore + chargePresentScore;
                card.TotalScore = card.TotalScore + chargePresentScore;
                card.MarkEdited();
                card.Save();
                string logMsg = "卡号：" + card.CardNo + "；会员名：" + memberCard.Member.MemberName + "；实收金额：" + actualyMoney +
                    "；赠送金额：" + chargePresentMoney + "；充值金额：" + (actualyMoney + chargePresentMoney) + "；经办人：" + dutyUser +
                    "；操作人：" + client.User + "；收款方式：" + payMode;
                MemberCard_Log(memberCard, "会员充值", logMsg, client);
                //发送短信
                if (memberCard.Member.SmsEnabled)
                {
                    string message = memberCard.Member.MemberName + "会员您好，您的" + card.CardType.TypeName + "于" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                        + "充值:" + actualyMoney + "元,卡内余额:" + card.CurrentAmount + ",卡内积分:" + card.CurrentScore;
                    Sms_Build("会员充值", memberCard.Member.Telephone, message, client);
                }
                //处理充入积分(勾上了赠送积分的参数)
                string rbtnScoreOnCharge = new SystemParam().GetParaByCode("rbtnScoreOnCharge").ParaValue;
                if (rbtnScoreOnCharge == "True")
                {
                    Card_Score(card, actualyMoney, dutyUser, client);
                }
                //处理充入物品
                if (present != null && !present.GoodsID.IsEmptyOrNull())
                {
                    string[] goods = present.GoodsID.Split(new char[] { ',' });
                    foreach (string detail in goods)
                    {
                        // A pair without a colon makes goodDetail[1] throw; the catch turns that
                        // into the returned message, and the pairs already processed stay saved.
                        string[] goodDetail = detail.Split(new char[] { ':' });
                        MbMemberGoodsEx memberGoods = new MbMemberGoodsEx();
                        memberGoods.CardID = card.ID;
                        memberGoods.GoodsID = goodDetail[0].ToInt32();
                        if (memberGoods.Exist(new string[] { "CardID", "GoodsID" }))
                        {
                            memberGoods.Load(new string[] { "CardID", "GoodsID" });
                            memberGoods.Count = memberGoods.Count + goodDetail[1].ToInt32();
                            memberGoods.MarkEdited();
                        }
                        else
                        {
                            memberGoods.MarkAdded();
                            memberGoods.GoodsPrice = 0;
                            memberGoods.Count = goodDetail[1].ToInt32();
                        }
                        // ExpireDate is set to the current time on every row touched, whether the
                        // row is new or merged.
                        memberGoods.ExpireDate = DateTime.Now;
                        memberGoods.Save();
                    }
                    // The log and SMS use present.Goods as display text rather than the parsed id
                    // list.
                    logMsg = "卡号：" + card.CardNo + "；会员名：" + memberCard.Member.MemberName + "；物品：" +
                    present.Goods + "；责任人：" + dutyUser + "；操作人：" + client.User;
                    MemberCard_Log(memberCard, "会员储物", logMsg, client);
                    //发送短信
                    if (memberCard.Member.SmsEnabled)
                    {
                        string message = memberCard.Member.MemberName + "会员您好，您的" + card.CardType.TypeName + "于" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                            + "充入物品:" + present.Goods;
                        Sms_Build("会员充值", memberCard.Member.Telephone, message, client);
                    }
                }
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Cancels a membership: it deletes the member-card link and the member, then keeps the
        /// card row but marks its status as cancelled; there is no try/catch, so errors reach the
        /// web service caller.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        /// <summary>
        /// 会员销卡
        /// </summary>
        /// <param name="member"></param>
        /// <param name="card"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public string Member_Del(MbMemberEx member, MbCardEx card, ClientInfo client)
        {
            //删除会员卡
            MbMemberCardEx memberCard = new MbMemberCardEx();
            memberCard.MemberID = member.ID;
            memberCard.CardID = card.ID;
            // The link is loaded by the member and card ID pair so that the delete targets that
            // exact row.
            memberCard.Load(new string[] { "MemberID", "CardID" });
            memberCard.MarkDeleted();
            memberCard.Save();
            //删除会员
            member.MarkDeleted();
            member.Save();
            //更换到销卡状态
            card.Status = "销卡";
            card.MarkEdited();
            card.Save();
            string logMsg = "卡号：" + card.CardNo + "；会员名：" + member.MemberName + "；操作人：" + client.User;
            // The deleted link object is still passed to MemberCard_Log, which receives it with
            // the IDs set above.
            MemberCard_Log(memberCard, "会员销卡", logMsg, client);
            return "";
        }
        /// <summary>
        /// Marks a card as lost, logs the change and, for SMS-enabled members, texts them with the
        /// venue address and phone when those parameters are set.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        /// <summary>
        /// 挂失会员卡
        /// </summary>
        /// <param name="member"></param>
        /// <param name="card"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public string Member_Lost(MbMemberEx member, MbCardEx card, ClientInfo client)
        {
            card.Status = "挂失";
            card.MarkEdited();
            card.Save();
            // This link object is never loaded or saved; it is built in memory with Member and
            // Card attached only so MemberCard_Log has both.
            MbMemberCardEx memberCard = new MbMemberCardEx();
            memberCard.MemberID = member.ID;
            memberCard.Member = member;
            memberCard.CardID = card.ID;
            memberCard.Card = card;
            string logMsg = "卡号：" + card.CardNo + "；会员名：" + member.MemberName + "；操作人：" + client.User;
            MemberCard_Log(memberCard, "会员挂失", logMsg, client);
            //发送短信
            if (member.SmsEnabled)
            {
                string message = member.MemberName + "会员您好，您的" + card.CardType.TypeName + "于" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                    + "挂失,请尽快来办理。";
                // The second argument gives an empty default, and an empty value is left out of
                // the text instead of adding an empty label.
                string txtPlaceAdress = new SystemParam().GetParaByCode("txtPlaceAdress", "").ParaValue;
                if (!txtPlaceAdress.IsEmptyOrNull())
                {
                    message += " 地址:" + txtPlaceAdress;
                }
                string txtPlacePhone = new SystemParam().GetParaByCode("txtPlacePhone", "").ParaValue;
                if (!txtPlacePhone.IsEmptyOrNull())
                {
                    message += " 联系电话:" + txtPlacePhone;
                }
                Sms_Build("会员挂失", member.Telephone, message, client);
            }
            return "";
        }
        /// <summary>
        /// Restores the normal status, the same value Member_Add sets, and logs it; unlike the lost
        /// path, no SMS is sent.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        /// <summary>
        /// 会员卡挂失取消
        /// </summary>
        /// <param name="member"></param>
        /// <param name="card"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public string Member_Lost_Off(MbMemberEx member, MbCardEx card, ClientInfo client)
        {
            card.Status = "正常";
            card.MarkEdited();
            card.Save();
            MbMemberCardEx memberCard = new MbMemberCardEx();
            memberCard.MemberID = member.ID;
            memberCard.Member = member;
            memberCard.CardID = card.ID;
            memberCard.Card = card;
            string logMsg = "卡号：" + card.CardNo + "；会员名：" + member.MemberName + "；操作人：" + client.User;
            MemberCard_Log(memberCard, "会员挂失恢复", logMsg, client);
            return "";
        }
        /// <summary>
        /// Sets the frozen status and logs it through an unsaved in-memory link, like Member_Lost
        /// but without an SMS.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        /// <summary>
        /// 会员卡冻结
        /// </summary>
        /// <param name="member"></param>
        /// <param name="card"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public string Member_Froze(MbMemberEx member, MbCardEx card, ClientInfo client)
        {
            card.Status = "冻结";
            card.MarkEdited();
            card.Save();
            MbMemberCardEx memberCard = new MbMemberCardEx();
            memberCard.MemberID = member.ID;
            memberCard.Member = member;
            memberCard.CardID = card.ID;
            memberCard.Card = card;
            string logMsg = "卡号：" + card.CardNo + "；会员名：" + member.MemberName + "；操作人：" + client.User;
            MemberCard_Log(memberCard, "会员冻结", logMsg, client);
            return "";
        }
        /// <summary>
        /// Puts a frozen card back to the normal status and logs it; nothing checks that the card
        /// was frozen beforehand.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        /// <summary>
        /// 会员卡冻结恢复
        /// </summary>
        /// <param name="member"></param>
        /// <param name="card"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public string Member_Froze_Off(MbMemberEx member, MbCardEx card, ClientInfo client)
        {
            card.Status = "正常";
            card.MarkEdited();
            card.Save();
            MbMemberCardEx memberCard = new MbMemberCardEx();
            memberCard.MemberID = member.ID;
            memberCard.Member = member;
            memberCard.CardID = card.ID;
            memberCard.Card = card;
            string logMsg = "卡号：" + card.CardNo + "；会员名：" + member.MemberName + "；操作人：" + client.User;
            MemberCard_Log(memberCard, "会员冻结恢复", logMsg, client);
            return "";
        }
        /// <summary>
        /// Adds a quantity of one goods item to a card's stored goods, merging with any existing
        /// row, with a caller-chosen expiry date; there is no try/catch here.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        /// <summary>
        /// 卡储物
        /// </summary>
        /// <param name="card"></param>
        /// <param name="good"></param>
        /// <param name="goodCount"></param>
        /// <param name="expireDate"></param>
        /// <param name="dutyUser"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        public string Card_Storage(MbCardEx card, OpGoodsEx good, int goodCount, DateTime expireDate, string dutyUser, ClientInfo client)
        {

            card.Load();
            //会员卡
            MbMemberCardEx memberCard = new MbMemberCardEx();
            memberCard.CardID = card.ID;
            // The link is loaded by CardID to reach the member for the log and SMS, so an unlinked
            // card cannot be used here.
            memberCard.Load("CardID");
            MbMemberGoodsEx memberGoods = new MbMemberGoodsEx();
            memberGoods.CardID = card.ID;
            memberGoods.GoodsID = good.ID;
            // The merge rule matches Card_Charge: an existing card and goods row gains goodCount,
            // otherwise a new row starts at goodCount with price 0.
            if (memberGoods.Exist(new string[] { "CardID", "GoodsID" }))
            {
                memberGoods.Load(new string[] { "CardID", "GoodsID" });
                memberGoods.Count = memberGoods.Count + goodCount;
                memberGoods.MarkEdited();
            }
            else
            {
                memberGoods.MarkAdded();
                memberGoods.GoodsPrice = 0;
                memberGoods.Count = goodCount;
            }
            // The expiry date replaces any earlier value on a merged row, so all stored units of
            // that goods share the newest date.
            memberGoods.ExpireDate = expireDate;
            memberGoods.Save();
            string logMsg = "卡号：" + card.CardNo + "；会员名：" + memberCard.Member.MemberName + "；物品：" +
                good.GoodsName + "；数量：" + goodCount + "；责任人：" + dutyUser + "；操作人：" + client.User;
            MemberCard_Log(memberCard, "会员储物", logMsg, client);
            //发送短信
            if (memberCard.Member.SmsEnabled)
            {
                string message = memberCard.Member.MemberName + "会员您好，您的" + card.CardType.TypeName + "于" + DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                    + "充入物品:" + good.GoodsName + ",物品数量:" + goodCount;
                // The SMS is filed under the same category label as recharges, though its text
                // names the stored goods and their quantity.
                Sms_Build("会员充值", memberCard.Member.Telephone, message, client);
            }
            return "";
        }
    }
}
