/*
 * Adds count queries on opOpenRoom to the generic open-room record; each builds SQL, runs it
 * through mdbHelper.ExcuteScalar and converts the result with ObjectExtend.ToInt32, counting
 * distinct OpCode values among rows whose Ext1 is null.
 */
using System;

using cylerel.cache;
using cylerel.dal;


namespace cylerel.galbezo.dal
{
	/// <summary>
	/// opOpenRoom表对应类
	/// </summary>
	[Serializable()]
	[CacheAttribute]
    public class OpOpenRoomEx : OpOpenRoom<OpOpenRoomEx>
    { 
		public OpOpenRoomEx()
		{
		}

		#region 统计相关

		/// <summary>
		/// 获取当日开房次数
		/// </summary>
		/// <param name="checkMode">结房方式，传空查询所有（包含挂房）</param>
		public int GetCurDateOpenTimes(string checkMode)
		{
			string sql = "SELECT COUNT(DISTINCT OpCode) FROM dbo.opOpenRoom a WHERE";

			// A null or empty checkMode drops the CheckOutMode filter; otherwise quotes are
			// doubled (O'B becomes O''B) and the clause ends in AND for the condition appended
			// next.
			if (!StringExtend.IsEmptyOrNull(checkMode))
			{
				sql += " a.CheckOutMode = '" + checkMode.Replace("'", "''") + "' AND";
			}

			sql += " a.IsBalance = 0 AND a.Ext1 IS NULL AND RoomID NOT IN (SELECT r.id FROM dbo.rmRoom r WHERE r.RoomType = '外卖')";

			object result = mdbHelper.ExcuteScalar(sql);

			return ObjectExtend.ToInt32(result);
		}

		/// <summary>
		/// 获取当日会议室开房次数
		/// </summary>
		public int GetCurDateHallOpenTimes()
		{
			// The hall and room counts differ only in PriceScheme, 0 here and 1 in the next
			// method.
			string sql = "SELECT COUNT(DISTINCT OpCode) FROM dbo.opOpenRoom a WHERE a.IsBalance = 0 AND a.Ext1 IS NULL AND RoomID IN (SELECT r.id FROM dbo.rmRoom r WHERE r.RoomType != '外卖' AND r.PriceScheme = 0)";

			object result = mdbHelper.ExcuteScalar(sql);

			return ObjectExtend.ToInt32(result);
		}

		/// <summary>
		/// 获取当日房间开房次数
		/// </summary>
		public int GetCurDateRoomOpenTimes()
		{
			string sql = "SELECT COUNT(DISTINCT OpCode) FROM dbo.opOpenRoom a WHERE a.IsBalance = 0 AND a.Ext1 IS NULL AND RoomID IN (SELECT r.id FROM dbo.rmRoom r WHERE r.RoomType != '外卖' AND r.PriceScheme = 1)";

			object result = mdbHelper.ExcuteScalar(sql);

			return ObjectExtend.ToInt32(result);
		}

		/// <summary>
		/// 获取当日营业日开房次数
		/// </summary>
		public int GetBalanceDateOpenTimes(string balanceDate)
		{
			// Uses IsBalance = 1 and the given BalanceDate instead of IsBalance = 0; a null date
			// becomes an empty string before quoting.
			string sql = "SELECT COUNT(DISTINCT OpCode) FROM dbo.opOpenRoom a WHERE a.IsBalance = 1 AND a.Ext1 IS NULL AND BalanceDate ='" + (balanceDate ?? String.Empty).Replace("'", "''") + "' AND RoomID NOT IN (SELECT r.id FROM dbo.rmRoom r WHERE r.RoomType = '外卖')";

			object result = mdbHelper.ExcuteScalar(sql);

			return ObjectExtend.ToInt32(result);
		}
		#endregion
	}
}
