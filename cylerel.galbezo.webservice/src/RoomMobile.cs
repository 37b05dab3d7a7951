/*
 * Flattens a room record into a mostly string-based view for mobile clients, formatting times,
 * amounts, state name and colour. The RmRoomEx constructor does the mapping, and Convert applies
 * it to each element of an array, keeping the input order.
 */
using System;
using System.Web;
using System.Drawing;
using System.Web.UI.WebControls;
using cylerel.common;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice {
    public class RoomMobile {
        public RoomMobile() {
        }

        public RoomMobile(RmRoomEx rm)
            : this() {
            // A null room yields an instance with every property unset: null strings and a
            // GuestCount of 0.
            if (rm == null) {
                return;
            }
            ID = rm.ID.ToString();
            RoomOpCode = rm.RoomOpCode;
            RoomAreaId = rm.RoomAreaID.ToString();
            RoomAreaName = rm.AreaName;
            RoomName = rm.RoomName;
            RoomCode = rm.RoomCode;
            // Enum.GetName returns null when RoomStateID is not a defined EnumRoomState value.
            RoomStateName = Enum.GetName(typeof(EnumRoomState), rm.RoomStateID);
            // PriceScheme 0 selects 大厅价格; any other value selects 包房价格.
            PriceCase = rm.PriceScheme == 0 ? "大厅价格" : "包房价格";
            RoomTypeName = rm.RoomType;
            // An open count of zero or less shows as an empty string rather than 0.
            RoomOpenTimes = rm.RoomOpenTimes>0?rm.RoomOpenTimes.ToString():"";
            ReservationEmpName = rm.ReservationUser;
            // Only the time of day is kept, e.g. 21:05:00, and a missing time becomes an empty
            // string.
            ReservationDateTime = rm.ReservationTime.HasValue ? rm.ReservationTime.Value.ToString("HH:mm:ss") : "";
            GuestName = rm.Customer;
            GuestCount = rm.GuestCount;
            OpenRoomDateTime = rm.OpenRoomTime.HasValue ? rm.OpenRoomTime.Value.ToString("HH:mm:ss") : "";
            MinConsume = rm.MinConsume.ToString();
            ConsumeAmount = rm.ConsumeAmount.ToString();
            PresentAmount = rm.PresentAmount.ToString();
            DiscountAmount = "";
            ServiceAmount = "";
            Color c = Utility.GetColorFromString(rm.BgColor);
            // WebColorConverter writes a known colour as its name and any other colour as #RRGGBB.
            // FColor stays a fixed comma-separated triple.
            RoomColor = new WebColorConverter().ConvertToString(c);
            FColor = "0,0,0";
        }

        public string ID { get; set; }
        public string RoomOpCode { get; set; }
        public string RoomAreaId { get; set; }
        public string RoomAreaName { get; set; }
        public string RoomName { get; set; }
        public string RoomCode { get; set; }
        public string RoomStateName { get; set; }
        public string PriceCase { get; set; }
        public string RoomTypeName { get; set; }
        public string ReservationEmpName { get; set; }
        public string ReservationDateTime { get; set; }
        public string OpenRoomDateTime { get; set; }
        public string GuestName { get; set; }
        public int GuestCount { get; set; }
        public string MinConsume { get; set; }
        public string ConsumeAmount { get; set; }
        public string PresentAmount { get; set; }
        public string DiscountAmount { get; set; }
        public string ServiceAmount { get; set; }
        public string RoomColor { get; set; }
        public string FColor { get; set; }
        public string RoomOpenTimes { get; set; }

        public RoomMobile[] Convert(RmRoomEx[] rooms)
        {
            // The output is index-aligned with rooms. A null element becomes an empty RoomMobile,
            // and a null array throws.
            RoomMobile[] arr = new RoomMobile[rooms.Length];
            for (int i = 0; i < rooms.Length; i++)
            {
                RoomMobile room = new RoomMobile(rooms[i]);
                arr[i] = room;
            }

            return arr;
        }
    }
}
