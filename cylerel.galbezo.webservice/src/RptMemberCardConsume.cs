/*
 * Builds the rows of the member card consumption report from member event logs. GetAll asks
 * MemberCard.GetMemberCardLog for events of the two listed types between start and end for cardNo.
 * Each field is then read out of the event's CardLog or EventLog text with AppFun.Log_GetField. A
 * null event list and any exception both make GetAll return null.
 */
using System;
using System.Collections.Generic;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 会员卡消费 报表
    /// </summary>
    [Serializable]
    public class RptMemberCardConsume : cylerel.dal.ReadOnlyDataObject<RptMemberCardConsume>
    {
        public string 卡类型;
        public string 会员名;
        public string 卡号;
        public string 事件;
        public decimal 扣款金额;
        public decimal 充值扣款;
        public decimal 赠送扣款;
        public string 操作原因;
        public string 责任人;
        public string 操作人;
        public DateTime 操作时间;

        public RptMemberCardConsume()
        {
        }

        /// <summary>
        /// 报表“会员卡消费”的记录：会员扣款，及以负数记的会员退款
        /// </summary>
        public RptMemberCardConsume[] GetAll(DateTime start, DateTime end, string eventType, string cardNo)
        {
            try
            {
                // The event types go in as one quoted, comma-separated list.
                cylerel.galbezo.dal.MbMemberEventEx[] as1 = new MemberCard().GetMemberCardLog(start, end, "'会员扣款','会员退款'", cardNo);
                if (as1 == null) return null;

                List<RptMemberCardConsume> al = new List<RptMemberCardConsume>();

                foreach (cylerel.galbezo.dal.MbMemberEventEx obj in as1)
                {
                    RptMemberCardConsume o = new RptMemberCardConsume();
                    o.ID = obj.ID;
                    o.卡类型 = AppFun.Log_GetField(obj.CardLog, "卡类型");
                    o.会员名 = AppFun.Log_GetField(obj.EventLog, "会员名");
                    o.卡号 = AppFun.Log_GetField(obj.CardLog, "卡号");
                    o.事件 = obj.EventType;
                    // For refunds, the refunded amount and the refund reason fill the same two
                    // fields that debits use, so one column holds both kinds.
                    if (o.事件 == "会员退款")
                    {
                        o.扣款金额 = decimal.Parse(AppFun.Log_GetField(obj.EventLog, "退款金额"));
                        o.操作原因 = AppFun.Log_GetField(obj.EventLog, "退款原因");
                    }
                    else
                    {
                        o.扣款金额 = decimal.Parse(AppFun.Log_GetField(obj.EventLog, "扣款金额"));
                        o.操作原因 = AppFun.Log_GetField(obj.EventLog, "扣款原因");
                    }
                    // decimal.Parse throws on a missing or non-numeric field. The catch below then
                    // turns the whole report into null, not only that row.
                    o.充值扣款 = decimal.Parse(AppFun.Log_GetField(obj.EventLog, "充值扣款"));
                    o.赠送扣款 = decimal.Parse(AppFun.Log_GetField(obj.EventLog, "赠送扣款"));
                    // 责任人 is read from the log field named 经办人.
                    o.责任人 = AppFun.Log_GetField(obj.EventLog, "经办人");
                    o.操作人 = AppFun.Log_GetField(obj.EventLog, "操作人");
                    o.操作时间 = obj.CreateTime;

                    al.Add(o);
                }

                return al.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
