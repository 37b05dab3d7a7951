/*
 * Exposes report queries as SOAP web methods with distributed transactions disabled. They fall
 * into billing, employee, member card and stock reports. Every method creates a blank report
 * object and returns the array from its GetAll. All filtering and aggregation therefore happen
 * inside that report type, and these methods keep no state and need no call order.
 */
using cylerel.galbezo.dal;
using System;
namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        #region 报表
        #region 收费

        /// <summary>
        /// Builds the bill summary rows by handing start and end to RptBillSum.GetAll, and returns
        /// that array to the caller as it is.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptBillSum[] RptBillSum_GetAll(DateTime start, DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptBillSum().GetAll(start, end);
        }

        /// <summary>
        /// Uses the same pattern as the summary: a fresh RptBillJizhang answers GetAll for the
        /// start–end range.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptBillJizhang[] RptBillJizhang_GetAll(DateTime start, DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptBillJizhang().GetAll(start, end);
        }

        /// <summary>
        /// Returns RptBillQiandan rows for the range, fetched the same way as the two reports
        /// above.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptBillQiandan[] RptBillQiandan_GetAll(DateTime start, DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptBillQiandan().GetAll(start, end);
        }

        /// <summary>
        /// Detail rows come from GetAll keyed by dutyUserName. The set returned therefore depends
        /// on that name, since the dates are not handed to GetAll.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptBillQiandanDetail[] RptBillQiandanDetail_GetAll(DateTime start, DateTime end, string dutyUserName)
        {
            return new RptBillQiandanDetail().GetAll(dutyUserName);
        }

        #endregion

        #region 电点统计
        /// <summary>
        /// Gets employee report rows from RptEmpDDTCHZ.GetAll over the range. RptEmpDDTC below
        /// returns its own rows for the same range in the same way.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptEmpDDTCHZ[] RptEmpDDTCHZ_GetAll(DateTime start, DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptEmpDDTCHZ().GetAll(start, end);
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptEmpDDTC[] RptEmpDDTC_GetAll(DateTime start, DateTime end, SyDepartmentEx dpt, SyEmployeeEx user, RmRoomEx room)
        {
            return new RptEmpDDTC().GetAll(start, end);
        }
        #endregion

        #region 会员卡

        /// <summary>
        /// GetAll is called with no arguments here, so the result is whatever that report returns
        /// in full.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptMemberCard[] RptMemberCard_GetAll(DateTime start, DateTime end)
        {
            return new RptMemberCard().GetAll();
        }

        /// <summary>
        /// The card use, charge and consume reports all pass the range, eventType and cardNo
        /// straight through. Each report's GetAll decides how an empty or null filter string is
        /// treated.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptMemberCardUse[] RptMemberCardUse_GetAll(DateTime start, DateTime end, string eventType, string cardNo)
        {
            return new RptMemberCardUse().GetAll(start, end, eventType, cardNo);
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptMemberCardCharge[] RptMemberCardCharge_GetAll(DateTime start, DateTime end, string eventType, string cardNo)
        {
            return new RptMemberCardCharge().GetAll(start, end, eventType, cardNo);
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptMemberCardConsume[] RptMemberCardConsume_GetAll(DateTime start, DateTime end, string eventType, string cardNo)
        {
            return new RptMemberCardConsume().GetAll(start, end, eventType, cardNo);
        }

        #endregion

        #region 库存

        /// <summary>
        /// This is the only stock query that also takes a StStoreEx, which is passed on to GetAll
        /// together with the range.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptStore[] RptStore_GetAll(DateTime start, DateTime end, StStoreEx store)
        {
            return new RptStore().GetAll(start, end, store);
        }

        /// <summary>
        /// The stock in, stock out, keep, pick and recycle reports below each pass only start and
        /// end to their own GetAll.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptStockIn[] RptStockIn_GetAll(DateTime start, DateTime end)
        {
            return new RptStockIn().GetAll(start, end);
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptStockOut[] RptStockOut_GetAll(DateTime start, DateTime end)
        {
            return new RptStockOut().GetAll(start, end);
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptKeep[] RptKeep_GetAll(DateTime start, DateTime end)
        {
            return new RptKeep().GetAll(start, end);
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptPick[] RptPick_GetAll(DateTime start, DateTime end)
        {
            return new RptPick().GetAll(start, end);
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RptRecyle[] RptRecyle_GetAll(DateTime start, DateTime end)
        {
            return new RptRecyle().GetAll(start, end);
        }

        #endregion
        #endregion
    }
}
