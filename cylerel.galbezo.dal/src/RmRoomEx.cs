/*
 * Room entity extended with hand-written SQL. One method gives every room in an area the same
 * CheckOutMode and copies one room's product-site links to the others. Two readers join room,
 * area, state, reservation, open-room, employee and department data and sum order and payment
 * amounts per room. A final check counts order lines not yet tied to a payment. The readers copy
 * joined columns into the extra properties declared here through GetRoomField, and EscapeSqlValue
 * doubles quotes in string values spliced into SQL text.
 */
using System;
using System.Linq;
using cylerel.cache;
using cylerel.dal;
using cylerel.galbezo.dal.built;
using System.Data;
using System.Collections.Generic;

namespace cylerel.galbezo.dal
{
    [Serializable]
    public class RmRoomEx : RmRoom<RmRoomEx>
    {
        public RmRoomEx()
        {
        }
        #region 批量修改房间的属性
        /// <summary>
        /// Runs in two steps: one UPDATE sets CheckOutMode for the whole area, then the
        /// ProductSiteRoom links of room are copied to every other room of that area.
        /// </summary>
        public void RmRoom_SetSameAttri(RmRoomAreaEx area, RmRoomEx room)
        {
            // A null CheckOutMode escapes to null, which string concatenation turns into empty
            // text, so the column is set to an empty string.
            string sql = "UPDATE dbo.rmRoom SET CheckOutMode = '" + EscapeSqlValue(room.CheckOutMode) + "' WHERE RoomAreaID = " + area.ID;
            mdbHelper.ExcuteNonQuery(sql);

            #region 处理产品部匹配问题
            RmRoomEx roomParam = new RmRoomEx();
            roomParam.RoomAreaID = area.ID;
            BaProductSiteRoomEx psrParam = new BaProductSiteRoomEx();
            psrParam.RoomID = room.ID;
            // Loads the links whose RoomID equals the source room. These same objects are then
            // reused as templates for each target room.
            BaProductSiteRoomEx[] psrlist = psrParam.LoadAll("RoomID");
            if (psrlist == null)
            {
                return;
            }
            // The source room is filtered out so its own links are not offered back to it.
            RmRoomEx[] rooms = roomParam.LoadAll("RoomAreaID").Where(item => item.ID != room.ID).ToArrayEx();

            if (rooms == null)
            {
                return;
            }
            foreach (RmRoomEx rm in rooms)
            {
                foreach (BaProductSiteRoomEx ps in psrlist)
                {
                    // Clearing the key and pointing the template at the target room prepares it as
                    // a new link. The same object is rewritten on every pass of the outer loop, so
                    // both assignments must happen before each check.
                    ps.ID = 0;
                    ps.RoomID = rm.ID;
                    // A row is saved only when Exist on the ProductSiteID and RoomID pair reports
                    // false, so a target that already has that product site gets no second link.
                    if (!ps.Exist("ProductSiteID", "RoomID"))
                    {
                        ps.MarkAdded();
                        ps.Save();
                    }
                }

            }
            #endregion
        }
        #endregion
        #region 查询
        /// <summary>
        /// Runs the shared room query filtered to one ID and maps only the first row. It returns
        /// null only when the reader itself is null; with no matching row it returns an RmRoomEx
        /// holding default values.
        /// </summary>
        public RmRoomEx Room_Load(int id)
        {
            // Each of the three subqueries is wrapped in ISNULL(...,0), so the amount columns are
            // never DBNull and the decimal.Parse calls below always get a number. ConsumeAmount
            // sums non-canceled lines with IsPresent = 0 and PresentAmount those with IsPresent =
            // 1, both limited to orders carrying the room's current RoomOpCode and ID. The LEFT
            // JOINs keep rooms with no reservation or open-room row, leaving those columns null.
            string sql = "SELECT rm.*,rs.ReservationUser,rdp.DeparmentName,rs.GuestName,rs.CreateTime ResTime,rs.ReservationTime,om.CreateTime OpenRoomTime,om.CheckOutMode TrueCheckOutMode,om.IsMinConsume,om.MinConsume,ra.AreaName,rst.BgColor,rst.FColor,isnull(rs.GuestCount,0) GuestCount ,(select ISNULL(SUM(a.SubTotal),0) from opOrderDetail a inner join opOrders b on a.OrderID = b.ID where a.IsCanceled = 0 AND b.OpCode = rm.RoomOpCode AND b.RoomID = rm.ID AND a.IsPresent = 0) ConsumeAmount ,(select ISNULL(SUM(a.SubTotal),0) from opOrderDetail a inner join opOrders b on a.OrderID = b.ID where a.IsCanceled = 0 AND b.OpCode = rm.RoomOpCode AND b.RoomID = rm.ID AND a.IsPresent = 1) PresentAmount ,(SELECT ISNULL(SUM(TruePayAmount),0) FROM dbo.opPos p WHERE p.OpCode = rm.RoomOpCode AND p.RoomID = rm.ID) TruePayAmount FROM dbo.rmRoom rm INNER JOIN dbo.rmRoomArea ra ON rm.RoomAreaID = ra.ID INNER JOIN dbo.rmRoomState rst ON rm.RoomStateID = rst.ID LEFT JOIN dbo.opReservation rs ON rm.RoomOpCode = rs.OpCode LEFT JOIN dbo.opOpenRoom om ON rm.RoomOpCode = om.OpCode LEFT JOIN dbo.syEmployee emp on rs.ReservationUser = emp.EmpName LEFT JOIN dbo.syDepartment rdp on emp.DepartmentID = rdp.ID";
            // id is an int, so the appended filter is a plain number.
            sql += " where rm.ID =" + id;
            IDataReader dr = null;
            try
            {
                dr = mdbHelper.ExecuteReader(sql);
                if (dr == null)
                {
                    return null;
                }
                RmRoomEx rm = new RmRoomEx();
                // The break at the end of the body means any rows after the first are ignored.
                while (dr.Read())
                {
                    // LoadToFields reads the entity's own columns from the current row; the joined
                    // extras are then copied one at a time.
                    rm.LoadToFields(dr);
                    rm.AreaName = this.GetRoomField(dr, "AreaName");
                    rm.BgColor = this.GetRoomField(dr, "BgColor");
                    rm.FColor = this.GetRoomField(dr, "FColor");
                    rm.ReservationUser = this.GetRoomField(dr, "ReservationUser");
                    rm.GuestCount = this.GetRoomField(dr, "GuestCount").ToInt32();
                    // The department is appended in brackets only when a reservation user exists,
                    // e.g. user A in department B gives A(B). A user with no matching department
                    // gives A().
                    if (!rm.ReservationUser.IsEmptyOrNull())
                    {
                        rm.ReservationUser += "(" + this.GetRoomField(dr, "DeparmentName") + ")";
                    }
                    rm.Customer = this.GetRoomField(dr, "GuestName");
                    string resTime = this.GetRoomField(dr, "ResTime");
                    // Empty means the LEFT JOIN found no reservation or the time was null, so the
                    // nullable property is cleared instead of parsed.
                    if (resTime.IsEmptyOrNull())
                    {
                        rm.ResTime = null;
                    }
                    else
                    {
                        rm.ResTime = Convert.ToDateTime(resTime);
                    }

                    string SubscribeTime = this.GetRoomField(dr, "ReservationTime");
                    if (SubscribeTime.IsEmptyOrNull())
                    {
                        rm.ReservationTime = null;
                    }
                    else
                    {
                        rm.ReservationTime = Convert.ToDateTime(SubscribeTime);
                    }
                    rm.TrueCheckOutMode = this.GetRoomField(dr, "TrueCheckOutMode");
                    // Without an open-room row the text is empty and the flag is false; otherwise
                    // the bit value's text, True or False, goes through bool.Parse.
                    rm.IsMinConsume = this.GetRoomField(dr, "IsMinConsume").IsEmptyOrNull() ? false : bool.Parse(this.GetRoomField(dr, "IsMinConsume"));
                    // When the open-room row has no minimum, the room's BaseMinConsume is used,
                    // e.g. an empty MinConsume with BaseMinConsume 500 gives 500.
                    rm.MinConsume = this.GetRoomField(dr, "MinConsume").IsEmptyOrNull() ? rm.BaseMinConsume : this.GetRoomField(dr, "MinConsume").ToInt32();

                    string openRoomTime = this.GetRoomField(dr, "OpenRoomTime");
                    if (openRoomTime.IsEmptyOrNull())
                    {
                        rm.OpenRoomTime = null;
                    }
                    else
                    {
                        rm.OpenRoomTime = Convert.ToDateTime(openRoomTime);
                    }
                    // These three reads never come back empty, because of the ISNULL wrappers in
                    // the query.
                    rm.ConsumeAmount = decimal.Parse(this.GetRoomField(dr, "ConsumeAmount"));
                    rm.PresentAmount = decimal.Parse(this.GetRoomField(dr, "PresentAmount"));
                    rm.TruePayAmount = decimal.Parse(this.GetRoomField(dr, "TruePayAmount"));
                    break;
                }
                return rm;
            }
            finally
            {
                // The finally block releases the reader even when a parse above throws.
                mdbHelper.ReleaseDataReader(dr);
            }
        }
        /// <summary>
        /// Uses the same query and per-row mapping as Room_Load, with no WHERE clause, and builds
        /// one RmRoomEx per row. A change to the column handling has to be made in both methods to
        /// keep them in step.
        /// </summary>
        public RmRoomEx[] Room_LoadAll()
        {
            string sql = "SELECT rm.*,rs.ReservationUser,rdp.DeparmentName,rs.GuestName,rs.CreateTime ResTime,rs.ReservationTime,om.CreateTime OpenRoomTime,om.CheckOutMode TrueCheckOutMode,om.IsMinConsume,om.MinConsume,ra.AreaName,rst.BgColor,rst.FColor,isnull(rs.GuestCount,0) GuestCount ,(select ISNULL(SUM(a.SubTotal),0) from opOrderDetail a inner join opOrders b on a.OrderID = b.ID where a.IsCanceled = 0 AND b.OpCode = rm.RoomOpCode AND b.RoomID = rm.ID AND a.IsPresent = 0) ConsumeAmount ,(select ISNULL(SUM(a.SubTotal),0) from opOrderDetail a inner join opOrders b on a.OrderID = b.ID where a.IsCanceled = 0 AND b.OpCode = rm.RoomOpCode AND b.RoomID = rm.ID AND a.IsPresent = 1) PresentAmount ,(SELECT ISNULL(SUM(TruePayAmount),0) FROM dbo.opPos p WHERE p.OpCode = rm.RoomOpCode AND p.RoomID = rm.ID) TruePayAmount FROM dbo.rmRoom rm INNER JOIN dbo.rmRoomArea ra ON rm.RoomAreaID = ra.ID INNER JOIN dbo.rmRoomState rst ON rm.RoomStateID = rst.ID LEFT JOIN dbo.opReservation rs ON rm.RoomOpCode = rs.OpCode LEFT JOIN dbo.opOpenRoom om ON rm.RoomOpCode = om.OpCode LEFT JOIN dbo.syEmployee emp on rs.ReservationUser = emp.EmpName LEFT JOIN dbo.syDepartment rdp on emp.DepartmentID = rdp.ID";
            IDataReader dr = null;
            try
            {
                dr = mdbHelper.ExecuteReader(sql);
                if (dr == null)
                {
                    return null;
                }
                List<RmRoomEx> list = new List<RmRoomEx>();
                RmRoomEx rm;
                while (dr.Read())
                {
                    // A new object is needed per row because each row's object is kept in the
                    // list.
                    rm = new RmRoomEx();
                    rm.LoadToFields(dr);
                    rm.AreaName = this.GetRoomField(dr, "AreaName");
                    rm.BgColor = this.GetRoomField(dr, "BgColor");
                    rm.FColor = this.GetRoomField(dr, "FColor");
                    rm.ReservationUser = this.GetRoomField(dr, "ReservationUser");
                    rm.GuestCount = this.GetRoomField(dr, "GuestCount").ToInt32();
                    if (!rm.ReservationUser.IsEmptyOrNull())
                    {
                        rm.ReservationUser += "(" + this.GetRoomField(dr, "DeparmentName") + ")";
                    }
                    rm.Customer = this.GetRoomField(dr, "GuestName");
                    string resTime = this.GetRoomField(dr, "ResTime");
                    if (resTime.IsEmptyOrNull())
                    {
                        rm.ResTime = null;
                    }
                    else
                    {
                        rm.ResTime = Convert.ToDateTime(resTime);
                    }

                    string SubscribeTime = this.GetRoomField(dr, "ReservationTime");
                    if (SubscribeTime.IsEmptyOrNull())
                    {
                        rm.ReservationTime = null;
                    }
                    else
                    {
                        rm.ReservationTime = Convert.ToDateTime(SubscribeTime);
                    }
                    rm.TrueCheckOutMode = this.GetRoomField(dr, "TrueCheckOutMode");
                    rm.IsMinConsume = this.GetRoomField(dr, "IsMinConsume").IsEmptyOrNull() ? false : bool.Parse(this.GetRoomField(dr, "IsMinConsume"));
                    rm.MinConsume = this.GetRoomField(dr, "MinConsume").IsEmptyOrNull() ? rm.BaseMinConsume : this.GetRoomField(dr, "MinConsume").ToInt32();

                    string openRoomTime = this.GetRoomField(dr, "OpenRoomTime");

                    if (openRoomTime.IsEmptyOrNull())
                    {
                        rm.OpenRoomTime = null;
                    }
                    else
                    {
                        rm.OpenRoomTime = Convert.ToDateTime(openRoomTime);
                    }
                    rm.ConsumeAmount = decimal.Parse(this.GetRoomField(dr, "ConsumeAmount"));
                    rm.PresentAmount = decimal.Parse(this.GetRoomField(dr, "PresentAmount"));
                    rm.TruePayAmount = decimal.Parse(this.GetRoomField(dr, "TruePayAmount"));
                    list.Add(rm);
                }
                // Null is returned only when the reader is null; with no rows the result is
                // whatever ToArrayEx gives for an empty list.
                return list.ToArrayEx();
            }
            finally
            {
                mdbHelper.ReleaseDataReader(dr);
            }
        }
        /// <summary>
        /// Finds the column by name and returns its value as text, with DBNull becoming an empty
        /// string. Callers test IsEmptyOrNull on the result to tell an absent value from a present
        /// one.
        /// </summary>
        private string GetRoomField(IDataReader dr, string fieldName)
        {
            string ret = "";
            int index = 0;
            try
            {
                index = dr.GetOrdinal(fieldName);
            }
            catch (Exception)
            { }

            object objField = dr.GetValue(index);
            // For DBNull, ret keeps the empty string it started with.
            if (objField == DBNull.Value)
            {
                objField = null;
            }
            else
            {
                ret = objField.ToString();
            }
            return ret;
        }
        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL string literal, e.g. O'K
        /// becomes O''K. Null passes through as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }
        #endregion

        #region 公共字段
        /// <summary>
        /// Values copied from joined columns by Room_Load and Room_LoadAll. An RmRoomEx loaded any
        /// other way keeps the defaults.
        /// </summary>
        private string _AreaName;
        private string _BgColor;
        private string _FColor;
        private int _GuestCount;
        private string _ReservationUser;
        private string _Customer;
        /// <summary>
        /// The three times are nullable so a room with no reservation or open-room data can hold no
        /// time at all.
        /// </summary>
        private DateTime? _ReservationTime;
        private DateTime? _ResTime;
        private string _TrueCheckOutMode;
        private bool _IsMinConsume;
        private int _MinConsume;
        private DateTime? _OpenRoomTime;
        /// <summary>
        /// Filled from the ISNULL-wrapped subqueries, so a room with no orders or payments holds 0
        /// here rather than failing to parse.
        /// </summary>
        private decimal _ConsumeAmount;
        private decimal _PresentAmount;
        private decimal _TruePayAmount;
        public string AreaName
        {
            get
            {
                return _AreaName;
            }
            set
            {
                _AreaName = value;
            }
        }

        public string BgColor
        {
            get
            {
                return _BgColor;
            }
            set { _BgColor = value; }
        }

        public string FColor
        {
            get
            {
                return _FColor;
            }
            set { _FColor = value; }
        }

        public int GuestCount
        {
            get
            {
                return _GuestCount;
            }
            set
            {
                _GuestCount = value;
            }
        }
        public string ReservationUser
        {
            get
            {
                return _ReservationUser;
            }
            set { _ReservationUser = value; }
        }
        public string Customer
        {
            get
            {
                return _Customer;
            }
            set
            {
                _Customer = value;
            }
        }
        public DateTime? ReservationTime
        {
            get
            {
                return _ReservationTime;
            }
            set { _ReservationTime = value; }
        }
        public DateTime? ResTime
        {
            get
            {
                return _ResTime;
            }
            set
            {
                _ResTime = value;
            }
        }
        public string TrueCheckOutMode
        {
            get
            {
                return _TrueCheckOutMode;
            }
            set { _TrueCheckOutMode = value; }
        }
        public bool IsMinConsume
        {
            get
            {
                return _IsMinConsume;
            }
            set
            {
                _IsMinConsume = value;
            }
        }
        public int MinConsume
        {
            get
            {
                return _MinConsume;
            }
            set { _MinConsume = value; }
        }
        public DateTime? OpenRoomTime
        {
            get
            {
                return _OpenRoomTime;
            }
            set
            {
                _OpenRoomTime = value;
            }
        }
        public decimal ConsumeAmount
        {
            get
            {
                return _ConsumeAmount;
            }
            set { _ConsumeAmount = value; }
        }
        public decimal PresentAmount
        {
            get
            {
                return _PresentAmount;
            }
            set { _PresentAmount = value; }
        }
        public decimal TruePayAmount
        {
            get
            {
                return _TruePayAmount;
            }
            set { _TruePayAmount = value; }
        }

        #endregion
        #region 判断房间点单情况
        /// <summary>
        /// Counts detail lines under the room's RoomOpCode that are not canceled, not presented,
        /// priced above zero and on an order with no posid. It returns true only when that count is
        /// zero.
        /// </summary>
        public bool IsAllOrderPosed(RmRoomEx room)
        {
            // RoomOpCode passes through EscapeSqlValue because it is spliced into a quoted
            // literal.
            string sql = "select count(*) from oporders a inner join oporderdetail b on a.id = b.orderid where a.opcode ='" + EscapeSqlValue(room.RoomOpCode) + "' and b.iscanceled = 0 and b.ispresent = 0 and a.posid is null and b.subTotal > 0";

            object objValue = mdbHelper.ExcuteScalar(sql);
            // count(*) always yields a row, so ret is 0 when nothing is outstanding; three such
            // lines give 3 and the method returns false.
            int ret = objValue.ToInt32();
            if (ret > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
}
