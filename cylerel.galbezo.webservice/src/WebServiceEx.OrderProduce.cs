/*
 * Web methods that carry an order from placement through kitchen tickets, dispatch and billing.
 * Most methods catch every exception and return its message, so an empty string means success.
 * Detail rows share one lifecycle: Order_Replace inserts them with Status 已落单, Produce_PrintOrder
 * moves them to 已出单 after a ticket prints, SendGoods_Send stamps the SendUser fields, and
 * SendGoods_Cancel clears them again. Scanned order numbers carry a one-character prefix that is
 * stripped before lookup, so "F123" searches for serial number 123.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.ComponentModel;
using System.EnterpriseServices;
using System.Data;
using cylerel.dal;
using cylerel.log;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string Order_Replace(OpOrdersEx main, OpOrderDetailEx[] details, SyEmployeeEx dutyUser, ClientInfo client)
        {
            // Stays empty unless an exception is caught, so the caller reads "" as success.
            string res = "";
            // One timestamp is shared by the order code, CreateTime and every detail's OrderTime,
            // so they all match exactly.
            var dt = DateTime.Now;
            var dataList = new List<OpOrderDetailEx>();
            dataList.AddRange(details);

            try
            {
                #region 取得房台数据
                // Only the room ID from the client is trusted; the room is reloaded to read its
                // current state and open-room code.
                RmRoomEx room = new RmRoomEx { ID = main.RoomID };
                room.Load();
                if ( room.RoomStateID != (int)EnumRoomState.开房 && room.RoomStateID != (int)EnumRoomState.消费)
                    throw new Exception("房台不是消费状态,无法下单!");

                // The open-room record is looked up by the room's current code; its CheckOutMode
                // later decides whether tickets print.
                var openroom = new OpOpenRoomEx { OpCode = room.RoomOpCode }; openroom.Load("OpCode");

                var siteRooms = new BaProductSiteRoomEx { RoomID = main.RoomID }.LoadAll("RoomID");
                if (siteRooms == null || siteRooms.Length == 0)
                    throw new Exception("房台未设置出品点");
                #endregion

                #region 过滤出要打印的出品点
                // Only non-main product sites are kept, and this filtered list is what
                // StockQty_Update receives.
                siteRooms = siteRooms.Where(item => item.ProductSite.IsMain == false).ToArrayEx();
                #endregion

                #region 更新数量
                // Gives twelve digits, two each for year, month, day, hour, minute and second, so
                // 14:05:09 ends the code with 140509; two replacements within the same second get
                // the same code.
                main.OrderCode = dt.ToString("yyMMddHHmmss");
                main.CreateTime = dt;
                main.PosID = null;
                // Clearing the ID and marking the object added makes Save insert a new header
                // instead of updating the one the client sent.
                main.ID = 0;
                main.MarkAdded();
                // The header must be saved before the details, because each detail takes main.ID
                // as its OrderID.
                main.Save();
                StockQty_Update(dataList, siteRooms);

                foreach (var item in dataList)
                {
                    // Each incoming detail is turned into a new row in the same way as the header,
                    // with a zero ID before MarkAdded.
                    item.ID = 0;
                    item.OrderID = main.ID;
                    item.OrderTime = dt;
                    item.Status = "已落单";
                    item.MarkAdded();
                    item.Save();

                }
                #endregion

                #region 打印订单
                // Orders under the 先收银后出品 checkout mode are not printed here.
                if (openroom.CheckOutMode != "先收银后出品") OrderPrint(main, client);

                #endregion
                // The log line records the new header ID, not the order being replaced.
                cylerel.log.Log.Write("换单操作:房台" + room.RoomName + ",总单号:" + main.ID + ",授权人:" + dutyUser.EmpName);
            }
            catch (Exception ex) { res = ex.Message; }

            return res;
        }

        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public OpOrderDetailEx Order_EditPrice(OpOrderDetailEx detail, ClientInfo client)
        {

            // Only the Price and SubTotal columns are written; any other changed field on the
            // detail is ignored.
            try { detail.Update("Price", "SubTotal"); }
            catch (Exception) { return null; }

            // The same object is returned on success and null on any failure, so callers test for
            // null, not for a message.
            return detail;
        }

        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string CheckProduceOrderNo(string orderNo, BaProduceSiteEx produceSite)
        {
            string res = "";
            try
            {
                var detail = new OpOrderDetailEx();
                // The first character is taken as a prefix and dropped; a null or empty orderNo
                // throws here and comes back as the message.
                detail.ProduceSerialNumber = orderNo.Substring(1);
                if (!detail.Exist("ProduceSerialNumber")) throw new Exception("无效单号:" + detail.ProduceSerialNumber);

                var mainDetails = detail.LoadAll("ProduceSerialNumber");

                // The already-sent check and the site check both run only when a produce site is
                // given; without one, only existence and cancellation are checked.
                if (produceSite != null)
                    foreach (var dd in mainDetails)
                    {
                        if (dd.SendUserID != null && !dd.SendUserName.IsEmptyOrNull())
                            throw new Exception("该单已被 " + dd.SendUserName + " 传送");

                    }

                // The number is rejected only when every row is canceled; one live row is enough
                // to pass.
                if (mainDetails.Count(item => !item.IsCanceled) == 0)
                    throw new Exception("该单已全部取消.");

                // The site is taken from the first row only and compared by name with the scanning
                // site.
                if (produceSite != null && mainDetails.First().ProduceSite != produceSite.ProduceSiteName)
                    throw new Exception(detail.ProduceSerialNumber + " 应在 " + mainDetails.First().ProduceSite + " 出品");

            }
            catch (Exception ex)
            {
                res = ex.Message;
            }
            return res;
        }

        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string SendGoods_GetProduceserialNumber(BaProduceSiteEx produceSite, ClientInfo client)
        {
            var ord = new OpOrdersEx();

            // Builds a fresh OpOrdersEx only to ask it for the next serial number waiting at this
            // produce site.
            string newOrderNo = ord.GetSendingProduceSerialNumber(produceSite);

            return newOrderNo;
        }

        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string SendGoods_Send(SyEmployeeEx user, string orderNo, BaProduceSiteEx produceSite, ClientInfo client)
        {
            string res = "";
            try
            {
                // An empty orderNo means "send whatever is next at this site"; otherwise the
                // scanned serial number is sent.
                if (orderNo.IsEmptyOrNull())
                {
                    #region 扫描出品点
                    var ord = new OpOrdersEx();

                    var mainDetails = ord.GetSending(produceSite);
                    if (mainDetails == null || mainDetails.Length == 0) throw new Exception("没有要传送的单号");

                    // Only the first serial-number group is sent per call; the other pending
                    // groups stay for later calls.
                    var outDetails = mainDetails.GroupBy(item => item.ProduceSerialNumber).First().ToArrayEx();
                    foreach (var dd in outDetails)
                    {
                        // Rows are saved one at a time, so if a later row is already sent, the
                        // rows before it keep their new sender.
                        if (dd.SendUserID != null && !dd.SendUserName.IsEmptyOrNull())
                            throw new Exception("该单已被 " + dd.SendUserName + " 传送");
                        dd.SendUserID = user.ID;
                        dd.SendUserName = user.EmpName;
                        dd.SendTime = DateTime.Now;
                        dd.MarkEdited();
                        dd.Save();
                    }
                    // The "ok:" prefix sets this success reply apart from the bare error messages.
                    res = "ok:流水单号 " + outDetails[0].ProduceSerialNumber + "\r\n传菜人 " + user.EmpName;
                    #endregion

                }
                else
                {
                    #region 扫描流水号
                    var detail = new OpOrderDetailEx();
                    // Same prefix rule as CheckProduceOrderNo: the first character is dropped
                    // before the lookup.
                    detail.ProduceSerialNumber = orderNo.Substring(1);
                    if (!detail.Exist("ProduceSerialNumber")) throw new Exception("无效单号.");

                    var mainDetails = detail.LoadAll("ProduceSerialNumber");
                    if (mainDetails != null)
                        foreach (var dd in mainDetails)
                        {
                            if (dd.SendUserID != null && !dd.SendUserName.IsEmptyOrNull())
                                throw new Exception("该单已被 " + dd.SendUserName + " 传送");

                            dd.SendUserID = user.ID;
                            dd.SendUserName = user.EmpName;
                            dd.SendTime = DateTime.Now;
                            dd.MarkEdited();
                            dd.Save();
                        }
                    res = "ok:流水单号 " + detail.ProduceSerialNumber + "\r\n传菜人 " + user.EmpName;
                    #endregion
                }

            }
            catch (Exception ex)
            {
                res = ex.Message;
            }
            return res;
        }

        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string SendGoods_Cancel(string orderNo)
        {
            string res = "";
            try
            {
                // The prefix picks the target: "M" means an order header by numeric ID, "F" means
                // detail rows by serial number, and any other prefix changes nothing and returns
                // "".
                if (orderNo.StartsWith("M"))
                {
                    OpOrdersEx detail = new OpOrdersEx();
                    // For "M12" the header with ID 12 is used; ToInt32 decides what a non-numeric
                    // rest turns into.
                    detail.ID = orderNo.Substring(1).ToInt32();
                    if (!detail.Exist()) throw new Exception("无效单号.");

                    detail.Load();
                    // Balanced orders are refused with the same message as missing ones, so the
                    // caller cannot tell the two apart.
                    if (detail.IsBalance) throw new Exception("无效单号.");

                    // On a header, cancelling clears the cash user and time, not the send fields
                    // that detail rows use.
                    detail.CashUserName = null;
                    detail.CashUserID = null;
                    detail.CashTime = null;
                    detail.MarkEdited();
                    detail.Save();
                }
                else if (orderNo.StartsWith("F"))
                {
                    OpOrderDetailEx detail = new OpOrderDetailEx();
                    detail.ProduceSerialNumber = orderNo.Substring(1);
                    if (!detail.Exist("ProduceSerialNumber")) throw new Exception("无效单号.");

                    var mainDetails = detail.LoadAll("ProduceSerialNumber");
                    if (mainDetails != null)
                        foreach (var dd in mainDetails)
                        {
                            // Every row with the serial number is reset, whoever sent it, so it
                            // can be sent again.
                            dd.SendUserID = null;
                            dd.SendUserName = null;
                            dd.SendTime = null;
                            dd.MarkEdited();
                            dd.Save();
                        }
                }
            }
            catch (Exception ex)
            {
                res = ex.Message;
            }
            return res;
        }

        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public RoomOrder[] LoadOrderDetail_ByProduce(string produceSite)
        {
            // Passes straight through to RoomOrder, with the site given by name rather than as an
            // object.
            return new RoomOrder().LoadOrderDetail_ByProduce(produceSite);
        }

        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string Produce_PrintOrder(OpOrderDetailEx[] details, string produceSerialNumber, BaProduceSiteEx produceSite, ClientInfo client)
        {
            // Collects exception messages with a trailing space; an empty return means the print
            // succeeded.
            string msg = "";
            bool ok = true;
            try
            {
                if (details != null && details.Length > 0)
                {
                    // With no site given, the site is loaded by the name on the first detail that
                    // has one; First throws if none has a name.
                    if (produceSite == null)
                    {
                        produceSite = new BaProduceSiteEx();
                        produceSite.ProduceSiteName = details.First(item => !item.ProduceSite.IsEmptyOrNull()).ProduceSite;
                        produceSite.Load("ProduceSiteName");

                    }
                    // Cloud printers get one call with PrintCopy passed along, while local
                    // printing loops PrintCopy times itself.
                    if (produceSite.IsYunPrinter)
                    {
                        // An empty serial number asks for the whole-order ticket, keyed by the
                        // order's OpCode; otherwise a ticket for that one serial number is built.
                        if (produceSerialNumber.IsEmptyOrNull())
                        {
                            var printContent = new AppFun().YunPrinterMainContent(details, details[0].Order.OpCode, produceSite);
                            cylerel.galbezo.print.YunProducePrint.print(printContent, produceSite.YunPrinterSN, produceSite.YunPrinterKey, produceSite.YunPrinterServer, produceSite.PrintCopy);
                        }
                        else
                        {
                            var printContent = new AppFun().YunPrinterProduceContent(details, produceSerialNumber, produceSite);
                            cylerel.galbezo.print.YunProducePrint.print(printContent, produceSite.YunPrinterSN, produceSite.YunPrinterKey,produceSite.YunPrinterServer,produceSite.PrintCopy);
                        }
                    }
                    else
                    {
                        // The shared lock stops concurrent requests from mixing their pages on the
                        // local printer while the copies print.
                        lock (PrintLock.SyncRoot)
                        for (int i = 0; i < produceSite.PrintCopy; i++)
                        {
                            if (produceSerialNumber.IsEmptyOrNull())
                            {
                                PrintProduceMain effect = new PrintProduceMain(details, produceSerialNumber, produceSite);
                                effect.Print();
                            }
                            else
                            {
                                PrintProduce effect = new PrintProduce(details, produceSerialNumber, produceSite);
                                effect.Print();
                                cylerel.log.Log.Write("流水号:" + produceSerialNumber + "出品单打印完毕,打印份数：" + produceSite.PrintCopy);
                            }
                        }
                    }
                }
            }
            catch (Win32Exception ex)
            {
                ok = false;
                msg = msg + ex.Message + " ";
            }
            catch (Exception ex)
            {
                ok = false;
                msg = msg + ex.Message + " ";
            }

            // Printing counts are recorded only for serial-number tickets that printed without
            // error; whole-order tickets change no rows.
            if (ok && !produceSerialNumber.IsEmptyOrNull())
            {
                foreach (var item in details)
                {
                    item.PrintCount = item.PrintCount + 1;
                    item.PrintTime = DateTime.Now;
                    // Only rows still in 已落单 move on; rows in any other status keep it, though
                    // their count and time still update.
                    if (item.Status == "已落单") item.Status = "已出单";
                    item.MarkEdited();
                    item.Save();
                }
            }
            return msg;
        }

        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public string OpenRoom_Calc(RmRoomEx room, OpOpenRoomEx openroom, ClientInfo client)
        {
            string msg = "";
            try
            {
                // The room sent by the client is reloaded, so the state check uses stored data.
                room.Load();
                // Unlike Order_Replace, the 打单 state is also allowed here, so a bill can be
                // recalculated while it is being printed.
                if (room.RoomStateID != (int)EnumRoomState.开房 && room.RoomStateID != (int)EnumRoomState.消费 && room.RoomStateID != (int)EnumRoomState.打单)
                    throw new Exception("房间状态错误，请退出系统重进.");

                // When no saved open-room record is supplied, it is found from the room's current
                // open-room code.
                if (openroom == null || openroom.ID == 0)
                {
                    openroom = new OpOpenRoomEx() { OpCode = room.RoomOpCode };
                    openroom.Load("OpCode");
                }

                // Canceled lines are dropped before CalcRoomBill, so they do not count toward the
                // bill.
                var details = LoadOrderDetail_ByRoom(room, client).Where(item => !item.IsCanceled).ToArrayEx();
                AppFun.CalcRoomBill(openroom, details);

                openroom.MarkEdited();
                openroom.Save();

                // Room_Changed runs only after the recalculated bill is saved, so it sees the new
                // totals.
                Room_Changed(room, client);
            }
            catch (Exception ex) { msg = ex.Message; }

            return msg;
        } 

        #region Pos机
        [WebMethod(TransactionOption = TransactionOption.Disabled)]
        public PosReport[] LoadPosReport(ClientInfo client)
        {
            // Returns every PosReport record; the client info is not used.
            return new PosReport().GetAll();
        }
        #endregion
    }
}
