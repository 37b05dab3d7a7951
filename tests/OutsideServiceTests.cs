/*
 * Checks the web service's calls to outside services against local stub servers on port 8600. The
 * stubs record what they receive as files under the run directory, and the tests read those files.
 * Each test tags its data with a random eight-hex-digit string, so results from other runs can be
 * told apart in shared tables and stub files. The constructor resets the WeChat app ID and secret
 * before every test, since the access-token test sets a wrong secret. Rows are created with the
 * mark-then-save pattern in Saved, NewEmployee and SetParam, while the SMS tests go through the
 * queue and sent-log service calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 外部服务：微信、云打印机、饿了么、短网址（stubs/outside 的替身，scripts/outside-start.sh 启动），短信队列
    /// </summary>
    public class OutsideServiceTests
    {
        /// <summary>
        /// Base URL of the stubs. It is also passed as the cloud printer server and as the short
        /// URL service.
        /// </summary>
        private const string Outside = "http://127.0.0.1:8600";
        private const string AppID = "wxktv0000000001";
        /// <summary>
        /// Directory where the stubs write received messages and tickets: KTV_RUN or /tmp/ktv-run,
        /// then outside.
        /// </summary>
        private static readonly string Run = Path.Combine(Environment.GetEnvironmentVariable("KTV_RUN") ?? "/tmp/ktv-run", "outside");
        private readonly WebServiceEx ws = new WebServiceEx();
        /// <summary>
        /// Random tag appended to names and messages so this test's records can be found.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        public OutsideServiceTests()
        {
            // Mono 下测试进程里 System.Web 一初始化（如编码中文参数）appSettings 就读不到了：先读下接口地址
            WeChat.ApiUrl("");
            // xUnit constructs the class anew for each test, so these values are restored even
            // after a test changes them.
            SetParam("txtWeChatID", AppID);
            SetParam("txtWeChatSecret", "ktv-wechat-secret");
        }

        private static void SetParam(string code, string value)
        {
            // Loads the parameter row by code, sets its value, marks it edited and saves it. The
            // row is expected to exist already.
            SyParamSetEx p = new SystemParam().GetParaByCode(code);
            p.ParaValue = value;
            p.MarkEdited();
            p.Save();
        }

        private static string Find(string json, string key)
        {
            // Pulls the first quoted string value for the key out of JSON text. No match gives an
            // empty string, which tests use to assert that a value is absent.
            return Regex.Match(json, "\"" + key + "\":\"([^\"]*)\"").Groups[1].Value;
        }

        private SyEmployeeEx NewEmployee(string name, string weChatID)
        {
            // A random UserNo keeps employees unique. A null weChatID leaves the employee unbound.
            SyEmployeeEx emp = new SyEmployeeEx { UserNo = "w" + Guid.NewGuid().ToString("N").Substring(0, 8), Password = "pw", EmpName = name, WeChatID = weChatID };
            emp.MarkAdded();
            emp.Save();
            return emp;
        }

        /// <summary>
        /// Marks any data object as new, saves it, and returns it with its generated ID.
        /// </summary>
        private static T Saved<T>(T obj) where T : cylerel.dal.DataObject<T>, new()
        {
            obj.MarkAdded();
            obj.Save();
            return obj;
        }

        [Fact]
        public void WeChat_CodeToOpenID_BindsStaff()
        {
            // 员工在微信里打开页面：替身发给页面一个 code
            string code = Find(new WebClient().DownloadString(Outside + "/connect/oauth2/authorize?appid=" + AppID + "&user=" + tag), "code");
            // Exchanging the code yields an openid.
            string openid = Find(ws.JSON_GetWeChatOpenID(code), "openid");
            Assert.NotEqual("", openid);
            Assert.Equal("", Find(ws.JSON_GetWeChatOpenID(code), "openid"));   // code 只能用一次

            SyEmployeeEx emp = NewEmployee("微信" + tag, null);
            SyRightsEx right = Saved(new SyRightsEx { RightsCode = tag, RightsName = "点单" + tag });
            Saved(new SyUserRightsEx { UserID = emp.ID, RightsID = right.ID });
            // Before binding, the openid matches no employee, so the reply is empty.
            Assert.Equal("", ws.JSON_CheckWeChatOpenID(openid));
            // A wrong password gives an empty reply.
            Assert.Equal("", ws.JSON_CheckPassword(emp.UserNo, "bad", openid));
            // The right password returns the employee name and right names in this quoted form. It
            // also binds the openid, so the next check returns the UserNo.
            Assert.Equal("{user:'微信" + tag + "',rights:['点单" + tag + "']}", ws.JSON_CheckPassword(emp.UserNo, "pw", openid));
            Assert.Equal(emp.UserNo, Find(ws.JSON_CheckWeChatOpenID(openid), "userno"));
        }

        [Fact]
        public void WeChat_TemplateMessage_ToOneAndToEveryRightHolder()
        {
            string data = "{\"first\":{\"value\":\"包厢呼叫" + tag + "\"}}";
            // Sends one template message. errcode 0 means success, and the stub appends the
            // message to a file named by the openid.
            string sent = ws.JSON_SendWeChatTemplateMessage("TPL1", "o" + tag, "http://x/1", data);
            Assert.Equal("0", Regex.Match(sent, "\"errcode\":(\\d+)").Groups[1].Value);
            Assert.Contains("包厢呼叫" + tag, File.ReadAllText(Path.Combine(Run, "wechat", "o" + tag + ".jsonl")));

            SyRightsEx right = Saved(new SyRightsEx { RightsCode = tag, RightsName = "通知" + tag });
            // Two employees with WeChat IDs and one without, all given the same right.
            SyEmployeeEx[] emps = { NewEmployee("甲", "oa" + tag), NewEmployee("乙", "ob" + tag), NewEmployee("丙", null) };
            foreach (SyEmployeeEx emp in emps)
            {
                Saved(new SyUserRightsEx { UserID = emp.ID, RightsID = right.ID });
            }
            // Sends to every holder of the right, found by its name. Each of the two bound
            // employees gets TPL2 with the same data.
            ws.JSON_SendWeChatTemplateMessageToRights("通知" + tag, "TPL2", "http://x/2", data);
            foreach (string openid in new[] { "oa" + tag, "ob" + tag })
            {
                string kept = File.ReadAllText(Path.Combine(Run, "wechat", openid + ".jsonl"));
                Assert.Contains("\"template_id\":\"TPL2\"", kept);
                Assert.Contains("包厢呼叫" + tag, kept);
            }
        }

        [Fact]
        public void WeChat_AccessToken_CachedUntil200sBeforeExpiry()
        {
            string first = ws.JSON_GetWeChatAccessToken();
            // The second call reuses the cached token.
            Assert.Equal(first, ws.JSON_GetWeChatAccessToken());

            // ParaName 是有效秒数，TS 是保存时间：还剩 50 秒才到提前量，照旧用
            SyParamSetEx cached = new SystemParam().GetParaByCode("txtWeChatAccessToken");
            // With 250 seconds of validity and a 200-second margin, 50 seconds remain, so the
            // token is reused.
            cached.ParaName = "250";
            cached.MarkEdited();
            cached.Save();
            Assert.Equal(first, ws.JSON_GetWeChatAccessToken());

            // At 200 the margin is reached, so a new token is fetched and stored with 7200
            // seconds.
            cached.ParaName = "200";
            cached.MarkEdited();
            cached.Save();
            string second = ws.JSON_GetWeChatAccessToken();
            Assert.NotEqual(first, second);
            Assert.Equal("7200", new SystemParam().GetParaByCode("txtWeChatAccessToken").ParaName);

            // 密钥错误：应答里没有 access_token，取不到，缓存不动
            cached = new SystemParam().GetParaByCode("txtWeChatAccessToken");
            cached.ParaName = "200";
            cached.MarkEdited();
            cached.Save();
            SetParam("txtWeChatSecret", "wrong");
            Assert.ThrowsAny<Exception>(() => ws.JSON_GetWeChatAccessToken());
            // ParaValue holds the token itself, still the second one after the failed refresh.
            Assert.Equal(second, new SystemParam().GetParaByCode("txtWeChatAccessToken").ParaValue);
        }

        [Fact]
        public void ShortUrl_RedirectsToLongUrl()
        {
            string longUrl = "http://127.0.0.1:8080/m/order.html?roomID=5&opCode=" + tag;
            // The long URL is passed escaped. The returned short URL points at the stub's /s/
            // path.
            string shortUrl = ws.JSON_GetShortUrl(Outside + "/short", Uri.EscapeDataString(longUrl));
            Assert.StartsWith(Outside + "/s/", shortUrl);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(shortUrl);
            // Redirect following is off so that the 302 status and its Location header can be
            // checked.
            request.AllowAutoRedirect = false;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal(longUrl, response.Headers["Location"]);
            }
        }

        [Fact]
        public void YunPrint_PrintsOnRoomsMainCloudPrinter_RefusedKeyPrintsNothing()
        {
            RmRoomEx room = Saved(new RmRoomEx { RoomName = "云" + tag, RoomCode = tag, RoomStateID = 1 });
            // A room with no linked produce site is refused.
            Assert.Equal("房台未设置出品点", ws.JSON_YunPrint("x", room.ID.ToString(), "w01"));

            // The main site has cloud printer settings pointing at the stub and prints two copies.
            BaProduceSiteEx site = Saved(new BaProduceSiteEx { ProduceSiteName = "收银", ProduceSiteCode = tag, IsMain = true, IsEnabled = true, PrintCopy = 2,
                IsYunPrinter = true, YunPrinterSN = "918500001", YunPrinterKey = "ktvkey01", YunPrinterServer = Outside });
            Saved(new BaProductSiteRoomEx { ProductSiteID = site.ID, RoomID = room.ID });
            Assert.Equal("", ws.JSON_YunPrint("<CB>结账单" + tag + "</CB><BR>啤酒 x2 60.0<BR>", room.ID.ToString(), "w01"));
            // The stub writes each received ticket as a file under printer/<SN>; only files
            // containing this tag count.
            string[] tickets = Directory.GetFiles(Path.Combine(Run, "printer", "918500001")).Select(File.ReadAllText).Where(t => t.Contains(tag)).ToArray();
            Assert.Single(tickets);
            // The markup becomes plain text with line breaks, and both copies land in one file of
            // twice that length.
            Assert.Equal(("结账单" + tag + "\n啤酒 x2 60.0\n\n").Length * 2, tickets[0].Length);   // 两份

            // A direct call with a wrong key returns text starting with refused, and no file holds
            // that content.
            Assert.StartsWith("refused", YunProducePrint.print("拒收" + tag, "918500001", "wrongkey", Outside, 1));
            Assert.DoesNotContain(Directory.GetFiles(Path.Combine(Run, "printer", "918500001")), f => File.ReadAllText(f).Contains("拒收" + tag));
        }

        [Fact]
        public void Eleme_SignedRequestAnswered_WrongSecretRefused()
        {
            SetParam("txtElemeKey", "ktv-eleme-key");
            SetParam("txtElemeSecret", "ktv-eleme-secret");
            // When the signature matches, the stub answers order/new/ with two fixed order IDs.
            Assert.Contains("\"order_ids\":[\"ELM100001\",\"ELM100002\"]", ws.JSON_ElemeRequest("order/new/", "{\"restaurant_id\":1}"));
            // 签名取值前的原文，发送时编码：空格、&、+ 和中文两边要算得一样
            string answer = ws.JSON_ElemeRequest("restaurant/own/", "{\"name\":\"张 三&李+四" + tag + "\",\"restaurant_id\":1}");
            // The stub echoes the name back, which shows that the signed and sent values agree.
            Assert.Equal("张 三&李+四" + tag, Find(answer, "name"));

            SetParam("txtElemeSecret", "wrong");
            // A wrong secret makes the stub reject the signature.
            Assert.Contains("invalid signature", ws.JSON_ElemeRequest("order/new/", "{\"restaurant_id\":1}"));

            DateTime now = DateTime.Now;
            Saved(new OpReservationEx { ReservationUser = "E1" + tag, ReservationTime = now, CreateTime = now, UpdateTime = now });
            // E1 already exists as a reservation user, so only E2 comes back as not yet present.
            Assert.Equal("E2" + tag, ws.JSON_ElemeExistOrderID("E1" + tag + ",E2" + tag));
        }

        [Fact]
        public void Sms_QueuedLoadedReportedSent_MovesToSentLog()
        {
            // Queues one message. Null is passed as the client here and in every SMS call below.
            Assert.Equal("", ws.Sms_Build("预订", "13800138000", "预订短信" + tag, null));
            SmsLogingEx queued = ws.Sms_LoadAll(null).Single(s => s.Sms == "预订短信" + tag);

            SmsLogedEx loged = new SmsLogedEx { CategoryName = queued.CategoryName, Telphone = queued.Telphone, Sms = queued.Sms,
                UpdateTime = queued.UpdateTime, SendTime = DateTime.Now, Result = 1, Success = true };
            // Sending one message removes it from the queue and writes the given log record.
            Assert.Equal("", ws.Sms_SendOne(queued, loged, null));
            // Sms_LoadAll may return null when no messages are queued, hence the fallback.
            Assert.DoesNotContain(ws.Sms_LoadAll(null) ?? new SmsLogingEx[0], s => s.Sms == "预订短信" + tag);
            // The sent log is queried by the current business date on both ends.
            string bdate = new AppFun().GetCurBalanceDate();
            SmsLogedEx sent = ws.SmsSended_LoadAll(bdate, bdate, null).Single(s => s.Sms == "预订短信" + tag);

            sent.ResultMsg = "回执" + tag;
            // The edited result message is saved to the sent log.
            ws.SmsSended_SaveOne(sent, null);
            Assert.Equal("回执" + tag, ws.SmsSended_LoadAll(bdate, bdate, null).Single(s => s.Sms == "预订短信" + tag).ResultMsg);

            // 整批回报：删除标记的算发出，修改标记的（失败次数）留在队列
            Assert.Equal("", ws.Sms_BuildMulti(new[] { new SmsLogingEx { Telphone = "15912345678", Sms = "甲" + tag }, new SmsLogingEx { Telphone = "18612345678", Sms = "乙" + tag } }, null));
            SmsLogingEx[] batch = ws.Sms_LoadAll(null).Where(s => s.Sms.EndsWith(tag)).ToArray();
            // 甲 is marked deleted, and 乙 is marked edited with FailCount 1; both are then
            // submitted in one call.
            batch.Single(s => s.Sms == "甲" + tag).MarkDeleted();
            batch.Single(s => s.Sms == "乙" + tag).FailCount = 1;
            batch.Single(s => s.Sms == "乙" + tag).MarkEdited();
            Assert.Equal("", ws.Sms_SendAll(batch, null));
            Assert.Equal(1, ws.Sms_LoadAll(null).Single(s => s.Sms.EndsWith(tag)).FailCount);
            // The moved message is logged with Result 1.
            Assert.Equal(1, ws.SmsSended_LoadAll(bdate, bdate, null).Single(s => s.Sms == "甲" + tag).Result);
        }

        [Fact]
        public void Sms_BadMobileRefused()
        {
            // A five-digit number is refused outright.
            Assert.Equal("无效的手机号码", ws.Sms_Build("预订", "12345", "坏号" + tag, null));
            // The batch reports two to send and one created; the number with a hyphen is dropped.
            Assert.Equal("待发送短信2条,成功生成短信1条", ws.Sms_BuildMulti(new[] {
                new SmsLogingEx { Telphone = "0571-888", Sms = "坏号" + tag }, new SmsLogingEx { Telphone = "13912345678", Sms = "好号" + tag } }, null));
            // Only the valid number's message is queued.
            Assert.Equal(new[] { "好号" + tag }, (ws.Sms_LoadAll(null) ?? new SmsLogingEx[0]).Select(s => s.Sms).Where(s => s.EndsWith(tag)).ToArray());
        }
    }
}
