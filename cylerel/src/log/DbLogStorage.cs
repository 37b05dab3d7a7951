/*
 * Writes each log item to a database as one text command built by RecordFormat, opening a fresh
 * connection for every item. The connection string is read from ConfigFactory.LogConfig when the
 * object is created, and subclasses can supply another connection type by overriding Connection.
 */
using System.Data;
using cylerel.config;

namespace cylerel.log
{
    /// <summary>
    /// 给关系型数据库(Sql Server,Oracle)使用的日志对象。
    /// </summary>
    abstract public class DbLogStorage : ILogStorage
    {
        protected string mstrConnectionString;

        public DbLogStorage()
        {
            mstrConnectionString = cylerel.config.ConfigFactory.LogConfig.LogConnectionString;
        }

        /// <summary>
        /// 写单条记录。
        /// </summary>
        public virtual void Write(LogItem item)
        {
            // Each write creates, opens and disposes its own connection, and the finally block
            // closes it only if it reached the open state.
            IDbConnection conn = Connection;
            IDbCommand oCmd = conn.CreateCommand();
            try
            {
                conn.ConnectionString = mstrConnectionString;
                conn.Open();

                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = new RecordFormat().Format(item);
                oCmd.ExecuteNonQuery();
            }
            finally
            {
                oCmd.Dispose();
                oCmd = null;

                if (conn.State == ConnectionState.Open)
                    conn.Close();
                conn.Dispose();
                conn = null;
            }
        }


        #region ILogStorage 成员
        /// <summary>
        /// 写多条记录
        /// </summary>
        public virtual void Write(LogItem[] items)
        {
            // Items are written one by one; an exception stops the loop, and later items stay
            // unwritten.
            foreach (LogItem item in items)
            { 
                Write(item); 
            }
        }
        #endregion

        /// <summary>
        /// 取日志DB连接对象。
        /// </summary>
        protected virtual IDbConnection Connection
        {
            get { return new System.Data.OleDb.OleDbConnection(); }
        }
    }
}
