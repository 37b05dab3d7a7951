/*
 * Turns member-card score log entries into report rows. It fetches the log entries for the range
 * and card number through MemberCard, then pulls each value out of the card-log or event-log text
 * with AppFun.Log_GetField. The rows come back as an array, and any exception makes the whole
 * result null.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptMemberCardScore : ReadOnlyDataObject<RptMemberCardScore>
    {
        public int MemberID;
        public int CardID;
        public string 卡类型;
        public string 会员名;
        public string 卡号;
        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal 消费金额;
        /// <summary>
        /// 增加积分
        /// </summary>
        public decimal 增加积分;
        /// <summary>
        /// 经办人
        /// </summary>
        public string 经办人;
        /// <summary>
        /// 操作人
        /// </summary>
        public string 操作人;
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime 操作时间;
        /// <summary>
        /// 营业日期
        /// </summary>
        public string 营业日期;

        public RptMemberCardScore()
        {
        }

        /// <summary>
        /// The event filter passed on is a fixed value that already carries its single quotes.
        /// </summary>
        public RptMemberCardScore[] GetAll(DateTime start, DateTime end, string eventType, string cardNo)
        {
            try
            {
                var datas = new MemberCard().GetMemberCardLog(start, end,"'会员积分'",cardNo);

                if (datas == null) return null;
                var result = new List<RptMemberCardScore>();
                foreach(var it in datas)
                {
                    var item = new RptMemberCardScore();
                    item.MemberID = it.MemberID;
                    item.CardID = it.CardID;
                    item.卡类型 = AppFun.Log_GetField(it.CardLog, "卡类型");
                    item.会员名 = AppFun.Log_GetField(it.EventLog, "会员名");
                    item.卡号 = AppFun.Log_GetField(it.CardLog, "卡号");
                    // Both amounts go through decimal.Parse. A missing or non-numeric field
                    // throws, and the catch below then discards every row, not just this one.
                    item.消费金额 = decimal.Parse(AppFun.Log_GetField(it.EventLog, "积分金额"));
                    item.增加积分 = decimal.Parse(AppFun.Log_GetField(it.EventLog, "增加积分"));
                    item.经办人 = AppFun.Log_GetField(it.EventLog, "经办人");
                    item.操作人 = AppFun.Log_GetField(it.EventLog, "操作人");
                    // The operation time comes from the log record itself, not from the log text.
                    item.操作时间 = it.CreateTime;
                    item.营业日期 = it.BalanceDate.DropNullAndEmpty();
                    result.Add(item);
                }

                return result.ToArray();
            }
            catch (Exception)
            {
                // Callers cannot tell a failure from a null result of GetMemberCardLog, since both
                // give null.
                return null;
            }
        }
    }
}
