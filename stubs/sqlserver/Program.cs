// Stand-in for SQL Server: entry point. Listens for SqlClient on 127.0.0.1 (TDS 7.4) and hands each
// statement to MariaDB; with --load it runs a T-SQL script (batches split on GO lines) through the
// same rewrite and execute code.
//   sqlserver [port] [--port 1433] [--mysql "Server=127.0.0.1;Port=3307;User ID=ktv;Password=ktv"] [--database ktv]
//   sqlserver --load schema.sql [--mysql ...] [--database ktv]
// Environment instead of options: SQLSERVER_PORT, SQLSERVER_MYSQL, SQLSERVER_DATABASE; SQLSERVER_TRACE=1 logs statements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MySqlConnector;

namespace SqlServerStandIn
{
    class Config
    {
        public int Port = 1433;
        public string MySql = "Server=127.0.0.1;Port=3307;User ID=ktv;Password=ktv";
        public string Database = "ktv";
        public string Load;

        /// <summary>MariaDB connection string for one client connection to database db.</summary>
        public string MariaDb(string db)
        {
            var b = new MySqlConnectionStringBuilder(MySql)
            {
                Database = db,
                AllowUserVariables = true,      // @names that are not parameters stay MariaDB's
                ConvertZeroDateTime = true,
                GuidFormat = MySqlGuidFormat.None,
                Pooling = false,
                DefaultCommandTimeout = 0,
                CharacterSet = "utf8mb4",
                UseAffectedRows = false,        // UPDATE counts matched rows, as SQL Server does
                NoBackslashEscapes = true,      // the server runs with NO_BACKSLASH_ESCAPES: quote parameters to match
            };
            return b.ConnectionString;
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var cfg = new Config();
            cfg.Port = int.TryParse(Environment.GetEnvironmentVariable("SQLSERVER_PORT"), out int ep) ? ep : cfg.Port;
            cfg.MySql = Environment.GetEnvironmentVariable("SQLSERVER_MYSQL") ?? cfg.MySql;
            cfg.Database = Environment.GetEnvironmentVariable("SQLSERVER_DATABASE") ?? cfg.Database;
            for (int i = 0; i < args.Length; i++)
            {
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": cfg.Port = int.Parse(next); i++; break;
                    case "--mysql": cfg.MySql = next; i++; break;
                    case "--database": cfg.Database = next; i++; break;
                    case "--load": cfg.Load = next; i++; break;
                    default:
                        if (int.TryParse(args[i], out int p)) { cfg.Port = p; break; }
                        Console.Error.WriteLine("usage: sqlserver [port] [--port N] [--mysql CONNSTR] [--database NAME] [--load FILE.sql]");
                        return 2;
                }
            }
            return cfg.Load != null ? LoadScript(cfg) : Serve(cfg);
        }

        static int Serve(Config cfg)
        {
            var listener = new TcpListener(IPAddress.Loopback, cfg.Port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + cfg.Port + ", database " + cfg.Database);
            while (true)
            {
                TcpClient c = listener.AcceptTcpClient();
                c.NoDelay = true;
                new Thread(() => new Session(c, cfg).Run()) { IsBackground = true }.Start();
            }
        }

        /// <summary>Runs a T-SQL script: batches end at lines that say GO.</summary>
        static int LoadScript(Config cfg)
        {
            string text = File.ReadAllText(cfg.Load);
            var batches = new List<string>();
            var cur = new StringBuilder();
            foreach (string line in text.Split('\n'))
            {
                if (Regex.IsMatch(line, @"^\s*GO\s*;?\s*$", RegexOptions.IgnoreCase)) { batches.Add(cur.ToString()); cur.Clear(); }
                else cur.Append(line).Append('\n');
            }
            batches.Add(cur.ToString());
            using (var ex = new Executor(cfg.MariaDb(cfg.Database)))
            {
                ex.Open();
                int n = 0;
                foreach (string b in batches)
                {
                    if (b.Trim() == "") continue;
                    if (!ex.Execute(b, new List<KeyValuePair<string, object>>(), new TdsBuf(), false))
                    {
                        Console.Error.WriteLine("load: " + cfg.Load + ": batch " + (n + 1) + " failed: " + ex.LastError.Message);
                        Console.Error.WriteLine(b.Length > 2000 ? b.Substring(0, 2000) + " ..." : b);
                        return 1;
                    }
                    n++;
                }
                Console.WriteLine("load: " + cfg.Load + ": " + n + " batches");
            }
            return 0;
        }
    }
}
