/*
 * Runs SQL text and stored procedures against one connection string and provider type. Each call
 * takes a connection from ConnectionPool and gives it back through CloseCommand. The scalar,
 * non-query and DataSet methods release their command before returning. The reader methods leave
 * the command and its connection open, record the pair in mBindReaderCommond, and expect the
 * caller to pass the reader to ReleaseDataReader. Stored procedure parameters are matched by
 * position against the list SqlCommandBuilder derives from the server, so only SqlCommand works
 * there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using cylerel.config;
namespace cylerel.dal
{
	/// <summary>
	/// DbHelper 数据访问层基础类,方法包含执行sql或存储过程
	/// </summary>
	[Serializable]
	public class DbHelper:MarshalByRefObject
    {
        /// <summary>
        /// Set only by the constructors; every method opens its own connection with these two
        /// values.
        /// </summary>
        private string mConnectionString;
        private Type mConnectionType;
        /// <summary>
        /// Keys are reader hash codes, values are the commands; entries are removed when the
        /// reader is passed to ReleaseDataReader.
        /// </summary>
        private Hashtable mBindReaderCommond = new Hashtable();      //绑定数据读取器与命令,以达到关闭数据读取器的同时关闭命名

        /// <summary>
        /// 构造函数,使用配置文件获取数据库连接串
        /// </summary>
        public DbHelper()
            : this(ConfigFactory.DalConfig.ConnectionString)
        {   
        }

        /// <summary>
        /// 构造函数,使用用户传入的数据库连接穿
        /// </summary>
        /// <param name="connectionString">数据库连接串</param>
        public DbHelper(string connectionString)
            :this(connectionString,typeof(SqlConnection))
        {

        }
        /// <summary>
        /// 构造函数,使用用户传入的数据库连接穿
        /// </summary>
        /// <param name="connectionString">数据库连接串</param>
        /// <param name="connectionType">使用的IDbConnection接口类的type</param>
        public DbHelper(string connectionString,Type connectionType)
        {
            mConnectionString = connectionString;
            mConnectionType = connectionType;
        }

        /// <summary>
        /// 执行单条查询语句,返回单个数据,如错误则抛出异常
        /// </summary>
        /// <param name="strSql">Transact-SQL语句或存储过程</param>
        /// <returns>查询结果集中第一行的第一列中的值。结果集最多返回 2^31 行。如果查询中不返回任何行，则返回空引用</returns>
        public object ExcuteScalar(string strSql)
        {
            IDbCommand cmd=null;
            try
            {
                cylerel.log.Log.WriteDebug(strSql);
                // Every command here uses a 600 second timeout; the connection opened here is
                // released in finally even when ExecuteScalar throws.
                cmd = ConnectionPool.OpenConnection(mConnectionString,mConnectionType).CreateCommand();
				cmd.CommandText = strSql;
				cmd.CommandTimeout = 600;
				cmd.CommandType = CommandType.Text;
				return cmd.ExecuteScalar();
			}
			finally
			{
				// CloseCommand hands cmd.Connection back to ConnectionPool; cmd is still null only
				// if opening failed, and then nothing is released.
				CloseCommand(cmd);
			}
			
				
		}

		/// <summary>
        /// 执行单条数据库语句,返回执行完查询后数据库记录受影响的行数, 如错误则抛出异常
		/// </summary>
		/// <param name="strSql">可执行的SQL语句</param>
        /// <returns>执行完查询返回对数据库记录受影响的行数</returns>
		public int ExcuteNonQuery(string strSql)
		{
            IDbCommand cmd = null;
			try
			{
                cylerel.log.Log.WriteDebug(strSql);
                cmd = ConnectionPool.OpenConnection(mConnectionString, mConnectionType).CreateCommand();
                cmd.CommandText = strSql;
                cmd.CommandTimeout = 600;
                cmd.CommandType = CommandType.Text;
                return cmd.ExecuteNonQuery();
			}
			finally
			{
				CloseCommand(cmd);
			}
        }

        /// <summary>
        /// 构建存储过程有关的命令
        /// </summary>
        /// <param name="cmd">输出:命令</param>
        /// <param name="strStoredProcedureName">存储过程的名称</param>
        private void BuildStoredProcedureCmd(out IDbCommand cmd, string strStoredProcedureName)
        {
            // The connection is open on return, and the caller is responsible for passing cmd to
            // CloseCommand.
            cmd = ConnectionPool.OpenConnection(mConnectionString, mConnectionType).CreateCommand();
            cmd.CommandText = strStoredProcedureName;
            cmd.CommandTimeout = 600;
            cmd.CommandType = CommandType.StoredProcedure;
        }


        /// <summary>
        /// 给命令添加存储过程的参数
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <param name="paraValues">参数集合</param>
        /// <returns>含有参数的命令</returns>
        private IDbCommand BuildStoredProcedureParas(IDbCommand cmd, params IDataParameter[] paraValues)
        {
            if (cmd is SqlCommand)
            {
                SqlCommand sqlCmd = cmd as SqlCommand;
                // DeriveParameters asks the server for the procedure's parameter list, including
                // @RETURN_VALUE, and fills sqlCmd.Parameters with it.
                SqlCommandBuilder.DeriveParameters(sqlCmd);
                int iPara = 0;
                int iPassPara = 0;
                // Caller values are matched by position after skipping @RETURN_VALUE: for a
                // procedure with @RETURN_VALUE, @id and @name, paraValues[0] goes to @id and
                // paraValues[1] to @name. A shorter array throws IndexOutOfRangeException, and
                // extra entries are ignored.
                for (iPara = 0; iPara < sqlCmd.Parameters.Count; iPara++)
                {
                    if (sqlCmd.Parameters[iPara].ParameterName == "@RETURN_VALUE") continue;
                    ValidateParameter(sqlCmd.Parameters[iPara],paraValues[iPassPara]);
                    // Only the value is copied; the derived parameter keeps its own name, type and
                    // direction.
                    sqlCmd.Parameters[iPara].Value = paraValues[iPassPara].Value;
                    iPassPara++;
                }
            }
            else
            {
                throw new Exception("命令错误，无法获取Command参数");
            }
            return cmd;
        }



        /// <summary>
        /// 用存储过程的实际参数替换编程的虚拟参数
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <param name="paraValues">参数集合</param>
        /// <returns></returns>
        private IDataParameter[] BuildStoredProcedureParasEx(IDbCommand cmd, params IDataParameter[] paraValues)
        {
            if (cmd is SqlCommand)
            {
                SqlCommand sqlCmd = cmd as SqlCommand;
                SqlCommandBuilder.DeriveParameters(sqlCmd);
                int iPara = 0;
                int iPassPara = 0;
                for (iPara = 0; iPara < sqlCmd.Parameters.Count; iPara++)
                {
                    if (sqlCmd.Parameters[iPara].ParameterName == "@RETURN_VALUE") continue;
                    ValidateParameter(sqlCmd.Parameters[iPara], paraValues[iPassPara]);
                    // Unlike BuildStoredProcedureParas, the caller's parameter objects are kept
                    // and renamed to the server names, so a parameter passed as "p1" in the @id
                    // position becomes "@id".
                    paraValues[iPassPara].ParameterName = sqlCmd.Parameters[iPara].ParameterName;
                    iPassPara++;
                }
            }
            else
                throw new Exception("命令错误，无法获取Command参数");
            return paraValues;
        }

        /// <summary>
        /// 检查传入参数与存储过程的参数是否符合
        /// </summary>
        /// <param name="dbPara"></param>
        /// <param name="passPara"></param>
        /// <returns></returns>
        private void ValidateParameter(IDataParameter dbPara, IDataParameter passPara)
        {
				// Only DbType is compared, so differences in size, direction or name pass.
				if (dbPara.DbType != passPara.DbType)
					throw new Exception("参数" + passPara.ParameterName + "与数据库参数类型不符！");
		}


        /// <summary>
        /// 执行存储过程获取返回单个值,如错误则抛出异常
        /// </summary>
        /// <param name="strStoredProcedureName">存储过程名</param>
        /// <param name="parameters">参数数组</param>
        /// <returns>返回的单个结果</returns>
        public object ExcuteStoredProcedureScalar(string strStoredProcedureName, params IDataParameter[] parameters)
        {
            IDbCommand cmd = null;
            try
            {
                cylerel.log.Log.WriteDebug("ExcuteStoredProcedureScalar:"+strStoredProcedureName);
                BuildStoredProcedureCmd(out cmd, strStoredProcedureName);
                parameters = BuildStoredProcedureParasEx(cmd, parameters);
                // The procedure's return code is read through this ReturnValue parameter, typed
                // Int.
                SqlParameter paraReturn = new SqlParameter("@RETURN_VALUE", SqlDbType.Int);
                paraReturn.Direction = ParameterDirection.ReturnValue;
                // The derived parameters are dropped, so only the return parameter and the renamed
                // caller parameters are sent.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(paraReturn);
                foreach (IDataParameter para in parameters)
                {
                    cmd.Parameters.Add(para);
                }
                // The first-column result of ExecuteScalar is not used; the method returns the
                // procedure's return code instead.
                cmd.ExecuteScalar();
                object o = paraReturn.Value;
                return o;

            }
            finally
            {
                // Clearing detaches the caller's parameter objects, since a SqlParameter can
                // belong to only one collection at a time and would fail if added to another
                // command.
                if (cmd != null) cmd.Parameters.Clear();
                CloseCommand(cmd);
            }
        }

        /// <summary>
        /// 执行无返回值的存储过程, 如错误则抛出异常
        /// </summary>
        /// <param name="strStoredProcedureName">存储过程名</param>
        /// <param name="parameters">参数数组</param>
        /// <returns></returns>
        public int ExcuteNonStoredProcedure(string strStoredProcedureName, params IDataParameter[] parameters)
        {
            IDbCommand cmd = null;
            try
            {
                cylerel.log.Log.WriteDebug("ExcuteNonStoredProcedure:" + strStoredProcedureName);
                BuildStoredProcedureCmd(out cmd, strStoredProcedureName);
                cmd = BuildStoredProcedureParas(cmd, parameters);
                // Returns the affected row count reported by the provider.
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Parameters.Clear();
                CloseCommand(cmd);
            }
        }

        /// <summary>
        /// 执行存储过程查询,返回数据读取器,如错误则抛出异常
        /// </summary>
        /// <param name="strStoredProcedureName">存储过程名</param>
        /// <param name="parameters">参数数组</param>
        /// <returns></returns>
        public IDataReader ExcuteStoredProcedureReader(string strStoredProcedureName, params IDataParameter[] parameters)
        {
            IDbCommand cmd = null;
            IDataReader dr = null;
            try
            {
                cylerel.log.Log.WriteDebug("ExcuteStoredProcedureReader:" + strStoredProcedureName);
                BuildStoredProcedureCmd(out cmd, strStoredProcedureName);
                cmd = BuildStoredProcedureParas(cmd, parameters);
                // On success the command and its open connection stay alive with the reader until
                // ReleaseDataReader.
                dr = cmd.ExecuteReader();
                BindReaderCommond(dr, cmd);
                return dr;
            }
            catch (Exception ex)
            {
                // Errors are logged and turned into a null return instead of an exception, and the
                // connection is released at once.
                if (cmd != null) cmd.Parameters.Clear();
                CloseCommand(cmd);
                cylerel.log.Log.WriteError(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 查询数据库,返回填充查询结果集的DataSet,如错误则抛出异常
        /// </summary>
        /// <param name="strSql">Transact-SQL语句或存储过程</param>
        /// <returns></returns>
        public DataSet ExecuteQuery(string strSql)
        {
            IDbCommand cmd = null;
            IDataReader dr = null;
            DataSet ds = new DataSet();
            try
            {
                cylerel.log.Log.WriteDebug(strSql);
                cmd = ConnectionPool.OpenConnection(mConnectionString, mConnectionType).CreateCommand();
                cmd.CommandText = strSql;
                cmd.CommandTimeout = 600;
                cmd.CommandType = CommandType.Text;
                // The command's connection is already open, so the adapter uses it as it is; Fill
                // reads every result set into ds.
                SqlDataAdapter da = new SqlDataAdapter(cmd as SqlCommand);
                da.Fill(ds);
                return ds;
            }
            finally
            {
                CloseDataReader(dr);
                CloseCommand(cmd);
                ds = null;
            }
        }

        /// <summary>
        /// 获取空表结构
        /// </summary>
        /// <param name="tableName">表的名称</param>
        /// <returns>数据库表的结构</returns>
        public DataTable GetInitTableSchema(string tableName)
        {
            IDbCommand cmd = null;
            IDataReader dr = null;
            try
            {
                cmd = ConnectionPool.OpenConnection(mConnectionString, mConnectionType).CreateCommand();
                // The condition 1<>1 matches no row, so the reader carries column metadata only;
                // tableName goes into the SQL text as given.
                cmd.CommandText = "select * from " + tableName + " where 1<>1";
                cmd.CommandTimeout = 600;
                cmd.CommandType = CommandType.Text;
                dr = cmd.ExecuteReader();
                // The reader is closed in finally, after GetSchemaTable has been copied into a new
                // table.
                return InitTableSchema(dr.GetSchemaTable());
            }
            finally
            {
                CloseDataReader(dr);
                CloseCommand(cmd);
            }
        }

        /// <summary>
        /// 创建数据集架构结构
        /// </summary>
        /// <param name="dtSchema">表结构表</param>
        /// <returns>数据表架构</returns>
        private DataTable InitTableSchema(DataTable dtSchema)
        {
            DataTable dt = new DataTable();
            foreach (DataRow rowColumn in dtSchema.Rows)
            {
                DataColumn newColumn = new DataColumn();
                // Each schema row describes one column; a non-null nvarchar(50) column becomes a
                // String column with AllowDBNull false and MaxLength 50.
                newColumn.ColumnName = (string)rowColumn["ColumnName"];
                newColumn.DataType = (System.Type)rowColumn["DataType"];
                newColumn.AllowDBNull = (bool)rowColumn["AllowDBNull"];
                // Other column types keep the default MaxLength.
                if (newColumn.DataType.Name == "String")
                {
                    newColumn.MaxLength = (int)rowColumn["ColumnSize"];                    
                }
                // Setting Unique adds a constraint, so the returned table rejects duplicate values
                // in that column when rows are added.
                newColumn.Unique = (bool)rowColumn["IsUnique"];
                newColumn.AutoIncrement = ((bool)rowColumn["IsAutoIncrement"]);
                dt.Columns.Add(newColumn);
            }
            return dt;
        }

        /// <summary>
        /// 查询数据库,返回数据读取器
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public IDataReader ExecuteReader(string strSql)
        {
            cylerel.log.Log.WriteDebug(strSql);            

            
            IDbCommand cmd = null;
            // The connection is opened before the try, so a failure while opening surfaces as an
            // exception rather than a null return.
            cmd = ConnectionPool.OpenConnection(mConnectionString,mConnectionType).CreateCommand();
			cmd.CommandText = strSql;
			cmd.CommandTimeout = 600;
			cmd.CommandType = CommandType.Text;
            IDataReader dr = null;
			try
			{
				dr = cmd.ExecuteReader();
			}
            catch (Exception ex)
            {
                // A failed ExecuteReader releases the connection at once and returns null after
                // logging.
                CloseCommand(cmd);
                cylerel.log.Log.WriteError(ex.Message);
                return null;
            }
            // The command is recorded only once the reader exists; the caller must pass dr to
            // ReleaseDataReader to free the connection.
            BindReaderCommond(dr, cmd);
            return dr;


        }

        /// <summary>
        /// 将数据读取器与命令绑定
        /// </summary>
        /// <param name="dr">数据读取器</param>
        /// <param name="cmd">命令</param>
        private void BindReaderCommond(IDataReader dr, IDbCommand cmd)
        {
            if (dr == null) return; 
            // The reader itself is the key, so a reader whose hash code equals another's still gets its own entry.
            if (!mBindReaderCommond.ContainsKey(dr))
            {
                mBindReaderCommond.Add(dr, cmd);
            }
            else throw new Exception("存在相同的HashCode?");
        }

        /// <summary>
        /// 释放数据读取器,这里将绑定的命令一起关闭
        /// </summary>
        /// <param name="dr">数据读取器</param>
        public void ReleaseDataReader(IDataReader dr)
        {
            if (dr == null) return;
            // A reader not created by this instance, or already released, is only closed, and no
            // command or connection is touched.
            if (mBindReaderCommond.ContainsKey(dr))
            {
                IDbCommand cmd = (IDbCommand)mBindReaderCommond[dr];
                mBindReaderCommond.Remove(dr);
                // The command, and with it the connection, is released before the reader is
                // closed.
                CloseCommand(cmd);
            }
            CloseDataReader(dr);
		}

        /// <summary>
        /// 关闭数据读取器
        /// </summary>
        /// <param name="dr">数据读取器</param>
		private void CloseDataReader(IDataReader dr)
		{
			// Errors while closing are swallowed so release runs to the end; setting dr to null
			// affects only the local copy.
			try
			{
				if (null != dr)
				{
					dr.Close();
					dr.Dispose();
					dr = null;
				}
			}
			catch {}

		}
		/// <summary>
		/// 关闭连接
		/// </summary>
		public void CloseCommand(IDbCommand cmd)
		{
			try
			{
				if (null !=cmd)
				{
                    // The connection is returned first, then the command is disposed; an exception
                    // in either step is swallowed, so a failed release makes no sound.
                    ConnectionPool.CloseConnection(cmd.Connection);
					cmd.Dispose();
					cmd = null;
				}
			}
			catch{}
		}

        /// <summary>
        /// 创建一个命令,无需带上数据库参数,调用完后需调用CloseCommand关闭命令
        /// </summary>
        /// <returns>所创建的命令</returns>
        public IDbCommand CreateCommond()
        {
            // The returned command has an open connection but no text or type, and it must go
            // through CloseCommand to release that connection.
            IDbCommand cmd = ConnectionPool.OpenConnection(mConnectionString, mConnectionType).CreateCommand();
            cmd.CommandTimeout = 600;
            return cmd;
        }
	}
}
