/*
 * Records room food orders, gifts of ordered items and swaps of one item for another, keeping
 * stock and production-site printing in step. Room_Present saves a new order with its details,
 * Order_ToPresent marks an item as a gift (and, for an unserved pack, every pack member too), and
 * Order_Change replaces an item's goods and count; each may then print at a production site.
 * Room_Present and Order_Change pass their details through StockQty_Update, which sets cost and
 * production site on each detail and books stock changes in one batch. Every web method catches
 * exceptions and returns the message, or an empty string on success.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Web.Routing;
using System.Web.Security;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.SessionState;
using cylerel.log;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;


namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// WebService 的摘要说明
    /// </summary>
    public partial class WebServiceEx : AutoGeneration
    {

        /// <summary>
        /// Mutates each detail's CostPrice and ProduceSite in place, so callers must save details
        /// after this call for those values to persist; a stock row is only collected when the
        /// room's non-main site for the goods' produce type has a StoreID and the goods link to a
        /// stock item.
        /// </summary>
        private void StockQty_Update(List<OpOrderDetailEx> details, BaProductSiteRoomEx[] produceRooms)
        {
            //更新库存
            //根据出品间分组,每一个出品间对应一个仓库
            List<StStockEx> stks = new List<StStockEx>();
            var details1 = details.GroupBy(item => item.Goods.ProduceTypeID);
            foreach (var g in details1)
            {
                //按出品间全订单详情金额
                foreach (OpOrderDetailEx detail in g.ToArrayEx())
                {

                    // Default cost from the menu price, overwritten below when a stock item is
                    // linked; details with no matching site keep this value.
                    detail.CostPrice = detail.Goods.CostPrice * detail.GoodsCount;

                    //当前订单详情出品间对应出品点
                    var produce = produceRooms.FirstOrDefault(item => item.ProductSite.ProduceTypeID == detail.Goods.ProduceTypeID && !item.ProductSite.IsMain);
                    if (produce == null)
                    {
                        //如果没取到出品点,跳过当前订单详情
                        detail.ProduceSite = "";
                        continue;
                    }

                    detail.ProduceSite = produce.ProductSite.ProduceSiteName;

                    //若此出品点对应仓库不为空,更新库存
                    if (produce.ProductSite.StoreID != null)
                    {
                        if (detail.Goods.StGoodsID != null && detail.Goods.StGoodsID > 0
                             && detail.Goods.StGoodsID != null)
                        {
                            StGoodsEx stGoods = new StGoodsEx();
                            stGoods.ID = detail.Goods.StGoodsID.Value;
                            stGoods.Load();
                            // Stock cost is per base unit, so it is scaled by the conversion: cost
                            // 5, count 2 and UnitToBaseUnitNum 6 give 60.
                            detail.CostPrice = stGoods.CostPrice * detail.GoodsCount * detail.Goods.UnitToBaseUnitNum;

                            //取仓库
                            var stk = new StStockEx();
                            stk.StoreID = produce.ProductSite.StoreID.Value;
                            stk.GoodsID = stGoods.ID;
                            // A negative quantity means consumption: count 2 with 6 base units
                            // each gives -12, while a detail with a negative GoodsCount (as in
                            // Order_Change) yields a positive amount that returns stock.
                            stk.StockQuantity = -detail.GoodsCount * detail.Goods.UnitToBaseUnitNum;
                            stks.Add(stk);
                        }

                    }
                }
            }
            StStockEx st = new StStockEx();
            // One batched call for all collected rows, made even when the array is empty because
            // nothing matched.
            st.UpdateStockQty(stks.ToArrayEx());
        }

        /// <summary>
        /// 提交订单
        /// </summary>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_Present(SyEmployeeEx user, OpOrdersEx orderMain, OpOrderDetailEx[] orderDetails, ClientInfo client)
        {
            // Stays empty on success; any exception text replaces it.
            string err = "";
            DateTime time = DateTime.Now;

            // A separate list over the same detail objects, so cost and site values set by
            // StockQty_Update are seen both by the save loop and in the orderDetails array sent to
            // printing.
            List<OpOrderDetailEx> details = new List<OpOrderDetailEx>();
            details.AddRange(orderDetails);

            try
            {

                RmRoomEx room = new RmRoomEx();
                room.ID = orderMain.RoomID;
                room.Load();
                // Only rooms in the 消费 or 开房 state accept orders; any other state aborts before
                // anything is saved.
                if (room.RoomStateID != (int)EnumRoomState.消费 && room.RoomStateID != (int)EnumRoomState.开房)
                {
                    throw (new Exception("房台不是消费状态,无法下单!"));
                }
                OpOpenRoomEx open = new OpOpenRoomEx();
                open.OpCode = room.RoomOpCode;
                open.Load("OpCode");
                //出品点
                BaProductSiteRoomEx produceRoom = new BaProductSiteRoomEx();
                produceRoom.RoomID = orderMain.RoomID;
                BaProductSiteRoomEx[] produceRooms = produceRoom.LoadAll("RoomID");
                if (produceRooms == null || produceRooms.Length == 0)
                {
                    throw (new Exception("房台未设置出品点"));
                }


                //加载订单详情中删除标记为1的菜品,重新下单
                LoadOrderDetail_ByRoom(room, client);

                // The order code is the current time to the second, so two orders placed in the
                // same second get the same code.
                orderMain.OrderCode = time.ToString("yyMMddHHmmss");
                orderMain.CreateTime = time;
                // The order header is saved first so its ID exists for each detail's OrderID
                // below.
                orderMain.MarkAdded();
                orderMain.Save();

                // Must run before the detail save loop, since it fills CostPrice and ProduceSite,
                // which are saved there.
                StockQty_Update(details, produceRooms);

                foreach (OpOrderDetailEx detail in details)
                {
                    //如果是员工赠送，那么赠送方式为有限超送
                    if (detail.PresentWay == "员工赠送" && user.EmpName.Contains("超送"))
                    {
                        detail.PresentWay = "有限超送";
                    }
                    detail.OrderID = orderMain.ID;
                    detail.OrderTime = time;
                    detail.Status = "已落单";
                    detail.MarkAdded();
                    detail.Save();
                }

                // Records saved before an exception anywhere in this block stay saved; the caller
                // only receives the message.
                Room_ChangeState(room, EnumRoomState.消费, client);

                OrderPrint(orderMain, client);
                //打印出品

                BaProductSiteRoomEx printSiteRoom = produceRooms.FirstOrDefault(item => item.ProductSite.ProduceSiteName == "收银" && item.ProductSite.IsMain);
                if (printSiteRoom != null)
                {
                    Produce_PrintOrder(orderDetails, "", printSiteRoom.ProductSite, client);
                }


            }
            catch (Exception ee)
            {
                Log.WriteError(ee.Message);
                err = ee.Message;

            }

            return err;
        }


        /// <summary>
        /// 赠送
        /// </summary>
        /// <param name="order"></param>
        /// <param name="dutyuser"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Order_ToPresent(RoomOrder order, SyEmployeeEx dutyuser, ClientInfo client)
        {
            string ret = "";
            try
            {
                List<OpOrderDetailEx> details = new List<OpOrderDetailEx>();

                OpOrderDetailEx detail = new OpOrderDetailEx();
                detail.ID = order.OpOrderDetailID;
                detail.Load();
                // Items still in the 已落单 state have not been produced and must be cancelled rather
                // than gifted.
                if (detail.Status == "已落单")
                {
                    throw (new Exception("未出品菜品请取消后再做赠送操作."));
                }
                details.Add(detail);
                // A detail with no production serial number is treated as a pack: its members
                // share OrderID and have PackNo equal to the detail's OrderSerialNumber parsed as
                // an integer, and all of them are marked as gifts too.
                if (String.IsNullOrEmpty(detail.ProduceSerialNumber))
                {
                    OpOrderDetailEx od = new OpOrderDetailEx();
                    od.OrderID = detail.OrderID;
                    od.PackNo = detail.OrderSerialNumber.ToInt32();
                    OpOrderDetailEx[] oos = od.LoadAll("OrderID", "PackNo");
                    details.AddRange(oos);
                    foreach (OpOrderDetailEx o in oos)
                    {
                        o.IsPresent = true;
                        o.OrderTime = DateTime.Now;
                        o.OrderUserName = dutyuser.EmpName;
                        o.PresentWay = dutyuser.PresentWay;
                        o.MarkEdited();
                        o.Save();
                    }
                }
                // The refund check runs before IsPresent is set below, so gifting an item that is
                // already a gift returns no money again; items without a POS ID get no refund.
                if (!detail.IsPresent && order.PosID != null)
                {
                    decimal money = order.SubTotal;
                    Pos_ReturnMoney((int)order.PosID, money, client);
                }
                detail.IsPresent = true;
                detail.OrderTime = DateTime.Now;
                detail.OrderUserName = dutyuser.EmpName;
                detail.PresentWay = dutyuser.PresentWay;
                detail.MarkEdited();
                detail.Save();

                OpOrdersEx order1 = new OpOrdersEx();
                order1.ID = order.OrderID;
                order1.Load();

                //出品点
                BaProductSiteRoomEx produceRoom = new BaProductSiteRoomEx();
                produceRoom.RoomID = order1.RoomID;
                BaProductSiteRoomEx[] produceRooms = produceRoom.LoadAll("RoomID");
                if (produceRooms == null || produceRooms.Length == 0)
                {
                    throw (new Exception("房台未设置出品点"));
                }

                // The room's sites come from the order row loaded by OrderID, not from the
                // RoomOrder argument.
                BaProductSiteRoomEx printSiteRoom = produceRooms.FirstOrDefault(item => item.ProductSite.ProduceSiteName == "收银" && item.ProductSite.IsMain);
                if (printSiteRoom != null)
                {
                    Produce_PrintOrder(details.ToArrayEx(), "", printSiteRoom.ProductSite, client);
                }
            }
            catch (Exception ex)
            {
                ret = ex.Message;
            }
            return ret;
        }


        /// <summary>
        /// 菜品退菜换成另一个菜品
        /// </summary>
        /// <param name="order"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Order_Change(RoomOrder order, OpGoodsEx goods, int count, ClientInfo client)
        {
            string ret = "";
            try
            {
                goods.Load();

                OpOrderDetailEx detail = new OpOrderDetailEx();
                detail.ID = order.OpOrderDetailID;
                detail.Load();

                BaProductSiteRoomEx produceRoom = new BaProductSiteRoomEx();
                produceRoom.RoomID = detail.Order.RoomID;
                BaProductSiteRoomEx[] produceRooms = produceRoom.LoadAll("RoomID");
                // First throws when the room has no non-main site for the new goods' produce type;
                // the exception is caught below and returned before anything is saved.
                BaProductSiteRoomEx printSiteRoom = produceRooms.First(item => item.ProductSite.ProduceTypeID == goods.ProduceTypeID
                    && !item.ProductSite.IsMain);

                // A second load of the same row keeps the pre-change goods and count; it is marked
                // 退回 for printing and stock only and is never saved.
                OpOrderDetailEx detail1 = new OpOrderDetailEx();
                detail1.ID = order.OpOrderDetailID;
                detail1.Load();
                detail1.Remarks = "退回";

                detail.GoodsID = goods.ID;
                detail.GoodsCount = count;
                detail.OrderUserName = order.OrderUser;
                detail.MarkEdited();
                detail.Save();

                // The change slip lists the returned item first and its replacement second.
                OpOrderDetailEx[] oos = new OpOrderDetailEx[] { detail1,detail };


                // Printing is serialized through the shared print lock so concurrent requests do
                // not interleave output.
                lock (PrintLock.SyncRoot)
                {
                    ProduceChangePrint print = new ProduceChangePrint(oos, detail.ProduceSerialNumber,printSiteRoom.ProductSite);
                    print.Print();
                }

                //更新库存
                List<OpOrderDetailEx> details = new List<OpOrderDetailEx>();
                details.Add(detail);
                // Negating the old count makes StockQty_Update add it back: count 2 becomes -2 and
                // books +2 times UnitToBaseUnitNum, while the new item books a deduction.
                detail1.GoodsCount = -detail1.GoodsCount;
                details.Add(detail1);
                StockQty_Update(details, produceRooms);
                // Saved again because StockQty_Update changed CostPrice and ProduceSite after the
                // first save.
                detail.MarkEdited();
                detail.Save();

                // The logged old count is negative here because of the negation above.
                Log.Write(client.User + order.RoomName + " " + detail1.Goods.GoodsName + " " + detail1.GoodsCount + "换成" + detail.Goods.GoodsName + " " + detail.GoodsCount);
            }
            catch (Exception ex)
            {
                ret = ex.Message;
            }

            return ret;
        }

    }
}
