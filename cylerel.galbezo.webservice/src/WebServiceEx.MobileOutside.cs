/*
 * Provides mobile and outside-service endpoints: cancelling ordered items, checking gifting
 * limits, WeChat sign-in, openid lookup and template messages, Eleme requests and order-ID checks,
 * short-URL posting, and adding customer orders. Most endpoints wrap their work in a try block and
 * return either a result string or the exception message, so callers tell success from failure by
 * the content. Several read keys and secrets from the system parameter table by code before
 * calling out. JSON_Add_CustomerOrders shares SetToCustomerOrderDetail with the order-modify
 * endpoint, but it adds to existing counts instead of replacing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Data;
using System.Web.Script.Serialization;
using System.IO;
using System.Net;

using cylerel.log;

using cylerel.galbezo.dal;




namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// WebServiceEx 的摘要说明
    /// </summary>
    public partial class WebServiceEx : AutoGeneration
    {
        /// <summary>
        /// Throws when a gift order would break the employee's limits. PresentWay may name more
        /// than one kind, and each kind is checked on its own. For the ratio kind, the amount
        /// already sent plus the new total must stay within ConsumeAmount × PresentRate / 100:
        /// consumption 1000 at rate 10 allows 100, so 60 already sent plus 50 new makes 110 and
        /// throws.
        /// </summary>
        private void ValidatePresentUserLimit(RmRoomEx room, SyEmployeeEx user, RoomOrder[] oldOrders, OpOrderDetailEx[] newOrders, decimal amtSended)
        {
            decimal amt = newOrders.Sum(item => item.SubTotal);
            if (user.PresentWay.Contains("比例") && amtSended + amt > room.ConsumeAmount * user.PresentRate / 100)
            {
                throw new Exception("超出个人比例,可赠送" + room.ConsumeAmount * user.PresentRate / 100 + ";已赠送" + amtSended);
            }

            // UserPresented_Load returns amounts as text; element 0 is compared with the monthly
            // limit and element 1 with the daily one, and decimal.Parse throws if either is not
            // numeric.
            if (user.PresentWay.Contains("金额"))
            {
                string[] numAmt = UserPresented_Load(user, "", null);
                if (amt + decimal.Parse(numAmt[0]) > user.AmountOfMonth)//月额度
                {
                    throw new Exception("超出个人每月金额限制" + user.AmountOfMonth + ";已赠送" + numAmt[0]);
                }
                if (amt + decimal.Parse(numAmt[1]) > user.AmountOfDay)//日额度
                {
                    throw new Exception("超出个人每日金额限制" + user.AmountOfDay + ";已赠送" + numAmt[1]);
                }
            }

            // Each goods rule holds a comma-separated list of goods IDs. The counts of new order
            // lines whose goods appear in that list are summed and compared with both the daily
            // and the monthly number.
            if (user.PresentWay.Contains("物品"))
            {
                SyUserPresentGoodsEx[] rels = UserPresentGoods_Load(user, "", null);
                if (rels != null && rels.Length > 0)
                {
                    string[] ids;
                    decimal sumCount;
                    foreach (SyUserPresentGoodsEx item in rels)
                    {
                        ids = item.GoodsID.Split(',');
                        sumCount = newOrders.Where(item1 => ids.Contain(item1.GoodsID.ToString())).Sum(item2 => item2.GoodsCount);
                        if (sumCount > item.NumOfEveryday)
                        {
                            throw new Exception("超出物品每日数量限制");
                        }
                        if (sumCount > item.NumOfEverymonth)
                        {
                            throw new Exception("超出物品每月数量限制");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the detail rows named in the JSON array and rebuilds them with the counts and
        /// remarks sent, then submits them as a new order through Room_Order. The room and the
        /// order header fields come from the first item's OrderID. Returns the reloaded room as
        /// JSON on success, an empty string for an empty array, or the exception message.
        /// </summary>
        [WebMethod]
        public string JSON_CancelOrders(string cancelOrders, string userNo)
        {
            string result = "";
            try
            {
                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                OrdersMobile[] cancels = jsonSerializer.Deserialize<OrdersMobile[]>(cancelOrders);

                if (cancels == null || cancels.Length == 0)
                {
                    return result;
                }
                OpOrdersEx orderInfo = new OpOrdersEx { ID = cancels[0].OrderID };
                orderInfo.Load();

                RmRoomEx room = new RmRoomEx().Room_Load(orderInfo.RoomID);
                // Cancelling is refused unless the room is in the 开房 or 消费 state.
                if (room.RoomStateID != (int)EnumRoomState.开房 && room.RoomStateID != (int)EnumRoomState.消费)
                {
                    throw new Exception(room.RoomName + " 未开房消费,不能撤单.");
                }

                SyEmployeeEx user = new SyEmployeeEx { UserNo = userNo };
                user.Load("UserNo");

                OpOpenRoomEx openroom = new OpOpenRoomEx { RoomID = room.ID, OpCode = room.RoomOpCode };
                openroom.Load(new string[] { "RoomID", "OpCode" });

                // The client info marks the request as coming from a mobile device under the
                // employee's name.
                ClientInfo clientInfo = new ClientInfo { IPAddr = "移动设备", User = user.EmpName, ClientPort = 80 };

                OpOrdersEx orders = new OpOrdersEx();
                orders.RoomID = room.ID;
                orders.OpCode = room.RoomOpCode;
                orders.OrderType = orderInfo.OrderType;
                orders.CreateUserID = user.ID;
                orders.CreateUserName = user.EmpName;
                orders.InputCard = orderInfo.InputCard;
                orders.PayModeName = orderInfo.PayModeName;

                RoomOrder[] oldOrders = LoadOrderDetail_ByRoom(room, clientInfo);

                int orderSerialNumber = 0;
                // Continues the room's serial numbering: with a highest existing serial of 5, the
                // first cancel line gets 6.
                if (oldOrders != null && oldOrders.Length > 0)
                {
                    orderSerialNumber = oldOrders.Where(item => !item.OrderSerialNumber.IsEmptyOrNull()).Max(item => item.OrderSerialNumber.ToInt32());
                }

                OpOrderDetailEx[] orderDetails = SetToCancelOrderDetail(cancels, user, orderSerialNumber, room, openroom, false);
                result = Room_Order(user, orders, orderDetails, null, clientInfo);
                // The room is reloaded after the order so that the returned JSON shows its state
                // after the cancel.
                room = room.Room_Load(room.ID);

                result = "{ Room:" + ToJsonEx(new RoomMobile[] { new RoomMobile(room) }) + "}";
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            return result;
        }

        /// <summary>
        /// Builds one line per cancel item from its stored detail row, keeping that row's price and
        /// goods but taking the count and remarks that were sent. Serial numbers run on from the
        /// given one, so starting from 5 two items get 6 and 7. SubTotal is price × count, for
        /// example 12 × 2 = 24.
        /// </summary>
        private OpOrderDetailEx[] SetToCancelOrderDetail(OrdersMobile[] orders, SyEmployeeEx user, int orderSerialNumber, RmRoomEx room, OpOpenRoomEx openroom, bool isPresent)
        {
            List<OpOrderDetailEx> orderDetailList = new List<OpOrderDetailEx>();
            for (int i = 0; i < orders.Length; i++)
            {
                OrdersMobile order = orders[i];
                OpOrderDetailEx detaileInfo = new OpOrderDetailEx { ID = order.OrderDetailID };
                detaileInfo.Load();
                detaileInfo.OrderSerialNumber = (orderSerialNumber + 1).ToString();
                detaileInfo.GoodsCount = order.GoodsCount;
                detaileInfo.SubTotal = detaileInfo.Price * (decimal)order.GoodsCount;
                detaileInfo.Remarks = order.Remarks;
                // ID is set to 0, so the line no longer carries the ID of the row it was loaded
                // from.
                detaileInfo.ID = 0;

                orderDetailList.Add(detaileInfo);
                orderSerialNumber++;
            }
            return orderDetailList.ToArrayEx(); ;
        }

        /// <summary>
        /// Posts the long URL as the url form field to the given API and returns the response text
        /// as received.
        /// </summary>
        [WebMethod]
        public string JSON_GetShortUrl(string apiUrl, string longUrl)
        {
            string postData = "url=" + longUrl;
            string result = "";
            WeChat chat = new cylerel.galbezo.webservice.WeChat();
            result = chat.HttpPostData(apiUrl, postData);
            return result;
        }

        /// <summary>
        /// Passes the app key and secret from the system parameters, together with the deserialized
        /// arguments, to the Eleme class's SendRequest. args must be a JSON object, because its
        /// deserialized form is cast to a dictionary; anything else throws and the message is
        /// returned.
        /// </summary>
        [WebMethod]
        public string JSON_ElemeRequest(string apiUrl, string args)
        {
            string result = "";
            try
            {

                string appkey = new SystemParam().GetParaByCode("txtElemeKey").ParaValue;
                string secret = new SystemParam().GetParaByCode("txtElemeSecret").ParaValue;
                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                Dictionary<string, object> parameters = (Dictionary<string, object>)jsonSerializer.DeserializeObject(args);
                result = new cylerel.galbezo.webservice.Eleme().SendRequest(apiUrl, appkey, secret, parameters);
            }
            catch (Exception exc)
            {
                result = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns, comma-separated, the IDs from the list that have no reservation whose
        /// ReservationUser equals them. For example, "a,b,c" with only b stored gives "a,c". Empty
        /// input gives an empty string.
        /// </summary>
        [WebMethod]
        public string JSON_ElemeExistOrderID(string orderIDs)
        {
            string result = "";
            try
            {
                if (!orderIDs.IsEmptyOrNull())
                {
                    string[] ids = orderIDs.Split(',');
                    foreach (string id in ids)
                    {
                        OpReservationEx info = new OpReservationEx();
                        info.ReservationUser = id.DropNullAndEmpty();
                        if (!info.Exist("ReservationUser"))
                            result += id + ",";
                    }
                }
                // Every missing ID is appended with a trailing comma, so the last comma is removed
                // here.
                if (result.EndsWith(","))
                {
                    result = result.TrimEnd(',');
                }
            }
            catch (Exception exc)
            {
                result = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// Exchanges a WeChat OAuth code for the access-token response, using the app ID and secret
        /// from the system parameters, and returns the response body as text.
        /// </summary>
        [WebMethod]
        public string JSON_GetWeChatOpenID(string code)
        {
            string result = "";
            try
            {
                string appid = new SystemParam().GetParaByCode("txtWeChatID").ParaValue;
                string secret = new SystemParam().GetParaByCode("txtWeChatSecret").ParaValue;
                string url = WeChat.ApiUrl("https://api.weixin.qq.com/sns/oauth2/access_token?appid=" + appid + "&secret=" + secret + "&code=" + code + "&grant_type=authorization_code");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                    StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                    result = reader.ReadToEnd();
                }
                catch (WebException e)
                {
                    // An HTTP error status arrives as a WebException; its message becomes the
                    // result, and its response, when there is one, is closed below.
                    response = (HttpWebResponse)e.Response;
                    result = e.Message;
                }

                if (response != null)
                    response.Close();
                request.Abort();
                return result;
            }
            catch (Exception exc)
            {
                result = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// Looks up the employee bound to a WeChat openid and returns a hand-built JSON object with
        /// the name, user number, an empty password field and the names of the user's rights. An
        /// unknown openid gives an empty string.
        /// </summary>
        [WebMethod]
        public string JSON_CheckWeChatOpenID(string openid)
        {
            string result = "";
            try
            {
                StringBuilder userResults = new StringBuilder();
                SyEmployeeEx user = new SyEmployeeEx();
                user.WeChatID = openid;
                Log.Write("微信openid;" + openid);
                if (user.Exist("WeChatID"))
                {
                    Log.Write("用户表中存在;" + openid);
                    user.Load("WeChatID");
                    SyUserRightsEx relInfo = new SyUserRightsEx();
                    relInfo.UserID = user.ID;

                    SyUserRightsEx[] rels = relInfo.LoadAll("UserID");
                    userResults.Append("{");
                    userResults.Append("\"user\":\"");
                    userResults.Append(user.EmpName);
                    userResults.Append("\",");
                    userResults.Append("\"userno\":\"");
                    userResults.Append(user.UserNo);
                    userResults.Append("\",");
                    userResults.Append("\"password\":\"");
                    userResults.Append(string.Empty);
                    userResults.Append("\",");
                    userResults.Append("\"rights\":[");
                    // Each right name is added with a leading comma and the first comma is trimmed
                    // afterwards, so rights A and B become "A","B".
                    string rights = "";
                    foreach (SyUserRightsEx rel in rels)
                    {
                        rights += ",\"" + rel.Rights.RightsName + "\"";
                    }
                    if (rights.Length > 0)
                        rights = rights.TrimStart(',');
                    userResults.Append(rights);
                    userResults.Append("]}");
                }
                return userResults.ToString();
            }
            catch (Exception exc)
            {
                result = exc.Message;
            }
            return result;
        }

        [WebMethod]
        public string JSON_GetWeChatAccessToken()
        {
            return new WeChat().AccessToken;
        }

        /// <summary>
        /// Sends one template message to every user who holds the named right and has a WeChat ID.
        /// An unknown right name throws; that error, like any other, is only logged, and the method
        /// returns an empty string in every case.
        /// </summary>
        [WebMethod]
        public string JSON_SendWeChatTemplateMessageToRights(string strrights, string templateID, string url, string sendData)
        {
            string result = "";
            try
            {
                cylerel.galbezo.dal.SyRightsEx riginfo = new cylerel.galbezo.dal.SyRightsEx { RightsName = strrights };
                if (riginfo.Exist("RightsName"))
                {
                    riginfo.Load("RightsName");
                }
                else
                {
                    throw new Exception("权限不存在");
                }

                cylerel.galbezo.dal.SyUserRightsEx[] infos = new cylerel.galbezo.dal.SyUserRightsEx().LoadBySql("select * from syUserRights where rightsID = " + riginfo.ID);

                if (infos != null && infos.Length > 0)
                {
                    foreach (cylerel.galbezo.dal.SyUserRightsEx item in infos)
                    {
                        if (!item.User.WeChatID.IsEmptyOrNull())
                        {
                            JSON_SendWeChatTemplateMessage(templateID, item.User.WeChatID, url, sendData);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log.WriteError(exc.Message);
            }
            return result;
        }

        /// <summary>
        /// Wraps the data JSON in a message object with the template ID, recipient openid and URL,
        /// serializes it again, and hands that body to SendTemplateMsg. The data must be valid
        /// JSON, or deserialization throws to the caller.
        /// </summary>
        [WebMethod]
        public string JSON_SendWeChatTemplateMessage(string templateID, string openID, string url, string sendData)
        {
            string result = "";
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            TemplateMessage tmm = new TemplateMessage
            {
                template_id = templateID,
                touser = openID,
                url = url,
                data = serializer.DeserializeObject(sendData)
            };

            sendData = serializer.Serialize(tmm);
            WeChat chat = new cylerel.galbezo.webservice.WeChat();
            result = chat.SendTemplateMsg(templateID, openID, "", sendData);
            return result;
        }

        /// <summary>
        /// Returns the room as {"Room":[...]} only when the op code matches the room's current one;
        /// otherwise the thrown error's message is returned.
        /// </summary>
        [WebMethod]
        public string JSON_ChkCustomerOp(string opCode, string roomID)
        {
            string result = "";
            try
            {
                RmRoomEx room = new RmRoomEx().Room_Load(roomID.ToInt32());
                if (room.RoomOpCode != opCode)
                {
                    throw new Exception("地址错误!");
                }
                result = "{ \"Room\":" + ToJsonEx(new RoomMobile[] { new RoomMobile(room) }) + "}";
            }
            catch (Exception exc)
            {
                result = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// Adds submitted goods to the room's customer order list. A goods already listed with
        /// PackNo 0 has the submitted count added to its stored one, so 2 stored plus 3 sent gives
        /// 5; zero-count items are skipped, and price and SubTotal are recomputed from the new
        /// total. Package details are appended as new rows without removing earlier ones. Nothing
        /// is saved until every item has been built, so a package group over its limit saves none
        /// of the submission.
        /// </summary>
        [WebMethod]
        public string JSON_Add_CustomerOrders(string submitMobile)
        {
            string result = "";
            try
            {
                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                SubmitMobile submit = jsonSerializer.Deserialize<SubmitMobile>(submitMobile);

                RmRoomEx room = new RmRoomEx().Room_Load(submit.roomID);
                if (room.RoomOpCode != submit.opCode)
                {
                    throw new Exception("Wrong key");
                }

                MbMemberCardEx cardInfo = new MbMemberCardEx();
                if (!submit.cardNo.IsEmptyOrNull())
                {
                    MbMemberEx memberInfo = new MbMemberEx();
                    memberInfo.Telephone = submit.cardNo;
                    memberInfo.Load("Telephone");
                    cardInfo.MemberID = memberInfo.ID;
                    cardInfo.Load("MemberID");
                }

                OpOpenRoomEx openRoomInfo = new OpOpenRoomEx();
                openRoomInfo.RoomID = room.ID;
                openRoomInfo.OpCode = room.RoomOpCode;
                openRoomInfo.Load(new string[] { "RoomID", "OpCode" });

                ClientInfo clientInfo = new ClientInfo();

                List<OpOrderCustomerEx> resInfo = new List<OpOrderCustomerEx>();
                foreach (var item in submit.SubmitOrders)
                {
                    OpOrderCustomerEx order = new OpOrderCustomerEx();
                    order.OpCode = room.RoomOpCode;
                    order.RoomID = room.ID;
                    order.OrderType = submit.orderType;
                    order.InputCard = submit.cardNo;
                    order.PackNo = 0;
                    if (item.GoodsCount == 0)//如果json中数量为0的跳过
                        continue;
                    order.GoodsID = item.ID;
                    if (order.Exist(new string[] { "OpCode", "GoodsID", "PackNo" }))
                    {
                        order.Load(new string[] { "OpCode", "GoodsID", "PackNo" });
                        order.GoodsCount = order.GoodsCount + item.GoodsCount;
                        order.MarkEdited();
                    }
                    else
                    {
                        order.GoodsCount = item.GoodsCount;
                        order.MarkAdded();
                    }
                    order.GoodsDetailCount = 0;
                    OpGoodsEx goods = new OpGoodsEx { ID = item.ID };
                    goods.Load();
                    order.Price = AppFun.JudgeRommGoodsPrice(room, openRoomInfo, goods);
                    order.SubTotal = order.Price * (decimal)order.GoodsCount;
                    order.Remarks = item.Remarks;
                    order.GroupName = "";
                    order.IsFixed = false;

                    resInfo.Add(order);

                    if (item.GoodsDetails != null && item.GoodsDetails.Length > 0)
                    {
                        resInfo.AddRange(SetToCustomerOrderDetail(order, item.GoodsDetails));
                    }
                }

                resInfo.ForEach(item => item.Save());
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            return result;

        }

    }
}
