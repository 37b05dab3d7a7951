/*
 * Queues outgoing SMS, moves them from the pending table to the sent log, and records and queries
 * operator event logs, as SOAP web methods. Pending messages are SmsLogingEx rows and sent ones
 * are SmsLogedEx rows. A send moves a row from the first set to the second and stamps it with the
 * current balance date. Most methods report failure as the exception message in a returned string,
 * with an empty string meaning success; Op_Log_Get returns null instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cylerel.galbezo.dal;
using cylerel.dal;
using cylerel.log;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Sms_BuildMulti(SmsLogingEx[] sms, ClientInfo client)
        {
            string r = "";
            try
            {
                int ok = 0;
                // Null or empty input is thrown and caught below, so the caller receives that
                // message rather than an exception.
                if (sms == null || sms.Length == 0)
                {
                    throw new Exception("没有要发送的短信.");
                }
                // Messages with an invalid phone number or empty text are logged and skipped.
                // Every other one is saved as a new pending row with FailCount 0 and the current
                // time.
                foreach (SmsLogingEx it in sms)
                {
                    if (!cylerel.common.Utility.CheckStrIsMobil(it.Telphone))
                    {
                        cylerel.log.Log.WriteWarn("无效的手机号码:" + it.Telphone);
                        continue;
                    }
                    if (it.Sms.IsEmptyOrNull())
                    {
                        cylerel.log.Log.WriteWarn("空短信内容");
                        continue;
                    }
                    it.UpdateTime = DateTime.Now;
                    it.FailCount = 0;
                    it.MarkAdded();
                    it.Save();
                    ok++;
                }
                // Any skip makes the counts differ, and the method returns a message with both
                // counts. With 3 messages and one bad number, it reports 3 and 2, and the two
                // valid rows stay saved.
                if (ok != sms.Length)
                {
                    throw new Exception("待发送短信"+sms.Length.ToString()+"条,成功生成短信"+ok.ToString()+"条");
                }
            }
            catch (Exception ex)
            {
                r = ex.Message;
            }
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Sms_Build(string catagory, string telephone, string msg, ClientInfo client)
        {
            if (!cylerel.common.Utility.CheckStrIsMobil(telephone))
            {
                cylerel.log.Log.WriteWarn("无效的手机号码:" + telephone);
                return "无效的手机号码";
            }
            if (msg.IsEmptyOrNull())
            {
                cylerel.log.Log.WriteWarn("空短信内容");
                return "空短信内容";
            }
            SmsLogingEx sms = new SmsLogingEx();
            sms.CategoryName = catagory;
            sms.Telphone = telephone;
            sms.Sms = msg;
            sms.UpdateTime = DateTime.Now;
            sms.FailCount = 0;
            sms.MarkAdded();
            sms.Save();
            return "";
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public SmsLogingEx[] Sms_LoadAll(ClientInfo client)
        {
            return new SmsLogingEx().LoadAll();
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public SmsLogedEx[] SmsSended_LoadAll(String start,String end,ClientInfo client)
        {
           // start and end are passed on as strings, in whatever format LoadSended expects.
           return new SmsLogedEx().LoadSended(start,end);
        }
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public void SmsSended_SaveOne(SmsLogedEx  sms, ClientInfo client)
        {
            // The record is marked as edited so that Save updates the existing sent record instead
            // of inserting a new one.
            sms.MarkEdited();
            sms.Save();
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Sms_SendOne(SmsLogingEx loging, SmsLogedEx loged, ClientInfo client)
        {
            string r = "";
            try
            {
                // The pending row is deleted before the sent record is added. If the second save
                // fails, the pending row is already gone and only the error text is returned.
                loging.MarkDeleted();
                loging.Save();

                // Sent records start with IsBalance 0, under the current balance date from AppFun.
                string bdate = new AppFun().GetCurBalanceDate();
                loged.BalanceDate = bdate;
                loged.IsBalance = 0;
                loged.MarkAdded();
                loged.Save();
            }
            catch (Exception ex) 
            {
                r = ex.Message;
            }
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Sms_SendAll(SmsLogingEx[] msg, ClientInfo client)
        {
            string r = "";
            try
            {
                string bdate = new AppFun().GetCurBalanceDate();
                // A null array throws inside the try and comes back as its message. Entries not
                // flagged Edited get a sent-log record with Result 1 and a SendTime taken from
                // their UpdateTime; edited entries get none.
                foreach (SmsLogingEx it in msg)
                {
                    if (!it.Edited)
                    {
                        SmsLogedEx loged = new SmsLogedEx();
                        loged.CategoryName = it.CategoryName;
                        loged.Telphone = it.Telphone;
                        loged.Sms = it.Sms;
                        loged.UpdateTime = it.UpdateTime;
                        loged.SendTime = it.UpdateTime;
                        loged.Result = 1;
                        loged.BalanceDate = bdate;
                        loged.IsBalance = 0;
                        loged.MarkAdded();
                        loged.Save();
                    }
                    // Every entry is then saved with the state the caller set on it, so the caller
                    // decides whether it is deleted or updated. An exception stops the loop and
                    // leaves the earlier saves in place.
                    it.Save();
                }
            }
            catch (Exception ex)
            {
                r = ex.Message;
            }
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string Op_Log(RmRoomEx room, string eventType, string eventLog, ClientInfo client)
        {
            string r = "";
            try
            {
                // Stores the room ID, event type, text, current time and the client's user. A null
                // room or client throws, and the message is returned.
                OpEventEx child = new OpEventEx();
                child.RoomID = room.ID;
                child.EventType = eventType;
                child.EventLog = eventLog;
                child.CreateTime = DateTime.Now;
                child.CreateUserName = client.User;
                child.MarkAdded();
                child.Save();
            }
            catch (Exception ex)
            {
                r = ex.Message;
            }
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public OpEventEx[] Op_Log_Get(RmRoomEx room, string eventType, DateTime start, DateTime end, ClientInfo client)
        {
            try
            {
                OpEventEx eve = new OpEventEx();
                System.Collections.Generic.List<SqlDescribe> sqlDes = new System.Collections.Generic.List<SqlDescribe>();

                // The room filter is added only when a room is given. EventType equality is always
                // applied, and CreateTime must lie between start and end.
                if (room != null)
                {
                    sqlDes.Add(new SqlDescribe("RoomID", CompareOperator.Equal, new object[] { room.ID }));
                }

                sqlDes.Add(new SqlDescribe("EventType", CompareOperator.Equal, new object[] { eventType }));
                sqlDes.Add(new SqlDescribe("CreateTime", CompareOperator.Between, new object[] { start, end }));
                // Any exception is swallowed and the method returns null, so a null result means
                // the query failed.
                return eve.LoadByDescribe(sqlDes.ToArray());
            }
            catch (Exception)
            {
            }
            return null;
        }

    }
}
