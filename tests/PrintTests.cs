/*
 * Prints produce-cancel tickets through CUPS and checks the resulting PDF. Each test seeds a room,
 * goods, an order with one cancelled line and a produce site, then prints with a tag-stamped
 * serial. It waits for a PDF containing that serial through PrintedTickets, then reads the CUPS
 * job number from the PDF name and asks lpstat which queue completed it. The first test runs
 * scripts/printers.sh beforehand so the site's ComputerName has a queue. The second uses a
 * ComputerName with no queue and expects the default printer.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using cylerel.galbezo.dal;
using cylerel.galbezo.print;
using Xunit;

namespace cylerel.tests
{
    /// <summary>
    /// 出品单打印到 CUPS（cups-pdf 队列，scripts/printers.sh）：每张单成为打印用户 ~/PDF 下的一个 PDF
    /// </summary>
    public class PrintTests
    {
        /// <summary>
        /// 出品取消单（没有 web 方法调用它）：按出品点 ComputerName 的队列打印，PDF 上有房台和流水号
        /// </summary>
        [Fact]
        public void ProduceCancelPrint_PrintsOnSiteQueue()
        {
            // Eight hex characters from a fresh GUID make the room name, serial and site name
            // unique, so PDFs from earlier runs or other jobs in the shared folder don't match.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            BaProduceSiteEx site;
            OpOrderDetailEx[] details = CancelledDetails(tag, "KTV-Kitchen", out site);
            // 出品点新增后重跑 printers.sh，为它的 ComputerName 建队列
            Run("bash", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../scripts/printers.sh") + "\"",
                new SqlConnectionStringBuilder(cylerel.config.ConfigFactory.DalConfig.ConnectionString).InitialCatalog);
            // Run waits for the script to exit, so the installed-printer list is read after the
            // script finishes; the database name handed to the script is the InitialCatalog of the
            // DAL connection string.
            Assert.Contains("KTV-Kitchen", PrinterSettings.InstalledPrinters.Cast<string>());

            DateTime start = DateTime.Now;
            new ProduceCancelPrint(details, "QX" + tag, site).Print();

            // The search window opens two seconds before start, so a PDF whose write time lands
            // slightly before the recorded start still qualifies; one PDF holding the cancel
            // serial is awaited, and First throws if none turns up within the wait.
            string pdf = PrintedTickets.Wait(start.AddSeconds(-2), 1, "QX" + tag).First();
            string text = PrintedTickets.Text(pdf);
            Assert.Contains("V" + tag, text);
            Assert.Contains("赵六", text);
            // QueueOf gives null when lpstat never lists the job, which makes this equality fail.
            Assert.Equal("KTV-Kitchen", QueueOf(pdf));
        }

        /// <summary>
        /// ComputerName 不是已装的打印机：打到默认打印机
        /// </summary>
        [Fact]
        public void UnknownComputerName_PrintsOnDefaultPrinter()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            BaProduceSiteEx site;
            // The site's ComputerName is unique to this run, so no queue exists under that name.
            OpOrderDetailEx[] details = CancelledDetails(tag, "NoPrinter" + tag, out site);

            DateTime start = DateTime.Now;
            new ProduceCancelPrint(details, "QX" + tag, site).Print();

            string pdf = PrintedTickets.Wait(start.AddSeconds(-2), 1, "QX" + tag).First();
            // A new PrinterSettings reports the system default printer's name, which is the queue
            // the job is expected on.
            Assert.Equal(new PrinterSettings().PrinterName, QueueOf(pdf));
        }

        #region 辅助

        /// <summary>
        /// 房台、订单、一条已取消的明细和出品点
        /// </summary>
        private static OpOrderDetailEx[] CancelledDetails(string tag, string computerName, out BaProduceSiteEx site)
        {
            // Entities are saved one after another because each later one needs an earlier one's
            // ID: the order needs the room's, the detail needs the order's and the goods'.
            var room = new RmRoomEx { RoomName = "V" + tag, RoomCode = tag, RoomOpCode = "OP" + tag };
            room.MarkAdded(); room.Save();
            var goods = new OpGoodsEx { GoodsName = "宫保鸡丁" + tag, Unit = "份" };
            goods.MarkAdded(); goods.Save();
            var order = new OpOrdersEx { OpCode = "OP" + tag, RoomID = room.ID, CreateTime = DateTime.Now, CreateUserName = "张三" };
            order.MarkAdded(); order.Save();
            var detail = new OpOrderDetailEx { OrderID = order.ID, GoodsID = goods.ID, GoodsCount = 2, Price = 38, SubTotal = 76,
                OrderSerialNumber = "1", OrderUserName = "王五", OrderTime = DateTime.Now, IsCanceled = true, CancelUserName = "赵六", CancelTime = DateTime.Now };
            detail.MarkAdded(); detail.Save();
            // The site carries the ComputerName under test and goes back to the caller through the
            // out parameter alongside the single cancelled detail.
            site = new BaProduceSiteEx { ProduceSiteName = "厨房" + tag, ComputerName = computerName, PrintCopy = 1, IsEnabled = true };
            site.MarkAdded(); site.Save();
            return new[] { detail };
        }

        /// <summary>
        /// PDF 名尾部的 job_N 是 CUPS 任务号；已完成任务列表里的“队列-N”给出它打到的队列
        /// </summary>
        private static string QueueOf(string pdf)
        {
            // The job number follows job_ in the file name; for a name ending in job_42.pdf, id is
            // 42, and with no match id is empty.
            string id = Regex.Match(Path.GetFileName(pdf), @"job_(\d+)").Groups[1].Value;
            // Polls up to 20 times at 500 ms, about ten seconds, because the job may not be listed
            // as completed yet.
            for (int i = 0; i < 20; i++)
            {
                // Matches a line starting with queue-jobnumber then whitespace; the greedy \S+
                // backtracks to the last hyphen before the number, so a line starting
                // KTV-Kitchen-42 yields KTV-Kitchen.
                Match m = Regex.Match(Run("lpstat", "-W completed -o", null), @"^(\S+)-" + id + @"\s", RegexOptions.Multiline);
                if (m.Success) return m.Groups[1].Value;
                Thread.Sleep(500);
            }
            return null;
        }

        private static string Run(string file, string args, string dbName)
        {
            // UseShellExecute must be false for output redirection and for setting environment
            // variables.
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
            // KTV_DB_NAME is exported only when a name is given; the lpstat call passes null.
            if (dbName != null) psi.EnvironmentVariables["KTV_DB_NAME"] = dbName;
            using (var p = Process.Start(psi))
            {
                // Output is read to the end before waiting, so a child that fills the pipe can't
                // leave both processes blocked.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        #endregion
    }
}
