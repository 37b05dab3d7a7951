/*
 * Part of WebServiceEx covering client notices, production printing and refunds into POS payments.
 * SendMessageToClientAsync pushes a message to logged-in client IPs on a thread-pool thread.
 * OrderPrint and Print_ProduceSum group order details by produce site, print one slip per site and
 * return the error text rather than throwing. Pos_ReturnMoney takes an amount back out of a POS
 * record's payment lines in order, and returns the card share to the member card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using cylerel.log;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        #region 消息通知

        /// <summary>
        /// 在后台线程发送消息到所有已登录的客户端
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="client"></param>
        private void SendMessageToClientAsync(string msg, ClientInfo client)
        {
            // The work runs after this method returns. Failures are only logged, so the caller
            // never learns of them.
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    OpIPEx[] ips = new OpIPEx { IsLogined = true }.LoadAll("IsLogined");
                    new SendMessageToClient(ips, msg).SendToClient();
                }
                catch (Exception ex)
                {
                    Log.WriteError("发送消息到客户端:" + ex.Message);
                }
            });
        }

        #endregion

        #region 出品打印

        /// <summary>
        /// 打印订单的出品单:未打印、未取消的菜品按出品点分单,每单取一个出品流水号
        /// </summary>
        /// <param name="order"></param>
        /// <param name="client"></param>
        /// <returns>打印错误信息</returns>
        private string OrderPrint(OpOrdersEx order, ClientInfo client)
        {
            string msg = "";
            OpOrderDetailEx[] details = new OpOrderDetailEx { OrderID = order.ID }.LoadAll("OrderID");
            // An order without detail rows prints nothing and returns "".
            if (details == null) return msg;

            //没有出品点的(套餐)不打印
            var sites = details.Where(item => item.PrintCount == 0 && !item.IsCanceled && !item.ProduceSite.IsEmptyOrNull())
                .GroupBy(item => item.ProduceSite);
            // Only lines with PrintCount 0 that are not canceled and have a produce site are
            // printed. Each site gets its own serial from LoadProduceSerialNumber, so lines at two
            // sites give two serials and two slips.
            foreach (var site in sites)
            {
                string produceSerialNumber = new SyConfigEx().LoadProduceSerialNumber();
                OpOrderDetailEx[] siteDetails = site.ToArrayEx();
                foreach (OpOrderDetailEx item in siteDetails)
                {
                    item.ProduceSerialNumber = produceSerialNumber;
                }
                //打印成功后由Produce_PrintOrder保存流水号和打印状态
                msg += Produce_PrintOrder(siteDetails, produceSerialNumber, null, client);
            }
            return msg;
        }

        /// <summary>
        /// 营业结束打印出品汇总单:每个出品点一张,每个菜品一行[菜品,出品数量,取消数量]
        /// </summary>
        /// <param name="balanceDate">营业日期</param>
        /// <param name="client"></param>
        /// <returns>打印错误信息</returns>
        private string Print_ProduceSum(string balanceDate, ClientInfo client)
        {
            string msg = "";
            // Loads every detail of the business date, canceled ones included.
            OpOrderDetailEx[] details = new OpOrderDetailEx().LoadAllByBalanceDate(balanceDate);
            if (details == null) return msg;

            foreach (var site in details.Where(item => !item.ProduceSite.IsEmptyOrNull()).GroupBy(item => item.ProduceSite))
            {
                // Each site has its own try, so one failing printer does not stop the others; its
                // error is appended as "site:message ".
                try
                {
                    BaProduceSiteEx produceSite = new BaProduceSiteEx { ProduceSiteName = site.Key };
                    produceSite.Load("ProduceSiteName");

                    // One row per GoodsID: the name comes from the first line. Produced counts
                    // non-canceled lines that got a produce serial, and canceled counts every
                    // canceled line. For lines of 2 (with serial), 1 (no serial) and 3 (canceled),
                    // the row is 2 and 3, and the unserialized line appears in neither column.
                    List<string[]> lst = site.GroupBy(item => item.GoodsID).Select(g => new string[] {
                        g.First().Goods.GoodsName,
                        g.Where(item => !item.IsCanceled && !item.ProduceSerialNumber.IsEmptyOrNull()).Sum(item => item.GoodsCount).ToString(),
                        g.Where(item => item.IsCanceled).Sum(item => item.GoodsCount).ToString() }).ToList();

                    // Building and printing run under the shared PrintLock, one thread at a time.
                    lock (PrintLock.SyncRoot) new PrintProduceSum(lst, produceSite).Print();
                }
                catch (Exception ex)
                {
                    msg += site.Key + ":" + ex.Message + " ";
                }
            }
            return msg;
        }

        #endregion

        #region 收银退款

        /// <summary>
        /// 已收银的菜品改为赠送:从收银单中退回金额,会员卡付款的退回卡内
        /// </summary>
        /// <param name="posID">收银单ID</param>
        /// <param name="money">退回金额</param>
        /// <param name="client"></param>
        private void Pos_ReturnMoney(int posID, decimal money, ClientInfo client)
        {
            OpPosEx pos = new OpPosEx { ID = posID };
            pos.Load();

            decimal remain = money;
            string subSummary = ""; //收银方式明细
            // A null PosDetails skips the loop and only the totals below change.
            foreach (OpPosDetailEx paydetail in pos.PosDetails ?? new OpPosDetailEx[0])
            {
                // Lines are drained in order, each up to what remains: 50 against cash 30 and card
                // 40 returns 30 from cash, 20 from the card, and leaves 0.
                decimal back = Math.Min(paydetail.Amount, remain);
                if (back > 0)
                {
                    if (!paydetail.MemberCard.IsEmptyOrNull())
                    {
                        //会员卡退款,备注里是扣款时的充值和赠送金额(先退充值部分)
                        MbCardEx card = new MbCardEx { CardNo = paydetail.MemberCard };
                        card.Load("CardNo");
                        CardPos cardPos = new CardPos(paydetail.Remarks);
                        cardPos.ReturnMoney(back);
                        string result = Card_ReturnMoney(card, back, cardPos.ChargeReturn, cardPos.PresentReturn, client.User, pos.PosCode + "赠送退款", client);
                        if (!result.IsEmptyOrNull()) throw new Exception(result);
                        // The rewritten remarks keep the card's remaining charge and present split
                        // for later refunds.
                        paydetail.Remarks = cardPos.ToString();
                    }
                    paydetail.Amount -= back;
                    paydetail.MarkEdited();
                    paydetail.Save();
                    remain -= back;
                }
                // Every line is listed, touched or not, with its amount after the refund, each
                // followed by a comma.
                subSummary = subSummary + paydetail.PayModeName + ":" + paydetail.Amount + ",";
            }

            // TotalAmount drops by the full money, but TruePayAmount drops only by what was taken
            // back from lines. For example, money 50 against 30 in paid lines lowers the total by
            // 50 and true pay by 30.
            pos.TotalAmount -= money;
            pos.TruePayAmount -= money - remain;
            pos.SubSummary = subSummary;
            pos.Update("TotalAmount", "TruePayAmount", "SubSummary");
        }

        #endregion
    }
}
