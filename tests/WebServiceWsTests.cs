/*
 * Tests the generic web-service calls that take and return plain object arrays for any table
 * class: add, load by ID, edit, load all, save, count and page by describe conditions, and load by
 * stored procedure. Results are cast back to the table class before checking.
 */
using System;
using System.Linq;
using cylerel.dal;
using cylerel.galbezo.dal;
using cylerel.galbezo.webservice;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// AutoGeneration 的通用数据调用（客户端用它们维护全部基础资料）
    /// </summary>
    public class WebServiceWsTests
    {
        private readonly WebServiceEx ws = new WebServiceEx();

        [Fact]
        public void AddSaveEditDelete_RoundTrip()
        {
            string code = "WS" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var added = ws.WS_AddMore("127.0.0.1", "1", "admin", "", new object[] {
                new RmRoomAreaEx { AreaCode = code, AreaName = "包厢区", DisplayOrder = 1, IsEnabled = true } });
            // WS_AddMore returns the added objects with their generated IDs.
            var area = (RmRoomAreaEx)added[0];
            Assert.True(area.ID > 0);

            var loaded = (RmRoomAreaEx)ws.WS_LoadByID("127.0.0.1", "1", "admin", "", new RmRoomAreaEx { ID = area.ID });
            Assert.Equal("包厢区", loaded.AreaName);
            Assert.True(loaded.IsEnabled);

            loaded.AreaName = "豪华区";
            ws.WS_EditMore("127.0.0.1", "1", "admin", "", new object[] { loaded });
            var all = ws.WS_LoadAll("127.0.0.1", "1", "admin", "", new RmRoomAreaEx()).Cast<RmRoomAreaEx>();
            Assert.Equal("豪华区", all.Single(a => a.ID == area.ID).AreaName);

            // 同一主键再新增：主键重复
            var dup = new RmRoomAreaEx { ID = area.ID, AreaCode = code, AreaName = "重复" };
            // Adding a second row with an existing ID must fail; the message may be wrapped, so
            // the inner exception is read when present.
            var ex = Assert.ThrowsAny<Exception>(() => ws.WS_AddMore("127.0.0.1", "1", "admin", "", new object[] { dup }));
            Assert.Contains("主键重复", (ex.InnerException ?? ex).Message);

            // SaveMore：标记删除的不返回
            loaded.MarkDeleted();
            // WS_SaveMore on a deleted object returns nothing and removes the row.
            var saved = ws.WS_SaveMore("127.0.0.1", "1", "admin", "", new object[] { loaded });
            Assert.Empty(saved);
            var left = ws.WS_LoadAll("127.0.0.1", "1", "admin", "", new RmRoomAreaEx()) ?? new object[0];
            Assert.DoesNotContain(left.Cast<RmRoomAreaEx>(), a => a.ID == area.ID);
        }

        [Fact]
        public void LoadByDescribe_PagesAndCounts()
        {
            string type = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Five units, with the third disabled, share a random name prefix.
            var units = Enumerable.Range(1, 5).Select(i => (object)new BaUnitEx { UnitName = type + i, DisplayOrder = i, IsEnabled = i != 3 }).ToArray();
            ws.WS_AddMore("127.0.0.1", "1", "admin", "", units);

            var describes = new[] { new SqlDescribe("UnitName", CompareOperator.LeftLike, type),
                                    new SqlDescribe("IsEnabled", CompareOperator.Equal, true) };
            // Units 1, 2, 4 and 5 match both the prefix and the enabled condition, giving 4.
            Assert.Equal(4, ws.WS_CountByDescribe("127.0.0.1", "1", "admin", "", new BaUnitEx(), describes));

            // With a page size of 3, page 1 holds units 1, 2 and 4, and the test expects unit 5
            // alone on page 2.
            var page2 = ws.WS_LoadByDescribe("127.0.0.1", "1", "admin", "", new BaUnitEx(), 2, 3, describes).Cast<BaUnitEx>().ToArray();
            Assert.Single(page2);
            Assert.Equal(type + "5", page2[0].UnitName);
        }

        [Fact]
        public void LoadByStoredProcedure_MissingProcedureFails()
        {
            // No procedure is named, so the call must throw.
            Assert.ThrowsAny<Exception>(() => ws.WS_LoadByStoredProcedure("127.0.0.1", "1", "admin", "", new BaUnitEx(), 1, 10, new string[0]));
        }
    }
}
