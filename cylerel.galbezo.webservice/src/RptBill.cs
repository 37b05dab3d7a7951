/*
 * Reads one row per payment record (opPos) whose balance date falls in a range into RptBill
 * objects. Each row is joined with its room name and open-room data. The public fields are named
 * exactly as the SQL column aliases.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
using System.Data;
using System.Xml.Serialization;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptBill : ReadOnlyDataObject<RptBill>
    {
        public string OpCode;
        public string 房台;
        public decimal 消费金额;
        public int 最低消费;
        public string 折扣率;
        public decimal 折扣金额;
        public string 服务费比率;
        public decimal 服务费;
        public decimal 应收金额;
        public decimal 抹零;
        public decimal 实收金额;
        public string 付款方式;
        public string 收入类别;
        public string 担保人;
        public string 备注;
        public string 发票;
        public string 收银员;
        public DateTime 收银时间;
        public decimal 毛利润;

        public RptBill()
        {
        }
        public RptBill[] GetAll(DateTime start, DateTime end)
        {
            // BETWEEN includes both end dates, compared as yyyy-MM-dd. The LEFT JOIN keeps
            // payments that have no open-room row, and the o columns are then NULL. The rates are
            // strings: STR() of the number with '%' appended. 抹零 is the total due minus the amount
            // paid, so 100.50 - 100 gives 0.50. 毛利润 is the amount paid minus the cost amount.
            string sql = "SELECT o.OpCode,r.RoomName 房台,o.ConsumeAmount 消费金额,o.MinConsume 最低消费, STR(o.DiscountRate)+'%' 折扣率,o.DiscountAmount 折扣金额,STR(o.ServiceRate)+'%' 服务费比率,o.ServiceAmount 服务费, p.TotalAmount 应收金额,p.TotalAmount-p.TruePayAmount 抹零, p.TruePayAmount 实收金额,p.SubSummary 付款方式, p.PosMode 收入类别,p.DutyUserName 担保人,p.Remarks 备注,CASE p.IsInvoice WHEN 1 THEN '有' ELSE '' END 发票, p.PosUserName 收银员,p.UpdateTime 收银时间,p.TruePayAmount- o.CostAmount 毛利润 FROM dbo.opPos p  INNER JOIN dbo.rmRoom r ON p.RoomID = r.ID  LEFT JOIN dbo.opOpenRoom o ON p.OpCode = o.OpCode  Where p.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";
            IDataReader dr = null;
            try
            {
                dr = mdbHelper.ExecuteReader(sql);
                // A null reader yields null, while a query with no rows yields an empty array.
                if (dr == null)
                    return null;
                List<RptBill> list = new List<RptBill>();
                RptBill obj;
                while (dr.Read())
                {
                    obj = new RptBill();
                    obj.LoadToFieldsEx(dr);
                    list.Add(obj);
                }
                return list.ToArray();
            }
            finally
            {
                // Releases the reader on every path, including the early null return and
                // exceptions.
                mdbHelper.ReleaseDataReader(dr);
            }

        }
    }
}
