/*
 * Adds queries over orders and their detail rows to the opOrders model. GetPosing loads open
 * orders that have no POS and no cashier, and keeps only those with at least one non-canceled
 * detail row, calling IsOrder once per loaded order. GetSending and GetSendingProduceSerialNumber
 * read unsent, produced detail rows for one production site. IsOrderPosed checks a batch of orders
 * for a set PosID.
 */
using System;
using System.Collections.Generic;
using cylerel.dal;

namespace cylerel.galbezo.dal
{
	/// <summary>
	/// OpOrders的ORM扩展模型(可以有自已定义的方法)
	/// OpOrders<=>opOrders
	/// </summary>
	[Serializable]
	public class OpOrdersEx :OpOrders<OpOrdersEx>
	{
        public OpOrdersEx() : base() { }

        /// <summary>
        /// 得到就餐中的订单
        /// </summary>
        public OpOrdersEx[] GetPosing()
        {
            List<OpOrdersEx> lst = new List<OpOrdersEx>();

            string strsql = "select * from oporders a where a.isbalance = 0 and a.posid is null and a.CashUserID is null";

            OpOrdersEx[] orders = new OpOrdersEx().LoadBySql(strsql);
            if (orders != null && orders.Length > 0)
            {
                lst.AddRange(orders);

                // Walks backwards so that RemoveAt does not shift rows still waiting to be
                // checked. With three orders where only the middle one has no detail rows, index 2
                // is kept first, and index 1 is then removed.
                for (int i=orders.Length-1;0<=i && i< lst.Count;i--)
                {
                    if (!IsOrder(lst[i]))
                    {
                        lst.RemoveAt(i);
                    }
                }
            }

            // When LoadBySql gives null or no rows, the list stays empty and the result is built
            // from that empty list.
            return lst.ToArrayEx();
        }


        /// <summary>
        /// 得到制作中的订单
        /// </summary>
        public OpOrderDetailEx[] GetSending(BaProduceSiteEx producesite)
        {
            // Single quotes in the site name are doubled, so A'B is sent as 'A''B'. A null
            // ProduceSiteName becomes an empty string, which matches only rows with an empty
            // ProduceSite. producesite itself must not be null.
            string strsql = @"SELECT a.* FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID 
WHERE b.IsBalance = 0 AND a.IsCanceled = 0 AND a.SendUserName IS NULL AND a.ProduceSerialNumber IS NOT NULL AND a.ProduceSite ='" + (producesite.ProduceSiteName ?? "").Replace("'", "''") + "' ORDER BY a.IsCanceled,a.OrderTime";

            OpOrderDetailEx[] orderDetails = new OpOrderDetailEx().LoadBySql(strsql);

            return orderDetails;
        }


        /// <summary>
        /// 得到制作中的订单的制作顺序号
        /// </summary>
        public string GetSendingProduceSerialNumber(BaProduceSiteEx producesite)
        {
            // TOP 1 PERCENT ordered by OrderTime keeps the earliest rows, rounded up, so 250
            // matching rows give 3.
            string strsql = @"SELECT TOP 1 percent a.ProduceSerialNumber FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID 
WHERE b.IsBalance = 0 AND a.IsCanceled = 0 AND a.SendUserName IS NULL AND a.ProduceSerialNumber IS NOT NULL AND a.ProduceSite ='" + (producesite.ProduceSiteName ?? "").Replace("'", "''") + "' ORDER BY a.OrderTime";

            object obj = mdbHelper.ExcuteScalar(strsql);
            // A null result gives back an empty string rather than null.
            if (obj != null)
            {
                return obj.ToString();
            }

            return "";
        }

        private bool IsOrder(OpOrdersEx order)
        {
            // order.ID is appended as a number, and canceled detail rows are left out of the
            // count.
            string strsql = "select count(*) from oporderdetail a where a.iscanceled = 0 and a.orderid =" + order.ID;
            object obj = mdbHelper.ExcuteScalar(strsql);
            if (obj.ToInt32() == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 订单都已经点菜
        /// </summary>
        public bool IsOrderPosed(OpOrdersEx[] orders)
        {
            // A null or empty array counts as not posed, and in that case no query runs.
            if(orders == null || orders.Length == 0)
            {
                return false;
            }

            string ids = "";
            // For IDs 5, 9 and 12 this builds "5,9,12,", and the TrimEnd below leaves "5,9,12" for
            // the IN list.
            orders.ToListEx().ForEach(i =>
            {
                ids += i.ID + ",";
            });
            ids = ids.TrimEnd(',');

            string strsql = @"select count(*) from oporders a where a.isbalance = 0 AND a.PosID IS NOT NULL AND a.ID in (" + ids + ")";

            object obj = mdbHelper.ExcuteScalar(strsql);
            // Returns true when at least one listed order is unbalanced and has a PosID, not only
            // when all of them do.
            if (obj.ToInt32() == 0)
            {
                return false;
            }

            return true;
        }


    }
}
