using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.ComponentModel;
using cylerel.dal;
using cylerel.galbezo.dal;
using System.Web.Script.Services;
using cylerel.galbezo.print;
using System.Data.SqlClient;

namespace cylerel.galbezo.webservice
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ScriptService]
    [ToolboxItem(false)]
    [System.Web.Services.Protocols.SoapDocumentService]
    public partial class WebServiceEx : AutoGeneration
    {
        #region 库存
        /// <summary>
        /// Confirms stock-in rows and books their quantity into stock and cost price. Rows already
        /// at "C" are skipped, so sending the same rows twice does not add their stock twice.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string StockIn_EditConfirm(StStockIEx[] datas, ClientInfo client)
        {
            // Stays empty unless an exception is caught, so callers treat "" as success.
            string ret = "";
            try
            {
                foreach (var item in datas)
                {
                    // Already confirmed; its stock was booked when it was first confirmed.
                    if (item.Status == "C")
                    {
                        continue;
                    }
                    item.UpdateUser = client.User;
                    item.UpdateTS = System.DateTime.Now;
                    item.Status = "C";
                    item.MarkEdited();
                    // The row is saved as confirmed before stock is touched, so a failure in the
                    // stock update leaves it at "C" with no stock booked.
                    item.Save();

                    // 非回收入库
                    if (item.Qty >= 1 || item.StockInType != "回收入库")
                    {
                        // 更新仓库剩余数量
                        StStockEx stock = new StStockEx();
                        stock.StoreID = item.StockID;
                        stock.GoodsID = item.GoodsID;
                        stock.StockQuantity = item.Qty;
                        // Example: Qty 2 entered in the purchase unit with PurchaseUnitCount 12
                        // adds 24 to stock. Any other unit, or an empty PurchaseUnit, leaves the
                        // quantity as entered.
                        if (item.Unit == item.StGoods.PurchaseUnit && !StringExtend.IsEmptyOrNull(item.StGoods.PurchaseUnit))
                        {
                            // 采购单位转入库单位
                            stock.StockQuantity = stock.StockQuantity * item.StGoods.PurchaseUnitCount;
                        }
                        // The quantity is passed as a signed change for the StoreID/GoodsID pair;
                        // the stock-out methods below pass negative values through the same call.
                        new StStockEx().UpdateStockQty(stock);

                        // 更新商品成本价格
                        this.StGoods_CostpriceUpdate(item, stock.StockQuantity, client);
                    }
                }

            }
            catch (Exception ex)
            {
                // Rows handled before the failing one keep their saved status and stock changes.
                ret = ex.Message;
            }

            return ret;
        }
        #endregion 入库单
        #region 出库单

        /// <summary>
        /// Returns stock-in rows in the date range; the client argument is not used.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public StStockIEx[] StockIn_Query(DateTime start, DateTime end, ClientInfo client)
        {
            return new StStockIEx().StockIn_Query(start, end);
        }

        /// <summary>
        /// The bill number is set on a blank entity and the field name is passed to LoadAll, so
        /// every row of that bill comes back as one array.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public StStockIEx[] StockIn_QueryByBillNo(string billNo, ClientInfo client)
        {
            StStockIEx item = new StStockIEx();
            item.StockInCode = billNo;

            // The field name given here must match the property set above.
            return item.LoadAll("StockInCode");
        }

        /// <summary>
        /// Returns stock-out rows in the date range; the client argument is not used.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public StStockOEx[] StockOut_Query(DateTime start, DateTime end, ClientInfo client)
        {
            return new StStockOEx().StockOut_Query(start, end);
        }

        /// <summary>
        /// Same lookup pattern as StockIn_QueryByBillNo, keyed on StockOutCode.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public StStockOEx[] StockOut_QueryByBillNo(string billNo, ClientInfo client)
        {
            StStockOEx item = new StStockOEx();
            item.StockOutCode = billNo;

            return item.LoadAll("StockOutCode");
        }

        /// <summary>
        /// Creates stock-out rows from a grid. Rows with missing fields inherit them from the first
        /// complete row. Each source/destination pair gets its own bill number. Rows are saved
        /// already confirmed, and goods are moved from source to destination at once.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string StockOut_Add(StStockOEx[] datas, ClientInfo client)
        {
            string ret = "";
            try
            {
                // A null array is rejected here. An empty array gets past this check and fails at
                // the complete-row check below.
                if (datas == null)
                {
                    throw new Exception("没有出库数据!");
                }

                // 首先查找一行完整数据
                StStockOEx first = datas.FirstOrDefault(item => item.SrcStockID > 0 && item.DesStockID > 0
                    && !StringExtend.IsEmptyOrNull(item.StockOutDate) && !StringExtend.IsEmptyOrNull(item.DutyUser));
                // A complete row has both warehouse IDs above zero and a non-empty date and
                // responsible user. Without one there is nothing to copy into the blank fields.
                if (first == null)
                {
                    throw new Exception("请至少输入一行完整入库数据!");
                }

                // 查找每行空白行
                foreach (var item in datas)
                {
                    // Each field is filled on its own. A row with only its source blank keeps its
                    // own destination, and so can land in a different group below.
                    if (item.SrcStockID == 0)
                    {
                        item.SrcStockID = first.SrcStockID;
                        item.SrcStockName = first.SrcStockName;
                    }
                    if (item.DesStockID == 0)
                    {
                        item.DesStockID = first.DesStockID;
                        item.DesStockName = first.DesStockName;
                    }
                    if (StringExtend.IsEmptyOrNull(item.StockOutDate))
                    {
                        item.StockOutDate = first.StockOutDate;
                    }
                    if (StringExtend.IsEmptyOrNull(item.DutyUser))
                    {
                        item.DutyUser = first.DutyUser;
                    }
                }

                // 生成相同来源与去向出库单编码
                var ps = from item in datas group item by new { SrcStockID = item.SrcStockID, DesStockID = item.DesStockID } into g select g;

                // One new code is drawn per distinct (SrcStockID, DesStockID) pair. For example,
                // rows A→B, A→B, A→C get two codes: one shared by the two A→B rows, and one for
                // A→C.
                foreach (var sd in ps)
                {
                    // 生成出库单编码
                    string StockOutCode = new SyConfigEx().LoadStockOutNumber();

                    foreach (var item in sd)
                    {
                        // Every row in the group shares the code drawn for its pair.
                        item.StockOutCode = StockOutCode;
                        item.CreateUser = client.User;
                        item.CreateTS = System.DateTime.Now;
                        item.UpdateUser = item.CreateUser;
                        item.UpdateTS = item.CreateTS;
                        // Rows are created already confirmed, which is why stock is moved straight
                        // away instead of waiting for StockOut_EditConfirm.
                        item.Status = "C";

                        item.MarkAdded();
                        item.Save();

                        // 更新仓库剩余数量
                        StStockEx stock = new StStockEx();
                        stock.StoreID = item.SrcStockID;
                        stock.GoodsID = item.GoodsID;
                        // The source loses the quantity. With Qty 3 in a purchase unit of count
                        // 10, the source gets -30 and the destination below gets +30.
                        stock.StockQuantity = -item.Qty;
                        if (!StringExtend.IsEmptyOrNull(item.StGoods.PurchaseUnit) && item.Unit == item.StGoods.PurchaseUnit)
                        {
                            // 采购单位转入库单位
                            stock.StockQuantity = stock.StockQuantity * item.StGoods.PurchaseUnitCount;
                        }
                        new StStockEx().UpdateStockQty(stock);

                        // 更新仓库剩余数量
                        StStockEx des = new StStockEx();
                        des.StoreID = item.DesStockID;
                        des.GoodsID = item.GoodsID;
                        // The destination gains the same amount the source lost, so the total
                        // across warehouses is unchanged.
                        des.StockQuantity = item.Qty;
                        if (!StringExtend.IsEmptyOrNull(item.StGoods.PurchaseUnit) && item.Unit == item.StGoods.PurchaseUnit)
                        {
                            // 采购单位转入库单位
                            des.StockQuantity = des.StockQuantity * item.StGoods.PurchaseUnitCount;
                        }
                        new StStockEx().UpdateStockQty(des);
                    }
                }
            }
            catch (Exception ex)
            {
                // Groups and rows already saved before the failure stay saved, along with their
                // stock moves.
                ret = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Deletes a stock-out row after returning its goods from the destination to the source
        /// warehouse.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string StockOut_Del(StStockOEx data, ClientInfo client)
        {
            string ret = "";
            try
            {
                // Warehouses and quantity come from the stored row loaded by ID, not from the
                // passed data. The unit conversion checks below, however, read Unit and StGoods
                // from the passed data.
                StStockOEx item = new StStockOEx();
                item.ID = data.ID;
                item.Load();

                // 更新物品剩余库存数量源仓库
                StStockEx src = new StStockEx();
                src.StoreID = item.SrcStockID;
                src.GoodsID = item.GoodsID;
                // Positive here because this undoes the earlier deduction from the source.
                src.StockQuantity = item.Qty;
                if (!StringExtend.IsEmptyOrNull(data.StGoods.PurchaseUnit) && data.Unit == data.StGoods.PurchaseUnit)
                {
                    // 采购单位转入库单位
                    src.StockQuantity = src.StockQuantity * data.StGoods.PurchaseUnitCount;
                }
                new StStockEx().UpdateStockQty(src);

                // 更新物品剩余库存数量目的仓库
                StStockEx des = new StStockEx();
                des.StoreID = item.DesStockID;
                des.GoodsID = item.GoodsID;
                // Negative here because this removes what the destination received.
                des.StockQuantity = -item.Qty;
                if (!StringExtend.IsEmptyOrNull(data.StGoods.PurchaseUnit) && data.Unit == data.StGoods.PurchaseUnit)
                {
                    // 采购单位转入库单位
                    des.StockQuantity = des.StockQuantity * data.StGoods.PurchaseUnitCount;
                }
                new StStockEx().UpdateStockQty(des);

                // The passed object, not the reloaded one, is marked deleted and saved.
                data.MarkDeleted();
                data.Save();
            }
            catch (Exception ex)
            {
                // If a stock update has already run when an exception occurs, that change stays in
                // place and the row is not deleted.
                ret = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Un-confirms stock-out rows. For each row it undoes the stock move recorded in the stored
        /// copy, then saves the passed row with status "A" so it can be confirmed again.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string StockOut_Edit(StStockOEx[] datas, ClientInfo client)
        {
            string ret = "";
            try
            {
                foreach (var data in datas)
                {
                    // 取消审核
                    StStockOEx item = new StStockOEx();
                    // Reloading by ID means the undo uses the warehouses and quantity that were
                    // actually booked, even if the client has changed them.
                    item.ID = data.ID;
                    item.Load();

                    // 更新物品剩余库存数量源仓库
                    StStockEx src = new StStockEx();
                    src.StoreID = item.SrcStockID;
                    src.GoodsID = item.GoodsID;
                    // The source gets back what the stored row took from it.
                    src.StockQuantity = item.Qty;
                    if (!StringExtend.IsEmptyOrNull(data.StGoods.PurchaseUnit) && data.Unit == data.StGoods.PurchaseUnit)
                    {
                        // 采购单位转入库单位
                        src.StockQuantity = src.StockQuantity * data.StGoods.PurchaseUnitCount;
                    }
                    new StStockEx().UpdateStockQty(src);

                    // 更新物品剩余库存数量目的仓库
                    StStockEx des = new StStockEx();
                    des.StoreID = item.DesStockID;
                    des.GoodsID = item.GoodsID;
                    // The destination gives up what the stored row added to it.
                    des.StockQuantity = -item.Qty;
                    if (!StringExtend.IsEmptyOrNull(data.StGoods.PurchaseUnit) && data.Unit == data.StGoods.PurchaseUnit)
                    {
                        // 采购单位转入库单位
                        des.StockQuantity = des.StockQuantity * data.StGoods.PurchaseUnitCount;
                    }
                    new StStockEx().UpdateStockQty(des);

                    data.UpdateUser = client.User;
                    data.UpdateTS = System.DateTime.Now;
                    // "A" takes the row out of the "C" state, so StockOut_EditConfirm will book it
                    // again.
                    data.Status = "A";

                    data.MarkEdited();
                    // Saves the client's version, so edited fields take effect on the next
                    // confirm.
                    data.Save();
                }

            }
            catch (Exception ex)
            {
                // Rows handled earlier in the loop are already un-confirmed with their stock
                // undone.
                ret = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Confirms stock-out rows and moves their goods again. It mirrors the moves in
        /// StockOut_Add, but uses the fields of the passed rows.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string StockOut_EditConfirm(StStockOEx[] datas, ClientInfo client)
        {
            string ret = "";
            try
            {
                foreach (var item in datas)
                {
                    // Skipping confirmed rows stops the same transfer from being booked twice.
                    if (item.Status == "C")
                    {
                        continue;
                    }
                    item.UpdateUser = client.User;
                    item.UpdateTS = System.DateTime.Now;
                    item.Status = "C";

                    item.MarkEdited();
                    // Saved before the stock updates, so a later failure leaves the row at "C"
                    // without the move.
                    item.Save();

                    // 更新仓库剩余数量
                    StStockEx stock = new StStockEx();
                    stock.StoreID = item.SrcStockID;
                    stock.GoodsID = item.GoodsID;
                    // Same signed split as StockOut_Add: minus at the source, plus at the
                    // destination.
                    stock.StockQuantity = -item.Qty;
                    if (!StringExtend.IsEmptyOrNull(item.StGoods.PurchaseUnit) && item.Unit == item.StGoods.PurchaseUnit)
                    {
                        // 采购单位转入库单位
                        stock.StockQuantity = stock.StockQuantity * item.StGoods.PurchaseUnitCount;
                    }
                    new StStockEx().UpdateStockQty(stock);

                    // 更新仓库剩余数量
                    StStockEx des = new StStockEx();
                    des.StoreID = item.DesStockID;
                    des.GoodsID = item.GoodsID;
                    des.StockQuantity = item.Qty;
                    if (!StringExtend.IsEmptyOrNull(item.StGoods.PurchaseUnit) && item.Unit == item.StGoods.PurchaseUnit)
                    {
                        // 采购单位转入库单位
                        des.StockQuantity = des.StockQuantity * item.StGoods.PurchaseUnitCount;
                    }
                    new StStockEx().UpdateStockQty(des);
                }

            }
            catch (Exception ex)
            {
                // Rows confirmed before the failure keep their status and stock changes.
                ret = ex.Message;
            }

            return ret;
        }
        #endregion 出库单
        #region 商品统计表

        /// <summary>
        /// Only user and the date range reach the report; dpt and room are not used.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptReservation[] RptReservation_GetAll(System.DateTime start, System.DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptReservation().GetAll(user, start, end);
        }

        /// <summary>
        /// Summary over the date range only; the filter arguments are not used.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptReservationSum[] RptReservationSum_GetAll(System.DateTime start, System.DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptReservationSum().GetAll(start, end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptReservationEdit[] RptReservationEdit_GetAll(System.DateTime start, System.DateTime end, ClientInfo client)
        {
            // Reads operation log entries of this one type in the range; the first argument is
            // passed as null.
            var logs = Op_Log_Get(null, "修改订房人", start, end, client);

            // Turns each log entry into a report row.
            return new RptReservationEdit().ConvertTo(logs);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptOrder[] RptOrder_GetAll(System.DateTime start, System.DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            // Date range only; the filter arguments are not used.
            return new RptOrder().GetAll(start, end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptOrder[] RptOrder_GetOne(System.DateTime start, System.DateTime end, string goodsName)
        {
            return new RptOrder().GetOne(start, end, goodsName);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptOrderSum[] RptOrderSum_GetAll(System.DateTime start, System.DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            // Date range only; the filter arguments are not used.
            return new RptOrderSum().GetAll(start, end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptOrderSell[] RptOrderSell_GetAll(System.DateTime start, System.DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            // Date range only; the filter arguments are not used.
            return new RptOrderSell().GetAll(start, end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptGoodsBomSum[] RptGoodsBomSum_GetAll(System.DateTime start, System.DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            // Date range only; the filter arguments are not used.
            return new RptGoodsBomSum().GetAll(start, end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptPresent[] RptPresent_GetAll(DateTime start, DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            // Date range only; the filter arguments are not used.
            return new RptPresent().GetAll(start, end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptPresentSum[] RptPresentSum_GetAll(DateTime start, DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            // Date range only; the filter arguments are not used.
            return new RptPresentSum().GetAll(start, end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptOrderCancel[] RptOrderCancel_GetAll(DateTime start, DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            // Date range only; the filter arguments are not used.
            return new RptOrderCancel().GetAll(start, end);
        }

        #endregion 前台统计表
        #region 打印报表

        /// <summary>
        /// Print-report data over the date range; the filter arguments are not used.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptPos[] RptPos_GetAll(System.DateTime start, System.DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptPos().GetAll(start, end);
        }
        /// <summary>
        /// Bill print data over the date range; the filter arguments are not used.
        /// </summary>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptBill[] RptBill_GetAll(System.DateTime start, System.DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptBill().GetAll(start, end);

        }
        #endregion 打印报表

    }
}
