/*
 * Lists recycle stock-in entries: stStockI rows with StockInType '回收入库' whose StockInDate falls
 * between the two dates, inclusive. Each row becomes one RptRecyle, filled by matching its Chinese
 * column aliases to the field names.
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
    public class RptRecyle : ReadOnlyDataObject<RptRecyle>
    {
        public RptRecyle(){
            
        }
        /// <summary>
        /// Read from StockInDate but declared as a string, unlike 操作时间, which is a DateTime.
        /// </summary>
        public string 回收时间;
        public string 回收单号;
        public string 回收点;
        public string 回收人;
        public string 货品;
        public string 单位;
        public decimal 数量;
        /// <summary>
        /// Filled from s.Remarks, the only room information this query returns.
        /// </summary>
        public string 房台;
        public string 操作人;
        public DateTime 操作时间;

        public RptRecyle[] GetAll(DateTime start, DateTime end)
        {
            string sql = "SELECT s.StockInDate 回收时间, s.StockInCode 回收单号,s.StockName 回收点,s.DutyUser 回收人,s.GoodsName 货品,"
                    + "s.Unit 单位,s.Qty 数量, s.Remarks 房台,s.CreateUser 操作人,s.CreateTS 操作时间 "
                    + " FROM dbo.stStockI s WHERE s.StockInType = '回收入库' AND s.StockInDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";

            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                // A null reader returns null, while no rows give an empty array.
                if (reader == null)
                {
                    return null;
                }
                List<RptRecyle> items = new List<RptRecyle>();
                while (reader.Read())
                {
                    var entity = new RptRecyle();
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
