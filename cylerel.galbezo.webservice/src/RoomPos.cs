/*
 * Loads POS checkout records with their payment details and drives invoice printing for records
 * flagged IsInvoice that are not yet balanced. LoadRoomPos and LoadRoomPosHistory build a query
 * and pass it to Load_BySql, which turns each row into a RoomPos. The printing part keeps its
 * state on one instance, and the calls must come in order. InitPrint loads or creates the syConfig
 * entry InvoicePosID, which holds the ID of the last printed record. Lea_LoadPosPrintPrintFlg then
 * lists the candidates, PrintStart picks where to begin, and each PrintEntBill prints the next
 * unprinted record and stores its ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// RoomPos对象
    /// </summary>
    public class RoomPos : ReadOnlyDataObject<RoomPos>, IDisposable
    {
        //结算单号
        public string OpCode;
        public string PosMode;
        public string PosCode;
        public int RoomID;
        public string RoomName;
        public string SubSummary;
        public decimal TotalAmount;
        public decimal TruePayAmount;
        public string PosUserName;
        public string DutyUserName;
        public DateTime PosTime;
        public bool IsInvoice;
        public string PayModeName;
        public string MemberCard;
        /// <summary>
        /// Amount, PayModeName and MemberCard come from one payment detail row, while the other
        /// amounts belong to the whole POS record.
        /// </summary>
        public decimal Amount;
        public string Remarks;

        public RoomPos()
        {

        }

        /// <summary>
        /// 加载当前房台的所有结账按方式支付信息
        /// </summary>
        /// <param name="room">房台信息</param>
        /// <returns></returns>
        public RoomPos[] LoadRoomPos(RmRoomEx room)
        {
            // The LEFT JOIN yields one row per payment detail. A record paid with two modes
            // becomes two RoomPos objects sharing OpCode and the record's amounts, and a record
            // without details gives one row whose detail fields are null. With a null room, the
            // unsettled records of every room are returned.
            string Sql = "SELECT a.PosMode,a.OpCode,a.PosCode,c.ID RoomID,c.RoomName,a.TotalAmount,a.TruePayAmount, a.PosUserName,a.DutyUserName,a.UpdateTime PosTime,a.IsInvoice,a.SubSummary,b.PayModeName,b.MemberCard,b.Amount,a.Remarks "
                        + " FROM dbo.opPos a LEFT JOIN dbo.opPosDetail b ON a.ID = b.PosID INNER JOIN dbo.rmRoom c ON a.RoomID = c.ID WHERE a.IsBalance = 0 ";
            if (room != null)
            {

                Sql += " And a.OpCode = '" + (room.RoomOpCode ?? "").Replace("'", "''") + "'";
            }

            return Load_BySql(Sql);
        }

        /// <summary>
        /// 加载当前房台的结账按方式的所有历史开关房记录
        /// </summary>
        /// <param name="room">房台信息</param>
        /// <returns></returns>
        public RoomPos[] LoadRoomPosHistory(RmRoomEx room)
        {
            string Sql = "SELECT a.PosMode,a.OpCode,a.PosCode,c.ID RoomID,c.RoomName,a.TotalAmount,a.TruePayAmount,a.PosUserName,a.DutyUserName,a.UpdateTime PosTime,a.IsInvoice,a.SubSummary,b.PayModeName,b.MemberCard,b.Amount,a.Remarks "
                      + " FROM dbo.opPos a LEFT JOIN dbo.opPosDetail b ON a.ID = b.PosID INNER JOIN dbo.rmRoom c ON a.RoomID = c.ID";
            if (room != null)
            {

                // There is no IsBalance filter here, so settled records are included. With a null
                // room, every record is loaded.
                Sql += " WHERE a.OpCode = '" + (room.RoomOpCode ?? "").Replace("'", "''") + "'";
            }

            return Load_BySql(Sql);
        }

        /// <summary>
        /// 执行sql获取对象列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public RoomPos[] Load_BySql(string strSql)
        {
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(strSql);
                // A null reader from the helper becomes null for the caller, whereas no matching
                // rows give an empty array.
                if (rd == null)
                    return null;

                List<RoomPos> arr = new List<RoomPos>();
                while (rd.Read())
                {
                    RoomPos i = new RoomPos();
                    i.LoadToFieldsEx(rd);
                    arr.Add(i);
                }
                return arr.ToArray();
            }
            finally
            {
                base.mdbHelper.ReleaseDataReader(rd);
            }
        }

        #region 消费机打印发票

        /// <summary>
        /// _Bills is sorted by ascending ID and _BillIndex points into it; both become usable only
        /// after Lea_LoadPosPrintPrintFlg.
        /// </summary>
        private RoomPos[] _Bills;           //待打印的交易
        private int _BillIndex;             //当前打印的交易
        /// <summary>
        /// Its Value holds the ID of the last printed record as text. InitPrint must set it before
        /// any other printing call.
        /// </summary>
        private SyConfigEx _PrintedConfig;  //已打印发票的最大收银单ID
        private bool _IsPrinted;
        private OpPosDetailEx[] _PrintTypes;
        private RoomInvoice _RoomInvoice;

        /// <summary>
        /// 发票是否已打印
        /// </summary>
        public bool IsPrinted { get { return _IsPrinted; } }

        /// <summary>
        /// 发票上打印的付款方式
        /// </summary>
        public OpPosDetailEx[] PrintTypes { get { return _PrintTypes; } }

        /// <summary>
        /// 最近一次打印的发票
        /// </summary>
        public RoomInvoice RoomInvoice { get { return _RoomInvoice; } }

        /// <summary>
        /// 初始化发票打印:读取已打印发票的最大收银单ID(syConfig的InvoicePosID,没有则新建为0)
        /// </summary>
        /// <returns></returns>
        public bool InitPrint()
        {
            try
            {
                // Exist and Load use Code as the key. When no entry exists, one is saved with
                // Value 0, so every record counts as unprinted.
                _PrintedConfig = new SyConfigEx { Code = "InvoicePosID" };
                if (_PrintedConfig.Exist("Code"))
                {
                    _PrintedConfig.Load("Code");
                }
                else
                {
                    _PrintedConfig.Value = "0";
                    _PrintedConfig.MarkAdded();
                    _PrintedConfig.Save();
                }
                return true;
            }
            catch (Exception ex)
            {
                cylerel.log.Log.WriteError("发票打印初始化:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 加载未营业结束的要开发票的收银单,并标记是否已打印
        /// </summary>
        /// <returns></returns>
        public RoomPos[] Lea_LoadPosPrintPrintFlg()
        {
            // InitPrint must have run first, because _PrintedConfig is read here.
            int printedID = _PrintedConfig.Value.ToInt32();
            OpPosEx[] poss = new OpPosEx().LoadByDescribe(
                new SqlDescribe("IsInvoice", CompareOperator.Equal, true),
                new SqlDescribe("IsBalance", CompareOperator.Equal, false));
            // When LoadByDescribe gives no array, _Bills is left unchanged and null is returned.
            if (poss == null) return null;

            // Sorting by ID keeps _Bills in the same order as the IDs that PrintEntBill stores.
            // For example, with 105 stored, record 103 becomes printed with PrintTypes null, and
            // record 106 becomes unprinted with PrintTypes set to its payment details.
            _Bills = poss.OrderBy(item => item.ID).Select(item => new RoomPos
            {
                ID = item.ID,
                OpCode = item.OpCode,
                PosMode = item.PosMode,
                PosCode = item.PosCode,
                RoomID = item.RoomID,
                RoomName = item.RoomName,
                SubSummary = item.SubSummary,
                TotalAmount = item.TotalAmount,
                TruePayAmount = item.TruePayAmount,
                PosUserName = item.PosUserName,
                DutyUserName = item.DutyUserName,
                PosTime = item.UpdateTime,
                IsInvoice = item.IsInvoice,
                Remarks = item.Remarks,
                _IsPrinted = item.ID <= printedID,
                _PrintTypes = item.ID <= printedID ? null : item.PosDetails
            }).ToArray();
            return _Bills;
        }

        /// <summary>
        /// 从指定的交易开始打印,null从第一笔开始
        /// </summary>
        /// <param name="bill"></param>
        public void PrintStart(RoomPos bill)
        {
            // bill has to be one of the objects in the array returned by Lea_LoadPosPrintPrintFlg;
            // a bill that is not found gives -1.
            _BillIndex = bill == null ? 0 : Array.IndexOf(_Bills, bill);
        }

        /// <summary>
        /// 打印下一笔未打印交易的发票,并记下已打印到的收银单ID
        /// </summary>
        /// <param name="printTypes">发票上打印的付款方式</param>
        /// <returns>没有付款方式明细时返回false</returns>
        public bool PrintEntBill(OpPosDetailEx[] printTypes)
        {
            while (_Bills[_BillIndex].IsPrinted) _BillIndex++;
            // Printed records after the current index are skipped first. The record at the index
            // is then taken, and the index moves past it.
            RoomPos bill = _Bills[_BillIndex++];

            _RoomInvoice = new RoomInvoice
            {
                RoomName = bill.RoomName,
                PosCode = bill.PosCode,
                TotalAmount = bill.TotalAmount,
                TruePayAmount = bill.TruePayAmount,
                PosDetails = printTypes,
                PosTime = bill.PosTime
            };
            // The in-memory flag is set before the config is saved, so IsPrinted stays true even
            // if saving throws.
            bill._IsPrinted = true;

            // The stored ID is that of the record just printed. The next Lea_LoadPosPrintPrintFlg
            // treats every lower ID as printed, so starting mid-list with PrintStart makes the
            // skipped earlier records count as printed too.
            _PrintedConfig.Value = bill.ID.ToString();
            _PrintedConfig.MarkEdited();
            _PrintedConfig.Save();

            // The invoice is built and the ID saved even when printTypes is null; only the return
            // value reports that case.
            return printTypes != null;
        }

        /// <summary>
        /// 结束打印
        /// </summary>
        public void Dispose()
        {
            // After this, InitPrint and Lea_LoadPosPrintPrintFlg must run again before printing.
            // IsPrinted, PrintTypes and RoomInvoice keep their values.
            _Bills = null;
            _PrintedConfig = null;
        }

        #endregion
    }
}
