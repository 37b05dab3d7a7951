/*
 * Turns member-card log events into report rows. GetAll fetches the events named in a fixed list
 * from MemberCard.GetMemberCardLog, then pulls each column out of the event's CardLog or EventLog
 * text with AppFun.Log_GetField.
 */
using System;
using System.Collections.Generic;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptMemberCardCharge : cylerel.dal.ReadOnlyDataObject<RptMemberCardCharge>
    {
        public string 卡类型;
        public string 会员名;
        public string 卡号;
        public decimal 实收金额;
        public decimal 赠送金额;
        public decimal 充值金额;
        public string 收款方式;
        public string 责任人;
        public string 操作人;
        public DateTime 操作时间;

        public RptMemberCardCharge()
        {
        }

        public RptMemberCardCharge[] GetAll(DateTime start, DateTime end, string eventType, string cardNo)
        {
            try
            {
                // The event filter is a pre-quoted, comma-separated pair of names, and cardNo is
                // passed through as given.
                cylerel.galbezo.dal.MbMemberEventEx[] as1 = new MemberCard().GetMemberCardLog(start, end, "'会员充值','会员开卡'", cardNo);
                if (as1 == null) return null;

                List<RptMemberCardCharge> al = new List<RptMemberCardCharge>();

                foreach (cylerel.galbezo.dal.MbMemberEventEx obj in as1)
                {
                    RptMemberCardCharge o = new RptMemberCardCharge();
                    o.ID = obj.ID;
                    o.卡类型 = AppFun.Log_GetField(obj.CardLog, "卡类型");
                    o.会员名 = AppFun.Log_GetField(obj.EventLog, "会员名");
                    o.卡号 = AppFun.Log_GetField(obj.CardLog, "卡号");
                    // decimal.Parse throws on a missing or malformed amount, and the catch below
                    // turns that into null for the whole report rather than a partial list.
                    o.实收金额 = decimal.Parse(AppFun.Log_GetField(obj.EventLog, "实收金额"));
                    o.赠送金额 = decimal.Parse(AppFun.Log_GetField(obj.EventLog, "赠送金额"));
                    o.充值金额 = decimal.Parse(AppFun.Log_GetField(obj.EventLog, "充值金额"));
                    o.收款方式 = AppFun.Log_GetField(obj.EventLog, "收款方式");
                    // 责任人 is read from the log key '经办人', not from a key of its own name.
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
