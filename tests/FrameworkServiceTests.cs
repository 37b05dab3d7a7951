/*
 * Tests the framework services in process: log storage and filters, row caching keyed on the TS
 * stamp, an FTP round trip, a workbook written and read back with import validation, and a
 * WinForms empty-text check. The log and cache tests switch options on the shared ConfigFactory
 * objects and restore the saved values in finally; the collection keeps them from running in
 * parallel with each other. Log output arrives later, so these tests poll the log table, the
 * console or the daily file with bounded sleeps.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using cylerel.config;
using cylerel.excel;
using cylerel.ftp;
using cylerel.galbezo.dal;
using cylerel.log;
using cylerel.validation.winform;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 改进程内 LogConfig / CacheConfig 的测试不与其他测试并行
    /// </summary>
    [CollectionDefinition("框架配置", DisableParallelization = true)]
    public class FrameworkConfigCollection { }

    /// <summary>
    /// 框架(002)的服务：日志、缓存、FTP、Excel、WinForms 验证
    /// </summary>
    [Collection("框架配置")]
    public class FrameworkServiceTests
    {
        #region 日志
        [Fact]
        public void Log_WritesSyLogRowAndConsoleLine_WhenThoseStoragesAreOn()
        {
            // The current switches are saved so finally can restore them.
            LogConfig cfg = ConfigFactory.LogConfig;
            bool sql = cfg.EnableSqlStorage, console = cfg.EnableConsoleStorage;
            TextWriter stdout = Console.Out;
            StringWriter sw = new StringWriter();
            string mark = "入库日志-" + Guid.NewGuid().ToString("N");
            try
            {
                cfg.EnableSqlStorage = true;
                cfg.EnableConsoleStorage = true;
                // A synchronized writer, because the log output reaches the console from another
                // thread.
                Console.SetOut(TextWriter.Synchronized(sw));
                // Priority 3 and category Room are expected back in the syLog row.
                Log.WriteWarn(mark + " '包房'", "Room", 3);

                object[] row = null;
                // Polls for up to 50 × 100 ms, about 5 s, until the row appears.
                for (int i = 0; i < 50 && row == null; i++)
                {
                    Thread.Sleep(100);
                    row = QueryRow("SELECT Category, Priority, Severity, Message FROM syLog WHERE Message LIKE @m", mark + "%");
                }
                Assert.NotNull(row);
                // Severity is stored as the name Warn. In the stored message, the straight
                // apostrophes come back as ‘, while the console line keeps them.
                Assert.Equal(new object[] { "Room", 3, "Warn", mark + " ‘包房‘" }, row);
                for (int i = 0; i < 50 && !sw.ToString().Contains(mark); i++) Thread.Sleep(100);
                Assert.Contains(mark + " '包房'", sw.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
                cfg.EnableSqlStorage = sql;
                cfg.EnableConsoleStorage = console;
            }
        }

        [Fact]
        public void Log_Filters_DropLowerPriorityAndSeverity_AndOtherCategories()
        {
            LogConfig cfg = ConfigFactory.LogConfig;
            bool byPriority = cfg.EnablePriorityFilter, bySeverity = cfg.EnableSeverityFilter, byCategory = cfg.EnableCategoryFilter;
            int priority = cfg.FilterPriority, severity = cfg.FilterSeverity;
            string category = cfg.FilterCategory;
            string id = Guid.NewGuid().ToString("N");
            try
            {
                cfg.EnablePriorityFilter = true;
                // With the threshold at 2, priority 1 is dropped and priority 2 is kept.
                cfg.FilterPriority = 2;
                // The file size before writing is saved, so WaitLog reads only text added by this
                // step.
                long start = LogLength();
                Log.Write("优先级1-" + id, "Room", 1);
                Log.Write("优先级2-" + id, "Room", 2);
                // The test waits for the kept message, then checks that the dropped one never
                // appeared before it.
                Assert.DoesNotContain("优先级1-" + id, WaitLog(start, "优先级2-" + id));
                cfg.EnablePriorityFilter = false;

                cfg.EnableSeverityFilter = true;
                // A Warn threshold drops the Debug and Info messages.
                cfg.FilterSeverity = (int)ESeverity.Warn;
                start = LogLength();
                Log.WriteDebug("调试-" + id, "Room");
                Log.Write("信息-" + id, "Room");
                Log.WriteWarn("警告-" + id, "Room");
                string text = WaitLog(start, "警告-" + id);
                Assert.DoesNotContain("调试-" + id, text);
                Assert.DoesNotContain("信息-" + id, text);
                cfg.EnableSeverityFilter = false;

                // 类别只比较去掉首尾空格后的原文；没有类别的日志不写
                cfg.EnableCategoryFilter = true;
                cfg.FilterCategory = "Room";
                start = LogLength();
                Log.Write("出品-" + id, "Print");
                Log.Write("无类别-" + id);
                // " Room " with spaces still passes, because the category is trimmed before
                // comparing.
                Log.Write("包房-" + id, " Room ");
                text = WaitLog(start, "包房-" + id);
                Assert.DoesNotContain("出品-" + id, text);
                Assert.DoesNotContain("无类别-" + id, text);
            }
            finally
            {
                cfg.EnablePriorityFilter = byPriority;
                cfg.FilterPriority = priority;
                cfg.EnableSeverityFilter = bySeverity;
                cfg.FilterSeverity = severity;
                cfg.EnableCategoryFilter = byCategory;
                cfg.FilterCategory = category;
            }
        }

        /// <summary>
        /// One file per day under LogFileDirectory, named from DateTime.Now, so the path changes at
        /// midnight.
        /// </summary>
        private static string LogFile
        {
            get { return Path.Combine(ConfigFactory.LogConfig.LogFileDirectory, "Log" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt"); }
        }

        private static long LogLength()
        {
            // 0 when no log file exists yet, so all later text counts as new.
            return File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
        }

        /// <summary>
        /// 日志由后台线程写入：等到 mark 出现，再稍候让先发出的日志也写完；读时共享写
        /// </summary>
        private static string WaitLog(long start, string mark)
        {
            string text = "";
            // Up to 1200 × 100 ms, about two minutes; a missing file just means nothing has been
            // written yet.
            for (int i = 0; i < 1200 && !text.Contains(mark); i++)
            {
                Thread.Sleep(100);
                if (!File.Exists(LogFile)) continue;
                using (FileStream fs = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // Reading starts at the saved length, skipping older entries.
                    fs.Position = start;
                    text = new StreamReader(fs).ReadToEnd();
                }
            }
            Assert.Contains(mark, text);
            Thread.Sleep(300);
            using (FileStream fs = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Position = start;
                return new StreamReader(fs).ReadToEnd();
            }
        }
        #endregion

        #region 缓存
        [Fact]
        public void Cache_ServesRowFromCache_UntilAnotherWriterStampsNewerTS()
        {
            CacheConfig cfg = ConfigFactory.CacheConfig;
            bool enabled = cfg.EnableCache;
            string name = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // Caching is switched on only for this test, and finally puts the old setting
                // back.
                cfg.EnableCache = true;
                BaUnitEx unit = new BaUnitEx { UnitName = name, DisplayOrder = 1, IsEnabled = true };
                // MarkAdded makes Save insert the row, which gives unit its ID.
                unit.MarkAdded();
                unit.Save();
                BaUnitEx first = new BaUnitEx { ID = unit.ID };
                // The first load fills the cache for this ID.
                first.Load();

                // 另一写入者改了名称却没改时间戳：仍取缓存
                Execute("UPDATE baUnit SET UnitName = @n WHERE ID = @id", name + "改", unit.ID, null);
                BaUnitEx cached = new BaUnitEx { ID = unit.ID };
                cached.Load();
                Assert.Equal(name, cached.UnitName);

                // 时间戳更新：缓存过期，从数据库读
                Execute("UPDATE baUnit SET UnitName = @n, TS = @ts WHERE ID = @id", name + "新", unit.ID, DateTime.Now.AddMinutes(1));
                BaUnitEx fresh = new BaUnitEx { ID = unit.ID };
                fresh.Load();
                Assert.Equal(name + "新", fresh.UnitName);
                // The cache entry itself now holds the new name.
                Assert.Equal(name + "新", new BaUnitEx().GetCache(unit.ID).UnitName);
            }
            finally
            {
                cfg.EnableCache = enabled;
            }
        }

        /// <summary>
        /// Opens its own connection from DalConfig. It returns the first row's values, or null when
        /// the query finds none.
        /// </summary>
        private static object[] QueryRow(string sql, string value)
        {
            using (SqlConnection conn = new SqlConnection(ConfigFactory.DalConfig.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue("@m", value);
                conn.Open();
                using (IDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read()) return null;
                    object[] row = new object[dr.FieldCount];
                    dr.GetValues(row);
                    return row;
                }
            }
        }

        private static void Execute(string sql, string name, int id, DateTime? ts)
        {
            using (SqlConnection conn = new SqlConnection(ConfigFactory.DalConfig.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue("@n", name);
                cmd.Parameters.AddWithValue("@id", id);
                if (ts.HasValue) cmd.Parameters.AddWithValue("@ts", ts.Value);
                conn.Open();
                Assert.Equal(1, cmd.ExecuteNonQuery());
            }
        }
        #endregion

        #region FTP
        /// <summary>
        /// scripts/ftp-start.sh 起的 vsftpd：127.0.0.1:2121，匿名，目录 ktv
        /// </summary>
        [Fact]
        public void Ftp_UploadListDownloadDelete()
        {
            // A unique temp folder and a unique remote name, so runs do not see each other's
            // files.
            string local = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
            string file = "菜单-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt";
            Directory.CreateDirectory(local);
            File.WriteAllText(Path.Combine(local, "本地.txt"), "青岛啤酒 12瓶\r\n果盘 1份");
            // The port comes from KTV_FTP_PORT and defaults to 2121.
            FtpConfig config = new FtpConfig
            {
                HostIP = IPAddress.Loopback,
                HostPort = int.Parse(Environment.GetEnvironmentVariable("KTV_FTP_PORT") ?? "2121"),
                UserName = "anonymous",
                Password = "ktv@"
            };
            try
            {
                using (FtpHelper ftp = new FtpHelper(config))
                {
                    // Uploads 本地.txt from the temp folder as file into the ktv directory.
                    ftp.Upload("ktv", file, local, "本地.txt");
                    Assert.Contains(file, ftp.GetFileList("ktv"));

                    // Downloads into a down subfolder, so the original local file is not
                    // overwritten before the contents are compared.
                    ftp.Download("ktv", file, Path.Combine(local, "down"), file);
                    Assert.Equal("青岛啤酒 12瓶\r\n果盘 1份", File.ReadAllText(Path.Combine(local, "down", file)));

                    ftp.DeleteFile("ktv", file);
                    // After deletion the list may be null, hence the empty-array fallback.
                    Assert.DoesNotContain(file, ftp.GetFileList("ktv") ?? new string[0]);
                }
            }
            finally
            {
                // Removes the temp folder, including the download, even if an assertion failed.
                Directory.Delete(local, true);
            }
        }
        #endregion

        #region Excel
        [Fact]
        public void Excel_DataTableOutAndBack_ImportValidateReportsBadCells()
        {
            DataTable dt = new DataTable("酒水");
            dt.Columns.Add("编号");
            dt.Columns.Add("名称");
            dt.Columns.Add("数量");
            dt.Rows.Add("001", "青岛啤酒", "12");
            dt.Rows.Add("002", "", "6");
            dt.Rows.Add("003", "果盘", "1份");
            dt.Rows.Add("001", "青岛啤酒", "3");
            // Row 0 of the grid holds the headers, and data row r goes to grid row r + 1.
            string[,] cells = new string[dt.Rows.Count + 1, dt.Columns.Count];
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                cells[0, c] = dt.Columns[c].ColumnName;
                for (int r = 0; r < dt.Rows.Count; r++) cells[r + 1, c] = dt.Rows[r][c].ToString();
            }
            string path = Path.Combine(Path.GetTempPath(), "酒水-" + Guid.NewGuid().ToString("N") + ".xls");
            try
            {
                using (ExcelApp book = new ExcelApp())
                {
                    book.CreateExcel("酒水");
                    // The whole grid is written starting at the top-left cell, 1-based.
                    book.WriteCell(1, 1, cells);
                    book.SaveExcel(path);
                }

                List<string> fails = new List<string>();
                using (ExcelApp book = new ExcelApp())
                {
                    book.OpenExcel(path);
                    Assert.Equal(new[] { "编号", "名称", "数量" }, book.ReadRow(1));
                    // Reading from sheet row 2 skips the header and gives 4 data rows, indexed
                    // from 0.
                    string[,] data = book.ReadRows(2);
                    Assert.Equal(4, data.GetLength(0));
                    Assert.Equal("果盘", data[2, 1]);

                    ImportValidate validate = new ImportValidate();
                    ImportInvalidHandle onFail = (row, col, text, message) => fails.Add(row + "," + col + ":" + message);
                    // Rules: column 1 must not be empty, column 2 must be numeric, and rows must
                    // not repeat column 0.
                    validate.RegistValidNotEmpty(1, onFail);
                    validate.RegistValidIsNumber(2, onFail);
                    validate.RegistValidIsSame(onFail, data, new[] { 0 });
                    validate.Validate(data);
                }
                // Data row 1 has an empty name. Row 2 has "1份" in the numeric column. Row 3
                // repeats code 001 from row 0, so it is reported with column -1 because it
                // involves the whole row.
                Assert.Equal(new[] { "1,1:请输入!", "2,2:只能输入数字[0-9]!", "3,-1:第3行出现重复数据!" }, fails);
            }
            finally
            {
                File.Delete(path);
            }
        }
        #endregion

        #region WinForms
        /// <summary>
        /// 需 X 显示(Xvfb :99)；失败时弹出的提示框由计时器关闭
        /// </summary>
        [Fact]
        public void TextBoxValidator_BlankBoxShowsMessageAndTakesFocus()
        {
            // Counts the prompt boxes the timer has closed.
            int shown = 0;
            using (Form form = new Form())
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                TextBox box = new TextBox();
                // A second box on the form gives focus somewhere else to start from, so taking
                // focus is a real change.
                form.Controls.Add(new TextBox());
                form.Controls.Add(box);
                form.Show();
                // Looks for the open prompt titled 提示信息 and closes it, letting the modal prompt
                // return so the check can continue.
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "提示信息");
                    if (dialog == null) return;
                    shown++;
                    dialog.Close();
                };
                timer.Start();

                box.Text = "  ";
                // Whitespace counts as empty: one prompt is shown and the box takes focus.
                Assert.False(box.ValidateEmpty("房台名称"));
                Assert.Equal(1, shown);
                Assert.True(box.Focused);

                box.Text = "A01";
                // Non-blank text passes, and no further prompt appears.
                Assert.True(box.ValidateEmpty("房台名称"));
                Assert.Equal(1, shown);
            }
        }
        #endregion
    }
}
