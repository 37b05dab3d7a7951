using System;
using System.Collections.Generic;
using cylerel.dal;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// RoomPos对象
    /// </summary>
    public class RoomPos : ReadOnlyDataObject<RoomPos>
    {
        //结算单号
        public string OpCode;
        public string PosMode;
        public string PosCode;
        public int RoomID;
        public string RoomName;
        public string SubSummary;
        public decimal TotalAmount;
        public decimal TruePayAmount;
        public string PosUserName;
        public string DutyUserName;
        public DateTime PosTime;
        public bool IsInvoice;
        public string PayModeName;
        public string MemberCard;
        public decimal Amount;
        public string Remarks;

        public RoomPos()
        {

        }

        /// <summary>
        /// 加载当前房台的所有结账按方式支付信息
        /// </summary>
        /// <param name="room">房台信息</param>
        /// <returns></returns>
        public RoomPos[] LoadRoomPos(RmRoomEx room)
        {
            // The left join to payment details gives one row per payment method, so a split
            // payment repeats the header fields on each row.
            string Sql = "SELECT a.PosMode,a.OpCode,a.PosCode,c.ID RoomID,c.RoomName,a.TotalAmount,a.TruePayAmount, a.PosUserName,a.DutyUserName,a.UpdateTime PosTime,a.IsInvoice,a.SubSummary,b.PayModeName,b.MemberCard,b.Amount,a.Remarks "
                        + " FROM dbo.opPos a LEFT JOIN dbo.opPosDetail b ON a.ID = b.PosID INNER JOIN dbo.rmRoom c ON a.RoomID = c.ID WHERE a.IsBalance = 0 ";
            // With a null room, every unsettled payment in all rooms is returned.
            if (room != null)
            {

                // A null open-code becomes an empty string and quotes are doubled before the value
                // is embedded in the SQL.
                Sql += " And a.OpCode = '" + (room.RoomOpCode ?? "").Replace("'", "''") + "'";
            }

            return Load_BySql(Sql);
        }

        /// <summary>
        /// 加载当前房台的结账按方式的所有历史开关房记录
        /// </summary>
        /// <param name="room">房台信息</param>
        /// <returns></returns>
        public RoomPos[] LoadRoomPosHistory(RmRoomEx room)
        {
            string Sql = "SELECT a.PosMode,a.OpCode,a.PosCode,c.ID RoomID,c.RoomName,a.TotalAmount,a.TruePayAmount,a.PosUserName,a.DutyUserName,a.UpdateTime PosTime,a.IsInvoice,a.SubSummary,b.PayModeName,b.MemberCard,b.Amount,a.Remarks "
                      + " FROM dbo.opPos a LEFT JOIN dbo.opPosDetail b ON a.ID = b.PosID INNER JOIN dbo.rmRoom c ON a.RoomID = c.ID";
            if (room != null)
            {

                Sql += " WHERE a.OpCode = '" + (room.RoomOpCode ?? "").Replace("'", "''") + "'";
            }

            return Load_BySql(Sql);
        }

        /// <summary>
        /// 执行sql获取对象列表
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public RoomPos[] Load_BySql(string strSql)
        {
            System.Data.IDataReader rd = null;
            try
            {
                rd = base.mdbHelper.ExecuteReader(strSql);
                if (rd == null)
                    return null;

                List<RoomPos> arr = new List<RoomPos>();
                while (rd.Read())
                {
                    RoomPos i = new RoomPos();
                    i.LoadToFieldsEx(rd);
                    arr.Add(i);
                }
                return arr.ToArray();
            }
            finally
            {
                base.mdbHelper.ReleaseDataReader(rd);
            }
        }
    }
}
