/*
 * Builds a point-in-time summary of room and hall occupancy, unpaid and paying amounts,
 * reservation and open counts, and order value split into consumption and gift categories. GetAll
 * queries several data objects and raw SQL in turn and fills a fresh instance, leaving the
 * instance it is called on untouched. Rooms with PriceScheme 1 are treated as rooms and those with
 * 0 as halls. The room counts and both raw SQL queries leave out rooms whose RoomType is "外卖".
 * Each section stands alone, so a null result from one query leaves only its own fields at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cylerel.galbezo.dal;
using cylerel.dal;
using cylerel.log;

namespace cylerel.galbezo.webservice
{
    [Serializable]
    public class MngOverview : ReadOnlyDataObject<MngOverview>
    {
        public int RoomTotal;
        public int RoomBroken;
        public int RoomEmpty;
        public int RoomReser;
        public int RoomOpen;
        public int RoomOpenTotal; //房台总开台数
        public int RoomPosed;

        public int HallTotal;
        public int HallBroken;
        public int HallEmpty;
        public int HallReser;
        public int HallOpen;
        public int HallOpenTotal; //大堂总开台数
        public int HallPosed;
        public decimal PosedAmount;
        public decimal PosedRoomAmount;
        public decimal PosedHallAmount;
        public decimal PosingAmount;
        public int ReserTimes; //预订数
        public int OpenRoomTimes; //开台数
        public int ZilaikeRoomTimes; //自来客开台数
        public decimal ConsumeAmount;
        public decimal PresentAmount;
        public decimal NormalPresentAmount; //赠送
        public decimal CompanyPresentAmount; //优惠
        public decimal SuperPresentAmount; //超送
        public decimal TotalAmount;
        public decimal TruePayAmount;
        public decimal SumServiceAmount;
        public decimal SumDiscountAmount;

        /// <summary>
        /// Returns a new object rather than filling this one, so callers must use the return value;
        /// fields whose source query returns null stay at zero.
        /// </summary>
        public MngOverview GetAll()
        {
            MngOverview obj = new MngOverview();
            //房台信息
            RmRoomEx[] rooms = new RmRoomEx().LoadAll();
            // Rooms of type "外卖" are dropped before any counting, so they appear in no room or
            // hall total.
            RmRoomEx[] room2 = rooms.Where(item => item.RoomType != "外卖").ToArrayEx();

            // PriceScheme 1 selects rooms and 0 selects halls, so a room with any other scheme is
            // counted in neither group. Both are lazy queries, so each Count below enumerates
            // room2 again.
            IEnumerable<RmRoomEx> none = room2.Where(item => item.PriceScheme == 1);
            IEnumerable<RmRoomEx> none2=room2.Where(item => item.PriceScheme == 0);

            if (room2 != null)
            {
                obj.RoomTotal = none.Count();
                obj.RoomBroken = none.Count(item => item.RoomStateID == (int)EnumRoomState.坏房);
                obj.RoomEmpty = none.Count(item => item.RoomStateID == (int)EnumRoomState.空房);
                // Reserved counts both the 订房 and 带位 states, and open counts both 消费 and 打单, for
                // rooms here and for halls below.
                obj.RoomReser = none.Count(item => item.RoomStateID == (int)EnumRoomState.订房 || item.RoomStateID == (int)EnumRoomState.带位);
                obj.RoomOpen = none.Count(item => item.RoomStateID == (int)EnumRoomState.消费 || item.RoomStateID == (int)EnumRoomState.打单);
                // Today's open totals come from OpOpenRoomEx queries rather than from the loaded
                // room array.
                obj.RoomOpenTotal = new OpOpenRoomEx().GetCurDateRoomOpenTimes();
                obj.HallTotal = none2.Count();
                obj.HallBroken = none2.Count(item => item.RoomStateID == (int)EnumRoomState.坏房);
                obj.HallEmpty = none2.Count(item => item.RoomStateID == (int)EnumRoomState.空房);
                obj.HallReser = none2.Count(item => item.RoomStateID == (int)EnumRoomState.订房 || item.RoomStateID == (int)EnumRoomState.带位);
                obj.HallOpen = none2.Count(item => item.RoomStateID == (int)EnumRoomState.消费 || item.RoomStateID == (int)EnumRoomState.打单);
                obj.HallOpenTotal = new OpOpenRoomEx().GetCurDateHallOpenTimes();
            }

            //未结算
            OpPosEx[] poss = new OpPosEx().LoadNotBalanced();
            if (poss != null)
            {
                // Only unbalanced records whose PosMode is not "记账还款" and whose SubSummary is
                // non-empty are summed.
                poss = poss.Where(item => item.PosMode != "记账还款"&&!item.SubSummary.IsEmptyOrNull()).ToArrayEx();
                foreach (var pos in poss)
                {
                    // Each record's room scheme is looked up with its own query, and a null result
                    // skips the record. Scheme 0 goes to the hall total and every other value to
                    // the room total: 100 on a scheme-0 room and 250 on a scheme-1 room give hall
                    // 100, room 250 and PosedAmount 350.
                    var sql = "select PriceScheme from rmroom where id = " + pos.RoomID;
                    var v = mdbHelper.ExcuteScalar(sql);
                    if (v != null)
                    {
                        var scheme = v.ToInt32();
                        if (scheme == 0)
                        {
                            obj.PosedHallAmount += pos.TruePayAmount;
                        }
                        else
                        {
                            obj.PosedRoomAmount += pos.TruePayAmount;
                        }
                    }
                }
                obj.PosedAmount = obj.PosedRoomAmount + obj.PosedHallAmount;
                // TruePayAmount is set to the same room-plus-hall sum as PosedAmount.
                obj.TruePayAmount = obj.PosedRoomAmount + obj.PosedHallAmount;
            }
            // PosingAmount is filled even when poss is null.
            obj.PosingAmount = new OpPosEx().PosingSummary();
            //预订信息
            var reser = new OpReservationEx();
            reser.IsBalance = false;
            // LoadAll is keyed on IsBalance, which was set to false just above. ReserTimes leaves
            // out reservations whose ReservationUser is "自来客" and is 0 when nothing loads.
            OpReservationEx[] ress = reser.LoadAll("IsBalance");
            obj.ReserTimes = ress==null?0:ress.Count(item=>item.ReservationUser != "自来客");

            // The reservation array is reused for a narrower set: not canceled, not balanced,
            // joined to an open room whose Ext1 is null, and not on a "外卖" room. Only its "自来客"
            // entries are counted.
            ress = reser.LoadBySql("SELECT a.* FROM dbo.opReservation a INNER JOIN dbo.opOpenRoom b ON a.OpCode = b.OpCode WHERE a.Canceled =0 AND a.IsBalance = 0 AND b.Ext1 IS NULL AND a.RoomID IN (SELECT id FROM dbo.rmRoom WHERE dbo.rmRoom.RoomType != '外卖')");
            
            if (ress != null)
            {
                obj.ZilaikeRoomTimes = ress.Count(item => item.ReservationUser=="自来客");
            }

            //开台信息
            var openroom = new OpOpenRoomEx();
            // The inner join on opPos yields one row per matching pos record. An open room with
            // two such records is counted and summed twice, and an open room with none is left
            // out.
            OpOpenRoomEx[] opens = openroom.LoadBySql("SELECT a.* FROM dbo.opOpenRoom a INNER JOIN dbo.opPos p ON a.OpCode = p.OpCode WHERE a.IsBalance = 0 AND a.Ext1 IS NULL AND a.RoomID IN (SELECT id FROM dbo.rmRoom WHERE dbo.rmRoom.RoomType != '外卖')");

            if (opens != null)
            {
                obj.TotalAmount = opens.Sum(item => item.TotalAmount);
                obj.SumServiceAmount = opens.Sum(item => item.ServiceAmount);
                obj.SumDiscountAmount = opens.Sum(item => item.DiscountAmount);
            }
            // OpenRoomTimes is the number of joined rows, or 0 when the query returns null.
            obj.OpenRoomTimes = opens == null ? 0 : opens.Length;
            // Each posed count subtracts the tables now open from the summed RoomOpenTimes of that
            // group: three rooms with RoomOpenTimes 4, 5 and 3, two of them open now, give 12 − 2
            // = 10.
            obj.RoomPosed = none.ToArrayEx().Sum(item => item.RoomOpenTimes) - obj.RoomOpen;
            obj.HallPosed = none2.ToArrayEx().Sum(item => item.RoomOpenTimes) - obj.HallOpen;
            // Order lines are loaded with a null argument, and canceled lines are discarded before
            // any summing.
            var details = new RoomOrder().LoadRoomOrder(null).Where(item => !item.IsCanceled).ToArrayEx();
            if (details != null)
            {
                obj.ConsumeAmount = details.Where(item => !item.IsPresent).Sum(item => item.SubTotal);
                // Gift lines are split into three buckets by PresentWay, and "有限超送" counts with
                // "员工赠送" under NormalPresentAmount, not under SuperPresentAmount. Gift lines with
                // any other PresentWay fall into no bucket and are left out of PresentAmount.
                obj.CompanyPresentAmount = details.Where(item => item.IsPresent && (item.PresentWay == "系统赠送" || item.PresentWay == "会员赠送" || item.PresentWay == "储物卡点单" || item.PresentWay == "积分兑换")).Sum(item => item.SubTotal);
                obj.SuperPresentAmount = details.Where(item => item.IsPresent && item.PresentWay == "超送").Sum(item => item.SubTotal);
                obj.NormalPresentAmount = details.Where(item => item.IsPresent && (item.PresentWay == "员工赠送" || item.PresentWay == "有限超送")).Sum(item => item.SubTotal);
                obj.PresentAmount = obj.CompanyPresentAmount + obj.SuperPresentAmount + obj.NormalPresentAmount;
            }
            return obj;
        }


    }
}
