/*
 * Lists every payment detail of POS records whose BalanceDate lies in the range. Each row gives
 * the room, the checkout mode from the matching open-room record, the payment mode, amount, person
 * in charge, member card, cashier and time. Values are read by ordinal position rather than by
 * name, so the column order of the query and the order of the reads must stay in step.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 可对财务收款信息进行统计
    /// </summary>
    [Serializable]
    public class RptPos : ReadOnlyDataObject<RptPos>
    {
        /// <summary>
        /// 房台
        /// </summary>
        public string 房台;
        /// <summary>
        /// 结账方式
        /// </summary>
        public string 结账方式;
        /// <summary>
        /// 付款方式
        /// </summary>
        public string 付款方式;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额;
        /// <summary>
        /// 经办人
        /// </summary>
        public string 经办人;
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string 会员卡号;
        /// <summary>
        /// 收银员
        /// </summary>
        public string 收银员;
        /// <summary>
        /// 收银时间
        /// </summary>
        public DateTime 收银时间;
        public RptPos() { }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public RptPos[] GetAll(DateTime start, DateTime end)
        {
            // The inner joins drop POS records that lack payment details, a room or an open-room
            // record, and a record with several payment modes gives several rows. The fifth column
            // is aliased 责任人 but is read by position into 经办人, so the alias itself does not
            // matter.
            string sql = "SELECT r.RoomName 房台,o.CheckOutMode 结账方式, d.PayModeName 付款方式,d.Amount 金额, p.DutyUserName 责任人, "
	                   + "d.MemberCard 会员卡号,p.PosUserName 收银员,p.UpdateTime 收银时间  "
                       + "FROM dbo.opPos p INNER JOIN dbo.opPosDetail d ON p.ID = d.PosID "
                       + " INNER JOIN dbo.rmRoom r ON p.RoomID = r.ID "
                       + " INNER JOIN dbo.opOpenRoom o ON p.OpCode = o.OpCode " //得到结账单
		               + "WHERE p.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                List<RptPos> rst = new List<RptPos>();
                while (rd.Read())
                {
                    RptPos record = new RptPos();
                    record.房台 = rd.GetString(0);
                    record.结账方式 = rd.GetString(1);
                    record.付款方式 = rd.GetString(2);
                    record.金额 = rd.GetDecimal(3);
                    record.经办人 = rd.GetString(4);
                    // Only the member card column is checked for NULL; an empty string stands for
                    // no card.
                    record.会员卡号 = rd.IsDBNull(5) ? "" : rd.GetString(5);
                    record.收银员 = rd.GetString(6);
                    // The UpdateTime of the POS record serves as the cashier time.
                    record.收银时间 = rd.GetDateTime(7);
                    rst.Add(record);
                }
                return rst.ToArray();
            }
            finally
            {
                base.mdbHelper.ReleaseDataReader(rd);
            }
        }
    }
}
