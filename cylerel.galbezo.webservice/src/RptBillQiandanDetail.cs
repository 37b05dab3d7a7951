/*
 * Builds the rows of the 签单挂帐 report for one named signer from a single SQL query. The query joins
 * POS payment records to their room and open-room records, keeps only payments whose SubSummary
 * contains 签单 and whose DutyUserName equals the given name, and then loads each result row into a
 * new instance. The database reader is released on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 签单挂帐报表明细
    /// </summary>
    [Serializable]
    public class RptBillQiandanDetail : ReadOnlyDataObject<RptBillQiandanDetail>
    {
        /// <summary>
        /// OpCode
        /// </summary>
        public string OpCode;
        /// <summary>
        /// 营业时间
        /// </summary>
        public string 营业时间;
        /// <summary>
        /// 开台台号
        /// </summary>
        public string 房台;
        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal 消费金额;
        /// <summary>
        /// 折扣率
        /// </summary>
        public string 折扣率;
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal 折扣金额;
        /// <summary>
        /// 服务费比率
        /// </summary>
        public string 服务费比率;
        /// <summary>
        /// 服务费
        /// </summary>
        public decimal 服务费;
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal 应收金额;
        /// <summary>
        /// 抹零
        /// </summary>
        public decimal 抹零;
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal 实收金额;
        /// <summary>
        /// 付款摘要
        /// </summary>
        public string 付款摘要;
        /// <summary>
        /// 签单人
        /// </summary>
        public string 签单人;
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注;
        /// <summary>
        /// 收银员
        /// </summary>
        public string 收银员;
        /// <summary>
        /// 收银时间
        /// </summary>
        public DateTime 收银时间;
        #region 构造函数
        public RptBillQiandanDetail()
            : base()
        {
        }

        #endregion

        #region 静态函数
        /// <summary>
        /// 签单人的签单挂帐明细
        /// </summary>
        /// <returns></returns>
        public RptBillQiandanDetail[] GetAll( string dutyUserName)
        {
            // Each column is aliased to one of the public field names. 抹零 is derived as
            // TotalAmount minus TruePayAmount, so a total of 100.00 paid with 99.50 gives 0.50.
            // The rates are returned as text: STR right-justifies a rounded whole number in ten
            // characters, so a rate of 10 arrives as eight spaces, "10" and then "%". Single
            // quotes in the name are doubled so the name stays inside the literal. A null name
            // becomes empty and matches only rows with an empty DutyUserName. The inner joins drop
            // any payment that has no matching room or open-room row.
            string sql = @"SELECT o.OpCode,p.BalanceDate 营业时间,r.RoomName 房台,o.ConsumeAmount 消费金额, STR(o.DiscountRate)+'%' 折扣率,o.DiscountAmount 折扣金额,
STR(o.ServiceRate)+'%' 服务费比率, o.ServiceAmount 服务费,p.TotalAmount 应收金额,p.TotalAmount-p.TruePayAmount 抹零, 
p.TruePayAmount 实收金额, p.SubSummary 付款摘要,p.DutyUserName 签单人,p.Remarks 备注,p.PosUserName 收银员,p.UpdateTime 收银时间 
FROM dbo.opPos p  
INNER JOIN dbo.rmRoom r ON p.RoomID = r.ID  
INNER JOIN dbo.opOpenRoom o ON p.OpCode = o.OpCode 
Where p.SubSummary LIKE '%签单%' AND p.DutyUserName = '" + (dutyUserName ?? "").Replace("'", "''") + "'";

            // The reader is declared outside the try so the finally block can reach it, even when
            // ExecuteReader throws before assigning it.
            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                if (reader == null)
                {
                    // A null reader yields null rather than an empty array, so callers must handle
                    // both results.
                    return null;
                }
                List<RptBillQiandanDetail> ls = new List<RptBillQiandanDetail>();
                RptBillQiandanDetail d;
                while (reader.Read())
                {
                    d = new RptBillQiandanDetail();
                    // Each row's values are copied into the new instance's fields.
                    d.LoadToFieldsEx(reader);
                    ls.Add(d);
                }
                return ls.ToArray();
            }
            finally
            {
                // This runs after both the early null return and the normal return.
                mdbHelper.ReleaseDataReader(reader);
            }
        }

      
        #endregion
    }
}
