using System;
using System.Collections.Generic;
using cylerel.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 可对存酒信息进行统计
    /// </summary>
    [Serializable]
    public class RptKeep : ReadOnlyDataObject<RptKeep>
    {
        /// <summary>
        /// 存酒编号
        /// </summary>
        public string 存酒编号;
        /// <summary>
        /// 房台
        /// </summary>
        public string 房台;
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
        /// 存酒出品点
        /// </summary>
        public string 存酒出品点;
        /// <summary>
        /// 存酒说明
        /// </summary>
        public string 存酒说明;
        /// <summary>
        /// 操作人
        /// </summary>
        public string 操作人;
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime 操作时间;

        public RptKeep() { }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public RptKeep[] GetAll(DateTime start, DateTime end)
        {
            // The columns are given aliases that match the field names, so LoadToFieldsEx can fill
            // them. Only the balance date is filtered.
            string sql = "SELECT t.KeepNo 存酒编号,t.RoomName 房台,t.ReservationUser 订房人, "
                        + "t.Customer 客人,t.Telphone 联系电话,t.KeepDate 存酒日期,t.ExpireDate 到期日期, t.GoodsName 品名,t.Unit 单位,"
                        + "t.KeepNum 存酒数量,t.RemainNum 现有数量,t.DutyUser 存酒人,t.ProduceSite 存酒出品点,t.Remarks 存酒说明, "
                        + "t.CreateUser 操作人,t.CreateTS 操作时间 "
                        + "FROM dbo.opKeepBeer t "
                        + "WHERE (t.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(sql);
                if (rd == null)
                    return null;

                List<RptKeep> rst = new List<RptKeep>();
                while (rd.Read())
                {
                    RptKeep record = new RptKeep();
                    // If any date column is null, loading it into a non-nullable DateTime field
                    // depends on LoadToFieldsEx.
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
