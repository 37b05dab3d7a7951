/*
 * Flattened view of one ordered dish line for the mobile client, copied field by field from a
 * RoomOrder. The array Convert maps orders one to one and turns a null array into an empty one.
 */
using System;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 移动端已点菜品
    /// </summary>
    public class OrdersMobile
    {
        public OrdersMobile()
        {
        }

        public OrdersMobile(RoomOrder order)
            : this()
        {
            // A null order leaves every property at its default.
            if (order == null)
            {
                return;
            }
            OrderID = order.OrderID;
            // The names differ from the source: OrderDetailID comes from OpOrderDetailID, and
            // Remarks (set below) comes from GoodsRemarks.
            OrderDetailID = order.OpOrderDetailID;
            OrderSerialNumber = order.OrderSerialNumber;
            GoodsID = order.GoodsID;
            GoodsName = order.GoodsName;
            GoodsCount = order.GoodsCount;
            Unit = order.Unit;
            Price = order.Price;
            SubTotal = order.SubTotal;
            Remarks = order.GoodsRemarks;
            Status = order.Status;
            OrderUser = order.OrderUser;
            // Only the time of day is kept, as 24-hour "HH:mm:ss" such as 14:05:09; the date is
            // dropped.
            OrderTime = order.OrderTime.ToString("HH:mm:ss");
            PackNo = order.PackNo;
            IsPresent = order.IsPresent;
            IsCanceled = order.IsCanceled;
        }

        public int OrderID { get; set; }
        public int OrderDetailID { get; set; }
        public string OrderSerialNumber { get; set; }
        public int GoodsID { get; set; }
        public string GoodsName { get; set; }
        public int GoodsCount { get; set; }
        public string Unit { get; set; }
        public decimal Price { get; set; }
        public decimal SubTotal { get; set; }
        public string Remarks { get; set; }
        public string Status { get; set; }
        public string OrderUser { get; set; }
        public string OrderTime { get; set; }
        public int PackNo { get; set; }
        public bool IsPresent { get; set; }
        public bool IsCanceled { get; set; }

        public OrdersMobile[] Convert(RoomOrder[] orders)
        {
            if (orders == null)
            {
                return new OrdersMobile[0];
            }
            OrdersMobile[] arr = new OrdersMobile[orders.Length];
            for (int i = 0; i < orders.Length; i++)
            {
                // A null element becomes a default record, not a null entry.
                arr[i] = new OrdersMobile(orders[i]);
            }
            return arr;
        }
    }
}
