/*
 * Builds the per-dish output report for order lines on orders whose BalanceDate lies in the range.
 * For each production site, dish type, dish and unit, it sums the quantities bought, bought in
 * packages, bought singly, given away and produced. When start is the current balance date from
 * AppFun, lines of unsettled orders are added as well. Rows are ordered by the dish type's
 * DisplayOrder, and each row goes to LoadToFieldsEx; the Chinese column aliases equal the field
 * names.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;
namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 可对账单菜品信息进行统计
    /// </summary>
    [Serializable]
    public class RptOrderSum : ReadOnlyDataObject<RptOrderSum>
    {
        /// <summary>
        /// 出品点
        /// </summary>
        public string 出品点;
        /// <summary>
        /// 类别
        /// </summary>
        public string 类别;		
        /// <summary>
        /// 菜品
        /// </summary>
        public string 菜品;		
        /// <summary>
        /// 单位
        /// </summary>
        public string 单位;		
        /// <summary>
        /// 买
        /// </summary>
        public int 买;		
        /// <summary>
        /// 套餐买
        /// </summary>
        public int 套餐买;		
        /// <summary>
        /// 单买
        /// </summary>
        public int 单买;		
        /// <summary>
        /// 送
        /// </summary>
        public int 送;		
        /// <summary>
        /// 出品总计
        /// </summary>
        public int 出品总计;

        public RptOrderSum() { }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public RptOrderSum[] GetAll(DateTime start, DateTime end)
        {
            string curDate = new AppFun().GetCurBalanceDate();
            // Lines with an empty OrderSerialNumber count as package purchases, and all others as
            // single purchases. For example, 3 bought singly, 2 inside packages and 1 given away
            // give 买 5, 套餐买 2, 单买 3, 送 1 and 出品总计 6. Canceled lines are already filtered out, so
            // every remaining line adds to the total.
            string sql = "SELECT d.ProduceSite 出品点,t.TypeName 类别, g.GoodsName 菜品,SUM(CASE  WHEN d.IsPresent = 0 then d.GoodsCount ELSE 0 END) 买, "
                        + " SUM(CASE  WHEN d.IsPresent = 0 AND OrderSerialNumber = '' then d.GoodsCount ELSE 0 END) 套餐买, "
                        + " SUM(CASE  WHEN d.IsPresent = 0 AND OrderSerialNumber != '' then d.GoodsCount ELSE 0 END) 单买, "
                        + " SUM(CASE  WHEN d.IsPresent = 1 then d.GoodsCount ELSE 0 END) 送,"
                        + " SUM(CASE  WHEN d.IsCanceled = 0 then d.GoodsCount ELSE 0 END) 出品总计,g.Unit 单位 FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders a ON d.OrderID = a.ID " 
                        + " INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID "
                        + " Where ((d.ProduceSerialNumber IS NOT NULL or d.ProduceSerialNumber != '') AND d.IsCanceled = 0 "
                        + " AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            // Only the start date is checked, as a yyyy-MM-dd string, so a range that merely ends
            // on the current day does not add unsettled orders.
            if (start.ToString("yyyy-MM-dd") == curDate)
            {
                // This OR stands outside the first bracketed condition, so unsettled lines are
                // taken whatever their BalanceDate.
                sql += " or ((d.ProduceSerialNumber IS NOT NULL or d.ProduceSerialNumber != '') AND d.IsCanceled = 0 AND a.IsBalance = 0)";
            }
            // DisplayOrder is in the GROUP BY so that it can be used in ORDER BY.
            sql += " GROUP BY t.TypeName,t.DisplayOrder,g.GoodsName,g.Unit,d.ProduceSite ORDER BY t.DisplayOrder";
            
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                List<RptOrderSum> rst = new List<RptOrderSum>();
                while (rd.Read())
                {
                    RptOrderSum record = new RptOrderSum();
                    record.LoadToFieldsEx(rd);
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
