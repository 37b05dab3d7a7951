/*
 * Finds the PDFs the print queue writes into the current user's ~/PDF folder by their text rather
 * than their names, since other jobs land in the same folder. Wait polls the folder, keeping files
 * by write time and required words. Text extracts each file's text with pdftotext behind a cache
 * guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace cylerel.tests
{
    /// <summary>
    /// 打出的票据：cups-pdf 写在当前用户 ~/PDF 下，别人的打印任务也落在同一目录，按内容找
    /// </summary>
    internal static class PrintedTickets
    {
        private static readonly string PdfDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        /// <summary>
        /// Extracted text keyed by path, length and write time; shared by every call and guarded by
        /// locking on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, string> pdfTexts = new Dictionary<string, string>();

        /// <summary>
        /// 等到 since 之后打出、含全部文字的票据达到 count 张（最多一分钟），返回这些 PDF 文件
        /// </summary>
        public static List<string> Wait(DateTime since, int count, params string[] words)
        {
            var found = new List<string>();
            // Up to 120 passes with 500 ms sleeps between them, about a minute, and no sleep
            // before the first pass; on timeout the shorter list is returned as it stands.
            for (int i = 0; i < 120 && found.Count < count; i++)
            {
                if (i > 0) Thread.Sleep(500);
                if (!Directory.Exists(PdfDir)) continue;
                // Each pass rescans the folder from scratch; Text(f) runs once per file when the
                // Contains delegate is built, not once per word.
                found = Directory.GetFiles(PdfDir, "*.pdf").Where(f => File.GetLastWriteTime(f) >= since)
                    .Where(f => words.All(Text(f).Contains)).ToList();
            }
            return found;
        }

        /// <summary>
        /// PDF 的文字（pdftotext）
        /// </summary>
        public static string Text(string file)
        {
            lock (pdfTexts)
            {
                //按长度和修改时间记：写到一半时读到的文字，写完后重读
                var info = new FileInfo(file);
                // Path, length and UTC ticks together form the key, so a file that grows or is
                // rewritten gets a fresh extraction.
                string key = file + "|" + info.Length + "|" + info.LastWriteTimeUtc.Ticks, text;
                if (pdfTexts.TryGetValue(key, out text)) return text;
                var p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + file + "\" -")
                    { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 });
                text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // Empty output isn't cached, so a file caught before it has text is read again on
                // the next pass even with an unchanged key.
                if (text.Trim().Length > 0) pdfTexts[key] = text;
                return text;
            }
        }
    }
}
