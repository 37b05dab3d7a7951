/*
 * Builds a collection summary keyed by POS type, pay mode and POS user. GetAll joins two sources.
 * Room POS rows from RoomPos are grouped and summed in memory. Unbalanced member card-opening and
 * recharge events have their logged pay-mode entries parsed and merged into running totals by
 * CalcSum. Rows with an empty pay mode are dropped from both sources.
 */
using System.Collections.Generic;
using System.Linq;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    public class PosReport : ReadOnlyDataObject<PosReport>
    {

        public string PosType;
        public string PayModeName;
        public string PosUserName;
        public decimal Amount;

        /// <summary>
        /// 房台收银和会员开卡、充值的收款汇总
        /// </summary>
        public PosReport[] GetAll()
        {
            var items = GetRoomPos();
            items.AddRange(GetMemberPos());
            return items.ToArray();
        }

        public List<PosReport> GetRoomPos()
        {
            var items = new List<PosReport>();
            var rpos = new RoomPos();
            // Groups on PosMode, user and pay mode, e.g. two rows of 50 and 20 with the same key
            // become one row of 70. Groups whose pay mode name is empty or null are skipped after
            // being summed.
            var lst = rpos.LoadRoomPos(null);
            if (lst != null)
            {
                var data = from item in lst
                           group item by new { item.PosMode, item.PosUserName, item.PayModeName };
                foreach (var ii in data)
                {
                    var pos = new PosReport() { PosType = ii.First().PosMode, PosUserName = ii.First().PosUserName, PayModeName = ii.First().PayModeName, Amount = ii.Sum(iii => iii.Amount) };
                    if (pos.PayModeName.IsEmptyOrNull())
                    {
                        continue;
                    }
                    items.Add(pos);
                }
            }
            return items;
        }

        public List<PosReport> GetMemberPos()
        {
            // Only events with IsBalance = 0 are read.
            var strSql = "SELECT * FROM dbo.mbMemberEvent WHERE EventType IN ('会员开卡','会员充值') AND IsBalance = 0";
            return GetMemberBill(strSql);
        }

        public List<PosReport> GetMemberBill(string strSql)
        {
            var items = new List<PosReport>();
            var evt = new MbMemberEventEx();
            var events = evt.LoadBySql(strSql);
            if (events != null)
            {
                foreach (var item in events)
                {
                    // The 收款方式 log field holds entries joined by '~', each written as
                    // 'name|amount', so 'A|100~B|50' yields A 100 and B 50. Events without this
                    // field are skipped.
                    var modes = AppFun.Log_GetField(item.EventLog, "收款方式");
                    if (modes.IsEmptyOrNull())
                    {
                        continue;
                    }
                    var user = AppFun.Log_GetField(item.EventLog, "操作人");
                    var paymodes = modes.Split('~');
                    foreach (var ii in paymodes)
                    {
                        var splitItems = ii.Split('|');
                        var ev = new PosReport();
                        ev.PosType = item.EventType;
                        ev.PosUserName = user;
                        ev.PayModeName = splitItems[0];
                        if (ev.PayModeName.IsEmptyOrNull())
                        {
                            continue;
                        }
                        // An entry with no '|' throws IndexOutOfRangeException and a non-numeric
                        // amount throws FormatException, which aborts the whole summary.
                        ev.Amount = decimal.Parse(splitItems[1]);
                        CalcSum(items, ev);
                    }
                }
            }
            return items;
        }

        private void CalcSum(List<PosReport> lst, PosReport rpt)
        {
            // Does a linear search on the same three-field key. A match has the amount added in
            // place, so the first PosReport stored for a key accumulates every later one.
            var sumItem = lst.FirstOrDefault(item => item.PosType == rpt.PosType && item.PayModeName == rpt.PayModeName && item.PosUserName == rpt.PosUserName);
            if (sumItem == null)
            {
                lst.Add(rpt);
                return;
            }
            sumItem.Amount += rpt.Amount;
        }
    }
}
