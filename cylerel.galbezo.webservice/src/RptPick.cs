/*
 * Lists wine pickups within a balance-date range, together with the keep record each pickup draws
 * from. GetAll runs one join query whose Chinese column aliases equal the field names, so
 * LoadToFieldsEx fills each field by name. Each pickup row produces one RptPick, and the inner
 * join drops pickups whose KeepBeerID matches no keep record.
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
    public class RptPick : ReadOnlyDataObject<RptPick>
    {
        public RptPick(){
            
        }
        /// <summary>
        /// 存酒编号
        /// </summary>
        public string 存酒编号;
        /// <summary>
        /// 订房人
        /// </summary>
        public string 订房人;
        /// <summary>
        /// 客人
        /// </summary>
        public string 客人;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string 联系电话;
        /// <summary>
        /// 存酒日期
        /// </summary>
        public DateTime 存酒日期;
        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime 到期日期;
        /// <summary>
        /// 品名
        /// </summary>
        public string 品名;
        /// <summary>
        /// 单位
        /// </summary>
        public string 单位;
        /// <summary>
        /// 存酒数量
        /// </summary>
        public decimal 存酒数量;
        /// <summary>
        /// 现有数量
        /// </summary>
        public decimal 现有数量;
        /// <summary>
        /// 存酒人
        /// </summary>
        public string 存酒人;
        /// <summary>
        /// 出品点
        /// </summary>
        public string 存酒出品点;
        /// <summary>
        /// 存酒说明
        /// </summary>
        public string 存酒说明;
        /// <summary>
        /// 取酒经办人
        /// </summary>
        public string 取酒人;
        /// <summary>
        /// 取酒数量
        /// </summary>
        public decimal 取酒数量;
        /// <summary>
        /// 取酒时间
        /// </summary>
        public DateTime 取酒日期;
        /// <summary>
        /// 房台
        /// </summary>
        public string 房台;
        /// <summary>
        /// 流水号
        /// </summary>
        public string 流水号;

        /// <summary>
        /// The keep columns repeat on every pickup of the same keep record, so summing 存酒数量 or 现有数量
        /// across rows counts a record once per pickup. 存酒出品点 comes from the keep record, while 房台
        /// and 流水号 come from the pickup.
        /// </summary>
        public RptPick[] GetAll(DateTime start, DateTime end)
        {
            // Filters on the pickup's BalanceDate, not on PickDate or KeepDate. Only the date
            // parts are formatted, and BETWEEN includes both bounds.
            string sql = "SELECT t.KeepNo 存酒编号,t.ReservationUser 订房人, t.Customer 客人,t.Telphone 联系电话,t.KeepDate 存酒日期,t.ExpireDate 到期日期, "
                         + " t.GoodsName 品名,t.Unit 单位,t.KeepNum 存酒数量,t.RemainNum 现有数量,t.DutyUser 存酒人,t.ProduceSite 存酒出品点,t.Remarks 存酒说明, "
                         + " p.DutyUser 取酒人,p.PickNum 取酒数量,p.PickDate 取酒日期,p.RoomName 房台,p.OpCode 流水号 "
                         + " FROM dbo.opPickBeer p inner join dbo.opKeepBeer t on p.KeepBeerID = t.ID"
                         + " WHERE (p.BalanceDate between '"+start.ToString("yyyy-MM-dd")+"' and '"+end.ToString("yyyy-MM-dd")+"')";

            IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(sql);
                // A null reader returns null, while no matching rows give an empty array.
                if (reader == null)
                {
                    return null;
                }
                List<RptPick> items = new List<RptPick>();
                while(reader.Read())
                {
                    var entity = new RptPick();
                    entity.LoadToFieldsEx(reader);
                    items.Add(entity);
                }
                return items.ToArray();
            }
            finally
            {
                // Runs after either return, so the reader is released even when mapping throws.
                mdbHelper.ReleaseDataReader(reader);
            }
        }
    }
}
