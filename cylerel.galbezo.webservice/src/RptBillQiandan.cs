/*
 * Runs billing and order queries and turns result rows into read-only report objects. Each method
 * builds a SQL SELECT, executes it through the inherited mdbHelper, loads rows with LoadToFieldsEx
 * and releases the reader in finally, even on early return or exception. Column aliases are
 * spelled exactly like the public fields of the class that reads them, so renaming either side
 * breaks that pairing. A null reader yields null, and the array methods return an empty array when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using cylerel.galbezo.webservice;

namespace cylerel.galbezo.webservice
{
     /// <summary>
     /// Totals signed bills per responsible person for business dates from start to end.
     /// </summary>
     [Serializable]
    public class RptBillQiandan : cylerel.dal.ReadOnlyDataObject<RptBillQiandan>
    {
        /// <summary>
        /// Filled from DutyUserName, which is also the GROUP BY key, so each person appears once in
        /// the result.
        /// </summary>
        public string 签单人;
        /// <summary>
        /// Sums TruePayAmount rather than TotalAmount, so it leaves out the difference that
        /// RptBillJizhang reports as 抹零.
        /// </summary>
        public decimal 签单金额;

        public RptBillQiandan()
        {
        }

        /// <summary>
        /// BETWEEN is inclusive at both ends and only the date part of start and end is used, so
        /// passing the same day twice covers exactly that business date.
        /// </summary>
        public RptBillQiandan[] GetAll(DateTime start, DateTime end)
        {
            string strProc = "SELECT p.DutyUserName 签单人, SUM(p.TruePayAmount) 签单金额 "
                           + "FROM dbo.opPos p " 
                           + " Where p.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "' "
                           + "AND p.SubSummary LIKE '%签单%' Group By p.DutyUserName";

            IDataReader dr = null;

            try
            {
                dr = mdbHelper.ExecuteReader(strProc);
                if (dr == null) return null;

                List<RptBillQiandan> al = new List<RptBillQiandan>();
                while (dr.Read())
                {
                    RptBillQiandan o = new RptBillQiandan();
                    o.LoadToFieldsEx(dr);
                    al.Add(o);
                }

                return al.ToArray();

            }
            finally
            {
                mdbHelper.ReleaseDataReader(dr);
            }
        }


    }

     /// <summary>
     /// One row per POS record in the date range whose SubSummary contains '记账', joined to its room
     /// and, when one exists, to its open-room record.
     /// </summary>
     [Serializable]
    public class RptBillJizhang : cylerel.dal.ReadOnlyDataObject<RptBillJizhang>
     {
         public string OpCode;
         public string 营业时间;
         public string 房台;
         public decimal 消费金额;
         /// <summary>
         /// Text built in SQL by STR(...)+'%': STR pads to ten characters and rounds to a whole
         /// number, so a rate of 85.5 arrives as eight spaces followed by '86%'.
         /// </summary>
         public string 折扣率;
         public decimal 折扣金额;
         /// <summary>
         /// NULL, like 折扣率, when no open-room record exists, because NULL concatenated with '%'
         /// stays NULL.
         /// </summary>
         public string 服务费比率;
         public decimal 服务费;
         public decimal 应收金额;
         /// <summary>
         /// Computed as TotalAmount minus TruePayAmount: a bill of 128.50 settled with 128 gives
         /// 0.50.
         /// </summary>
         public decimal 抹零;
         public decimal 实收金额;
         public string 付款摘要;
         public string 担保人;
         public string 备注;
         public string 收银员;
         public DateTime 收银时间;
         /// <summary>
         /// The CASE maps isclear 0 to '否' and any other value to '是'; a NULL isclear does not
         /// match WHEN 0, so it also yields '是'.
         /// </summary>
         public string 是否还款;

         public RptBillJizhang()
        {
        }

        public RptBillJizhang[] GetAll(DateTime start, DateTime end)
         {
             // The INNER JOIN on rmRoom drops POS rows whose RoomID has no room, while the LEFT
             // JOIN on opOpenRoom keeps rows without an open-room record and leaves every o.*
             // column NULL.
             string strProc = "SELECT p.OpCode,p.BalanceDate 营业时间,r.RoomName 房台,o.ConsumeAmount 消费金额, "
                             + "STR(o.DiscountRate)+'%' 折扣率,o.DiscountAmount 折扣金额,STR(o.ServiceRate)+'%' 服务费比率, "
                             + "o.ServiceAmount 服务费,p.TotalAmount 应收金额,p.TotalAmount-p.TruePayAmount 抹零, "
                             + "p.TruePayAmount 实收金额, p.SubSummary 付款摘要," 
                             + "p.DutyUserName 担保人,p.Remarks 备注,p.PosUserName 收银员,p.UpdateTime 收银时间, "
                             + "case p.isclear when 0 then '否' else '是' end 是否还款 "
                             + "FROM dbo.opPos p "
                             + " INNER JOIN dbo.rmRoom r ON p.RoomID = r.ID "
                             + " LEFT JOIN dbo.opOpenRoom o ON p.OpCode = o.OpCode " 
                             + " Where p.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "' " 
                             + "AND p.SubSummary LIKE '%记账%'" ;

             IDataReader dr = null;

             try
             {
                 dr = mdbHelper.ExecuteReader(strProc);
                 if (dr == null) return null;

                 List<RptBillJizhang> al = new List<RptBillJizhang>();
                 while (dr.Read())
                 {
                     RptBillJizhang o = new RptBillJizhang();
                     o.LoadToFieldsEx(dr);
                     al.Add(o);
                 }

                 return al.ToArray();

             }
             finally
             {
                 mdbHelper.ReleaseDataReader(dr);
             }
         }


     }

     [Serializable]
     public class RptPresent : cylerel.dal.ReadOnlyDataObject<RptPresent>
     {
         public string 订房人;
         /// <summary>
         /// GetAll matches the order's CreateUserName to an employee name through LEFT JOINs, while
         /// GetAllCurDate matches CreateUserID through INNER JOINs, so their departments and row
         /// sets can differ.
         /// </summary>
         public string 部门;
         public string 赠送人;
         public string 赠送方式;
         public string 房台;
         public string 菜品;
         public int 数量;
         public string 单位;
         public decimal 单价;
         public decimal 金额小计;
         /// <summary>
         /// Derived in SQL as CostPrice divided by GoodsCount, because CostPrice holds the whole
         /// line's cost: 36 over 3 gives 12, while 成本小计 keeps the undivided 36.
         /// </summary>
         public decimal 成本价;
         public decimal 成本小计;
         public DateTime 赠送时间;

         public RptPresent()
         {
         }

         public RptPresent[] GetAll(DateTime start, DateTime end)
         {
             // Compared verbatim with start formatted as yyyy-MM-dd, so the extra branch below
             // applies only when this string uses that same format.
             string curDate = new cylerel.galbezo.webservice.AppFun().GetCurBalanceDate();

             string strProc = "SELECT res.ReservationUser 订房人,dep.DeparmentName 部门,d.OrderUserName 赠送人,d.PresentWay 赠送方式,r.RoomName 房台,g.GoodsName 菜品,d.GoodsCount 数量,g.Unit 单位, "
                            + "d.Price 单价,d.SubTotal 金额小计,d.CostPrice/d.GoodsCount 成本价,d.CostPrice 成本小计, d.OrderTime 赠送时间 "
                            + "FROM dbo.opOrderDetail d "
                            + "INNER JOIN dbo.opOrders a ON d.OrderID = a.ID "
                            + "INNER JOIN dbo.opReservation res ON a.OpCode = res.OpCode "
                            + "LEFT JOIN dbo.syEmployee e ON a.CreateUserName = e.EmpName "
                            + "LEFT JOIN dbo.syDepartment dep ON dep.ID = e.DepartmentID "
                            + " INNER JOIN dbo.rmRoom r ON a.RoomID = r.ID "
                            + "INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID "
                            + " Where (d.IsCanceled = 0 AND d.IsPresent = 1 AND a.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "')";

             // When start is the current business date, the OR also takes present lines on every
             // order with IsBalance = 0, whatever its BalanceDate and whatever end is.
             if (start.ToString("yyyy-MM-dd") == curDate) strProc += " or (d.IsCanceled = 0 AND d.IsPresent = 1 AND a.IsBalance = 0)";

             IDataReader dr = null;

             try
             {
                 dr = mdbHelper.ExecuteReader(strProc);
                 if (dr == null) return null;

                 List<RptPresent> al = new List<RptPresent>();
                 while (dr.Read())
                 {
                     RptPresent o = new RptPresent();
                     o.LoadToFieldsEx(dr);
                     al.Add(o);
                 }

                 return al.ToArray();
             }
             finally
             {
                 mdbHelper.ReleaseDataReader(dr);
             }
         }

         /// <summary>
         /// Filters only on the cancel, present and balance flags, and the INNER JOINs drop lines
         /// whose creator has no employee or department row.
         /// </summary>
         public RptPresent[] GetAllCurDate(DateTime start, DateTime end)
         {
             string strProc = "SELECT res.ReservationUser 订房人,dep.DeparmentName 部门,d.OrderUserName 赠送人,d.PresentWay 赠送方式,r.RoomName 房台,g.GoodsName 菜品,d.GoodsCount 数量,g.Unit 单位, "
                            + "d.Price 单价,d.SubTotal 金额小计,d.CostPrice/d.GoodsCount 成本价,d.CostPrice 成本小计, d.OrderTime 赠送时间 "
                            + "FROM dbo.opOrderDetail d "
                            + "INNER JOIN dbo.opOrders a ON d.OrderID = a.ID "
                            + "INNER JOIN dbo.opReservation res ON a.OpCode = res.OpCode "
                            + "INNER JOIN dbo.syEmployee e ON a.CreateUserID = e.ID "
                            + "INNER JOIN dbo.syDepartment dep ON dep.ID = e.DepartmentID "
                            + " INNER JOIN dbo.rmRoom r ON a.RoomID = r.ID "
                            + "INNER JOIN dbo.opGoods g ON d.GoodsID = g.ID "
                            + " Where d.IsCanceled = 0 AND d.IsPresent = 1 AND a.IsBalance = 0";

             IDataReader dr = null;

             try
             {
                 dr = mdbHelper.ExecuteReader(strProc);
                 if (dr == null) return null;

                 List<RptPresent> al = new List<RptPresent>();
                 while (dr.Read())
                 {
                     RptPresent o = new RptPresent();
                     o.LoadToFieldsEx(dr);
                     al.Add(o);
                 }

                 return al.ToArray();
             }
             finally
             {
                 mdbHelper.ReleaseDataReader(dr);
             }
         }
     }

     /// <summary>
     /// Per-order amounts for orders with IsBalance = 0 whose open-room CheckOutMode is not '后结'; a
     /// NULL CheckOutMode also fails the &lt;&gt; test and drops the order.
     /// </summary>
     public class Jifukuan : cylerel.dal.ReadOnlyDataObject<Jifukuan>
     {
         public int RoomID;
         public string RoomName;
         public string CheckOutMode;
         public string OrderUserName;
         public DateTime OrderTime;
         public int CashUserID;
         public string CashUserName;
         public string PayModeName;
         public DateTime? CashTime;
         public string PosUserName;
         /// <summary>
         /// Nullable because the LEFT JOIN on opPos leaves PosUserName and PosTime NULL when the
         /// order has no POS record.
         /// </summary>
         public DateTime? PosTime;
         public decimal Amount;
         public int OrderID;

         public Jifukuan()
         {
         }

         public Jifukuan[] GetJifukuan()
         {
             // b.OrderTime is in the GROUP BY, so an order with lines placed at two times returns
             // two rows with separate sums: lines of 30 and 20 at one time and 50 at another give
             // two rows of 50.
             string strProc = "SELECT a.ID OrderID,rm.ID RoomID,rm.RoomName,c.CheckOutMode,a.CreateUserName OrderUserName,b.OrderTime, "
                            + "a.CashUserID,a.CashUserName,a.PayModeName,a.CashTime,p.PosUserName,p.UpdateTime AS PosTime, SUM(b.SubTotal) Amount "
                            + "FROM dbo.opOrders a INNER JOIN dbo.opOrderDetail b ON a.ID = b.OrderID INNER JOIN dbo.opOpenRoom c ON a.OpCode = c.OpCode "
                            + " INNER JOIN dbo.rmRoom rm ON a.RoomID = rm.ID LEFT JOIN dbo.opPos p ON a.PosID = p.ID  "
                            + "WHERE a.IsBalance = 0 AND b.IsCanceled = 0 " 
                            + " AND c.CheckOutMode <> '后结' AND b.IsPresent = 0 " 
                            + " GROUP BY a.ID,rm.ID,rm.RoomName,c.CheckOutMode,a.CreateUserName,OrderTime,CashUserID,CashUserName,PayModeName,CashTime,PosUserName,p.UpdateTime";

             IDataReader dr = null;

             try
             {
                 dr = mdbHelper.ExecuteReader(strProc);
                 if (dr == null) return null;

                 List<Jifukuan> al = new List<Jifukuan>();
                 while (dr.Read())
                 {
                     Jifukuan o = new Jifukuan();
                     o.LoadToFieldsEx(dr);
                     al.Add(o);
                 }

                 return al.ToArray();

             }
             finally
             {
                 mdbHelper.ReleaseDataReader(dr);
             }
         }

         /// <summary>
         /// The instance is created before the query, so when nothing matches the caller gets an
         /// object with default field values rather than null; null comes back only when no reader
         /// is returned.
         /// </summary>
         public Jifukuan GetJifukuanByID(int orderID)
         {
             Jifukuan o = new Jifukuan();
             string strProc = "SELECT a.ID OrderID,rm.ID RoomID,rm.RoomName,c.CheckOutMode,a.CreateUserName OrderUserName,b.OrderTime, "
                            + "a.CashUserID,a.CashUserName,a.PayModeName,a.CashTime,p.PosUserName,p.UpdateTime AS PosTime, SUM(b.SubTotal) Amount "
                            + "FROM dbo.opOrders a INNER JOIN dbo.opOrderDetail b ON a.ID = b.OrderID INNER JOIN dbo.opOpenRoom c ON a.OpCode = c.OpCode "
                            + " INNER JOIN dbo.rmRoom rm ON a.RoomID = rm.ID LEFT JOIN dbo.opPos p ON a.PosID = p.ID  "
                            + "WHERE a.ID =" + orderID + " AND a.IsBalance = 0 AND b.IsCanceled = 0 "
                            + " AND c.CheckOutMode <> '后结' AND b.IsPresent = 0 "
                            + " GROUP BY a.ID,rm.ID,rm.RoomName,c.CheckOutMode,a.CreateUserName,OrderTime,CashUserID,CashUserName,PayModeName,CashTime,PosUserName,p.UpdateTime";

             IDataReader dr = null;

             try
             {
                 dr = mdbHelper.ExecuteReader(strProc);
                 if (dr == null) return null;

                 // Every row is loaded into the same object, so when the OrderTime grouping splits
                 // the order into several rows, the last row read wins and Amount holds only that
                 // row's sum.
                 while (dr.Read())
                 {
                     o.LoadToFieldsEx(dr);
                 }

                 return o;

             }
             finally
             {
                 mdbHelper.ReleaseDataReader(dr);
             }
         }
     }
}
