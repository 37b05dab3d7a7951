/*
 * Extends the opPos data object with computed properties and balancing helpers. Detail rows, room
 * names and sums are read from the database on each access. DoBalance marks every unbalanced row
 * in a fixed set of tables as balanced under one balance date.
 */
namespace cylerel.galbezo.dal
{
using System;
using cylerel.dal;

/// <summary>
/// 表：开房单
/// </summary>
[Serializable]
[cylerel.cache.Cache]
public class OpPosEx : OpPos<OpPosEx>
{
	#region 构造方法

	public OpPosEx()
	{}
	#endregion

    public OpPosDetailEx[] PosDetails
    {
        get
        {
            try
            {
                // Sets PosID on a probe detail object and passes that name to LoadAll. Any
                // exception gives null rather than an empty array, so callers must check for null.
                return new OpPosDetailEx { PosID = ID }.LoadAll("PosID");
            }
            catch
            {
                return null;
            }
        }
        set { }
    }

    /// <summary>
    /// 抹零
    /// </summary>
    public decimal 抹零
    {
        get
        {
            // Example: a TotalAmount of 128.50 and a TruePayAmount of 128.00 give 0.50.
            return this.TotalAmount - this.TruePayAmount;
        }
        set { }
    }
    /// <summary>
    /// 房间名是RoomID来得到
    /// </summary>
    public string RoomName
    {
        get
        {
            string roomname = "";
            // A room ID of 0 skips the query and returns the empty string, as does a failed query
            // or a missing row.
            if (_RoomID != 0)
            {
                try
                {
                    string sql = "select roomname from rmroom where id = " + this._RoomID;
                    object o = mdbHelper.ExcuteScalar(sql);
                    if (o != null) roomname = o.ToString();
                }
                catch
                {
                }
            }
            return roomname;
        }
        set { }
    }

    public string GetPreBalanceDate()
    {
        string sql = "select Max(BalanceDate) from oporders";
        object o = mdbHelper.ExcuteScalar(sql);

        // A null result, or one whose text is empty as a DBNull's is, falls back to today's date
        // as yyyy-MM-dd.
        if (o != null && o.ToString() != "")
        {
            return o.ToString();
        }
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// 结账
    /// </summary>
    public string DoBalance()
    {
        string balanceDate;
        balanceDate = DateTime.Now.ToString("yyyy-MM-dd");
        // Before 08:00 the balance date is the previous day: at 07:59 rows are dated yesterday,
        // and at 08:00 they are dated today.
        if (DateTime.Now.Hour < 8)
        {
            balanceDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        }

        string sql = "update opReservation set IsBalance = 1, BalanceDate = '" + balanceDate + "' where IsBalance = 0";
        mdbHelper.ExcuteNonQuery(sql);
        sql = "update opRoomService set IsBalance = 1, BalanceDate = '" + balanceDate + "' where IsBalance = 0";
        mdbHelper.ExcuteNonQuery(sql);
        sql = "update opOpenRoom set IsBalance = 1, BalanceDate = '" + balanceDate + "' where IsBalance = 0";
        mdbHelper.ExcuteNonQuery(sql);
        sql = "update opOrders set IsBalance = 1, BalanceDate = '" + balanceDate + "' where IsBalance = 0";
        mdbHelper.ExcuteNonQuery(sql);
        sql = "update opPos set IsBalance = 1, BalanceDate = '" + balanceDate + "' where IsBalance = 0";
        mdbHelper.ExcuteNonQuery(sql);
        sql = "update opPos set IsBalance = 1, BalanceDate = '" + balanceDate + "' where IsBalance = 0";
        mdbHelper.ExcuteNonQuery(sql);
        sql = "update mbMemberEvent set IsBalance = 1, BalanceDate = '" + balanceDate + "' where IsBalance = 0";
        mdbHelper.ExcuteNonQuery(sql);
        sql = "update rmRoom set RoomOpenTimes = 0,TS = GETDATE()";
        mdbHelper.ExcuteNonQuery(sql);

        // This stores today's date from the clock, not balanceDate, so before 08:00 the two values
        // differ by one day.
        sql = "update syConfig set Value = '" + DateTime.Now.ToString("yyyy-MM-dd") + "' where Code = 'BalanceDate'";
        mdbHelper.ExcuteNonQuery(sql);

        return balanceDate;
    }

    /// <summary>
    /// 加载从上次结账后所有新生成的房帐（即IsBalance为0）
    /// </summary>
    /// <returns></returns>
    public OpPosEx[] LoadNotBalanced()
    {
        OpPosEx lp = new OpPosEx();

        lp.IsBalance = false;

        // Sets IsBalance to false on the probe and names that field, so LoadAll filters on
        // IsBalance being 0.
        return lp.LoadAll("IsBalance");
    }

    /// <summary>
    /// 挂单的总营业金额
    /// </summary>
    /// <returns></returns>
    public decimal PosingSummary()
    {
        // Counts only detail lines that are neither presents nor canceled, on orders that are not
        // yet balanced and have no PosID.
        string sql =
            "SELECT SUM(SubTotal) FROM dbo.opOrderDetail a INNER JOIN dbo.opOrders b ON a.OrderID = b.ID WHERE a.IsPresent = 0 AND a.IsCanceled = 0  AND b.PosID IS NULL AND b.IsBalance = 0;";
        decimal total = 0;

        DbHelper dbh = new DbHelper();

        object o = dbh.ExcuteScalar(sql);

        if (o != null && o.ToString() != "")
        {
            total = decimal.Parse(o.ToString());
        }
        return total;
    }

    /// <summary>
    /// 根据房间实例得到这个房间的实际消费金额
    /// </summary>
    /// <param name="room"></param>
    /// <returns></returns>
    public string GetTruePayAmount(RmRoomEx room)
    {
        // A null RoomOpCode becomes empty and each single quote is doubled, so an op code of A'B
        // is written as 'A''B' in the literal.
        string sql = "SELECT SUM(TruePayAmount) FROM dbo.opPos p WHERE p.OpCode = '" + (room.RoomOpCode ?? "").Replace("'", "''") +
                     "' AND RoomID = " + room.ID;


        string amount = "0";

        DbHelper dbh = new DbHelper();

        object o = dbh.ExcuteScalar(sql);

        // When no opPos rows match, the default "0" string is returned.
        if (o != null && o.ToString() != "")
        {
            amount = o.ToString();
        }
        return amount;



    }
}
}
