/*
 * Lists stock-in rows created within a time window, with their store, supplier, goods type and
 * cost. One join query is mapped row by row onto fields named after its Chinese column aliases.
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
    public class RptStockIn : ReadOnlyDataObject<RptStockIn>
    {
        public RptStockIn(){
            
        }
        public int ID;
        public string 单号;
        public string 库房;
        public string 供应商;
        public string 货品分类;
        public string 货品;
        public string 进货单位;
        public decimal 数量;
        public decimal 进货价格;
        public decimal 小计;
        public string 状态;
        public string 经办人;
        public string 备注;
        public DateTime 进货时间;

        /// <summary>
        /// Filters on CreateTS including the time, so an end of 14:00:00 excludes rows created
        /// later that day.
        /// </summary>
        public RptStockIn[] GetAll( DateTime start,DateTime end)
        {
            // The inner joins to stgoods and stgoodstype drop rows whose goods or goods type is
            // missing. Status 'C' shows as empty and any other status as 待审核.
            string sql = "SELECT s.ID, s.StockInCode 单号,s.StockName 库房,s.ProviderName 供应商,sp.TypeName 货品分类,s.GoodsName 货品,"
                    +"s.Unit 进货单位,s.Price 进货价格,s.Qty 数量, s.SubTotal 小计, case s.Status when 'C' THEN '' ELSE '待审核' end 状态,"
                    +"s.DutyUser 经办人,s.Remarks 备注,s.CreateTS 进货时间 "
                    +" FROM dbo.stStockI s inner join stgoods st on s.GoodsID = st.ID inner join stgoodstype sp on st.GoodsTypeID = sp.id"+ 
                    " WHERE s.CreateTS between '"+start.ToString("yyyy-MM-dd HH:mm:ss")+"' and '"+end.ToString("yyyy-MM-dd HH:mm:ss")+"'";

            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                if (reader == null)
                {
                    // A null reader returns null, while no rows give an empty array.
                    return null;
                }
                List<RptStockIn> items = new List<RptStockIn>();
                while(reader.Read())
                {
                    var entity = new RptStockIn();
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
