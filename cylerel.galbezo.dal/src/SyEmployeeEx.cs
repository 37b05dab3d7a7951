/*
 * Adds employee queries over order lines marked IsPresent, matched by OrderUserName, and a total
 * of unbalanced cash sales matched by CashUserID. It also reduces an employee's configured present
 * allowances by what has already been used. Each query is one scalar SQL string built by
 * concatenation: text values pass through SqlText and id lists pass through SqlIdList. Two methods
 * read the BalanceDate config row and use its first seven characters as the month to match.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;

namespace cylerel.galbezo.dal
{
    [Serializable]
    public class SyEmployeeEx : SyEmployee<SyEmployeeEx>
    {
        public SyEmployeeEx()
        {
        }

        /// <summary>
        /// Doubles single quotes so that a value like it's stays inside its quoted literal as
        /// it''s. A null value passes through as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses each comma-separated token as a long and rejoins the tokens with invariant
        /// culture. For example, " 3, 12,,7" gives "3,12,7". Blank tokens are skipped, and a
        /// non-numeric token makes long.Parse throw.
        /// </summary>
        private static string SqlIdList(string value)
        {
            List<string> ids = new List<string>();
            if (value != null)
            {
                foreach (string part in value.Split(','))
                {
                    string token = part.Trim();
                    if (token.Length == 0) continue;
                    ids.Add(long.Parse(token, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                }
            }
            return string.Join(",", ids);
        }

        public string[] UserPresented_Load(SyEmployeeEx user, string cardNo)
        {
            SyConfigEx config = new SyConfigEx();
            config.Code = "BalanceDate";
            config.Load("Code");
            string[] rt = new string[] { "0", "0" };
            string yearmonth = config.Value.Substring(0, 7);
            // rt[0] holds the SubTotal sum of non-canceled present lines under this user's name,
            // on orders whose BalanceDate starts with that month or is NULL.
            string sql = "SELECT SUM(a.SubTotal) FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID " +
                "WHERE a.IsCanceled = 0 AND a.IsPresent = 1 AND (left(b.BalanceDate,7) = '"+SqlText(yearmonth)+"' OR b.BalanceDate IS NULL) AND a.OrderUserName = '"+SqlText(user.EmpName)+"'";
            object obj = mdbHelper.ExcuteScalar(sql);
            // A null scalar, or one that prints as empty, leaves the entry at "0". Otherwise its
            // text form is stored unparsed.
            if (obj != null && obj.ToString() != "")
            {
                rt[0] = obj.ToString();
            }

            // rt[1] holds the same sum, restricted to orders with IsBalance = 0 and with no month
            // filter.
            sql = "SELECT SUM(a.SubTotal) FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID " +
                "WHERE a.IsCanceled = 0 AND a.IsPresent = 1 AND b.IsBalance = 0 AND a.OrderUserName = '" + SqlText(user.EmpName) + "'";
            obj = mdbHelper.ExcuteScalar(sql);
            if (obj != null && obj.ToString() != "")
            {
                rt[1] = obj.ToString();
            }
            return rt;
        }

        /// <summary>
        /// Runs the same month query as rt[0] of UserPresented_Load, but takes the month from the
        /// balanceDate argument. decimal.Parse uses the current culture.
        /// </summary>
        public decimal UserPresent_Month(SyEmployeeEx user,string balanceDate)
        {
            string yearmonth = balanceDate.Substring(0, 7);
            decimal re = 0;
            string sql = "SELECT SUM(a.SubTotal) FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID " +
                "WHERE a.IsCanceled = 0 AND a.IsPresent = 1 AND (left(b.BalanceDate,7) = '" + SqlText(yearmonth) + "' OR b.BalanceDate IS NULL) AND a.OrderUserName = '" + SqlText(user.EmpName) + "'";
            object obj = mdbHelper.ExcuteScalar(sql);
            if (obj != null && obj.ToString() != "")
            {
                re = decimal.Parse(obj.ToString());
            }
            return re;
        }

        /// <summary>
        /// Matches BalanceDate exactly, so the argument must be written the same way as the stored
        /// value. Orders with a NULL BalanceDate are not counted.
        /// </summary>
        public decimal UserPresent_Date(SyEmployeeEx user, string balanceDate)
        {
            decimal re = 0;
            string sql = "SELECT SUM(a.SubTotal) FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID " +
                "WHERE a.IsCanceled = 0 AND a.IsPresent = 1 AND b.BalanceDate = '" + SqlText(balanceDate) + "' AND a.OrderUserName = '" + SqlText(user.EmpName) + "'";
            object obj = mdbHelper.ExcuteScalar(sql);
            if (obj != null && obj.ToString() != "")
            {
                re = decimal.Parse(obj.ToString());
            }
            return re;
        }

        /// <summary>
        /// Returns the user's present allowance rows with NumOfEverymonth and NumOfEveryday reduced
        /// by the counts already used. Nothing in this method saves the changed objects.
        /// </summary>
        public SyUserPresentGoodsEx[] UserPresentGoods_Load(SyEmployeeEx user, string cardNo)
        {
            SyConfigEx config = new SyConfigEx();
            config.Code = "BalanceDate";
            config.Load("Code");
            string yearmonth = config.Value.Substring(0, 7);
            SyUserPresentGoodsEx upg = new SyUserPresentGoodsEx();
            upg.UserID = user.ID;
            SyUserPresentGoodsEx[] rt = upg.LoadAll("UserID");

            if (rt != null)
            {
                foreach (SyUserPresentGoodsEx item in rt)
                {
                    // GoodsID holds a comma-separated id list, which is normalised before it goes
                    // into the IN clause.
                    string goodsIds = SqlIdList(item.GoodsID);
                    string sql = "SELECT ISNULL(SUM(a.GoodsCount),0) FROM dbo.opOrderDetail a inner join opOrders b on a.OrderID = b.ID WHERE a.IsPresent = 1 AND a.IsCanceled = 0 AND a.PresentWay = '员工赠送' AND (left(b.BalanceDate,7) = '"+SqlText(yearmonth)+"' OR b.IsBalance = 0) AND a.GoodsID  in ("+goodsIds+") AND a.OrderUserName = '"+SqlText(user.EmpName)+"'";
                    object obj = mdbHelper.ExcuteScalar(sql);
                    // ISNULL makes the sum 0 when no lines match, which leaves the allowance
                    // unchanged. For example, NumOfEverymonth 10 with 3 used this month leaves 7.
                    item.NumOfEverymonth -= obj.ToInt32();

                    sql = "SELECT ISNULL(SUM(a.GoodsCount),0) FROM dbo.opOrderDetail a inner join opOrders b on a.OrderID = b.ID WHERE a.IsPresent = 1 AND a.IsCanceled = 0 AND a.PresentWay = '员工赠送' AND b.IsBalance = 0 AND a.GoodsID  in (" + goodsIds + ") AND a.OrderUserName = '" + SqlText(user.EmpName) + "'";
                    obj = mdbHelper.ExcuteScalar(sql);
                    // The daily figure deducts only lines on orders with IsBalance = 0, whatever
                    // their month.
                    item.NumOfEveryday -= obj.ToInt32();
                }
            }

            return rt;
        }

        /// <summary>
        /// Sums the SubTotal of non-present, non-canceled lines on unbalanced orders cashed by this
        /// user with the fixed pay-mode text, no PosID, and a room whose CheckOutMode differs from
        /// the fixed text. user.ID is an int, so it is not quoted.
        /// </summary>
        public decimal GetUserPosLimt(SyEmployeeEx user)
        {
            decimal re = 0;
            string sql = "SELECT SUM(a.SubTotal) FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID " +
                "INNER JOIN dbo.rmRoom r ON b.RoomID = r.ID " +
                "WHERE b.PayModeName = '现金' AND b.IsBalance = 0 AND r.CheckOutMode <> '后结' " +
                "AND a.IsCanceled = 0 AND a.IsPresent = 0 AND b.PosID IS NULL AND b.CashUserID = " + user.ID;
            object obj = mdbHelper.ExcuteScalar(sql);
            if (obj != null && obj.ToString() != "")
            {
                re = decimal.Parse(obj.ToString());
            }
            return re;
        }
    }
}
