// Stand-in for Microsoft Excel (COM host program): a worksheet keeping its cell values in memory,
// and the ranges, borders and fonts used to read, write and (nominally) format them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Excel
{
    public class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxCols = 16384;

        internal readonly Dictionary<long, object> Values = new Dictionary<long, object>();
        internal readonly List<int[]> Merges = new List<int[]>();   // { row1, col1, row2, col2 }

        internal Worksheet(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>Every cell of the sheet.</summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, MaxRows, MaxCols); }
        }

        /// <summary>The smallest range holding every non-empty cell; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                if (Values.Count == 0) return new Range(this, 1, 1, 1, 1);
                int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
                foreach (long key in Values.Keys)
                {
                    int r = RowOf(key), c = ColOf(key);
                    r1 = Math.Min(r1, r); r2 = Math.Max(r2, r);
                    c1 = Math.Min(c1, c); c2 = Math.Max(c2, c);
                }
                return new Range(this, r1, c1, r2, c2);
            }
        }

        /// <summary>Range[cell1, cell2]: same as get_Range.</summary>
        public RangeIndexer Range
        {
            get { return new RangeIndexer(get_Range); }
        }

        /// <summary>cell1 and cell2 are A1-style addresses ("B3", "$B$3", "A1:C4") or Range objects;
        /// cell2 may be missing. Returns the rectangle spanning both.</summary>
        public Range get_Range(object cell1, object cell2 = null)
        {
            Range a = ToRange(cell1);
            if (cell2 == null || cell2 is Missing) return a;
            Range b = ToRange(cell2);
            return new Range(this, Math.Min(a.Row1, b.Row1), Math.Min(a.Col1, b.Col1),
                Math.Max(a.Row2, b.Row2), Math.Max(a.Col2, b.Col2));
        }

        private Range ToRange(object cell)
        {
            Range r = cell as Range;
            if (r != null) return r;
            string address = cell as string;
            if (address == null) throw new ArgumentException("Expected an A1-style address or a Range.");
            string[] parts = address.Split(':');
            int row1, col1, row2, col2;
            ParseAddress(parts[0], out row1, out col1);
            if (parts.Length > 1) ParseAddress(parts[1], out row2, out col2);
            else { row2 = row1; col2 = col1; }
            return new Range(this, Math.Min(row1, row2), Math.Min(col1, col2), Math.Max(row1, row2), Math.Max(col1, col2));
        }

        private static void ParseAddress(string address, out int row, out int col)
        {
            string s = address.Replace("$", "").Trim().ToUpperInvariant();
            int i = 0;
            col = 0;
            while (i < s.Length && s[i] >= 'A' && s[i] <= 'Z') col = col * 26 + (s[i++] - 'A' + 1);
            if (col == 0 || col > MaxCols || i == s.Length || !int.TryParse(s.Substring(i), out row) || row < 1 || row > MaxRows)
                throw new ArgumentException("Bad cell address: " + address);
        }

        internal static long Key(int row, int col) { return ((long)row << 32) | (uint)col; }
        internal static int RowOf(long key) { return (int)(key >> 32); }
        internal static int ColOf(long key) { return (int)(key & 0xFFFFFFFF); }

        internal object GetValue(int row, int col)
        {
            object v;
            return Values.TryGetValue(Key(row, col), out v) ? v : null;
        }

        /// <summary>null or "" empties the cell.</summary>
        internal void SetValue(int row, int col, object value)
        {
            if (value == null || value is Missing || (value is string && ((string)value).Length == 0))
                Values.Remove(Key(row, col));
            else
                Values[Key(row, col)] = value;
        }

        internal int[] FindMerge(int row1, int col1, int row2, int col2)
        {
            foreach (int[] m in Merges)
                if (row1 <= m[2] && m[0] <= row2 && col1 <= m[3] && m[1] <= col2) return m;
            return null;
        }
    }

    /// <summary>The object behind Range[a, b] and Resize[rows, cols].</summary>
    public class RangeIndexer
    {
        private readonly Func<object, object, Range> _get;

        internal RangeIndexer(Func<object, object, Range> get)
        {
            _get = get;
        }

        public Range this[object a, object b]
        {
            get { return _get(a, b); }
        }
    }

    public class Range
    {
        private readonly Worksheet _sheet;
        private readonly int _countMode;   // 0 cells, 1 rows, 2 columns
        internal readonly int Row1, Col1, Row2, Col2;

        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2, int countMode = 0)
        {
            if (row1 < 1 || col1 < 1 || row2 > Worksheet.MaxRows || col2 > Worksheet.MaxCols)
                throw new ArgumentOutOfRangeException("Range outside the sheet.");
            _sheet = sheet;
            Row1 = row1; Col1 = col1; Row2 = row2; Col2 = col2;
            _countMode = countMode;
        }

        private int RowCount { get { return Row2 - Row1 + 1; } }
        private int ColCount { get { return Col2 - Col1 + 1; } }

        /// <summary>1-based row and column of the range's top-left cell.</summary>
        public int Row { get { return Row1; } }
        public int Column { get { return Col1; } }

        public Range Cells { get { return new Range(_sheet, Row1, Col1, Row2, Col2, 0); } }
        public Range Rows { get { return new Range(_sheet, Row1, Col1, Row2, Col2, 1); } }
        public Range Columns { get { return new Range(_sheet, Row1, Col1, Row2, Col2, 2); } }

        /// <summary>Cells, rows or columns in the range, depending on how it was reached.</summary>
        public int Count
        {
            get
            {
                if (_countMode == 1) return RowCount;
                if (_countMode == 2) return ColCount;
                return (int)Math.Min(int.MaxValue, (long)RowCount * ColCount);
            }
        }

        /// <summary>Cells[row, col]: the cell at 1-based offsets from the top-left, returned as object.</summary>
        public object this[object rowIndex, object columnIndex]
        {
            get
            {
                int r = Row1 + Convert.ToInt32(rowIndex) - 1, c = Col1 + Convert.ToInt32(columnIndex) - 1;
                return new Range(_sheet, r, c, r, c);
            }
        }

        /// <summary>Resize[rows, cols]: same top-left, new size.</summary>
        public RangeIndexer Resize
        {
            get
            {
                return new RangeIndexer((rows, cols) => new Range(_sheet, Row1, Col1,
                    Row1 + Convert.ToInt32(rows) - 1, Col1 + Convert.ToInt32(cols) - 1));
            }
        }

        /// <summary>One cell: its value (null when empty). Several cells: a 1-based object[,].
        /// Setting a 2-D array fills the range from it; setting anything else fills every cell,
        /// or only the top-left one of a merged range.</summary>
        public object Value2
        {
            get
            {
                if (RowCount == 1 && ColCount == 1) return _sheet.GetValue(Row1, Col1);
                Array result = Array.CreateInstance(typeof(object), new int[] { RowCount, ColCount }, new int[] { 1, 1 });
                for (int r = 0; r < RowCount; r++)
                    for (int c = 0; c < ColCount; c++)
                        result.SetValue(_sheet.GetValue(Row1 + r, Col1 + c), r + 1, c + 1);
                return result;
            }
            set
            {
                Array array = value as Array;
                if (array != null && array.Rank == 2)
                {
                    int rb = array.GetLowerBound(0), cb = array.GetLowerBound(1);
                    for (int r = 0; r < RowCount; r++)
                        for (int c = 0; c < ColCount; c++)
                        {
                            bool inside = r < array.GetLength(0) && c < array.GetLength(1);
                            _sheet.SetValue(Row1 + r, Col1 + c, inside ? array.GetValue(rb + r, cb + c) : null);
                        }
                }
                else if (IsMerged())
                    _sheet.SetValue(Row1, Col1, value);
                else
                    for (int r = Row1; r <= Row2; r++)
                        for (int c = Col1; c <= Col2; c++)
                            _sheet.SetValue(r, c, value);
            }
        }

        public void set_Value(object rangeValueDataType, object value)
        {
            Value2 = value;
        }

        private bool IsMerged()
        {
            int[] m = _sheet.FindMerge(Row1, Col1, Row2, Col2);
            return m != null && m[0] == Row1 && m[1] == Col1 && m[2] == Row2 && m[3] == Col2;
        }

        /// <summary>true merges the range into one cell keeping the top-left value; false unmerges
        /// every merged area it touches.</summary>
        public object MergeCells
        {
            get { return IsMerged(); }
            set
            {
                int[] m;
                while ((m = _sheet.FindMerge(Row1, Col1, Row2, Col2)) != null) _sheet.Merges.Remove(m);
                if (!Convert.ToBoolean(value) || (RowCount == 1 && ColCount == 1)) return;
                for (int r = Row1; r <= Row2; r++)
                    for (int c = Col1; c <= Col2; c++)
                        if (r != Row1 || c != Col1) _sheet.SetValue(r, c, null);
                _sheet.Merges.Add(new int[] { Row1, Col1, Row2, Col2 });
            }
        }

        /// <summary>The merged area holding the top-left cell, or that cell itself.</summary>
        public Range MergeArea
        {
            get
            {
                int[] m = _sheet.FindMerge(Row1, Col1, Row1, Col1);
                return m == null ? new Range(_sheet, Row1, Col1, Row1, Col1) : new Range(_sheet, m[0], m[1], m[2], m[3]);
            }
        }

        // Formatting: accepted and kept on this Range object only; nothing else reads it.
        public object NumberFormat { get; set; }
        public object HorizontalAlignment { get; set; }
        public object VerticalAlignment { get; set; }
        public object WrapText { get; set; }
        public object Orientation { get; set; }
        public object AddIndent { get; set; }
        public object IndentLevel { get; set; }
        public object ShrinkToFit { get; set; }

        private readonly Font _font = new Font();
        public Font Font { get { return _font; } }

        private readonly Borders _borders = new Borders();
        public Borders Borders { get { return _borders; } }

        /// <summary>Does nothing (no column widths are kept).</summary>
        public object AutoFit()
        {
            return true;
        }
    }

    public class Font
    {
        public object Size { get; set; }
    }

    public class Borders
    {
        private readonly Dictionary<XlBordersIndex, Border> _items = new Dictionary<XlBordersIndex, Border>();

        public Border this[XlBordersIndex index]
        {
            get
            {
                Border b;
                if (!_items.TryGetValue(index, out b)) _items[index] = b = new Border();
                return b;
            }
        }
    }

    public class Border
    {
        public object LineStyle { get; set; }
        public object Weight { get; set; }
        public object ColorIndex { get; set; }
    }
}
