/*
 * Runs DbHelper against the database: typed-parameter inserts, the .NET types that readers and
 * scalars return, table schema metadata, and the error path. Rows are marked with a negative
 * RoomID taken from a fresh opPos serial, so queries filtered by that RoomID only see the current
 * test's rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using cylerel.dal;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 框架的 DbHelper 经 SQL Server 替身（stubs/sqlserver）读写：表类都经它到数据库
    /// </summary>
    public class DbHelperTests
    {
        /// <summary>
        /// Each test instance opens its commands and readers through this one helper.
        /// </summary>
        private readonly DbHelper db = new DbHelper();

        /// <summary>
        /// 插入一行收银单（带类型的参数），返回其 ID；RoomID 用作本测试行的标记
        /// </summary>
        private int InsertPos(int roomID, string posCode, decimal amount, bool isInvoice, DateTime updateTime)
        {
            // The ID is taken from SerialBuilder and inserted explicitly, because the table does
            // not number its own rows.
            int id = SerialBuilder.NewID("opPos");
            // The command is released in finally, so a failing insert does not leave it open.
            IDbCommand cmd = db.CreateCommond();
            try
            {
                cmd.CommandText = "INSERT INTO dbo.opPos (ID, TS, DF, PosCode, RoomID, TotalAmount, IsInvoice, UpdateTime) VALUES (@ID, GETDATE(), 0, @PosCode, @RoomID, @TotalAmount, @IsInvoice, @UpdateTime)";
                cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int) { Value = id });
                cmd.Parameters.Add(new SqlParameter("@PosCode", SqlDbType.NVarChar, 20) { Value = posCode });
                cmd.Parameters.Add(new SqlParameter("@RoomID", SqlDbType.Int) { Value = roomID });
                // Precision 18 and scale 2 carry 128.50 back as exactly 128.50.
                cmd.Parameters.Add(new SqlParameter("@TotalAmount", SqlDbType.Decimal) { Precision = 18, Scale = 2, Value = amount });
                cmd.Parameters.Add(new SqlParameter("@IsInvoice", SqlDbType.Bit) { Value = isInvoice });
                cmd.Parameters.Add(new SqlParameter("@UpdateTime", SqlDbType.DateTime) { Value = updateTime });
                // Exactly one row must be written.
                Assert.Equal(1, cmd.ExecuteNonQuery());
            }
            finally
            {
                db.CloseCommand(cmd);
            }
            return id;
        }

        [Fact]
        public void ParameterizedInsert_SelectGivesSqlServerTypes()
        {
            // The negated serial is unique for this run, and it serves as this test's marker.
            int room = -SerialBuilder.NewID("opPos");
            // 250 ms is one of the values the DATETIME type keeps exactly, since it stores
            // fractions only as .000, .003 or .007; the equality check can therefore be strict.
            DateTime time = new DateTime(2024, 3, 5, 21, 30, 15, 250);
            int id = InsertPos(room, "收银单001", 128.50m, true, time);

            // The alias is looked up by name below, to show that aliased columns resolve through
            // GetOrdinal.
            IDataReader dr = db.ExecuteReader("SELECT RoomID, TotalAmount, IsInvoice, UpdateTime, PosCode 收银单号 FROM dbo.opPos WHERE ID = " + id);
            try
            {
                Assert.True(dr.Read());
                Assert.Equal(room, dr.GetInt32(0));
                Assert.Equal(128.50m, dr.GetDecimal(1));
                // A bit column comes back as a bool, not as a number.
                Assert.IsType<bool>(dr.GetValue(2));
                Assert.True(bool.Parse(dr.GetValue(2).ToString()));
                Assert.Equal(time, dr.GetDateTime(3));
                Assert.Equal("收银单001", dr.GetString(dr.GetOrdinal("收银单号")));
                Assert.False(dr.Read());
            }
            finally
            {
                db.ReleaseDataReader(dr);
            }
        }

        [Fact]
        public void ExcuteScalar_CountIsInt_RewrittenIsNullSumAndTop()
        {
            int room = -SerialBuilder.NewID("opPos");
            InsertPos(room, "A", 10.25m, false, DateTime.Now);
            int last = InsertPos(room, "B", 20.50m, false, DateTime.Now);

            // COUNT comes back as int, and SUM over the decimal column as decimal: 10.25 + 20.50 =
            // 30.75.
            Assert.Equal(2, Assert.IsType<int>(db.ExcuteScalar("SELECT COUNT(*) FROM dbo.opPos WHERE RoomID = " + room)));
            Assert.Equal(30.75m, Assert.IsType<decimal>(db.ExcuteScalar("SELECT ISNULL(SUM(TotalAmount),0) FROM dbo.opPos WHERE RoomID = " + room)));
            // 无行时 SUM 为 NULL，ISNULL 给 0；SUM(int) 仍是 int
            Assert.Equal(0, Assert.IsType<int>(db.ExcuteScalar("SELECT ISNULL(SUM(RoomID),0) FROM dbo.opPos WHERE RoomID = " + (room - 1))));
            // TOP 1 with a descending ID returns the later insert, because the second NewID is the
            // larger.
            Assert.Equal(last, db.ExcuteScalar("select top 1 ID from dbo.opPos where RoomID = " + room + " ORDER BY id desc"));
        }

        [Fact]
        public void GetInitTableSchema_CarriesNullabilityLengthAndIdentity()
        {
            // Schema columns come back in table order, starting with ID, TS and DF.
            DataTable area = db.GetInitTableSchema("rmRoomArea");
            Assert.Equal(new[] { "ID", "TS", "DF", "AreaCode", "AreaName", "DisplayOrder", "IsEnabled" },
                new[] { 0, 1, 2, 3, 4, 5, 6 }.Select(i => area.Columns[i].ColumnName));
            Assert.Equal(typeof(int), area.Columns["ID"].DataType);
            Assert.False(area.Columns["ID"].AllowDBNull);
            // ID is not an identity column here, which is why InsertPos supplies it.
            Assert.False(area.Columns["ID"].AutoIncrement);
            Assert.Equal(typeof(DateTime), area.Columns["TS"].DataType);
            Assert.Equal(typeof(bool), area.Columns["IsEnabled"].DataType);
            Assert.Equal(typeof(string), area.Columns["AreaName"].DataType);
            Assert.True(area.Columns["AreaName"].AllowDBNull);
            // AreaName is nullable and limited to 30 characters.
            Assert.Equal(30, area.Columns["AreaName"].MaxLength);

            // 日志表的 ID 是自增列
            Assert.True(db.GetInitTableSchema("syLog").Columns["ID"].AutoIncrement);
        }

        [Fact]
        public void InvalidStatement_RaisesSqlException_ConnectionStaysUsable()
        {
            // The missing table surfaces as a SqlException whose message names the table, compared
            // in lower case.
            var ex = Assert.Throws<SqlException>(() => db.ExcuteNonQuery("delete dbo.noSuchTable where ID = 1"));
            Assert.Contains("nosuchtable", ex.Message.ToLower());
            // ExecuteReader 记日志后返回 null（Room_Load 据此返回 null）
            Assert.Null(db.ExecuteReader("select * from dbo.noSuchTable"));
            // A later query on the same helper still works after the errors.
            Assert.IsType<int>(db.ExcuteScalar("SELECT COUNT(*) FROM dbo.rmRoomState"));
        }
    }
}
