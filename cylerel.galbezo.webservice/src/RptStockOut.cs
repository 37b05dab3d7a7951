/*
 * Lists stock-out rows created within a time window, with their source and destination store
 * names, goods type and price. One join query is mapped row by row onto fields named after its
 * Chinese column aliases.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptStockOut : ReadOnlyDataObject<RptStockOut>
    {
        public RptStockOut(){
            
        }
        public int ID;
        public string 单号;
        public string 发出仓库;
        public string 提货仓库;
        public string 货品分类;
        public string 货品;
        public string 单位;
        public decimal 数量;
        public decimal 进货价格;
        public decimal 小计;
        public string 状态;
        public string 经办人;
        public string 备注;
        public DateTime 发货时间;

        /// <summary>
        /// Filters on CreateTS to the second, so both bounds include their time of day. No
        /// StockOutType filter applies, unlike the issue totals in RptStore.
        /// </summary>
        public RptStockOut[] GetAll(DateTime start, DateTime end)
        {
            // The inner joins drop rows without a matching goods or goods type. Status 'C' shows
            // as empty and any other status as 待审核.
            string strSql = "SELECT s.ID,s.StockOutCode 单号,s.SrcStockName 发出仓库,s.DesStockName 提货仓库,sp.TypeName 货品分类,"
                          + "s.GoodsName 货品,s.Unit 单位,s.Qty 数量,s.Price 进货价格,s.SubTotal 小计, case s.Status when 'C' THEN '' ELSE '待审核' end 状态,"
                           + "s.DutyUser 经办人,s.Remarks 备注,s.CreateTS 发货时间 FROM dbo.stStockO s inner join stgoods st on s.GoodsID = st.ID inner join stgoodstype sp on st.GoodsTypeID = sp.id" +
                           " WHERE s.CreateTS between '" + start.ToString("yyyy-MM-dd HH:mm:ss") + "' and '" + end.ToString("yyyy-MM-dd HH:mm:ss") + "'";

            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(strSql);
                if (reader == null)
                {
                    // A null reader returns null, while no rows give an empty array.
                    return null;
                }
                List<RptStockOut> items = new List<RptStockOut>();
                while (reader.Read())
                {
                    var entity = new RptStockOut();
                    entity.LoadToFieldsEx(reader);
                    items.Add(entity);
                }
                return items.ToArray();
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }
        }
    }
}
