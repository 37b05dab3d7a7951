/*
 * Lists member-card links with member details, card balances and a derived consumption total, one
 * report row per mbMemberCard record that has a matching member, card and card type. GetAll runs a
 * single joined query and copies each row into a new instance through LoadToFieldsEx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptMemberCard : ReadOnlyDataObject<RptMemberCard>
    {
        public string 卡类型;
        public string 会员名;
        public string 卡号;
        public string 电话;
        public decimal 当前余额;
        public decimal 当前充值余额;
        public decimal 当前赠送余额;
        public decimal 累计充值额;
        public decimal 累计赠送额;
        public decimal 累计消费额;
        public decimal 当前积分;
        public string 关联信息;
        public string 状态;
        public string 生日;
        public string 身份证号;
        public string 性别;
        public DateTime 最后活跃时间;

        public RptMemberCard[] GetAll()
        {
            // Each column alias matches a field name, and Phone fills 关联信息 while Telephone fills
            // 电话. 累计消费额 is derived as total charged plus total gifted minus the current balance:
            // 500 + 100 − 150 = 450.
            string sql = "SELECT t.TypeName 卡类型,m.MemberName 会员名,c.CardNo 卡号,m.Phone 关联信息,m.Telephone 电话,m.BirthDay 生日,m.Sfzh 身份证号,m.Sex 性别,c.Status 状态,c.TS 最后活跃时间, " +
                         "c.CurrentAmount 当前余额,c.CurrentChargeAmount 当前充值余额,c.CurrentPresentAmount 当前赠送余额,c.CurrentScore 当前积分, " +
                         "c.TotalChargeAmount 累计充值额,c.TotalPresentAmount 累计赠送额,(c.TotalChargeAmount + c.TotalPresentAmount - c.CurrentAmount) 累计消费额 " +
                         "FROM dbo.mbMemberCard mc INNER JOIN dbo.mbMember m ON mc.MemberID = m.ID INNER JOIN dbo.mbCard c ON mc.CardID = c.ID INNER JOIN dbo.mbCardType t ON c.CardTypeID = t.ID";

            IDataReader rd = null;
            try
            {
                rd = mdbHelper.ExecuteReader(sql);
                // A null reader returns null rather than an empty array.
                if (rd == null)
                {
                    return null;
                }
                List<RptMemberCard> items = new List<RptMemberCard>();
                RptMemberCard item;
                while (rd.Read())
                {
                    item = new RptMemberCard();
                    item.LoadToFieldsEx(rd);
                    items.Add(item);
                }
                return items.ToArray();
            }
            finally
            {
                // Releasing in finally frees the reader on the early return and when reading
                // throws.
                mdbHelper.ReleaseDataReader(rd);
            }
        }

    }
}
