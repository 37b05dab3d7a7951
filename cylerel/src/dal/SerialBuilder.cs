/*
 * Hands out increasing integer IDs per table name from a process-wide static dictionary guarded by
 * a single lock. The first request for a table seeds its counter from the table's current maximum
 * id, and each call adds one. The dictionary is cleared once IDTimeOut minutes have passed since
 * the last reset, or on demand through Reset, so counters are then reseeded from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using cylerel.config;
using cylerel.log;
using cylerel.excep;

namespace cylerel.dal
{
    public class SerialBuilder : ReadOnlyDataObject<SerialBuilder>
    {
        private static Dictionary<string, int> sSerials = new Dictionary<string, int>();
        private static object sLock = new object();
        private static DateTime sDateTime = DateTime.Now;

        protected override void InitOrm() { }

        /// <summary>
        /// 获取对象集编号
        /// </summary>
        public static int NewID(string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
                ExceptionHandle.CatchThrow(new Exception("无效的参数值：tableName，不允许为空"));

            lock (sLock)
            {
                //超时重置
                if (sDateTime.AddMinutes(ConfigFactory.DalConfig.IDTimeOut) < DateTime.Now) {

                    Reset();
                    Log.WriteDebug("Over IDTimeOut ,Begin Clear ID Serials Cache");
                }

                //如果序列集合中还未初使化某一对象编号
                if (!sSerials.Keys.Contains(tableName))
                {
                    sSerials.Add(tableName, LoadCurrID(tableName));
                }

                // The counter is incremented and returned in one step under the lock. For example,
                // a table whose maximum id is 41 yields 42, then 43 on the next call.
                return sSerials[tableName] = sSerials[tableName] + 1;
            }
        }

        public static int NewID(SerialBuilder dataObject)
        {
            return NewID(dataObject.OrmTableName);
        }

        private static int LoadCurrID(string tableName)
        {
            // The name is placed into the SQL text, so only word characters, dots and square
            // brackets pass. For example, dbo.[Orders] passes, while a name with a space or a
            // quote throws.
            if (tableName == null || !Regex.IsMatch(tableName, @"^[\w\.\[\]]+$"))
                throw new Exception("无效的参数值：tableName");

            // A throwaway SerialBuilder is created only to reach its DbHelper.
            object id = new SerialBuilder().mdbHelper.ExcuteScalar("select max(id) from " + tableName);

            // An empty table gives NULL, so the first ID handed out for it is 1.
            if (id == null || DBNull.Value == id) return 0;
            return Convert.ToInt32(id);
        }

        /// <summary>
        /// 重置对象序列缓冲。当数据库系统运行下一个日期轮回时，需要调用该方法重置对象规划
        /// </summary>
        public static void Reset()
        {
            // Locked here; the lock is re-entrant, so NewID can call this while holding it.
            lock (sLock)
            {
                sSerials.Clear();
                sDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// 重置编号根据一个数据表名
        /// </summary>
        public static void Reset(string tableName)
        {
            lock (sLock)
            {
                // Only this table's counter is dropped, so its next NewID reseeds from the
                // database.
                sSerials.Remove(tableName);
            }
        }
    }
}
