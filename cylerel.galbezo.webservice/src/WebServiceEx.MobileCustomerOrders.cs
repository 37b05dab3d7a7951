/*
 * Handles the customer order list kept for each room visit. A submission replaces the quantities
 * of the listed goods and their package details, a query rebuilds the list as goods with their
 * details nested, and a clear removes every row. Rows are keyed by room ID and the room's current
 * op code. Main goods rows carry PackNo 0, and package detail rows carry the main goods ID in
 * PackNo; this is how the query and the replacement of details find them. A submission is accepted
 * only when the op code sent matches the room's current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.log;
using System.Data;
using cylerel.galbezo.print;
using System.Xml.Serialization;
using System.Web.Script.Serialization;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        static object sLock = new object();

        #region 流水客户端[手持终端V2.0]统一接口

        /// <summary>
        /// Deserializes the submission and builds every row change in memory, saving them only at
        /// the end. So an exception raised while building, such as a wrong op code or a package
        /// group over its limit, saves nothing and returns the exception message; success returns
        /// an empty string. Each submitted goods count replaces the stored count rather than adding
        /// to it.
        /// </summary>
        [WebMethod()]
        public string JSON_Mod_CustomerOrders(string submitMobile)
        {
            string returnString = "";
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                SubmitMobile submitData = serializer.Deserialize<SubmitMobile>(submitMobile);
                RmRoomEx Room = new RmRoomEx().Room_Load(submitData.roomID);
                // The op code ties the request to the room's current visit, so a mismatched code
                // stops the submission before any row is built.
                if(Room.RoomOpCode!=submitData.opCode)
                {
                    throw new Exception("Wrong key");
                }

                MbMemberCardEx card = new MbMemberCardEx();
                // When a card number is sent it is looked up as a member telephone and that
                // member's card is loaded; the number is also stored on every row as InputCard.
                if (!submitData.cardNo.IsEmptyOrNull())
                {
                    MbMemberEx member = new MbMemberEx();
                    member.Telephone = submitData.cardNo;
                    member.Load("Telephone");
                    card.MemberID = member.ID;
                    card.Load("MemberID");
                }

                OpOpenRoomEx openRoom = new OpOpenRoomEx();
                openRoom.RoomID = Room.ID;
                openRoom.OpCode = Room.RoomOpCode;
                // The open-room record is loaded by room and op code because the price rule below
                // takes it together with the room and the goods.
                openRoom.Load("RoomID", "OpCode");

                ClientInfo aa = new ClientInfo();
                List<OpOrderCustomerEx> arrCustomers = new List<OpOrderCustomerEx>();
                foreach(GoodsMobile goodsInfo in submitData.SubmitOrders)
                {
                    OpOrderCustomerEx cusOrder = new OpOrderCustomerEx();
                    cusOrder.OpCode = Room.RoomOpCode;
                    cusOrder.RoomID = Room.ID;
                    cusOrder.OrderType = submitData.orderType;
                    cusOrder.InputCard = submitData.cardNo;
                    cusOrder.PackNo = 0; //普通商品直接填0即是
                    cusOrder.GoodsID = goodsInfo.ID;
                    // A main row is unique per op code, goods and PackNo 0, so an existing row is
                    // loaded and edited instead of being added a second time.
                    if(cusOrder.Exist("OpCode","GoodsID","PackNo"))
                    {
                        cusOrder.Load("OpCode", "GoodsID", "PackNo");
                        cusOrder.MarkEdited();
                    }
                    else
                    {
                        cusOrder.MarkAdded();
                    }
                    cusOrder.GoodsCount = goodsInfo.GoodsCount;
                    // A count of zero turns the row into a deletion, and its package details are
                    // removed below as well.
                    if (cusOrder.GoodsCount==0) cusOrder.MarkDeleted();
                    cusOrder.GoodsDetailCount = 0; //单品填0
                    OpGoodsEx goods = new OpGoodsEx { ID = goodsInfo.ID };
                    goods.Load();
                    // The price comes from the room-specific pricing rule, and SubTotal is price
                    // times count, for example 25 × 3 = 75.
                    cusOrder.Price = AppFun.JudgeRommGoodsPrice(Room, openRoom, goods);
                    cusOrder.SubTotal = cusOrder.Price * cusOrder.GoodsCount;
                    cusOrder.Remarks = goodsInfo.Remarks;
                    cusOrder.GroupName = ""; //单品无分组信息
                    cusOrder.IsFixed = false;
                    arrCustomers.Add(cusOrder);

                    bool hasDetails = goodsInfo.GoodsDetails != null && goodsInfo.GoodsDetails.Length > 0;
                    // Old details are found by PackNo equal to this goods ID and queued for
                    // deletion ahead of any new details. Resubmitting a package therefore swaps
                    // its detail set instead of adding new rows on top, and a zero count leaves no
                    // details behind.
                    if (hasDetails || cusOrder.GoodsCount == 0)
                    {
                        //再次修改套餐或数量为0时,先删除原有的套餐明细
                        OpOrderCustomerEx[] oldDetails = new OpOrderCustomerEx { OpCode = Room.RoomOpCode, PackNo = goodsInfo.ID }.LoadAll("OpCode", "PackNo");
                        if (oldDetails != null)
                        {
                            foreach (OpOrderCustomerEx detail in oldDetails)
                            {
                                detail.MarkDeleted();
                                arrCustomers.Add(detail);
                            }
                        }
                    }
                    // New detail rows are written only for a package that is still ordered.
                    if (hasDetails && cusOrder.GoodsCount > 0)
                    {
                        arrCustomers.AddRange(SetToCustomerOrderDetail(cusOrder, goodsInfo.GoodsDetails));
                    }
                }
                // Rows are saved in list order for each goods item: the main row first, then the
                // deletions of old details, then the new details.
                arrCustomers.ForEach(item =>
                {
                    item.Save();
                });
            }
            catch (Exception ex)
            {
                returnString = ex.Message;
            }
            return returnString;
        }
        /// <summary>
        /// Turns the package selections of one main row into detail rows. Groups other than the one
        /// named 套餐 are checked first: the detail counts in a group may not exceed the GroupCount
        /// of its first item, so counts 1 and 2 in a group whose GroupCount is 2 total 3 and throw.
        /// Every detail row is new and is tied to the main row through PackNo = main GoodsID. It
        /// carries its quantity in GoodsDetailCount, with GoodsCount, Price and SubTotal all zero,
        /// so the package is priced only on the main row.
        /// </summary>
        private OpOrderCustomerEx[] SetToCustomerOrderDetail(OpOrderCustomerEx mainOrder, GoodsDetailMobile[] subDetails)
        {
            //套餐数量验证
            var grouping = subDetails.GroupBy<GoodsDetailMobile, string>(item => { return item.GroupName; });
            foreach (var group in grouping)
            {
                if (group.First().GroupName != "套餐")
                {
                    if (group.Sum(item => item.GoodsDetailCount) > group.First().GroupCount)
                    {
                        throw new Exception(group.First().GroupName + "数量不能大于 " + group.First().GroupCount);
                    }
                }
            }

            List<OpOrderCustomerEx> arrDetails = new List<OpOrderCustomerEx>();
            for (int i = 0; i < subDetails.Length; i++)
            {
                GoodsDetailMobile item = subDetails[i];
                OpOrderCustomerEx customerOrder = new OpOrderCustomerEx();
                customerOrder.OpCode = mainOrder.OpCode;
                customerOrder.RoomID = mainOrder.RoomID;
                customerOrder.OrderType = mainOrder.OrderType;
                customerOrder.InputCard = mainOrder.InputCard;
                customerOrder.PackNo = mainOrder.GoodsID;
                customerOrder.GoodsID = item.ID;
                customerOrder.GoodsCount = 0;
                customerOrder.GoodsDetailCount = item.GoodsDetailCount;
                customerOrder.Price = 0;
                customerOrder.SubTotal = customerOrder.Price * customerOrder.GoodsCount;
                customerOrder.GroupName = item.GroupName;
                customerOrder.IsFixed = item.IsFixed;
                customerOrder.Remarks = item.Remarks;
                customerOrder.MarkAdded();
                arrDetails.Add(customerOrder);
            }
            return arrDetails.ToArrayEx();
        }

        /// <summary>
        /// Returns the visit's rows as a JSON array of main goods, each with its package details
        /// nested. An empty string means there were no rows or an error occurred; errors are logged
        /// rather than returned.
        /// </summary>
        [WebMethod()]
        public string JSON_GetRoomCustomerOrderList(string roomID, string opCode)
        {
            string returnString = "";
            try
            {
                OpOrderCustomerEx orderCustomer = new OpOrderCustomerEx();
                orderCustomer.RoomID = roomID.ToInt32();
                orderCustomer.OpCode = opCode;
                OpOrderCustomerEx[] arrCustomer = orderCustomer.LoadAll("RoomID", "OpCode");
                if (arrCustomer != null)
                {
                    List<GoodsMobile> arrGoods = new List<GoodsMobile>();
                    foreach(OpOrderCustomerEx order in arrCustomer)
                    {
                        // Only PackNo 0 rows become top-level items; detail rows are reached
                        // through their main item below.
                        if(order.PackNo==0)
                        {
                            GoodsMobile goodsmain = new GoodsMobile();
                            goodsmain.ID = order.GoodsID;
                            // Name, unit and type name come from the goods record loaded for each
                            // row, not from the order row itself.
                            OpGoodsEx goodsObj = new OpGoodsEx { ID = order.GoodsID }; goodsObj.Load();
                            goodsmain.Remarks = order.Remarks;
                            goodsmain.GoodsName = goodsObj.GoodsName;
                            goodsmain.GoodsCount = order.GoodsCount;
                            goodsmain.Price = order.Price;
                            goodsmain.GoodsTypeName = goodsObj.GoodsType == null ? "" : goodsObj.GoodsType.TypeName;
                            goodsmain.Unit = goodsObj.Unit;
                            // Details are matched within the rows already loaded, by PackNo equal
                            // to this item's goods ID.
                            OpOrderCustomerEx[] arrDetails = arrCustomer.Where(item => item.PackNo == goodsmain.ID).ToArrayEx();
                            if (arrDetails != null && arrDetails.Count()>0)
                            {
                                List<GoodsDetailMobile> arrSubDetails = new List<GoodsDetailMobile>();
                                foreach (OpOrderCustomerEx detail in arrDetails)
                                {
                                    GoodsDetailMobile goodsDetails = new GoodsDetailMobile();
                                    goodsDetails.ID = detail.GoodsID;
                                    OpGoodsEx goodsDetailObj = new OpGoodsEx { ID = detail.GoodsID }; goodsDetailObj.Load();
                                    goodsDetails.PackGoodsID = goodsmain.ID;
                                    goodsDetails.GoodsDetailCount = detail.GoodsDetailCount;
                                    goodsDetails.Remarks = detail.Remarks;
                                    goodsDetails.GoodsName = goodsDetailObj.GoodsName;
                                    arrSubDetails.Add(goodsDetails);
                                }
                                goodsmain.GoodsDetails = arrSubDetails.ToArray();
                            }
                            arrGoods.Add(goodsmain);
                        }
                    }
                    returnString = this.ToJsonEx(arrGoods.ToArrayEx());
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex.Message);
            }
            return returnString;
        }

        /// <summary>
        /// Marks and saves each row of the room visit as deleted, one at a time. Success returns an
        /// empty string; failure logs the message and returns it.
        /// </summary>
        [WebMethod()]
        public string JSON_ClearRoomCustomerOrders(string roomID, string opCode, string userNo)
        {
            string returnString = "";
            try
            {
                OpOrderCustomerEx orderCustomer = new OpOrderCustomerEx();
                orderCustomer.RoomID = roomID.ToInt32();
                orderCustomer.OpCode = opCode;
                OpOrderCustomerEx[] arrCustomer = orderCustomer.LoadAll("RoomID", "OpCode");
                if (arrCustomer != null && arrCustomer.Length>0)
                {
                    foreach (OpOrderCustomerEx order in arrCustomer)
                    {
                        order.MarkDeleted();
                        order.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                returnString = ex.Message;
                Log.WriteError(ex.Message);
            }
            return returnString;
        }
        #endregion
    }
    
}
