/*
 * Reports order lines of goods flagged IsTichengLuodan = 1 that are neither canceled nor present,
 * on orders whose BalanceDate lies between the two dates inclusive. RptEmpDDTC returns each line
 * and RptEmpDDTCHZ returns the same lines summed. Both share the same joins and filters, so a
 * change to one query must be mirrored in the other to keep detail and summary in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using cylerel.galbezo.webservice;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class RptEmpDDTC : cylerel.dal.ReadOnlyDataObject<RptEmpDDTC>
    {
        /// <summary>
        /// Found by matching OrderUserName to syEmployee.EmpName through LEFT JOINs: it is NULL
        /// when no employee has that name, and the line repeats once per employee when several
        /// share the name.
        /// </summary>
        public string 部门;
        public string 员工;
        public string 菜品分类;
        public string 菜品;
        public string 单位;
        public int 数量;
        public DateTime 落单时间;

        public RptEmpDDTC()
        {
        }

        /// <summary>
        /// start and end are cut to their date part, and BETWEEN includes both ends.
        /// </summary>
        public RptEmpDDTC[] GetAll(DateTime start, DateTime end)
        {
            string strProc = "SELECT d.DeparmentName 部门,a.OrderUserName 员工,t.TypeName 菜品分类,g.GoodsName 菜品,g.Unit 单位,a.GoodsCount 数量,a.OrderTime 落单时间 "
                            + "FROM dbo.opOrderDetail a "
                            + "INNER JOIN dbo.opOrders b ON a.OrderID = b.ID "
                            + "INNER JOIN dbo.opGoods g ON a.GoodsID = g.ID "
                            + "INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID "
                            + "LEFT JOIN dbo.syEmployee e ON a.OrderUserName = e.EmpName "
                            + "LEFT JOIN dbo.syDepartment d ON e.DepartmentID = d.ID "
                            + "WHERE g.IsTichengLuodan = 1 AND a.IsCanceled = 0 AND a.IsPresent = 0 AND b.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "'";

            IDataReader dr = null;

            try
            {
                dr = mdbHelper.ExecuteReader(strProc);
                if (dr == null) return null;

                List<RptEmpDDTC> al = new List<RptEmpDDTC>();
                while (dr.Read())
                {
                    RptEmpDDTC o = new RptEmpDDTC();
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
    public class RptEmpDDTCHZ : cylerel.dal.ReadOnlyDataObject<RptEmpDDTCHZ>
    {
        public string 部门;
        public string 员工;
        public string 菜品分类;
        public string 菜品;
        public string 单位;
        public int 数量;
        /// <summary>
        /// Sum of SubTotal for the group, while 数量 sums GoodsCount: lines of 2, 1 and 4 portions of
        /// one dish by one employee give 7.
        /// </summary>
        public decimal 金额;

        public RptEmpDDTCHZ()
        {
        }

        public RptEmpDDTCHZ[] GetAll(DateTime start, DateTime end)
        {
            // Lines with a NULL department still form their own groups per employee, category,
            // dish and unit, because GROUP BY treats NULLs as one value.
            string strProc = "SELECT d.DeparmentName 部门,a.OrderUserName 员工,t.TypeName 菜品分类,g.GoodsName 菜品,g.Unit 单位,SUM(a.GoodsCount) 数量,SUM(a.SubTotal) 金额 "
                            + "FROM dbo.opOrderDetail a "
                            + "INNER JOIN dbo.opOrders b ON a.OrderID = b.ID "
                            + "INNER JOIN dbo.opGoods g ON a.GoodsID = g.ID "
                            + "INNER JOIN dbo.opGoodsType t ON g.GoodsTypeID = t.ID "
                            + "LEFT JOIN dbo.syEmployee e ON a.OrderUserName = e.EmpName "
                            + "LEFT JOIN dbo.syDepartment d ON e.DepartmentID = d.ID "
                            + "WHERE g.IsTichengLuodan = 1 AND a.IsCanceled = 0 AND a.IsPresent = 0 AND b.BalanceDate between '" + start.ToString("yyyy-MM-dd") + "' and '" + end.ToString("yyyy-MM-dd") + "' GROUP BY DeparmentName,OrderUserName,TypeName,GoodsName,Unit";
                            

            IDataReader dr = null;

            try
            {
                dr = mdbHelper.ExecuteReader(strProc);
                if (dr == null) return null;

                List<RptEmpDDTCHZ> al = new List<RptEmpDDTCHZ>();
                while (dr.Read())
                {
                    RptEmpDDTCHZ o = new RptEmpDDTCHZ();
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
}
