/*
 * Totals the SubTotal per order user for gift order lines that are not canceled, not '系统赠送' and
 * carry a serial number. Get sums these lines on orders balanced within a date range. When the
 * current balance date falls in that range, it adds the unbalanced lines from GetCurrent and
 * re-groups the combined list, so each user appears once with one Amount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using cylerel.dal;

namespace cylerel.galbezo.webservice {
    [Serializable]
    public class MngPrtEmpView : ReadOnlyDataObject<MngPrtEmpView> {
        public MngPrtEmpView() {
        }

        public decimal Amount;
        public string OrderUserName;

        public List<MngPrtEmpView> Get(DateTime start, DateTime end) {
            // The time parts are dropped before the values reach SQL, and BETWEEN includes both
            // formatted days as bounds.
            string s = start.ToString("yyyy-MM-dd");
            string e = end.ToString("yyyy-MM-dd");
            var items = new List<MngPrtEmpView>();
            string sql = "SELECT SUM(d.SubTotal) Amount,d.OrderUserName FROM dbo.opOrderDetail d "
                         + "INNER JOIN dbo.opOrders o ON d.OrderID = o.ID "
                         + "WHERE d.PresentWay <> '系统赠送' AND d.IsCanceled = 0 AND d.IsPresent = 1 "
                         + "AND d.OrderSerialNumber <> '' AND o.isBalance = 1 AND o.BalanceDate BETWEEN '" + s + "' AND '" + e + "' "
                         + "GROUP BY d.OrderUserName";

            IDataReader reader = null;
            try {
                var lst = new List<MngPrtEmpView>();
                reader = mdbHelper.ExecuteReader(sql);
                // A null reader makes Get return null, whereas GetCurrent returns an empty list in
                // the same case.
                if (reader == null) {
                    return null;
                }
                while (reader.Read()) {
                    var entity = new MngPrtEmpView();
                    entity.LoadToFieldsEx(reader);
                    lst.Add(entity);
                }
                // GetCurBalanceDate returns a string that DateTime.Parse must accept, or a
                // FormatException escapes. The range check then compares against the full start
                // and end values, including their times.
                var curDate = new AppFun().GetCurBalanceDate();
                var dt = DateTime.Parse(curDate);
                if (dt >= start && dt <= end) {
                    lst.AddRange(GetCurrent(curDate));
                }
                // Re-grouping merges a user present in both sources, e.g. 100 balanced plus 30
                // unbalanced gives one row of 130.
                var query = from item in lst
                            group item by item.OrderUserName;
                foreach (var i in query) {
                    var entity = new MngPrtEmpView();
                    entity.OrderUserName = i.Key;
                    entity.Amount = i.Sum(ii => ii.Amount);
                    items.Add(entity);
                }
            } finally {
                // This releases only the first reader, which stays open while GetCurrent runs;
                // GetCurrent opens and releases its own.
                mdbHelper.ReleaseDataReader(reader);
            }
            return items;
        }

        public List<MngPrtEmpView> GetCurrent(string curDate) {
            var items = new List<MngPrtEmpView>();
            // Selects lines on orders not yet balanced (isBalance = 0) with no date condition, so
            // Get decides from the current balance date whether to include them.
            string sql = "SELECT SUM(d.SubTotal) Amount,d.OrderUserName FROM dbo.opOrderDetail d "
                         + "INNER JOIN dbo.opOrders o ON d.OrderID = o.ID "
                         + "WHERE d.PresentWay <> '系统赠送' AND d.IsCanceled = 0 AND d.IsPresent = 1 "
                         + "AND d.OrderSerialNumber <> '' AND o.isBalance = 0  "
                         + "GROUP BY d.OrderUserName";

            IDataReader reader = null;
            try {
                reader = mdbHelper.ExecuteReader(sql);
                if (reader == null) {
                    return items;
                }
                while (reader.Read()) {
                    var entity = new MngPrtEmpView();
                    entity.LoadToFieldsEx(reader);
                    items.Add(entity);
                }
            } finally {
                mdbHelper.ReleaseDataReader(reader);
            }
            return items;
        }
    }
}
