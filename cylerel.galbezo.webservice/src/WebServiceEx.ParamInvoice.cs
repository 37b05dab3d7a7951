/*
 * Loads a system parameter by code. Also collects invoices for pending POS bills by driving a
 * RoomPos printer through init, start and a print call per bill.
 */
using System.Collections.Generic;
using cylerel.galbezo.dal;
using cylerel.dal;
using cylerel.common;

namespace cylerel.galbezo.webservice
{
    public partial class WebServiceEx : AutoGeneration
    {
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public SyParamSetEx SysParam_Load(string code, ClientInfo client)
        {
            SyParamSetEx psw = new SyParamSetEx();
            psw.ParaCode = code;
            // Load keys on ParaCode only.
            psw.Load("ParaCode");
            return psw;
        }

        /// <summary>
        /// 获取消费机打印的发票
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        [System.Web.Services.WebMethod(TransactionOption = System.EnterpriseServices.TransactionOption.Disabled)]
        public RoomInvoice[] RoomInvoice_Load(ClientInfo client)
        {
            List<RoomInvoice> list = new List<RoomInvoice>();
            RoomPos pOne = new RoomPos();
            // If printer setup fails or no bills are pending, an empty array is returned and
            // PrintStart is never called.
            bool initstate = pOne.InitPrint();
            if (!initstate)
                return list.ToArrayEx();

            // 获取所有的待打印的交易。
            RoomPos[] bill = pOne.Lea_LoadPosPrintPrintFlg();
            if (null == bill || bill.Length == 0)
                return list.ToArrayEx();
            pOne.PrintStart(null);

            // 还有钱没有打印完成
            foreach (RoomPos eve in bill)
            {
                // Bills already printed are skipped. An incomplete print is only logged, and the
                // invoice left in pOne.RoomInvoice is still added, so each list entry is read
                // right after its own PrintEntBill call.
                if (eve.IsPrinted) continue;

                bool finishPrint = pOne.PrintEntBill(eve.PrintTypes);
                if (!finishPrint)
                {
                    cylerel.log.Log.WriteError("交易" + eve.ID.ToString() + ",打印不完整");
                }
                list.Add(pOne.RoomInvoice);
            }
            pOne.Dispose();

            return list.ToArrayEx();
        }
    }
}
