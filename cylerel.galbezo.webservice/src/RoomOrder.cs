/*
 * Reads order lines together with their order header, goods, goods type, room and optional POS
 * data into flat RoomOrder rows. Every loader starts from the shared SELECT built by
 * GetRoomOrderSql, appends its own WHERE clause and passes the text to Load_BySql. Load_BySql maps
 * each row onto the fields whose names match the column aliases. The loaders differ only in
 * filtering by balance state, operation code, room ID or production site.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using cylerel.dal;
using cylerel.galbezo.dal;


namespace cylerel.galbezo.webservice
{
    public class RoomOrder : ReadOnlyDataObject<RoomOrder>
    {
        public string OpCode;
        /// <summary>
        /// Holds the header ID (a.ID), while OpOrderDetailID holds the line's own ID, so several
        /// rows can share one OrderID.
        /// </summary>
        public int OrderID;
        public string InputCard;
        public string CreateUserName;
        public string OrderSerialNumber;
        public int GoodsID;
        public string GoodsTypeName;
        public string GoodsName;
        public string GoodsRemarks;
        public int GoodsCount;
        public string Unit;
        public decimal Price;
        public decimal CostPrice;
        public decimal SubTotal;
        public string Status;
        public string OrderUser;
        /// <summary>
        /// Taken from the header's CreateTime, so all lines of one order carry the same value.
        /// </summary>
        public DateTime OrderTime;
        public string SendUser;
        public DateTime? SendTime;
        public string ProduceSerialNumber;
        public string ProduceSite;
        public int PackNo;
        public bool IsPresent;
        public bool IsBusiness;
        public string PresentWay;
        /// <summary>
        /// Mapped from the goods columns IsZuidixiao and IsFuwufei, not from the order line, as are
        /// IsDazhe and MaxDazhe.
        /// </summary>
        public bool IsMinConsume;
        public bool IsService;
        public bool IsDazhe;
        public int MaxDazhe;
        public bool IsCanceled;
        public string CancelUserName;
        public DateTime? CancelTime;
        /// <summary>
        /// POS 员
        /// </summary>
        public string PosUserName;
        /// <summary>
        /// 客户PosID
        /// </summary>
        public int? PosID;
        public int OpOrderDetailID;
        /// <summary>
        /// POS摘要
        /// </summary>
        public string PosSummary;
        /// <summary>
        /// 房台名称
        /// </summary>
        public string RoomName;
        public int? CashUserID;
        public string CashUserName;
        public DateTime? CashTime;
        public string PayModeName;
        /// <summary>
        /// 客户自选
        /// </summary>
        public string CustomerRequirement;

        /// <summary>
        /// 单笔流水
        /// </summary>
        public RoomOrder[] LoadRoomOrder(RmRoomEx room)
        {
            string strSql = GetRoomOrderSql();
            strSql += " WHERE a.IsBalance = 0";
            if (room!=null)
            {
                // A null room returns every unbalanced line. Single quotes are doubled, so O'Neil
                // is written as 'O''Neil' inside the literal.
                strSql += " And a.OpCode = '" + (room.RoomOpCode ?? "").Replace("'", "''") + "'";
            }
            return Load_BySql(strSql);
        }
        /// <summary>
        /// 按出品部门查找
        /// </summary>
        public RoomOrder[] LoadOrderDetail_ByProduce(string produceSite)
        {
            string strSql = GetRoomOrderSql();
            strSql += " WHERE a.IsBalance = 0";
            // An empty or null site leaves only the unbalanced filter, which returns lines from
            // every site.
            if (!StringExtend.IsEmptyOrNull(produceSite))
            {
                strSql += " And b.ProduceSite ='" + produceSite.Replace("'", "''") + "'";
            }
            return Load_BySql(strSql);
        }
        /// <summary>
        /// 房台当前消费
        /// </summary>
        public RoomOrder[] LoadRoomCurrentDayOrder(RmRoomEx room)
        {
            string strSql = GetRoomOrderSql();
            // Returns only the unbalanced lines of this room ID; room must not be null.
            strSql += " WHERE a.IsBalance = 0 And a.RoomID = " + room.ID;
            return Load_BySql(strSql);
        }
        /// <summary>
        /// 房台历史消费
        /// </summary>
        public RoomOrder[] LoadRoomHistoryOrder(RmRoomEx room)
        {
            string strSql = GetRoomOrderSql();
            // Has no IsBalance condition, so both balanced and unbalanced lines for that operation
            // code in this room are returned.
            strSql += " WHERE a.OpCode = '" + (room.RoomOpCode ?? "").Replace("'", "''") + "' And a.RoomID = " + room.ID;
            return Load_BySql(strSql);
        }

        public RoomOrder[] Load_BySql(string strSql)
        {
            System.Data.IDataReader reader = null;
            try
            {
                reader = mdbHelper.ExecuteReader(strSql);
                // A null reader returns null, but a query that matches nothing returns an empty
                // array. The finally block releases the reader on every path.
                if (reader == null)
                    return null;
                System.Collections.Generic.List<RoomOrder> items = new System.Collections.Generic.List<RoomOrder>();
                while (reader.Read())
                {
                    RoomOrder entity = new RoomOrder();
                    entity.LoadToFieldsEx(reader);
                    items.Add(entity);
                }
                return items.ToArray();
            }
            finally
            {
                mdbHelper.ReleaseDataReader(reader);
            }
        }

        /// <summary>
        /// Each column alias must equal a RoomOrder field name for LoadToFieldsEx to fill it. The
        /// inner joins drop lines whose goods, goods type or room row is missing. The left join to
        /// opPos leaves PosID, PosUserName and PosSummary null when an order has no POS.
        /// </summary>
        string GetRoomOrderSql()
        {
            StringBuilder sb = new StringBuilder(1024);
            sb.Append("SELECT a.OpCode,a.ID OrderID,a.InputCard,a.CreateUserName,b.OrderSerialNumber,c.ID GoodsID,t.TypeName GoodsTypeName,c.GoodsName,b.Remarks GoodsRemarks");
            sb.Append(",b.GoodsCount,C.Unit, b.Price,b.SubTotal,b.CostPrice,b.Status,b.OrderUserName OrderUser,a.CreateTime OrderTime,b.ProduceSerialNumber,b.ProduceSite,b.PackNo");
            sb.Append(", b.IsPresent,b.IsBusiness,b.PresentWay,c.IsZuidixiao IsMinConsume,c.IsFuwufei IsService,c.IsDazhe,c.MaxDazhe,b.IsCanceled,b.CancelUserName");
            sb.Append(", b.CancelTime,a.PosID,p.PosUserName,p.SubSummary PosSummary,b.ID OpOrderDetailID,f.RoomName,b.SendUserName SendUser,b.SendTime,a.CashUserID,a.CashUserName,a.CashTime,a.PayModeName,a.CustomerRequirement");
            sb.Append(" FROM dbo.opOrders a");
            sb.Append(" INNER JOIN dbo.opOrderDetail b ON a.ID = b.OrderID");
            sb.Append(" INNER JOIN dbo.opGoods c ON b.GoodsID = c.ID");
            sb.Append(" INNER JOIN dbo.opGoodsType t on c.GoodsTypeID = t.ID");
            sb.Append(" INNER JOIN dbo.rmRoom f ON a.RoomID = f.ID");
            sb.Append(" LEFT JOIN dbo.opPos p ON a.PosID = p.ID");
            return sb.ToString();
        }
    }
}
