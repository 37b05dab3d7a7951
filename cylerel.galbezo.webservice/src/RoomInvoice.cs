using System;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 消费机打印的发票(一笔收银单一张)
    /// </summary>
    [Serializable]
    public class RoomInvoice
    {
        /// <summary>
        /// 房台
        /// </summary>
        public string RoomName;
        /// <summary>
        /// 收银单号
        /// </summary>
        public string PosCode;
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal TotalAmount;
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal TruePayAmount;
        /// <summary>
        /// 付款方式明细
        /// </summary>
        public OpPosDetailEx[] PosDetails;
        /// <summary>
        /// 收银时间
        /// </summary>
        public DateTime PosTime;

        public RoomInvoice()
        {
        }
    }
}
