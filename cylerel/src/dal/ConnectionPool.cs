/*
 * Opens database connections by connection string, chosen by the DalConfig pooling flag: either
 * fresh on every call, or through one PoolObjectFactory per distinct string. OpenConnection opens
 * the connection if it is not already open before returning it. Callers give it back through
 * CloseConnection, which routes it to the factory for its ConnectionString, or closes and disposes
 * it when no factory holds that key. Dispose tears down every factory, after which the next
 * OpenConnection builds new ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using cylerel.log;
using cylerel.config;
using cylerel.fact;

namespace cylerel.dal
{
    /// <summary>
    /// 数据库链接池
    /// </summary>
    public static class ConnectionPool
    {
        private static object sLock = new object();

        /// <summary>
        /// Connection的缓冲池
        /// </summary>
        private static Dictionary<string, PoolObjectFactory> sPool = new Dictionary<string, PoolObjectFactory>();

        /// <summary>
        /// 打开一个数据库连接
        /// </summary>
        /// <param name="connectionString">数据库连接串</param>
        /// <returns>返回打开的数据库连接</returns>
        public static IDbConnection OpenConnection(string connectionString)
        {
            // SqlConnection is the default provider type.
            return OpenConnection(connectionString, typeof(SqlConnection));
        }

        /// <summary>
        /// 打开一个数据库连接
        /// </summary>
        /// <param name="connectionString">数据库连接串</param>
        /// <param name="connectionType">使用的IDbConnection接口类的type</param>
        /// <returns>返回打开的数据库连接</returns>
        public static IDbConnection OpenConnection(string connectionString, Type connectionType)
        {      
            cylerel.log.Log.WriteDebug("Open Connection");
            IDbConnection conn;
            // The pooling flag is read again on every call, not once.
            if (!ConfigFactory.DalConfig.EnableConnectionPool)
            {
                SingleCallObjectFactory singleFactory = new SingleCallObjectFactory();
                // The connection string is the construction argument for connectionType.
                conn = (IDbConnection)singleFactory.CreateObject(connectionType, connectionString);

                if (conn.State != ConnectionState.Open)
                    conn.Open();
                return conn;
            }


            PoolObjectFactory fact;
            // The lookup and the add run under one lock, so two threads missing the same key
            // share the factory the first added.
            lock (sLock)
            {
                if (!sPool.TryGetValue(connectionString, out fact))
                {
                    // Max and limit are read only when a string's factory is first created, so
                    // later config values don't reach an existing factory.
                    int max=ConfigFactory.DalConfig.ConnectionPoolMax;
                    bool limit=ConfigFactory.DalConfig.ConnectionPoolLimit;
                    fact = new PoolObjectFactory(max, limit);
                    sPool.Add(connectionString, fact);
                }
            }
            // CreateObject runs outside sLock, so the factory's own rules decide what happens when
            // it is at its maximum.
            conn = (IDbConnection)fact.CreateObject(connectionType, connectionString);
            if (conn.State != ConnectionState.Open)
                conn.Open();
            return conn;
        }


        /// <summary>
        /// 关闭连接,如果池管用中没有关闭的连接,则将连接查关闭
        /// </summary>
        /// <param name="connection">数据库的连接</param>
        public static void CloseConnection(IDbConnection connection)
        {
            if (connection == null) return;
            // The key is the connection's own ConnectionString, so a connection whose string never
            // got a factory, as with pooling off, is closed here directly.
            if (!sPool.ContainsKey(connection.ConnectionString))
            {
                // A connection that is not Open is left as it is, without Dispose.
                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                }
                connection = null;
            }
            else
            {
                // Pooled connections are handed back to their string's factory rather than closed
                // here.
                sPool[connection.ConnectionString].ReleaseObject(connection);
            }
            cylerel.log.Log.WriteDebug("Close Connection");
        }



        /// <summary>
        /// 释放连接池所占用的内存
        /// </summary>
        public static void Dispose()
        {
            lock (sLock)
            {
                foreach (KeyValuePair<string, PoolObjectFactory> p in sPool)
                {
                    // Every factory is disposed before the map is cleared, all under sLock, so
                    // OpenConnection cannot add one midway.
                    if (p.Value != null) p.Value.Dispose();
                }
                sPool.Clear();
            }
        }

    }
}
