/*
 * Copies one employee's rights rows or present-goods rows to every other employee of a department.
 * Both methods first delete the target rows with raw SQL and then load the source employee's rows
 * by UserID. They then filter all employees in memory and insert one new row per target employee
 * for each source row.
 */
using cylerel.cache;
using System;
using System.Linq;
using cylerel.dal;
using System.Data;

namespace cylerel.galbezo.dal
{
    [Serializable]
    [Cache]
    public class SyDepartmentEx : SyDepartment<SyDepartmentEx>
    {
        public SyDepartmentEx()
        {

        }

        public void SyEmployee_SetSameAttri(SyDepartmentEx dpt, SyEmployeeEx user)
        {
            // The deletion runs first and does not depend on what follows, so if the source has no
            // rows the other employees end up with none.
            string sql = "DELETE FROM dbo.syUserRights WHERE UserID IN (SELECT ID FROM dbo.syEmployee WHERE DepartmentID = " + dpt.ID + ") And UserID <> " + user.ID;
            this.mdbHelper.ExcuteNonQuery(sql);
            SyUserRightsEx ug = new SyUserRightsEx { UserID = user.ID };
            var ugs = ug.LoadAll("UserID");

            //使用相同操作权限的有这些人
            var users = new SyEmployeeEx().LoadAll().Where<SyEmployeeEx>(item =>
            {
                // DepartmentID is nullable, and the lifted comparison with dpt.ID is false for
                // employees with no department. The source user is excluded here even if they
                // belong to another department.
                return (item.DepartmentID == dpt.ID) && (item.ID != user.ID);
            }).ToArrayEx();

            foreach (var item in users)
            {
                // For example, three other employees and two source rights give six inserts, each
                // saved separately.
                if (ugs != null)
                    foreach (var justugs in ugs)
                    {
                        SyUserRightsEx ty = new SyUserRightsEx();
                        ty.UserID = item.ID;
                        ty.RightsID = justugs.RightsID;
                        ty.MarkAdded();
                        ty.Save();

                    }
            }

        }

        public void SyEmployee_SetSamePresent(SyDepartmentEx dpt, SyEmployeeEx user)
        {
            string sql = "DELETE FROM dbo.syUserPresentGoods WHERE UserID IN (SELECT ID FROM dbo.syEmployee WHERE DepartmentID = " + dpt.ID + ") And UserID <> " + user.ID;
            this.mdbHelper.ExcuteNonQuery(sql);
            SyUserPresentGoodsEx ug = new SyUserPresentGoodsEx { UserID = user.ID };
            var ugs = ug.LoadAll("UserID");

            //使用相同补贴商品的有这些人
            var users = new SyEmployeeEx().LoadAll().Where<SyEmployeeEx>(item =>
            {
                return (item.DepartmentID == dpt.ID) && (item.ID != user.ID);
            }).ToArrayEx();
            foreach (var item in users)
            {
                if (ugs != null)
                    foreach (var justugs in ugs)
                    {
                        SyUserPresentGoodsEx ty = new SyUserPresentGoodsEx();
                        ty.UserID = item.ID;
                        ty.GoodsID = justugs.GoodsID;
                        // GoodsName and both the daily and monthly counts are copied along with
                        // GoodsID.
                        ty.GoodsName = justugs.GoodsName;
                        ty.NumOfEveryday = justugs.NumOfEveryday;
                        ty.NumOfEverymonth = justugs.NumOfEverymonth;
                        ty.MarkAdded();
                        ty.Save();
                    }
            }

        }
    }
}
