/*
 * Payload a mobile client submits to place an order: room, op code, user, member phone, order
 * type, gift flag and the dishes as GoodsMobile entries.
 */
using System;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 移动端提交的点单
    /// </summary>
    public class SubmitMobile
    {
        public SubmitMobile()
        {
        }

        public int roomID { get; set; }
        public string opCode { get; set; }
        public string userNo { get; set; }
        /// <summary>
        /// 会员手机号
        /// </summary>
        public string cardNo { get; set; }
        public string orderType { get; set; }
        public bool isPresent { get; set; }
        public GoodsMobile[] SubmitOrders { get; set; }
    }
}
