/*
 * Reports canceled order lines whose order's BalanceDate falls in a date range, with room, goods,
 * amount and the people who ordered and canceled each line. GetAll builds one joined query and
 * reads each row by column position into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptOrderCancel : ReadOnlyDataObject<RptOrderCancel>
    {
        public String 流水号;
        public String 房台;
        public String 菜品;
        public int 数量;
        public String 单位;
        public decimal 金额小计;
        public String 点单人赠送人;
        public DateTime 点单时间;
        public DateTime? 出品时间;
        public String 取消人;
        public DateTime? 取消时间;

        public RptOrderCancel[] GetAll(DateTime start, DateTime end)
        {
            // Only the date part of start and end is used, formatted as yyyy-MM-dd, and BETWEEN
            // includes both ends. A line is listed only when its order, room and goods all exist,
            // because every join is an inner join.
            string sql = "SELECT d.ProduceSerialNumber 流水号,r.RoomName 房台,g.GoodsName 菜品,d.GoodsCount 数量,g.Unit 单位, d.SubTotal 金额小计,d.OrderUserName 点单人赠送人,d.OrderTime 点单时间,d.printTime 出品时间,d.CancelUserName 取消人,d.CancelTime 取消时间 " +
                         "FROM dbo.opOrderDetail d INNER JOIN dbo.opOrders a ON d.OrderID = a.ID "+
                         " INNER JOIN dbo.rmRoom r ON a.RoomID = r.ID "+
                         " INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID "+
                         " Where d.IsCanceled = 1 AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";

            IDataReader rd = null;
            try
            {
                rd = mdbHelper.ExecuteReader(sql);
                if (rd == null)
                {
                    // A null reader yields null, not an empty array, so callers must handle both.
                    return null;
                }
                List<RptOrderCancel> items = new List<RptOrderCancel>();
                RptOrderCancel item;
                while (rd.Read())
                {
                    item = new RptOrderCancel();
                    // Columns are read by ordinal, so the SELECT list order must stay in step with
                    // these reads. Serial number, orderer and canceller become "" when null, and
                    // produce and cancel times stay null. The remaining columns are read with no
                    // null check.
                    item.流水号 = rd.IsDBNull(0) ? "" : rd.GetString(0);
                    item.房台 = rd.GetString(1);
                    item.菜品 = rd.GetString(2);
                    item.数量 = rd.GetInt32(3);
                    item.单位 = rd.GetString(4);
                    item.金额小计 = rd.GetDecimal(5);
                    item.点单人赠送人 = rd.IsDBNull(6) ? "" : rd.GetString(6);
                    item.点单时间 = rd.GetDateTime(7);
                    if (rd.IsDBNull(8))
                    {
                        item.出品时间 = null;
                    }
                    else
                    {
                        item.出品时间 = rd.GetDateTime(8);
                    }
                    item.取消人 = rd.IsDBNull(9) ? "" : rd.GetString(9);
                    if (rd.IsDBNull(10))
                    {
                        item.取消时间 = null;
                    }
                    else
                    {
                        item.取消时间 = rd.GetDateTime(10);
                    }
                    items.Add(item);
                }
                return items.ToArray();
            }
            finally
            {
                // Releasing in finally frees the reader on every exit path.
                mdbHelper.ReleaseDataReader(rd);
            }
        }

    }
}
