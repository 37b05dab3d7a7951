/*
 * Sums POS payment-detail amounts per payment mode name, for unbalanced POS records whose open
 * room's checkout mode is in a given list.
 */
using System;

using cylerel;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
    [Serializable()]
    [cylerel.cache.Cache()]
    public class OpPosDetailEx : OpPosDetail<OpPosDetailEx>
    {
        
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OpPosDetailEx()
        {
        }
        
        /// <summary>
        /// 根据指定 结账方式 统计参与营业额计算的支付账 计算营业额
        /// 点菜与挂账，现金+金额，会员消费现金+金额，笔数
        /// <input  name="checkMode" defalut="ConsumeType" value="0支付账,1挂账,2现金,3信用卡,4会员 " option="0|1|2|3|4" />
        /// </summary>
        public OpPosDetailEx[] PosSummary(params string[] checkMode)
        {
            string inStr = "";
            foreach (string item in checkMode)
            {
                // Each mode is quoted, embedded quotes are doubled and null becomes empty. Modes 2
                // and 4 give '2','4' once the trailing comma is trimmed.
                inStr += "'" + (item ?? "").Replace("'", "''") + "',";
            }
            inStr = inStr.Trim(',');
            // ID, DF and PosID are the constant 0 and TS is the database server's current time, so
            // the returned rows are per-mode totals, not stored details.
            string sql = "SELECT 0 as ID,GetDate() as TS,0 as DF,0 as PosID, b.PayModeName,SUM(b.Amount) as Amount,'' as MemberCard,'' as Remarks FROM  dbo.opPos a INNER JOIN  dbo.opPosDetail b ON a.ID = b.PosID INNER JOIN dbo.opOpenRoom c ON a.OpCode = c.OpCode WHERE a.IsBalance = 0 AND c.CheckOutMode IN (" + inStr + ") GROUP BY b.PayModeName";
            return this.LoadBySql(sql);
        }
    }
}
