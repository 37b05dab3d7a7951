/*
 * Calls the WeChat official-account HTTP API. The constructor reads the app id and secret from
 * system parameters and then obtains an access token. The token is cached in the system parameter
 * "txtWeChatAccessToken": the token goes in ParaValue, the expires_in seconds in ParaName, and the
 * save time in TS. Requests go through HttpPostData after ApiUrl has optionally swapped the API
 * host for a configured one. TemplateMessage, TemplateDataItem and MessageTemplate build the
 * payload of a template message. WxJsonResult and TemplateMessageResult map the JSON fields
 * returned by the API.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Net;
using System.IO;
using cylerel.galbezo.dal;
using cylerel.dal;
using System.Text;


namespace cylerel.galbezo.webservice
{
    public class WeChat
    {
        /**
        * 获取accessToken
        */
        private const string GetAccessTokenApi = "https://api.weixin.qq.com/cgi-bin/token?grant_type=client_credential&appid={0}&secret={1}";
        /**
         * 发送微信模版消息
         */
        private const string SendMessageApi =
            "https://api.weixin.qq.com/cgi-bin/message/template/send?access_token={0}";
        /**
         * 快速获取微信用户信息(原版)
         */
        private const string GetBaseUserInfoApi =
            "https://api.weixin.qq.com/cgi-bin/user/info?access_token={0}&openid={1}&lang=zh_CN";

        private const string GetTemplateApi =
            "https://api.weixin.qq.com/cgi-bin/template/del_private_template?access_token=={0}";


        private string _AppID;
        private string _AppSecret;
        /// <summary>
        /// Set once in the constructor. Every later call uses it as it stands and does not renew
        /// it.
        /// </summary>
        private string _AccessToken;

        public string AppID
        {
            get
            {
                return _AppID;
            }
            set
            {
                _AppID = value;
            }
        }

        public string AppSecret
        {
            get
            {
                return _AppSecret;
            }
            set
            {
                _AppSecret = value;
            }
        }
        public string AccessToken
        {
            get
            {
                return _AccessToken;
            }
            set
            {
                _AccessToken = value;
            }
        }


        /// <summary>
        /// 微信接口地址：appSettings 的 WECHAT_API_URL 设置时替换其中的 https://api.weixin.qq.com
        /// </summary>
        private static readonly string ApiHost = System.Configuration.ConfigurationSettings.AppSettings["WECHAT_API_URL"];

        /// <summary>
        /// Applied after string.Format, so only the host part changes and the query string is kept.
        /// </summary>
        public static string ApiUrl(string url)
        {
            return ApiHost.IsEmptyOrNull() ? url : url.Replace("https://api.weixin.qq.com", ApiHost);
        }

        /// <summary>
        /// The id and secret must be assigned before GetAccessToken, because it formats them into
        /// the token request. Constructing an instance therefore reads the database and may call
        /// the API.
        /// </summary>
        public WeChat()
        {
            _AppID = new SystemParam().GetParaByCode("txtWeChatID").ParaValue;
            _AppSecret = new SystemParam().GetParaByCode("txtWeChatSecret").ParaValue;
            _AccessToken = GetAccessToken();
        }

        /// <summary>
        /// Reuses the stored token while TS plus expires_in minus 200 seconds is still ahead of
        /// now. With expires_in 7200 saved at 10:00, it is reused until 11:56:40. Otherwise it
        /// requests a new token, then adds or edits the parameter row and saves it. A reply without
        /// access_token throws KeyNotFoundException.
        /// </summary>
        public string GetAccessToken()
        {
            var result = "";
            var token = new SystemParam().GetParaByCode("txtWeChatAccessToken");
            if (token != null)
            {
                var oDate = token.TS;
                if (oDate.AddSeconds(token.ParaName.ToInt32() - 200) > DateTime.Now) return token.ParaValue;
            }
            string getAccessTokenUrl = ApiUrl(string.Format(GetAccessTokenApi, _AppID, _AppSecret));
            // An empty body makes HttpPostData send a plain GET.
            result = HttpPostData(getAccessTokenUrl, "");
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            var dict = (Dictionary<string, object>)ser.DeserializeObject(result);
            if (token == null)
            {
                token = new SyParamSetEx();
                token.MarkAdded();
            }
            else
            {
                token.MarkEdited();
            }
            token.ParaCode = "txtWeChatAccessToken";
            token.ParaValue = dict["access_token"].ToString();
            token.ParaName = dict["expires_in"].ToString();
            token.Save();
            return token.ParaValue;
        }



        /// <summary>
        /// 获取所属行业模板
        /// </summary>
        /// <returns></returns>
        public string GetTemplate(string templateID)
        {
            var result = "";
            string getAccessTokenUrl = ApiUrl(string.Format(GetTemplateApi, _AccessToken));

            result = HttpPostData(getAccessTokenUrl, "");


            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            var dict = (Dictionary<string, object>)ser.DeserializeObject(result);
            // A reply without a template_id key throws KeyNotFoundException.
            return dict["template_id"].ToString();
        }


        /// <summary>
        /// sendData is posted unchanged as the body, so it must already hold the complete message.
        /// The raw response text is returned.
        /// </summary>
        public string SendTemplateMsg(string templateID, string openID, string url, string sendData)
        {
            var result = "";
            string getAccessTokenUrl = ApiUrl(string.Format(SendMessageApi, _AccessToken));

            result = HttpPostData(getAccessTokenUrl, sendData);
            return result;
        }


        /// <summary>
        /// A non-empty body is sent as a UTF-8 POST with a form content type. An empty body leaves
        /// the request at its default method. On a WebException the result stays "" and the error
        /// response is closed. Any other exception propagates.
        /// </summary>
        public string HttpPostData(string url, string postData)
        {
            var result = "";
            HttpWebRequest HttpWReq = (HttpWebRequest)WebRequest.Create(url);
            if (!postData.IsEmptyOrNull())
            {
                byte[] PostData = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(postData);
                HttpWReq.ContentType = "application/x-www-form-urlencoded";
                HttpWReq.ContentLength = PostData.Length;
                HttpWReq.Method = "POST";
                Stream stream = HttpWReq.GetRequestStream();
                stream.Write(PostData, 0, PostData.Length);
                stream.Close();
            }
            HttpWebResponse HttpWResp;
            try
            {
                HttpWResp = (HttpWebResponse)HttpWReq.GetResponse();
                var sr = new StreamReader(HttpWResp.GetResponseStream(), Encoding.UTF8);
                result = sr.ReadToEnd();
            }
            catch (WebException WebEx)
            {
                HttpWResp = (HttpWebResponse)WebEx.Response;
            }
            // Closes the response on both the success path and the WebException path.
            if (HttpWResp != null) HttpWResp.Close();
            HttpWReq.Abort();
            return result;
        }

    }


    #region 微信消息推送
    public class TemplateMessage
    {
        public TemplateMessage()
        {
            // Every message starts with this top color unless the caller overwrites it.
            topcolor = "#FF0000";
        }
        /// <summary>
        /// 要发送的openid
        /// </summary>
        public string touser { get; set; }
        public string template_id { get; set; }
        /// <summary>
        /// 消息要发送的地址
        /// </summary>
        public string url { get; set; }
        public string topcolor { get; set; }
        /// <summary>
        /// Usually one of the anonymous objects from MessageTemplate. Its property names become the
        /// data keys when it is serialized.
        /// </summary>
        public object data { get; set; }
    }

    /// <summary>
    /// 生成消息内容项
    /// </summary>
    public class TemplateDataItem
    {
        public string value { get; set; }
        public string color { get; set; }

        /// <summary>
        /// Each item carries its text and color. When no color is given, the default one is used.
        /// </summary>
        public TemplateDataItem(string v, string c = "#173177")
        {
            this.value = v;
            this.color = c;
        }
    }

    /// <summary>
    /// 生成消息模板
    /// </summary>
    public class MessageTemplate
    {
        /// <summary>
        /// POS消费通知模板
        /// </summary>
        /// <param name="first"></param>
        /// <param name="tName"></param>
        /// <param name="storeName"></param>
        /// <param name="gTime"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public static object PosNoticeTemplate(string first, string tName, string storeName, string gTime, string remark)
        {
            // The property names must match the placeholders of the WeChat template, because the
            // serialized names are the keys.
            var data = new
            {
                first = new TemplateDataItem(first, "#3990eb"),
                tName = new TemplateDataItem(tName, "#feb91a"),
                storeName = new TemplateDataItem(storeName, "#feb91a"),
                gTime = new TemplateDataItem(gTime, "#feb91a"),
                remark = new TemplateDataItem(remark, "#fe5627")
            };
            return data;
        }

        public static object NoticeTemplate(string first, string keyword1, string keyword2, string keyword3, string keyword4, string remark)
        {
            var data = new
            {
                first = new TemplateDataItem(first, "#3990eb"),
                keyword1 = new TemplateDataItem(keyword1, "#feb91a"),
                keyword2 = new TemplateDataItem(keyword2, "#feb91a"),
                keyword3 = new TemplateDataItem(keyword3, "#feb91a"),
                keyword4 = new TemplateDataItem(keyword4, "#000000"),
                remark = new TemplateDataItem(remark, "#fe5627")
            };
            return data;
        }


        /// <summary>
        /// The four-argument overload fills only keyword1 and keyword2.
        /// </summary>
        public static object NoticeOrderPaySuccess(string first, string orderMoneySum, string orderProductName, string Remark)
        {
            var data = new
            {
                first = new TemplateDataItem(first, "#3990eb"),
                keyword1 = new TemplateDataItem(orderMoneySum, "#feb91a"),
                keyword2 = new TemplateDataItem(orderProductName, "#feb91a"),
                remark = new TemplateDataItem(Remark, "#fe5627")
            };
            return data;
        }


        /// <summary>
        /// Builds the same payload as NoticeTemplate.
        /// </summary>
        public static object NoticeOrderPaySuccess(string first, string keyword1, string keyword2, string keyword3, string keyword4, string remark)
        {
            var data = new
            {
                first = new TemplateDataItem(first, "#3990eb"),
                keyword1 = new TemplateDataItem(keyword1, "#feb91a"),
                keyword2 = new TemplateDataItem(keyword2, "#feb91a"),
                keyword3 = new TemplateDataItem(keyword3, "#feb91a"),
                keyword4 = new TemplateDataItem(keyword4, "#000000"),
                remark = new TemplateDataItem(remark, "#fe5627")
            };
            return data;
        }
    }

    public class WxJsonResult
    {
        /// <summary>
        /// errcode is kept as a string.
        /// </summary>
        public string errcode { get; set; }
        public string errmsg { get; set; }
    }
    public class TemplateMessageResult : WxJsonResult
    {
        /// <summary>
        /// Maps the msgid field of the send reply.
        /// </summary>
        public int msgid { get; set; }
    }
    #endregion





}
