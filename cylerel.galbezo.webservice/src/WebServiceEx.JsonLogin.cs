/*
 * Serves JSON and JSONP endpoints: text encrypt/decrypt, a system parameter lookup, room lists,
 * employee login with rights, member card balance and a manager overview. Results are either
 * serialized by JavaScriptSerializer through ToJsonEx or hand-assembled as object-literal text.
 * ToJsonP instead writes straight to the current HTTP response and ends it. On a miss, the login,
 * card and parameter methods return an empty string or a message rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using cylerel.galbezo.dal;
using System.Web.Script.Serialization;
using System.Data;
using cylerel.common;
using cylerel.dal;
using System.Web.Script.Services;
using System.Web.Services;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        /// <summary>
        /// Returns the output of DesEncrypt for the given text; JSON_Decrypt below makes the
        /// inverse DesDecrypt call.
        /// </summary>
        [WebMethod]
        public string JSON_Encrypt(string text)
        {
            string r = cylerel.security.DESEncrypt.DesEncrypt(text);
            return r;
        }

        [WebMethod]
        public string JSON_Decrypt(string text)
        {
            string r = cylerel.security.DESEncrypt.DesDecrypt(text);
            return r;
        }

        /// <summary>
        /// Writes callback(json) to the response. A callback that is present but is not a plain or
        /// dotted identifier is replaced by an empty string, so the body becomes just (json).
        /// Response.End stops the rest of the request, so no code after this call in the caller
        /// runs.
        /// </summary>
        void ToJsonP(object[] obj)
        {
            System.Web.HttpContext.Current.Response.ContentType = "application/json;charset=utf-8";
            string jsoncallback = System.Web.HttpContext.Current.Request["callback"];
            if (!jsoncallback.IsEmptyOrNull() && !IsCallbackName(jsoncallback))
            {
                jsoncallback = "";
            }
            string jsonText = ToJsonEx(obj);
            System.Web.HttpContext.Current.Response.Write(jsoncallback + "(" + jsonText + ")");
            System.Web.HttpContext.Current.Response.End();
        }

        /// <summary>
        /// Accepts identifiers joined by dots: "jQuery.cb_1" and "$x" match, while "a-b", "1x" and
        /// "f()" do not.
        /// </summary>
        private static bool IsCallbackName(string name)
        {
            return Regex.IsMatch(name, @"^[A-Za-z_$][A-Za-z0-9_$]*(\.[A-Za-z_$][A-Za-z0-9_$]*)*$");
        }

        string ToJsonEx(object[] obj)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string result = serializer.Serialize(obj);
            return result;
        }

        /// <summary>
        /// Produces JavaScript object-literal text, not strict JSON: keys are unquoted, and every
        /// value becomes a single-quoted string via ToString, escaped by JavaScriptStringEncode.
        /// One row with Name = O'Neil and jsonName rows gives
        /// {totalCount:1,rows:[{Name:'O\'Neil'}]}. An empty table gives {totalCount:0,rows:[]}.
        /// </summary>
        string ToJson(DataTable dt, string jsonName)
        {
            StringBuilder Json = new StringBuilder();
            Json.Append("{totalCount:" + dt.Rows.Count.ToString() + "," + jsonName + ":[");
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Json.Append("{");
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        Json.Append(dt.Columns[j].ColumnName.ToString() + ":'" + System.Web.HttpUtility.JavaScriptStringEncode(dt.Rows[i][j].ToString()) + "'");
                        if (j < dt.Columns.Count - 1)
                        {
                            Json.Append(",");
                        }
                    }
                    Json.Append("}");
                    // Commas are written only between rows and between columns, so no trailing
                    // comma appears.
                    if (i < dt.Rows.Count - 1)
                    {
                        Json.Append(",");
                    }
                }
            }
            Json.Append("]}");
            return Json.ToString();
        }

        [WebMethod]
        public string JSON_GetSysParam(string paraCode)
        {
            string r = "";
            // Returns the serialized one-element array, or an empty string when no parameter
            // matches the code.
            SyParamSetEx ent = new SystemParam().GetParaByCode(paraCode, "");
            if (ent != null)
            {
                r = ToJsonEx(new object[] { ent });
            }
            return r;
        }

        /// <summary>
        /// Unlike JSON_Get_Room below, this returns nothing through SOAP; the room list goes out
        /// through ToJsonP instead.
        /// </summary>
        [WebMethod]
        public void JSONP_Get_Room()
        {
            RmRoomEx[] r = new RmRoomEx().Room_LoadAll();
            ToJsonP(new RoomMobile().Convert(r));
        }

        [WebMethod]
        public string JSON_CheckPassword(string username, string password, string wechatid)
        {
            StringBuilder r = new StringBuilder();

            SyEmployeeEx emp = new SyEmployeeEx();
            emp.UserNo = username;
            emp.Password = password;
            // The employee must match on both UserNo and Password as stored. When nothing matches,
            // the method returns an empty string.
            if (emp.Exist(new string[] { "UserNo", "Password" }))
            {
                emp.Load(new string[] { "UserNo", "Password" });

                // A non-empty wechatid is written onto the employee row on every successful check.
                if (!wechatid.IsEmptyOrNull())
                {
                    emp.WeChatID = wechatid;
                    emp.Update(new string[] { "WeChatID" });
                }

                SyUserRightsEx hold = new SyUserRightsEx();
                hold.UserID = emp.ID;
                SyUserRightsEx[] rights = hold.LoadAll(new string[] { "UserID" });

                r.Append("{");
                r.Append("user:'" + emp.EmpName + "',");
                r.Append("rights:[");
                string rrs = "";
                // Each right adds ",'name'", and the leading comma is trimmed afterwards. Rights A
                // and B give {user:'…',rights:['A','B']}, and no rights give rights:[].
                foreach (SyUserRightsEx it in rights)
                {
                    rrs += ",'" + it.Rights.RightsName + "'";
                }
                if (rrs.Length > 0)
                {
                    rrs = rrs.TrimStart(new char[] { ',' });
                }
                r.Append(rrs);
                r.Append("]}");

            }
            return r.ToString();
        }

        [WebMethod]
        public string JSON_CheckMemberCard(string cardNo)
        {
            // The card number is matched against the member's Telephone, then the card is found by
            // member ID. Each miss returns its own message. Success returns text starting with
            // "ok", followed by the member name and card balance.
            MbMemberEx mb = new MbMemberEx();
            mb.Telephone = cardNo;
            if (!mb.Exist("Telephone"))
                return "手机号不存在";

            mb.Load("Telephone");

            MbMemberCardEx mc = new MbMemberCardEx();
            mc.MemberID = mb.ID;
            if (!mc.Exist("MemberID"))
                return "会员不存在";

            mc.Load("MemberID");
            return "ok会员:" + mc.Member.MemberName + ";卡内余额:" + mc.Card.CurrentAmount;
        }

        [WebMethod]
        public string JSON_GetManagerOverView()
        {
            MngOverview r1 = new MngOverview().GetAll();

            RoomPos[] r_3 = RoomPos_LoadAll(null, null);
            // Current bills with a non-empty PayModeName are grouped by it, and each group's
            // Amount is summed. Rows cash 100, cash 50 and card 30 give PayBill(cash,150) and
            // PayBill(card,30).
            var r_4 = r_3.Where(item => !item.PayModeName.IsEmptyOrNull()).GroupBy(item => item.PayModeName);

            // The overview is wrapped in a one-element array because ToJsonEx takes an object[].
            MngOverViewMobile[] r_1 = new MngOverViewMobile[1];
            r_1[0] = new MngOverViewMobile(r1);
            var r0_1 = new List<PayBill>();

            foreach (var it in r_4)
            {
                var r_5 = it.Sum(item => item.Amount);
                r0_1.Add(new PayBill(it.Key, r_5));
            }

            r_1[0].CurrentBill = r0_1.ToArrayEx();

            string r2 = ToJsonEx(r_1);
            return r2;
        }

        [WebMethod]
        public string JSON_Get_Room()
        {
            RmRoomEx[] r = new RmRoomEx().Room_LoadAll();
            string r1 = ToJsonEx(new RoomMobile().Convert(r));
            return r1;
        }

    }
}
