/*
 * Decides whether cached data from one database table is stale. It compares the ticks taken when
 * the dependency was created with the largest [MODIFY_TICKS] value stored in that table, so the
 * table must have that column. Each IsDirty read opens its own OLE DB connection and runs a max
 * query. The snapshot is set only in the constructor, so once the table is newer, IsDirty stays
 * true for this instance.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace cylerel.cache
{
    public class CacheTableDepend : ICacheDepend
    {
        public CacheTableDepend(string strConnectionString, string strTableName)
        {
            // DateTime.Now.Ticks is the reference point, so rows must store their modify time in
            // the same tick scale for the comparison to hold.
            mlngCacheTicks = DateTime.Now.Ticks;
            mstrConnectionString = strConnectionString;
            mstrTableName = strTableName;
        }

        // 一定要定义一个版本号字段列
        private const string FIELD_MODIFY_TICKS = "[MODIFY_TICKS]";
        private string mstrConnectionString;
        private string mstrTableName;
        private long mlngCacheTicks = 0;

        #region ICacheDepend Members

        public bool IsDirty
        {
            get
            {
                return (mlngCacheTicks < LastDBModifyTicks);
            }
        }

        private long LastDBModifyTicks
        {
            get
            {
                long lngTicks = 0;
                OleDbConnection con = new OleDbConnection();
                OleDbCommand cmd = new OleDbCommand();
                try
                {
                    con.ConnectionString = mstrConnectionString;
                    con.Open();
                    cmd.Connection = con;
                    cmd.CommandText = "select max(" + FIELD_MODIFY_TICKS + ") from " + mstrTableName;
                    cmd.CommandType = System.Data.CommandType.Text;
                    object objTicks = cmd.ExecuteScalar();
                    // max over an empty table yields NULL, which maps to 0, so an empty table
                    // never counts as dirty.
                    if (null == objTicks || objTicks == DBNull.Value) return lngTicks;
                    return Convert.ToInt64(objTicks);
                }
                finally
                {
                    cmd.Dispose();
                    cmd = null;
                    // The finally block closes and disposes the connection whether the query
                    // succeeded, returned early or threw.
                    if (con.State == System.Data.ConnectionState.Open) con.Close();
                    con.Dispose();
                    con = null;
                }
            }
        }
        #endregion
    }
}
