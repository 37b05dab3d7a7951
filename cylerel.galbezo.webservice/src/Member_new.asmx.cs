/*
 * Exposes membership-card data and text summaries over a member database. MemberCard reads joined
 * member, card and card-type rows into its own public fields, and it builds queries for card event
 * records. It also formats a card's balances or its unexpired goods into a single text line, and
 * moves event records from one card ID to another. CardPos parses a payment string of
 * "会员卡:amount,会员卡赠:amount" pairs into a charged part and a gift part, and can write it back in the
 * same form. ReturnMoney takes a refund from the charged part first, then from the gift part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services;
using System.Data;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    public class MemberCard : ReadOnlyDataObject<MemberCard>
    {
        public int MCID;
        public int MemberID;
        public int CardID;
        public string TypeName;
        public string MemberName;
        public string CardNo;
        public string Telephone;
        public string Phone;
        public decimal CurrentAmount;
        public decimal CurrentChargeAmount;
        public decimal CurrentPresentAmount;
        public decimal TotalChargeAmount;
        public decimal TotalPresentAmount;
        /// <summary>
        /// Not a table column: the query computes it as total charged plus total gifted minus
        /// current balance.
        /// </summary>
        public decimal TotalConsumeAmount;
        public decimal CurrentScore;
        public string Status;
        public string Sex;
        public string BirthDay;
        public string Sfzh;
        public DateTime TS;

        public MemberCard()
        { }

        /// <summary>
        /// The SQL aliases (MCID, MemberID, CardID, TotalConsumeAmount) give each result column the
        /// name of a field in this class. Returns null when no reader is produced, and an empty
        /// array when there are no rows.
        /// </summary>
        public MemberCard[] GetAllMemberCard()
        {
            string sql = @"SELECT mc.ID MCID,m.ID MemberID,c.ID CardID,t.TypeName,m.MemberName,c.CardNo,m.Telephone,m.Phone,m.BirthDay,m.Sex,m.sfzh,c.Status,c.TS,
c.CurrentAmount,c.CurrentChargeAmount,c.CurrentPresentAmount,c.CurrentScore,c.TotalChargeAmount,c.TotalPresentAmount,(c.TotalChargeAmount + c.TotalPresentAmount - c.CurrentAmount) TotalConsumeAmount
FROM dbo.mbMemberCard mc 
    INNER JOIN dbo.mbMember m ON mc.MemberID = m.ID
    INNER JOIN dbo.mbCard c ON mc.CardID = c.ID
    INNER JOIN dbo.mbCardType t ON c.CardTypeID = t.ID";
            IDataReader r = null;
            try
            {
                r = mdbHelper.ExecuteReader(sql);
                if (r == null)
                {
                    return null;
                }
                List<MemberCard> list = new List<MemberCard>();
                while (r.Read())
                {
                    MemberCard m = new MemberCard();
                    m.LoadToFieldsEx(r);
                    list.Add(m);
                }
                return list.ToArray();
            }
            finally
            {
                // Runs on the null-reader return and on exceptions too, so the reader is handed
                // back on every path.
                mdbHelper.ReleaseDataReader(r);
            }

        }

        public MbMemberEventEx[] GetMemberCardLog(DateTime start, DateTime end,string eventType,string cardNo)
        {
            AppFun func = new AppFun();
            string balanceDate = func.GetCurBalanceDate();
            // Both bounds are dates only, and BETWEEN includes them both, so start = end selects
            // that single balance day.
            string sql = "select * from MbMemberEvent  Where (BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            // Each comma-separated type is trimmed and kept only if it is an integer or is wrapped
            // in single quotes with no other quote inside. For example, "1, 'x', a" becomes IN
            // (1,'x'), and "a" alone adds no filter.
            if (!eventType.IsEmptyOrNull())
            {
                List<string> types = new List<string>();
                foreach (string t in eventType.Split(','))
                {
                    string v = t.Trim();
                    int n;
                    if (int.TryParse(v, out n))
                        types.Add(n.ToString());
                    else if (v.Length >= 2 && v.StartsWith("'") && v.IndexOf('\'', 1) == v.Length - 1)
                        types.Add(v);
                }
                if (types.Count > 0)
                    sql += " AND EventType in (" + string.Join(",", types) + ")";
            }
            // If no card has this number, no card filter is added and every card's events in the
            // range are returned.
            if (!cardNo.IsEmptyOrNull())
            {
                MbCardEx card = new MbCardEx();
                card.CardNo = cardNo;
                if (card.Exist("CardNo"))
                {
                    card.Load("CardNo");
                    sql += " AND CardID =" + card.ID;
                }
            }
            MbMemberEventEx[] retu = new MbMemberEventEx().LoadBySql(sql);
            return retu;
        }
        public string GetCardLog(MbCardEx card)
        {
            StringBuilder value = new StringBuilder();
            value.Append("卡号：" + card.CardNo + "；");
            value.Append("卡类型：" + card.CardType.TypeName + "；");
            value.Append("当前余额：" + card.CurrentAmount + "；");
            value.Append("当前充值余额：" + card.CurrentChargeAmount + "；");
            value.Append("当前赠送余额：" + card.CurrentPresentAmount + "；");
            value.Append("累计充值：" + card.TotalChargeAmount + "；");
            value.Append("累计赠送：" + card.TotalPresentAmount + "；");
            // Consumed amount uses the same formula as TotalConsumeAmount in GetAllMemberCard: 100
            // charged + 20 gifted - 30 left gives 90.
            value.Append("累计消费：" + (card.TotalChargeAmount + card.TotalPresentAmount - card.CurrentAmount) + "；");
            value.Append("当前积分：" + card.CurrentScore + "；");
            value.Append("累计积分：" + card.TotalScore + "；");
            value.Append("累计赠送积分：" + card.TotalPresentScore);
            return value.ToString();
        }
        /// <summary>
        /// Lists only the card's goods with a count above zero whose ExpireDate is today or later,
        /// as "name：count；" entries inside parentheses. With no such goods the parentheses are
        /// empty.
        /// </summary>
        public string GetCardGoodsLog(MbCardEx card)
        {
            SqlDescribe[] sqlDesc = new SqlDescribe[3];
            sqlDesc[0] = new SqlDescribe("CardID", CompareOperator.Equal, new object[] { card.ID });
            sqlDesc[1] = new SqlDescribe("Count", CompareOperator.Great, new object[] { 0 });
            sqlDesc[2] = new SqlDescribe("ExpireDate", CompareOperator.GreatEqual, new object[] { DateTime.Now.Date });
            MbMemberGoodsEx[] cardGoods = new MbMemberGoodsEx().LoadByDescribe(sqlDesc).CastEx<MbMemberGoodsEx>().ToArrayEx();
            StringBuilder value = new StringBuilder();
            value.Append("卡号：" + card.CardNo + "；剩余物品(");
            foreach (MbMemberGoodsEx g in cardGoods)
            {
                value.Append(g.Goods.GoodsName + "："+ g.Count+"；");
            }
            value.Append(")");
            return value.ToString();
        }
        public void CardChangeRefreshLog(MbCardEx newCard, MbCardEx oldCard)
        {
            // Moves every event row of the old card to the new card's ID, so the old card keeps no
            // events.
            string sql = "update mbMemberEvent set CardID = " + newCard.ID + " where CardID = " + oldCard.ID;
            mdbHelper.ExcuteNonQuery(sql);

        }
    }

    public class CardPos
    {
        public decimal ChargePos;
        public decimal PresentPos;
        public decimal ChargeReturn;
        public decimal PresentReturn;
        public CardPos(){}
        /// <summary>
        /// Only the two keys 会员卡 and 会员卡赠 are read; other keys are ignored, and a key that is
        /// missing leaves its part at 0.
        /// </summary>
        public CardPos(string posStr)
        {
            if (!posStr.IsEmptyOrNull())
            {
                string[] ss = posStr.Split(',');
                foreach (string s in ss)
                {
                    string[] ss2 = s.Split(':');
                    if (ss2[0] == "会员卡")
                        ChargePos = decimal.Parse(ss2[1]);
                    if (ss2[0] == "会员卡赠")
                        PresentPos = decimal.Parse(ss2[1]);
                }
            }
        }
        /// <summary>
        /// Writes only the parts that are above zero. With ChargePos 0 and PresentPos 5 the text
        /// starts with a comma, which is trimmed to give "会员卡赠:5". When both parts are zero the
        /// result is an empty string.
        /// </summary>
        public string ToString()
        {
            string retu = "";
            if (ChargePos > 0)
                retu += "会员卡:" + ChargePos ;
            if (PresentPos > 0)
                retu += ",会员卡赠:" + PresentPos ;
            if (retu.StartsWith(","))
                retu = retu.TrimStart(',');
            return retu;
        }


        public void ReturnMoney(decimal money)
        {
            if (ChargePos >= 0)
                ChargePos = ChargePos - money;

            //如果充值部分不够扣，用赠送扣
            if (ChargePos < 0)
            {
                // Example: ChargePos 30, PresentPos 50, money 50. ChargePos becomes -20, so
                // ChargeReturn = 30, PresentReturn = 20, PresentPos = 30 and ChargePos = 0.
                ChargeReturn = money + ChargePos;
                PresentReturn = 0 - ChargePos;
                PresentPos = PresentPos + ChargePos;
                ChargePos = 0;
                return;
            }
            // When the charged part covers the whole amount, all of it is returned from the
            // charged part and PresentReturn is left unchanged.
            ChargeReturn = money;
        }
    }
}
