/*
 * Integration tests that save rows through the table classes, reload them from the database and
 * compare the values. Most tests build objects, insert them with Add, then read them back by ID,
 * by a column, by describe conditions or through the room loaders. Each test uses fresh codes from
 * NewCode, so lookups such as Single and the daily counter only ever see rows made by that run.
 * The serial-number test also inserts a row with raw SQL, outside the table classes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 004 的表类经替身读写其表，及业务依赖的手写加载方法
    /// </summary>
    public class TableTests
    {
        /// <summary>
        /// Takes the first 10 characters of a dashless 32-character GUID, so codes are unique per
        /// run.
        /// </summary>
        private static string NewCode()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// MarkAdded before Save makes Save insert; callers then read the assigned ID from the same
        /// object.
        /// </summary>
        private static void Add<T>(DataObject<T> obj) where T : ReadOnlyDataObject<T>, new()
        {
            obj.MarkAdded();
            obj.Save();
        }

        [Fact]
        public void OrderCrud_NullableAndBitFieldsRoundTrip()
        {
            string code = NewCode();
            // PosID and CashTime are left unset so the reload can check that they come back as
            // null and IsBalance as false.
            var order = new OpOrdersEx { OpCode = code, OrderType = "点单", RoomID = 3, CreateTime = new DateTime(2024, 3, 5, 20, 1, 2) };
            Add(order);
            Assert.True(order.ID > 0);

            // Only ID is set; Load fills the other fields from the row with that key.
            var loaded = new OpOrdersEx { ID = order.ID };
            loaded.Load();
            Assert.Equal("点单", loaded.OrderType);
            Assert.Null(loaded.PosID);
            Assert.Null(loaded.CashTime);
            Assert.False(loaded.IsBalance);
            Assert.True(loaded.Exist());

            // 收银后只更新指定列
            loaded.PosID = 77;
            loaded.CashTime = new DateTime(2024, 3, 5, 23, 59, 58);
            loaded.IsBalance = true;
            // OrderType is changed but not named in Update, so the check that it still reads "点单"
            // proves only the listed columns were written.
            loaded.OrderType = "不应写入";
            loaded.Update("PosID", "CashTime", "IsBalance");

            // LoadAll("OpCode") filters on the OpCode set on the probe object; Single relies on
            // the code being unique.
            var byCode = new OpOrdersEx { OpCode = code }.LoadAll("OpCode").Single();
            Assert.Equal(77, byCode.PosID);
            Assert.Equal(new DateTime(2024, 3, 5, 23, 59, 58), byCode.CashTime);
            Assert.True(byCode.IsBalance);
            Assert.Equal("点单", byCode.OrderType);
            // PosID is now 77, so no row matches "PosID Is"; the fallback lets the check pass
            // whether no match comes back as null or as an empty array.
            Assert.Empty(new OpOrdersEx().LoadByDescribe(1, 10, new SqlDescribe("OpCode", CompareOperator.Equal, code),
                new SqlDescribe("PosID", CompareOperator.Is)) ?? new OpOrdersEx[0]);

            byCode.MarkDeleted();
            byCode.Save();
            Assert.False(new OpOrdersEx { ID = order.ID }.Exist());
        }

        [Fact]
        public void SerialBuilder_GivesNextIDAfterRowsAlreadyInTable()
        {
            // 表里已有（别的进程写入的）行：编号缓冲重置后，从最大 ID 往下编
            int existing = SerialBuilder.NewID("stProvider") + 1000;
            DbHelper db = new DbHelper();
            IDbCommand cmd = db.CreateCommond();
            try
            {
                // Writes straight to the table with its own ID, bypassing SerialBuilder.
                cmd.CommandText = "INSERT INTO dbo.stProvider (ID, TS, DF, ProviderName) VALUES (@ID, GETDATE(), 0, @ProviderName)";
                cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int) { Value = existing });
                cmd.Parameters.Add(new SqlParameter("@ProviderName", SqlDbType.NVarChar, 50) { Value = "已有供应商" });
                cmd.ExecuteNonQuery();
            }
            finally
            {
                db.CloseCommand(cmd);
            }
            // The assertions below expect numbering to continue from the table's highest ID once
            // the buffer is reset.
            SerialBuilder.Reset("stProvider");

            var provider = new StProviderEx { ProviderName = "新供应商" };
            Add(provider);
            Assert.Equal(existing + 1, provider.ID);
            Assert.Equal(existing + 2, SerialBuilder.NewID("stProvider"));
        }

        [Fact]
        public void SyConfig_DailyCounterCountsUpAndRestartsOnNewBusinessDate()
        {
            var config = new SyConfigEx();
            // Dashes are removed so the date joins the counter, e.g. "2024-03-05" gives "20240305"
            // and a first value of "202403050001".
            string date = config.LoadBalanceDate().Replace("-", "");
            string code = "T" + NewCode();

            Assert.Equal(date + "0001", config.LoadConfigValue(code));
            Assert.Equal(date + "0002", config.LoadConfigValue(code));

            // 上次取号在前一营业日：营业日期已变，重新从 0001 起
            var row = new SyConfigEx { Code = code };
            // The row with this Code exists because of the LoadConfigValue calls above.
            row.Load("Code");
            // Sets the last value to sequence 0042 on an earlier date; the next call restarts at
            // 0001 rather than giving 0043.
            row.Value = "201901010042";
            row.Update("Value");
            Assert.Equal(date + "0001", config.LoadConfigValue(code));
        }

        /// <summary>
        /// 部门是层次树：两个顶层部门各得各的层次码
        /// </summary>
        [Fact]
        public void Department_TopLevelNodesGetTheirOwnLayerCodes()
        {
            var first = new SyDepartmentEx { DepartmentCode = NewCode(), DeparmentName = "营销部" };
            var second = new SyDepartmentEx { DepartmentCode = NewCode(), DeparmentName = "财务部" };
            Add(first);
            Add(second);
            // A top-level layer code is two characters long, and siblings must not share one.
            Assert.Equal(2, second.LayerCode.Length);
            Assert.NotEqual(first.LayerCode, second.LayerCode);
        }

        [Fact]
        public void RoomLoad_JoinsStateAreaReservationOpenRoomAndAmounts()
        {
            string code = NewCode();
            var area = new RmRoomAreaEx { AreaCode = code, AreaName = "豪华区", IsEnabled = true };
            Add(area);
            var dept = new SyDepartmentEx { DepartmentCode = code, DeparmentName = "营销部" };
            Add(dept);
            var emp = new SyEmployeeEx { UserNo = code.Substring(0, 8), EmpName = "员" + code, DepartmentID = dept.ID };
            Add(emp);
            var room = new RmRoomEx { RoomName = "V" + code, RoomAreaID = area.ID, RoomStateID = (int)EnumRoomState.消费, RoomOpCode = "OP" + code, BaseMinConsume = 300 };
            Add(room);
            var idle = new RmRoomEx { RoomName = "K" + code, RoomAreaID = area.ID, RoomStateID = (int)EnumRoomState.空房, BaseMinConsume = 200 };
            Add(idle);
            Add(new OpReservationEx { OpCode = room.RoomOpCode, RoomID = room.ID, GuestName = "张先生", GuestCount = 6, ReservationUser = emp.EmpName,
                ReservationTime = new DateTime(2024, 3, 5, 20, 0, 0), CreateTime = new DateTime(2024, 3, 5, 10, 0, 0), UpdateTime = DateTime.Now });
            Add(new OpOpenRoomEx { OpCode = room.RoomOpCode, RoomID = room.ID, CheckOutMode = "后结", CreateTime = new DateTime(2024, 3, 5, 20, 5, 0),
                UpdateTime = DateTime.Now, IsMinConsume = true, MinConsume = 500 });
            var order = new OpOrdersEx { OpCode = room.RoomOpCode, RoomID = room.ID, CreateTime = DateTime.Now };
            Add(order);
            // Only this line counts in ConsumeAmount (100.50); the present line goes to
            // PresentAmount (30) and the cancelled 999 appears in neither.
            Add(new OpOrderDetailEx { OrderID = order.ID, GoodsCount = 1, SubTotal = 100.50m });
            Add(new OpOrderDetailEx { OrderID = order.ID, GoodsCount = 1, SubTotal = 30m, IsPresent = true });
            Add(new OpOrderDetailEx { OrderID = order.ID, GoodsCount = 1, SubTotal = 999m, IsCanceled = true });
            Add(new OpPosEx { OpCode = room.RoomOpCode, RoomID = room.ID, TotalAmount = 100.50m, TruePayAmount = 100m, UpdateTime = DateTime.Now });

            RmRoomEx r = new RmRoomEx().Room_Load(room.ID);
            Assert.Equal("V" + code, r.RoomName);
            Assert.Equal("豪华区", r.AreaName);
            // The expected colour comes from the room's state row.
            var state = new RmRoomStateEx { ID = room.RoomStateID };
            state.Load();
            Assert.Equal(state.BgColor, r.BgColor);
            // The reserving employee is shown with the department name in brackets, found through
            // DepartmentID.
            Assert.Equal(emp.EmpName + "(营销部)", r.ReservationUser);
            Assert.Equal("张先生", r.Customer);
            Assert.Equal(6, r.GuestCount);
            Assert.Equal(new DateTime(2024, 3, 5, 20, 0, 0), r.ReservationTime);
            Assert.Equal(new DateTime(2024, 3, 5, 20, 5, 0), r.OpenRoomTime);
            Assert.Equal("后结", r.TrueCheckOutMode);
            Assert.True(r.IsMinConsume);
            // The open-room minimum of 500 replaces the room's BaseMinConsume of 300.
            Assert.Equal(500, r.MinConsume);
            Assert.Equal(100.50m, r.ConsumeAmount);
            Assert.Equal(30m, r.PresentAmount);
            Assert.Equal(100m, r.TruePayAmount);

            // 空房：无预订、无开房，低消取房台自身的
            RmRoomEx k = new RmRoomEx().Room_LoadAll().Single(x => x.ID == idle.ID);
            Assert.Equal("豪华区", k.AreaName);
            // A room with no reservation gives an empty string, not null.
            Assert.Equal("", k.ReservationUser);
            Assert.Equal(0, k.GuestCount);
            Assert.Null(k.OpenRoomTime);
            Assert.False(k.IsMinConsume);
            // With no open-room row, the minimum falls back to BaseMinConsume.
            Assert.Equal(200, k.MinConsume);
            Assert.Equal(0m, k.ConsumeAmount + k.PresentAmount + k.TruePayAmount);
        }
    }
}
