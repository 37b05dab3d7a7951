/*
 * Builds one grouped SQL query, widened to unbalanced orders when the report starts on the current
 * business date, and reads each row by column position into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using cylerel.galbezo.webservice;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// This sums complimentary dishes (IsPresent = 1) per category, dish and unit. CostPrice already
    /// holds the cost of the whole line, so 3 dishes at cost 12 give 36.
    /// </summary>
    [Serializable]
    public class RptPresentSum : cylerel.dal.ReadOnlyDataObject<RptPresentSum>
    {
        public string 类别;
        public string 菜品;
        public int 数量;
        public string 单位;
        public decimal 金额小计;
        public decimal 成本合计;

        public RptPresentSum()
        {
        }

        public RptPresentSum[] GetAll(DateTime start, DateTime end)
        {
            string curDate = new cylerel.galbezo.webservice.AppFun().GetCurBalanceDate();

            string strProc = "SELECT t.TypeName 类别, g.GoodsName 菜品,SUM(d.GoodsCount) 数量, g.Unit 单位,SUM(d.SubTotal) 金额小计,SUM(d.CostPrice) 成本小计 "
                           + "FROM dbo.opOrderDetail d "
                           + "INNER JOIN dbo.opOrders a ON d.OrderID = a.ID "
                           + " INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID "
                           + "INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID "
                           + "Where (d.IsCanceled = 0 AND d.IsPresent = 1 AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";

            // As in RptPresent.GetAll, the OR adds present lines of every order with IsBalance = 0
            // when start matches the current business date, whatever their BalanceDate.
            if (start.ToString("yyyy-MM-dd") == curDate) strProc += " or (d.IsCanceled = 0 AND d.IsPresent = 1 AND a.IsBalance = 0)";

            // Appended after the optional OR so that it closes the whole WHERE clause and groups
            // rows from both branches together.
            strProc += " GROUP BY t.TypeName,g.GoodsName,g.Unit";

            IDataReader dr = null;

            try
            {
                dr = mdbHelper.ExecuteReader(strProc);
                if (dr == null) return null;

                List<RptPresentSum> al = new List<RptPresentSum>();
                while (dr.Read())
                {
                    RptPresentSum o = new RptPresentSum();
                    // Columns are read by ordinal, so the SELECT order must stay category, dish,
                    // count, unit, amount, cost, and the alias 成本小计 is never looked up by name.
                    // Only the category is null-checked, and a NULL becomes an empty string.
                    o.类别 = dr.IsDBNull(0) ? "" : dr.GetString(0);
                    o.菜品 = dr.GetString(1);
                    o.数量 = dr.GetInt32(2);
                    o.单位 = dr.GetString(3);
                    o.金额小计 = dr.GetDecimal(4);
                    o.成本合计 = dr.GetDecimal(5);

                    al.Add(o);
                } 

                return al.ToArray();

            }
            finally
            {
                mdbHelper.ReleaseDataReader(dr);
            }
        }


    }
}
