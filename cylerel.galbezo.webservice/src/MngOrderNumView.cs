/*
 * Builds a report of ordered quantity per goods name and goods type, counting only detail lines
 * that are not cancelled, not presents and have a non-empty serial number. Get sums the lines of
 * settled orders whose BalanceDate falls in the range. When AppFun's current balance date also
 * lies in that range, it appends GetCurrent's totals for unsettled orders. Both queries alias
 * their columns to the fields Num, GoodsName and TypeName, and each row becomes a new instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using cylerel.dal;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Web.Services;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class MngOrderNumView : ReadOnlyDataObject<MngOrderNumView>
    {
        /// <summary>
        /// 商品类型
        /// </summary>
        public string TypeName;

        /// <summary>
        /// 商品名称
        /// </summary>
        public string GoodsName;

        /// <summary>
        /// 订单数量
        /// </summary>
        public int Num;

        public MngOrderNumView()
        {
        }

        /// <summary>
        /// Both bounds are formatted as dates only and BETWEEN includes both ends, so the SQL
        /// ignores any time of day on start or end. Returns null when no reader is obtained,
        /// whereas GetCurrent returns an empty list.
        /// </summary>
        public List<MngOrderNumView> Get(DateTime start, DateTime end)
        {
            string starts = start.ToString("yyyy-MM-dd");
            string ends = end.ToString("yyyy-MM-dd");
            List<MngOrderNumView> list = new List<MngOrderNumView>();

            string select = "SELECT SUM(d.GoodsCount) Num,g.GoodsName,t.TypeName FROM dbo.opOrderDetail d " +
                            " INNER JOIN dbo.opOrders o ON d.OrderID = o.ID " +
                            "INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID " +
                            "WHERE d.IsCanceled = 0 AND d.IsPresent = 0 AND d.OrderSerialNumber <> ''" +
                            " AND o.isBalance = 1 AND o.BalanceDate BETWEEN '" + starts + "' AND '" + ends + "' GROUP BY g.GoodsName,t.TypeName";
            IDataReader reader = null;

            try
            {
                reader = mdbHelper.ExecuteReader(select);
                if (reader == null)
                    return null;
                while (reader.Read())
                {
                    MngOrderNumView ur = new MngOrderNumView();
                    ur.LoadToFieldsEx(reader);
                    list.Add(ur);
                }
                string curBalanceDate = new AppFun().GetCurBalanceDate();
                DateTime oDate = DateTime.Parse(curBalanceDate);
                // The current balance date joins the report when start <= date <= end. Its rows
                // are appended, not merged, so a goods item with both settled and unsettled lines
                // appears twice.
                if (oDate >= start && oDate <= end)
                {
                    list.AddRange(GetCurrent(curBalanceDate));
                }
            }
            finally
            {
                // Runs on every path, including the early return and exceptions, so
                // ReleaseDataReader is called even while reader is still null.
                mdbHelper.ReleaseDataReader(reader);
            }

            return list;
        }

        /// <summary>
        /// Selects every unsettled order (IsBalance = 0) with no date filter, using the same line
        /// filters and grouping as Get. Returns an empty list when no reader is obtained.
        /// </summary>
        public List<MngOrderNumView> GetCurrent(string curDate)
        {
            List<MngOrderNumView> list = new List<MngOrderNumView>();
            string select = "SELECT SUM(d.GoodsCount) Num,g.GoodsName,t.TypeName FROM dbo.opOrderDetail d " +
                            " INNER JOIN dbo.opOrders o ON d.OrderID = o.ID " +
                            "INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID " +
                            "WHERE d.IsCanceled = 0 AND d.IsPresent = 0 AND d.OrderSerialNumber <> '' " +
                            "AND o.IsBalance =0 GROUP BY g.GoodsName,t.TypeName";
            IDataReader reader = null;

            try
            {
                reader = mdbHelper.ExecuteReader(select);
                if (reader == null)
                    return list;
                while (reader.Read())
                {
                    MngOrderNumView ur = new MngOrderNumView();
                    ur.LoadToFieldsEx(reader);
                    list.Add(ur);
                }
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }

            return list;
        }
    }
}
