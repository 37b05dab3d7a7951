/*
 * Serves manager dashboard views, print layout settings and the list of printers installed on the
 * server, as SOAP web methods. Each dashboard method builds an empty view object, asks it for rows
 * between startDate and endDate, and returns them as an array through ToArrayEx. Print settings
 * are read by setting a PrintType key on an entity and loading by that field. Printer enumeration
 * takes the shared print lock, so it waits for any other code holding PrintLock.SyncRoot.
 */
using System;
using System.Collections.Generic;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        /// <summary>
        /// The overview is computed by MngOverview.GetAll on every call; nothing is cached between
        /// requests.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngOverview Manage_Overview(ClientInfo client)
        {
            MngOverview r = new MngOverview().GetAll();
            return r;
        }

        /// <summary>
        /// The reservation views here and below share one shape: Get(startDate, endDate) on a fresh
        /// view object, then ToArrayEx to turn the rows into an array.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngReserTimeView[] Manage_ReserTimeView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngReserTimeView[] r = new MngReserTimeView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngReserAmountView[] Manage_ReserAmountView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngReserAmountView[] r = new MngReserAmountView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngReserEmpAmountView[] Manage_ReserEmpAmountView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngReserEmpAmountView[] r = new MngReserEmpAmountView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        /// <summary>
        /// Returns open-room statistics for the date range, fetched like the reservation views
        /// above.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngOpenRoomView[] Manage_OpenRoomView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngOpenRoomView[] r = new MngOpenRoomView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        /// <summary>
        /// Returns the order amount view; Manage_OrderNumView below returns the matching order
        /// count view for the same range.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngOrderAmtView[] Manage_OrderAmtView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngOrderAmtView[] r = new MngOrderAmtView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngOrderNumView[] Manage_OrderNumView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngOrderNumView[] r = new MngOrderNumView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        /// <summary>
        /// The print pie, rate and employee views all share the same Get over the date range.
        /// </summary>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngPrtPieView[] Manage_PrtPieView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngPrtPieView[] r = new MngPrtPieView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngPrtRateView[] Manage_PrtRateView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngPrtRateView[] r = new MngPrtRateView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public MngPrtEmpView[] Manage_PrtEmpView(DateTime startDate, DateTime endDate, string viewType, ClientInfo client)
        {
            MngPrtEmpView[] r = new MngPrtEmpView().Get(startDate, endDate).ToArrayEx();
            return r;
        }

        // 查询 PtPaperEx
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public cylerel.galbezo.dal.PtPaperEx PrintPaper_Load(string type, ClientInfo client)
        {
            // Load keys on the PrintType column alone, so the paper setting returned is the one
            // whose PrintType equals type.
            cylerel.galbezo.dal.PtPaperEx r1 = new cylerel.galbezo.dal.PtPaperEx();
            r1.PrintType = type;
            r1.Load("PrintType");
            return r1;
        }

        // 查询 PtItemEx
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public cylerel.galbezo.dal.PtItemEx[] PrintDetail_Load(string type, ClientInfo client)
        {
            // Filters on both PrintType and IsPrint = true, so only items marked for printing come
            // back. PrintDetail_LoadAll below drops the IsPrint filter and returns every item of
            // the type.
            cylerel.galbezo.dal.PtItemEx r1 = new cylerel.galbezo.dal.PtItemEx();
            r1.PrintType = type;
            r1.IsPrint = true;
            cylerel.galbezo.dal.PtItemEx[] r2 = r1.LoadAll(new string[] { "PrintType", "IsPrint" });
            return r2;
        }

        // 查询 PtItemEx
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public cylerel.galbezo.dal.PtItemEx[] PrintDetail_LoadAll(string type, ClientInfo client)
        {
            cylerel.galbezo.dal.PtItemEx r1 = new cylerel.galbezo.dal.PtItemEx();
            r1.PrintType = type;
            cylerel.galbezo.dal.PtItemEx[] r2 = r1.LoadAll("PrintType");
            return r2;
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string[] PrintersOnServer_LoadAll(ClientInfo client)
        {
            // 查询打印机
            lock (cylerel.galbezo.print.PrintLock.SyncRoot)
            {
                // InstalledPrinters is read inside the lock, so the read cannot interleave with
                // other code that holds PrintLock.SyncRoot.
                System.Drawing.Printing.PrinterSettings.StringCollection r_1 = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
                // Names are copied into a plain string array so the result serializes as string[].
                string[] r_2 = new string[r_1.Count];
                for (int i = 0; i < r_1.Count; i++) r_2[i] = r_1[i]; // Mono 未实现 StringCollection.CopyTo
                return r_2;
            }
        }

        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public string[] PrintersOnServer_LoadAllTest(string test)
        {
            // Calls PrintersOnServer_LoadAll with a null client; the test argument is not passed
            // on.
            return PrintersOnServer_LoadAll(null);
        }


    }
}
