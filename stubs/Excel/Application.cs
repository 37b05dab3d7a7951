// Stand-in for Microsoft Excel (COM host program): the application, its workbook collection and
// workbooks, kept in memory and saved to / opened from a plain tab-separated text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Excel
{
    public class Application
    {
        private readonly Workbooks _workbooks;

        public Application()
        {
            _workbooks = new Workbooks(this);
        }

        /// <summary>
        /// These flags are only stored. In Excel, Visible shows or hides the application window;
        /// here it changes nothing.
        /// </summary>
        public bool Visible { get; set; }
        public bool AskToUpdateLinks { get; set; }
        public bool EnableSound { get; set; }
        public bool EnableEvents { get; set; }

        public Workbooks Workbooks
        {
            get { return _workbooks; }
        }

        /// <summary>
        /// Only empties the workbook list, without saving anything, whereas Excel's Quit ends the
        /// Excel application.
        /// </summary>
        public void Quit()
        {
            _workbooks.Close();
        }
    }

    public class Workbooks
    {
        private readonly Application _app;
        internal readonly List<_Workbook> Items = new List<_Workbook>();

        internal Workbooks(Application app)
        {
            _app = app;
        }

        /// <summary>Creates a new workbook holding one empty sheet; the template argument is ignored.</summary>
        public _Workbook Add(object template = null)
        {
            _Workbook book = new _Workbook(this);
            book.Worksheets.Items.Add(new Worksheet("Sheet1"));
            Items.Add(book);
            return book;
        }

        /// <summary>Opens a file written by _Workbook.SaveAs; the other arguments are ignored.</summary>
        public _Workbook Open(string filename, object updateLinks = null, object readOnly = null, object format = null,
            object password = null, object writeResPassword = null, object ignoreReadOnlyRecommended = null,
            object origin = null, object delimiter = null, object editable = null, object notify = null,
            object converter = null, object addToMru = null)
        {
            // Reads only the tab-separated text written by WorkbookFile.Write and throws
            // IOException on anything else, whereas Excel opens its own workbook files.
            _Workbook book = new _Workbook(this);
            WorkbookFile.Read(filename, book);
            book.FullName = filename;
            Items.Add(book);
            return book;
        }

        public void Close()
        {
            Items.Clear();
        }
    }

    public class _Workbook
    {
        private readonly Workbooks _owner;
        private readonly Sheets _sheets = new Sheets();

        internal _Workbook(Workbooks owner)
        {
            _owner = owner;
        }

        internal string FullName { get; set; }

        public Sheets Sheets
        {
            get { return _sheets; }
        }

        public Sheets Worksheets
        {
            get { return _sheets; }
        }

        /// <summary>Writes every sheet to filename; the other arguments are ignored.</summary>
        public void SaveAs(object filename, object fileFormat = null, object password = null,
            object writeResPassword = null, object readOnlyRecommended = null, object createBackup = null,
            XlSaveAsAccessMode accessMode = XlSaveAsAccessMode.xlNoChange, object conflictResolution = null,
            object addToMru = null, object textCodepage = null, object textVisualLayout = null)
        {
            string path = filename as string;
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("A file name is required.", "filename");
            WorkbookFile.Write(path, this);
            FullName = path;
        }

        public void Close(object saveChanges = null, object filename = null, object routeWorkbook = null)
        {
            if (saveChanges is bool && (bool)saveChanges)
            {
                string path = filename as string ?? FullName;
                if (!string.IsNullOrEmpty(path)) SaveAs(path);
            }
            _owner.Items.Remove(this);
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> Items = new List<Worksheet>();

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>A 1-based index or a sheet name; returns the Worksheet as object.</summary>
        public object this[object index]
        {
            get
            {
                string name = index as string;
                if (name != null)
                {
                    foreach (Worksheet sheet in Items)
                        if (string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase)) return sheet;
                    throw new ArgumentException("No sheet named " + name);
                }
                int i = Convert.ToInt32(index);
                // A bad index throws ArgumentOutOfRangeException here, where Excel interop raises
                // a COMException.
                if (i < 1 || i > Items.Count) throw new ArgumentOutOfRangeException("index");
                return Items[i - 1];
            }
        }
    }

    /// <summary>
    /// File format (UTF-8, one record a line, fields separated by tabs, \ \t \n \r escaped):
    /// "EXCEL-STAND-IN 1", then per sheet "SHEET name", its cells "CELL row col type value"
    /// (type S string, D double, B bool) and merged areas "MERGE row1 col1 row2 col2".
    /// </summary>
    internal static class WorkbookFile
    {
        private const string Header = "EXCEL-STAND-IN 1";

        public static void Write(string path, _Workbook book)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Header).Append('\n');
            foreach (Worksheet sheet in book.Sheets.Items)
            {
                sb.Append("SHEET\t").Append(Escape(sheet.Name)).Append('\n');
                List<long> keys = new List<long>(sheet.Values.Keys);
                keys.Sort();
                foreach (long key in keys)
                {
                    object v = sheet.Values[key];
                    string type = "S", text;
                    if (v is bool) { type = "B"; text = (bool)v ? "1" : "0"; }
                    else if (v is double || v is float || v is int || v is long || v is short || v is decimal)
                    {
                        type = "D";
                        text = Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture);
                    }
                    else text = Convert.ToString(v, CultureInfo.InvariantCulture);
                    sb.Append("CELL\t").Append(Worksheet.RowOf(key)).Append('\t').Append(Worksheet.ColOf(key))
                      .Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
                }
                foreach (int[] m in sheet.Merges)
                    sb.Append("MERGE\t").Append(m[0]).Append('\t').Append(m[1]).Append('\t')
                      .Append(m[2]).Append('\t').Append(m[3]).Append('\n');
            }
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        public static void Read(string path, _Workbook book)
        {
            string[] lines = File.ReadAllText(path, Encoding.UTF8).Split('\n');
            if (lines.Length == 0 || lines[0].TrimEnd('\r') != Header)
                throw new IOException("Not a workbook saved by the Excel stand-in: " + path);
            Worksheet sheet = null;
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0) continue;
                string[] f = lines[i].Split('\t');
                if (f[0] == "SHEET")
                {
                    sheet = new Worksheet(Unescape(f[1]));
                    book.Sheets.Items.Add(sheet);
                }
                else if (f[0] == "CELL" && sheet != null)
                {
                    string text = Unescape(f[4]);
                    object v = text;
                    if (f[3] == "D") v = double.Parse(text, CultureInfo.InvariantCulture);
                    else if (f[3] == "B") v = text == "1";
                    sheet.SetValue(int.Parse(f[1]), int.Parse(f[2]), v);
                }
                else if (f[0] == "MERGE" && sheet != null)
                {
                    sheet.Merges.Add(new int[] { int.Parse(f[1]), int.Parse(f[2]), int.Parse(f[3]), int.Parse(f[4]) });
                }
                else throw new IOException("Bad line " + (i + 1) + " in " + path);
            }
            if (book.Sheets.Count == 0) throw new IOException("No sheet in " + path);
        }

        private static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
