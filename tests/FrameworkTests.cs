/*
 * Tests three framework services: chained validators whose results are split into all and failing
 * entries, a DES encrypt and decrypt round trip, and a logger that writes on a background thread
 * into a dated file under the configured log directory. The assembly attribute makes tests run one
 * at a time across the whole assembly.
 */
using System;
using System.IO;
using cylerel.config;
using cylerel.log;
using cylerel.security;
using cylerel.validation;
using Xunit;

// 测试共用一个数据库（营业日期、房台状态、流水号），逐个运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cylerel.tests
{
    public class FrameworkTests
    {
        [Fact]
        public void Validation_FailsOnEmptyField_PassesOnFilledOne()
        {
            // Validators keep their registration order, so index 0 is the empty-string check and
            // index 1 the max-length check; each Target is set afterwards through
            // GetRegistValidator.
            Validation v = new Validation()
                .RegistValidator(new EmptyStringValidator("房台名称"))
                .RegistValidator(new MaxLengthStringValidator(4, "房台编号"));
            // A whitespace-only value counts as empty, so the first validator fails. "A01" has 3
            // characters, which is within the limit of 4.
            v.GetRegistValidator(0).Target = "  ";
            v.GetRegistValidator(1).Target = "A01";
            v.Validate();

            Assert.False(v.IsSuccessful);
            Assert.Single(v.FailResult);
            Assert.Equal("请输入房台名称!", v.FailResult[0].Message);
            // AllResult keeps every validator's result in registration order, while FailResult
            // holds only the failures.
            Assert.True(v.AllResult[1].IsSuccessful);
        }

        [Fact]
        public void DesEncrypt_RoundTrip()
        {
            string secret = DESEncrypt.DesEncrypt("包房A01|123.50");
            Assert.NotEqual("包房A01|123.50", secret);
            Assert.Equal("包房A01|123.50", DESEncrypt.DesDecrypt(secret));
        }

        [Fact]
        public void Log_WritesLineIntoFileUnderLogDirectory()
        {
            // The GUID suffix makes the marker unique, so lines left by earlier runs cannot
            // satisfy the assertion.
            string mark = "开房测试-" + Guid.NewGuid().ToString("N");
            string dir = ConfigFactory.LogConfig.LogFileDirectory;
            string file = Path.Combine(dir, "Log" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            // Records the file length before writing, so reading from this offset sees only what
            // is appended after it; a missing file starts at 0.
            long start = File.Exists(file) ? new FileInfo(file).Length : 0;
            Log.Write(mark, "Test");
            // 日志由后台线程写入；读时共享写，免得挡住写线程
            string text = "";
            // Polls every 100 ms, up to 1200 times (about two minutes), and stops as soon as the
            // marker is found.
            for (int i = 0; i < 1200 && !text.Contains(mark); i++)
            {
                System.Threading.Thread.Sleep(100);
                if (!File.Exists(file)) continue;
                using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fs.Position = start;
                    text = new StreamReader(fs).ReadToEnd();
                }
            }
            Assert.Contains(mark, text);
        }
    }
}
