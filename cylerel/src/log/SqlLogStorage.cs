/*
 * Supplies DbLogStorage with SQL Server connections.
 */
using System.Data;
using System.Data.SqlClient;

namespace cylerel.log
{
    public class SqlLogStorage : DbLogStorage
    {
        public SqlLogStorage() { 
        }
 
        /// <summary>
        /// 获取数据连接
        /// </summary>
        protected override IDbConnection Connection
        {
            get
            {
                // Returns a new SqlConnection on every read, with no connection string set here.
                return new SqlConnection();
            }
        }
    
    }
}
