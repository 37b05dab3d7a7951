/*
 * Sums production-site ingredient quantities derived from each dish's bill-of-materials string.
 * SQL totals ordered counts per dish BOM string and production site. Each BOM string is then split
 * into its entries, and each entry's factor is multiplied by that count. AddGoods merges entries
 * with the same site and item name into one running total.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptGoodsBomSum : ReadOnlyDataObject<RptGoodsBomSum>
    {
        /// <summary>
        /// 出品点
        /// </summary>
        public string 出品点;
        /// <summary>
        /// 菜品
        /// </summary>
        public string 菜品;
        /// <summary>
        /// 单位
        /// </summary>
        public string 单位;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal 数量;


        public RptGoodsBomSum()
        {
        }

        /// <summary>
        /// Orders are chosen by balance date in the closed range [start, end] by date only. Rows
        /// come back with a blank unit, which is later replaced by the unit inside each BOM entry.
        /// </summary>
        public RptGoodsBomSum[] GetAll(DateTime start, DateTime end)
        {
            AppFun fun = new AppFun();
            var gDate = fun.GetCurBalanceDate();

            var sql = "SELECT d.ProduceSite 出品点, g.GoodsBom 菜品,'' as 单位, SUM(CASE  WHEN d.IsCanceled = 0 then d.GoodsCount ELSE 0 END) 数量 FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders a ON d.OrderID = a.ID  INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID  Where ((d.ProduceSerialNumber IS NOT NULL or d.ProduceSerialNumber != '') AND d.IsCanceled = 0 AND g.GoodsBom != '' AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            // Only when start is the current balance date are unbalanced orders added. That OR is
            // outside the date parenthesis, so those orders count whatever their balance date.
            if (start.ToString("yyyy-MM-dd") == gDate)
            {
                sql += " or ((d.ProduceSerialNumber IS NOT NULL or d.ProduceSerialNumber != '') AND d.IsCanceled = 0 AND g.GoodsBom != '' AND a.IsBalance = 0)";
            }
            sql += " GROUP BY g.GoodsBom,d.ProduceSite";
            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                if (reader == null) return null;
                var datas = new List<RptGoodsBomSum>();
                var result = new List<RptGoodsBomSum>();
                while (reader.Read())
                {
                    RptGoodsBomSum it = new RptGoodsBomSum();
                    it.出品点 = reader.GetString(0);
                    it.菜品 = reader.GetString(1);
                    it.单位 = reader.GetString(2);
                    // The summed quantity is read as an Int32 and stored in the decimal field.
                    it.数量 = reader.GetInt32(3);

                    datas.Add(it);
                }
                foreach (var data in datas)
                {
                    // The BOM string is a comma list of "item:factor:unit" entries. Any entry with
                    // fewer than three parts, or a non-decimal factor, throws out of GetAll. For
                    // example, "A:0.5:kg,B:2:pc" with 数量 4 yields A 2 kg and B 8 pc.
                    var datargx = data.菜品.Split(',');
                    foreach (var rgx in datargx)
                    {
                        var d = rgx.Split(':');
                        AddGoods(result, data.出品点, d[0], decimal.Parse(d[1]) * data.数量, d[2]);
                    }
                }

                return result.ToArray();
            }
            finally
            {
                // Runs on success, on the early null return and on exceptions, so the reader is
                // always handed back.
                mdbHelper.ReleaseDataReader(reader);
            }

        }

        /// <summary>
        /// Does a linear search for a row with the same site and item. A duplicate only adds to 数量,
        /// so the unit from the first entry seen is kept.
        /// </summary>
        private void AddGoods(List<RptGoodsBomSum> data, string site, string goods, decimal num, string unit)
        {
            var item = data.FirstOrDefault(i => i.出品点 == site && i.菜品 == goods);
            if (item != null)
            {
                item.数量 += num;
                return;
            }
            else
            {
                item = new RptGoodsBomSum();
                item.出品点 = site;
                item.菜品 = goods;
                item.数量 = num;
                item.单位 = unit;
                data.Add(item);
            }
        }
    } 
}
