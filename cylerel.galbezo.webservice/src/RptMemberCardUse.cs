/*
 * Builds the rows of the member-card usage report from member event logs returned by
 * MemberCard.GetMemberCardLog for a time range, event type and card number. Each event's CardLog
 * and EventLog are text, and AppFun.Log_GetField reads them one named field at a time. Amounts are
 * parsed to decimal only for recharge, open-card, deduction and refund events. Card balances and
 * totals are kept as strings. Any exception during the build, including a failed parse, makes the
 * whole call return null instead of a partial list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;

using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 会员卡使用情况 报表
    /// </summary>
    [Serializable]
    public class RptMemberCardUse : ReadOnlyDataObject<RptMemberCardUse>
    {
        /// <summary>
        /// 卡类型
        /// </summary>
        public string 卡类型;

        /// <summary>
        /// 会员名
        /// </summary>
        public string 会员名;

        /// <summary>
        /// 卡号
        /// </summary>
        public string 卡号;

        /// <summary>
        /// 事件
        /// </summary>
        public string 事件;

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal 实收金额;

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal 赠送金额;

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal 充值金额;

        /// <summary>
        /// 扣款金额
        /// </summary>
        public decimal 扣款金额;

        /// <summary>
        /// 操作原因
        /// </summary>
        public string 操作原因;

        /// <summary>
        /// 当前余额
        /// </summary>
        public string 当前余额;

        /// <summary>
        /// 当前充值余额
        /// </summary>
        public string 当前充值余额;

        /// <summary>
        /// 当前赠送余额
        /// </summary>
        public string 当前赠送余额;

        /// <summary>
        /// 累计充值额
        /// </summary>
        public string 累计充值额;

        /// <summary>
        /// 累计赠送额
        /// </summary>
        public string 累计赠送额;

        /// <summary>
        /// 累计消费额
        /// </summary>
        public string 累计消费额;

        /// <summary>
        /// 当前积分
        /// </summary>
        public string 当前积分;

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime 操作时间;

        /// <summary>
        /// 事件日志
        /// </summary>
        public string 事件日志;

        
        #region 构造函数
        public RptMemberCardUse()
		{

		}
        #endregion

        #region 静态函数
        /// <summary>
        /// 报表“会员卡使用情况”的记录
        /// </summary>
        /// <returns></returns>
        public RptMemberCardUse[] GetAll(DateTime start, DateTime end, string eventType, string cardNo)
        {
           
            try
            {
                // The start, end, event type and card number filters are passed through unchanged.
                // A null result from the lookup is passed on as null.
                MbMemberEventEx[] logs = new MemberCard().GetMemberCardLog(start, end, eventType, cardNo);
                if (logs == null)
                {
                    return null;
                }
                List<RptMemberCardUse> ls = new List<RptMemberCardUse>();
                RptMemberCardUse item;
                foreach (MbMemberEventEx d in logs)
                {
                    item = new RptMemberCardUse();
                    item.ID = d.ID;
                    // Card type and card number come from the card log, while the member name
                    // comes from the event log.
                    item.卡类型 = AppFun.Log_GetField(d.CardLog, "卡类型");
                    item.会员名 = AppFun.Log_GetField(d.EventLog, "会员名");
                    item.卡号 = AppFun.Log_GetField(d.CardLog, "卡号");
                    item.事件 = d.EventType;
                    item.事件日志 = d.EventLog;
                    // Recharge and open-card events both carry the three amounts paid, given and
                    // credited. Events matching none of these branches keep the decimal amounts at
                    // zero and leave 操作原因 null.
                    if (item.事件 == "会员充值" ||
                        item.事件 == "会员开卡")
                    {
                        // decimal.Parse throws if the field is missing or not numeric. The catch
                        // below then discards every row built so far.
                        item.实收金额 = decimal.Parse(AppFun.Log_GetField(d.EventLog, "实收金额"));
                        item.赠送金额 = decimal.Parse(AppFun.Log_GetField(d.EventLog, "赠送金额"));
                        item.充值金额 = decimal.Parse(AppFun.Log_GetField(d.EventLog, "充值金额"));
                    }
                    else if (item.事件 == "会员扣款" ||
                        item.事件 == "手动扣款")
                    {
                        item.扣款金额 = decimal.Parse(AppFun.Log_GetField(d.EventLog, "扣款金额"));
                        item.操作原因 = AppFun.Log_GetField(d.EventLog, "扣款原因");
                    }
                    else if (item.事件 == "会员退款")
                    {
                        // A refund's amount and reason go into the same two fields as a
                        // deduction's, so the report shows both in one pair of columns.
                        item.扣款金额 = decimal.Parse(AppFun.Log_GetField(d.EventLog, "退款金额"));
                        item.操作原因 = AppFun.Log_GetField(d.EventLog, "退款原因");
                    }

                    // These values are copied as text without parsing, so a malformed balance
                    // cannot make the report fail.
                    item.当前余额 = AppFun.Log_GetField(d.CardLog, "当前余额");
                    item.当前充值余额 = AppFun.Log_GetField(d.CardLog, "当前充值余额");
                    item.当前赠送余额 = AppFun.Log_GetField(d.CardLog, "当前赠送余额");
                    item.累计充值额 = AppFun.Log_GetField(d.CardLog, "累计充值");
                    item.累计赠送额 = AppFun.Log_GetField(d.CardLog, "累计赠送");
                    item.累计消费额 = AppFun.Log_GetField(d.CardLog, "累计消费");
                    item.当前积分 = AppFun.Log_GetField(d.CardLog, "当前积分");
                    item.操作时间 = d.CreateTime;

                    ls.Add(item);
                }
                return ls.ToArray();
            }
            catch (Exception)
            {
                // Because of this catch, callers cannot tell a thrown error apart from the lookup
                // returning null.
                return null;
            }

        }
        #endregion
    }
}
