/*
 * Web service methods for room checkout, room state changes, end of business day, credit-account
 * lookups and stored-beer handling. Room_ChangeState only sets the state and hands off to
 * Room_Changed, which saves the room, reloads it and pushes "Room|" plus the serialized room to
 * clients. Room_Pos, Room_ResetEmpty and Room_ResetEmptyAll move rooms through this path. Most
 * string-returning methods catch exceptions and return the message, so an empty string means
 * success. None of the methods open a transaction, so each Save or Update stands on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Security;
using System.Web.Services;
using System.Web.Script.Services;

using cylerel.common;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.log;
using System.Data;



namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        # region 房间服务

        /// <summary>
        /// 房台收银结账
        /// </summary>
        /// <param name="posRoom"></param>
        /// <param name="posMain"></param>
        /// <param name="posDetails"></param>
        /// <param name="orders"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_Pos(RmRoomEx posRoom, OpPosEx posMain, OpPosDetailEx[] posDetails, OpOrdersEx[] orders, ClientInfo client)
        {
            // Stays empty on success; any exception thrown below is caught and its message becomes
            // the return value, so callers treat a non-empty string as a failed checkout.
            string res = "";
           

            try
            {
                // Reloads the room from the database so the state check uses the stored state, not
                // whatever the client sent.
                posRoom.Load();

                // Checkout is only allowed while the room is in 打单, 消费 or 收银; any other state
                // means the client's view is out of date.
                if (posRoom.RoomStateID != (int)EnumRoomState.打单 && posRoom.RoomStateID != (int)EnumRoomState.消费
                    && posRoom.RoomStateID != (int)EnumRoomState.收银)
                {
                    throw new Exception("房台状态错误,请退出系统重新登录!");
                }

                // The open-room record is found through the room's current operation code; its
                // CheckOutMode later decides ticket printing and the final room state.
                OpOpenRoomEx openroom = new OpOpenRoomEx();
                openroom.OpCode = posRoom.RoomOpCode;
                openroom.Load("OpCode");

                // Stops the same orders from being posted twice.
                if (new OpOrdersEx().IsOrderPosed(orders))
                {
                    throw new Exception("该账单已经收银!");
                }
                                
                // The header gets a new pos number and is inserted first, so its ID exists before
                // the payment details that point to it are saved.
                posMain.PosCode = new SyConfigEx().LoadPosNumber();
                posMain.UpdateTime = DateTime.Now;
                posMain.MarkAdded();
                posMain.Save();

                // Built as "PayModeName:Amount," per detail; for example, two details Cash 100 and
                // Card 50 give "Cash:100,Card:50," with a trailing comma.
                string subSummary = ""; //收银方式明细
                               
                foreach (OpPosDetailEx paydetail in posDetails)
                {                                        
                    // Only details that carry a member card number debit a card; other pay modes
                    // are saved as they are.
                    if (!paydetail.MemberCard.IsEmptyOrNull())
                    {
                        string result;
                        MbCardEx card = new MbCardEx();
                        card.CardNo = paydetail.MemberCard;
                        card.Load("CardNo");

                       
                        //普通收银时卡扣款       
                        result = Card_Deduct(card, paydetail.Amount, client.User, posRoom.RoomName + "消费扣款", client);
                        // Card_Deduct signals success with an "ok" prefix; any other result is
                        // thrown and ends the checkout, while the header and details already saved
                        // above stay as written.
                        if (!result.StartsWith("ok")) throw new Exception(result);
                        // Drops the two-letter "ok" prefix; the remainder is the deduction serial
                        // number, which is kept in the detail's Remarks.
                        result = result.Substring(2);
                        //返回流水号在备注里（流水号包含扣款站，以示区别）
                        paydetail.Remarks = result;
                        
                    }


                    // Links each payment detail to the header saved above.
                    paydetail.PosID = posMain.ID;
                    paydetail.MarkAdded();
                    paydetail.Save();

                    subSummary = subSummary + paydetail.PayModeName + ":" + paydetail.Amount + ",";
                }
                // The summary can only be written after the loop has built it, so the header is
                // updated a second time, and only for this column.
                posMain.SubSummary = subSummary;
                posMain.Update("SubSummary");
                //更新账单状态为已收银
                new OpOrderDetailEx().OrderPosed(posMain.ID, orders);

                //查询订单是否还有没有打印过的菜，等于0表示没有打印
                if (openroom.CheckOutMode == "先收银后出品" && orders != null)
                {
                    // In 先收银后出品 mode, ticket printing happens at checkout, so each order that
                    // still has unprinted items is printed here.
                    foreach (OpOrdersEx order in orders)
                    {
                        OpOrderDetailEx ods = new OpOrderDetailEx();
                        ods.OrderID = order.ID;

                        // Keeps the order's detail rows with PrintCount 0; if at least one exists,
                        // the whole order is printed once through OrderPrint.
                        OpOrderDetailEx[] oods = ods.LoadAll("OrderID").Where(item => item.PrintCount == 0).ToArrayEx();
                        ods = oods.FirstOrDefault();
                        if (ods != null)
                        {
                            if (ods.PrintCount == 0)
                            {//打印小票
                                OrderPrint(order, client);
                            }
                        }
                    }             
                }

                //处理出品类型为SQL服务器的出菜单显示菜
                BaProductSiteRoomEx sitesearch = new BaProductSiteRoomEx();
                // The room's production-site links are loaded by RoomID; having none is an error,
                // raised after payment has already been recorded.
                sitesearch.RoomID = posRoom.ID;
                BaProductSiteRoomEx[] sites = sitesearch.LoadAll("RoomID");
                if (sites == null || sites.Length == 0)
                {
                    throw new Exception("房台未设置出品点");
                }
                // Picks the main site named 收银; when it exists, every detail line of the posted
                // orders is sent to it.
                BaProductSiteRoomEx site = sites.FirstOrDefault(item => item.ProductSite.ProduceSiteName == "收银" && item.ProductSite.IsMain);
                if (site != null)
                {
                    // Order IDs are collected as strings to build a single IN filter on OrderID.
                    List<string> lOrderIds = new List<string>();

                    //根据订单IDs查询出菜品明细
                    foreach (OpOrdersEx order in orders)
                    {
                        lOrderIds.Add(order.ID.ToString());
                    }
                    OpOrderDetailEx[] ods = new OpOrderDetailEx().LoadByDescribe(
                        new SqlDescribe("OrderID", CompareOperator.In, lOrderIds.ToArray())).Cast<OpOrderDetailEx>().ToArrayEx();


                    Produce_PrintOrder(ods, "", site.ProductSite, client);
                }
                // Only in 后结 mode does the room move to 收银 here; in other modes its state is left
                // unchanged.
                if (openroom.CheckOutMode == "后结")
                {
                    Room_ChangeState(posRoom, EnumRoomState.收银, client);
                }             
            }
            catch (Exception ex)
            {
                // The error is logged and also returned to the caller.
                Log.WriteError(ex.Message);
                res = ex.Message;
            }

            return res;
        }

        /// <summary>
        /// 恢复房台
        /// </summary>
        /// <param name="room"></param>
        /// <param name="roomOpCode"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_Resume(RmRoomEx room, string roomOpCode,SyEmployeeEx dutyUser, ClientInfo client)
        {
           
            // On success this ends up holding Room_ChangeState's result, which is an empty string.
            string res = "";
             
            try
            {
                // Reloads so the state and open-count checks use stored values.
                room.Load();
                // Only an empty room can be resumed.
                if (room.RoomStateID != (int)EnumRoomState.空房)
                {
                    return "房间状态错误，无法恢复房台";
                }
                // A room with RoomOpenTimes of zero has nothing to resume, so the request is
                // refused.
                if (room.RoomOpenTimes == 0)
                {
                    return "房间今天没有开房，无法恢复房台";
                }

                //修改房间的开房操作号，改成以前未关闭的操作号
                room.RoomOpCode = roomOpCode;

                //修改房台状态为消费中
                res += Room_ChangeState(room, EnumRoomState.消费, client);               
            }
            catch (Exception ex)
            {
                res += ex.Message;
            }
            return res;
        }

        /// <summary>
        /// 更新房间的状态，并发送消息
        /// </summary>
        /// <param name="room"></param>
        /// <param name="state"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_ChangeState(RmRoomEx room, EnumRoomState state, ClientInfo client)
        {
            // Only sets the state; saving and broadcasting are left to Room_Changed, so any other
            // field the caller set on the room is saved too.
            room.RoomStateID = (int)state;
            return Room_Changed(room, client);
        }

        /// <summary>
        /// 更新房间状态，并发送通知
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_Changed(RmRoomEx room, ClientInfo client)
        {
            // MarkEdited makes Save write an update rather than an insert.
            room.MarkEdited();
            room.Save();
            // Reloads through Room_Load so the broadcast carries the stored record instead of the
            // caller's partial object.
            room = new RmRoomEx().Room_Load(room.ID);

            // Clients receive "Room|" followed by this serialized room; the send is asynchronous
            // and the method returns an empty string without waiting for it.
            string res = AppFun.Serializer(typeof(RmRoomEx), room);
            this.SendMessageToClientAsync("Room|" + res, client);
            return "";
        }



        /// <summary>
        /// 复位空房
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_ResetEmpty(RmRoomEx room, ClientInfo client)
        {
            // Empty on success, otherwise the error message.
            string res = "";
            try
            {
                //以防客户端数据不正确
                room.Load();
                // The room is reset only when IsAllOrderPosed reports that every order is posted;
                // otherwise the else branch reports outstanding items.
                if (new RmRoomEx().IsAllOrderPosed(room))
                {//true的情况下复位空房
                    // The open-room record is matched on both RoomID and OpCode, and its
                    // UpdateTime is stamped with the reset time.
                    OpOpenRoomEx openroom = new OpOpenRoomEx();
                    openroom.RoomID = room.ID;
                    openroom.OpCode = room.RoomOpCode;
                    openroom.Load("RoomID", "OpCode");
                    openroom.UpdateTime = DateTime.Now;
                    openroom.Update("UpdateTime");
                    //清空房间的账单号
                    room.RoomOpCode = "";
                    // RoomOpCode is cleared before this call, so the saved room holds both the
                    // empty code and the 空房 state.
                    Room_ChangeState(room, EnumRoomState.空房, client);
                    //相关的房间状态     
                    RmRoomEx searchroom = new RmRoomEx();
                    // Linked rooms are those whose Remarks hold this room's name; each is cleared,
                    // its Remarks set to null to drop the link, and set to 空房 as well.
                    searchroom.Remarks = room.RoomName;
                    if (searchroom.Exist("Remarks"))
                    {
                        RmRoomEx[] rooms = (RmRoomEx[])searchroom.LoadAll("Remarks");
                        foreach (RmRoomEx roomex in rooms)//存在相关房间状态联动的房间,一同修改房间状态
                        {
                            roomex.RoomOpCode = "";
                            roomex.Remarks = null;
                            Room_ChangeState(roomex, EnumRoomState.空房, client);
                        }
                    }
                }
                else
                {
                    // Thrown so the catch returns this message to the caller.
                    throw new Exception("房台还有未买单菜品,请买单或取消菜品.");
                }
            }
            catch (Exception ex)
            {
                res += ex.Message;
            }
            return res; 
        }


        /// <summary>
        /// 批量复位空房
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_ResetEmptyAll(RmRoomEx room, ClientInfo client)
        {
            // Collects the message of the first exception; rooms reset before the failure stay
            // reset.
            string res = "";
            try
            {
                RmRoomEx[] rooms = new RmRoomEx().Room_LoadAll();
                foreach (RmRoomEx rof in rooms)
                {
                    // Both halves of the condition reduce to RoomStateID equal to 收银, whatever
                    // TrueCheckOutMode is.
                    if ((rof.TrueCheckOutMode != "后结" && rof.RoomStateID == (int)EnumRoomState.收银)
                        || (rof.TrueCheckOutMode == "后结" && rof.RoomStateID == (int)EnumRoomState.收银))
                    {
                        // Rooms with unposted orders are skipped without any message.
                        if (new RmRoomEx().IsAllOrderPosed(rof))
                        {
                            // Same reset steps as Room_ResetEmpty: stamp the open-room record,
                            // clear the code, set 空房, then clear linked rooms.
                            OpOpenRoomEx openroom = new OpOpenRoomEx();
                            openroom.RoomID = rof.ID;
                            openroom.OpCode = rof.RoomOpCode;
                            openroom.Load("RoomID", "OpCode");
                            openroom.UpdateTime = DateTime.Now;
                            openroom.Update("UpdateTime");
                            //清空房间的账单号
                            rof.RoomOpCode = "";
                            Room_ChangeState(rof, EnumRoomState.空房, client);
                            //相关的房间状态     
                            RmRoomEx searchroom = new RmRoomEx();
                            searchroom.Remarks = rof.RoomName;
                            if (searchroom.Exist("Remarks"))
                            {
                                RmRoomEx[] roomsr = (RmRoomEx[])searchroom.LoadAll("Remarks");
                                foreach (RmRoomEx roomex in roomsr)//存在相关房间状态联动的房间,一同修改房间状态
                                {
                                    roomex.RoomOpCode = "";
                                    roomex.Remarks = null;
                                    Room_ChangeState(roomex, EnumRoomState.空房, client);
                                }
                            }
                        }
                    }
                }               
            }
            catch (Exception ex)
            {
                res += ex.Message;
            }
            return res;
        }



        #endregion 

        /// <summary>
        /// 选择房间到破房间
        /// </summary>
        /// <param name="room"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Room_Broken(RmRoomEx room, ClientInfo client)
        {
            // Clears only the operation code; the state is kept, and the room is saved and
            // broadcast through Room_Changed.
            room.RoomOpCode = "";
            return Room_Changed(room, client);
        }

        #region 营业结束

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string DoBalance(ClientInfo client)
        {
            // Records who triggered end of business and from which address before anything runs.
            Log.Write(client.IPAddr + " " + client.User + "做了营业结束");
            string res = "";
            try
            {
                OpPosEx pos = new OpPosEx();
                // The balance number returned here keys the summary print, the sales calculation
                // and the SMS texts below.
                string retBalanceNumber = pos.DoBalance();
                bool isPrintSumAfterBalance = false;
                SyParamSetEx par = new SystemParam().GetParaByCode("IsPrintSumAfterBalance");
                // Parsed with bool.Parse, so a value other than true or false throws and is
                // returned through the catch below.
                if (par != null) isPrintSumAfterBalance = bool.Parse(par.ParaValue);

                if (isPrintSumAfterBalance)
                {
                    // Any text returned by the summary print is appended to the result.
                    res += Print_ProduceSum(retBalanceNumber, client);
                }

                //计算销售数据
                new OpGoodsEx().CalcSales(retBalanceNumber);

                //刷新客户端收银信息(具体分客户端查询)
                this.SendMessageToClientAsync("Room|ALL", client);

                //营业结束短信通知
                //通知联系人
                string txtBalanceTelPhone = new SystemParam().GetParaByCode("txtBalanceTelPhone", "").ParaValue;
                // Comma-separated phone list; every entry gets the same text built from the
                // balance number, and empty entries such as one after a trailing comma are not
                // skipped.
                if (!txtBalanceTelPhone.IsEmptyOrNull())
                {
                    string[] tels = txtBalanceTelPhone.Split(',');
                    if (tels != null && tels.Length > 0)
                    {
                        string sms = new AppFun().BuildBalanceSms(retBalanceNumber);
                        foreach (string tel in tels)
                        {                           
                            Sms_Build("营业结束", tel, sms, client);
                        }
                    }
                }

                //通知员工的短信单独发送
                txtBalanceTelPhone = new SystemParam().GetParaByCode("txtPresentPhone", "").ParaValue;
                // The second list gets a message built per phone number, and empty entries are
                // skipped.
                if (!txtBalanceTelPhone.IsEmptyOrNull())
                {
                    string[] tels = txtBalanceTelPhone.Split(',');
                    if (tels != null && tels.Length > 0)
                    {
                        foreach (string tel in tels)
                        {
                            if (!tel.IsEmptyOrNull())
                            {
                                string sms = new AppFun().BuildPersonlPresentSms(retBalanceNumber, tel);
                                Sms_Build("营业结束", tel, sms, client);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and appended to whatever the print step already returned.
                Log.WriteError(ex.Message);
                res += ex.Message;
            }

            return res;                 
        }
        #endregion

        #region 挂账查询

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public Jifukuan[] Jifukuan_Query(ClientInfo client)
        {
            Jifukuan jfk = new Jifukuan();

            // Thin wrapper; the query itself is done by Jifukuan.GetJifukuan.
            return jfk.GetJifukuan();
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public Jifukuan Jifukuan_LoadByID(int orderID, ClientInfo client)
        {
            Jifukuan jfk = new Jifukuan();
            // Loads a single credit entry by order ID through Jifukuan.
            return jfk.GetJifukuanByID(orderID);
        }

        #region 存酒取酒管理

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpKeepBeerEx[] KeepBeer_GetAll(DateTime start, DateTime end, ClientInfo client)
        {
            // Thin wrapper; the date-range filtering is done by OpKeepBeerEx.
            return new OpKeepBeerEx().KeepBeer_GetAll(start,end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpPickBeerEx[] PickBeer_GetAll(DateTime start, DateTime end, ClientInfo client)
        {
            // Thin wrapper over OpPickBeerEx for the same date range.
            return new OpPickBeerEx().PickBeer_GetAll(start, end);
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpKeepBeerEx[] KeepBeer_GetAllExpired(ClientInfo client)
        {
            // Which stored items count as expired is decided inside OpKeepBeerEx.
            return new OpKeepBeerEx().KeepBeer_GetAllExpired();
        }

        [WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string KeepBeer_ExpiredInStock(OpKeepBeerEx[] keeps,ClientInfo client)
        {
            // Empty on success, otherwise the error message.
            string res = "";
            try
            {
                //入库数据集
                List<StStockIEx> list = new List<StStockIEx>();
                foreach (OpKeepBeerEx keepbeer in keeps)
                {
                    // Each stored item is marked as stocked and saved right away, even if no
                    // stock-in row is produced for it below.
                    keepbeer.IsStocked = true;
                    keepbeer.Update("IsStocked");

                    //加入入库数据集
                    BaProduceSiteEx ps = new BaProduceSiteEx();
                    ps.ID = keepbeer.ProduceSiteID;
                    ps.Load();
                    // A stock-in row is built only when the production site has a store and the
                    // goods are linked to stock goods.
                    if (ps.StoreID != null)
                    {
                        OpGoodsEx goods = new OpGoodsEx();
                        goods.ID = keepbeer.GoodsID;
                        goods.Load();
                        if (goods.StGoodsID != null)
                        {
                            StStockIEx item = new StStockIEx();
                            item.StockInType = "过期酒入库";
                            item.StockInDate = DateTime.Now.ToString("yyyy-MM-dd");
                            item.StockID = ps.StoreID.Value;
                            item.StockName = ps.Store.StockName;
                            // A fixed provider ID marks these rows as expired-stock intake.
                            item.ProviderID = 999999;//过期酒供应商默认ID
                            item.ProviderName = "过期酒入库";
                            item.GoodsID = goods.StGoodsID.Value;
                            item.GoodsName = goods.StGoods.GoodsName;
                            item.Unit = goods.StGoods.Unit;
                            // Price and subtotal are zero, so the intake adds quantity without
                            // value.
                            item.Price = 0;
                            // Converted to base units; for example, RemainNum 3 with
                            // UnitToBaseUnitNum 12 gives a quantity of 36.
                            item.Qty = keepbeer.RemainNum * goods.UnitToBaseUnitNum;
                            item.SubTotal = 0;
                            item.IsPay = 1;
                            item.DutyUser = client.User;

                            list.Add(item);
                        }
                    }
                }


                // All rows go to StockIn_Add in one call after the loop, including when the list
                // is empty.
                this.StockIn_Add(list.ToArrayEx(), client);
            }
            catch (Exception ex)
            {
                res = ex.Message;
            }
            return res;            
        }

        [WebMethod(TransactionOption=System.EnterpriseServices.TransactionOption.Disabled)]
        public OpKeepBeerEx KeepBeer_Add(OpKeepBeerEx main, ClientInfo client)
        {
            try
            {
                // A new keep number is generated only when the client did not supply one.
                if (main.KeepNo.IsEmptyOrNull())
                {
                    main.KeepNo = new SyConfigEx().LoadKeepNumber();
                }
                //保存数据到数据库
                main.CreateTS = DateTime.Now;
                main.CreateUser = client.User;
           
                // MarkAdded makes Save insert a new record.
                main.MarkAdded();
                main.Save();
                

                // Returns the same object, now holding the keep number and creation fields set
                // above.
                return main;
            }
            catch (Exception ex)
            {
                Log.WriteError(ex.Message);
                // On any failure the error is logged and null is returned, so callers must check
                // for null rather than read a message.
                return null;
            }


        }


        #endregion

        #endregion

    }
}
