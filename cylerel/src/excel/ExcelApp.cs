/*
 * Drives an Excel instance through COM to open or create one .xls workbook, read and write cells
 * on a current worksheet, format that sheet and save the workbook. Every operation shares three
 * fields (application, workbook and current sheet), which OpenExcel or CreateExcel fill and
 * Dispose releases. Reads and writes work against whichever sheet the current-sheet field points
 * to. Each open or create first disposes any earlier instance, so one object holds at most one
 * workbook at a time. Row and column indexes are 1-based, as in Excel.
 */
using System;
using System.IO;
using cylerel.excep;
using System.Reflection;

namespace cylerel.excel
{
    /// <summary>
    /// Excel操作
    /// 需要服务器端已安装excel
    /// </summary>
    public class ExcelApp : IDisposable
    {
        #region ==========全局变量区==========
        /// <summary>
        /// Shared COM references: OpenExcel and CreateExcel set all three, ChangeCurrSheet and
        /// CurrSheet replace only the sheet, and ReleaseComRef clears them.
        /// </summary>
        protected Excel.Application _ExcelApp = null;
        protected Excel._Workbook _ExcelWorkbook = null;
        protected Excel.Worksheet _ExcelCurrSheet = null;			//当前Sheet
        #endregion

        /// <summary>
        /// 通知Excel主程序建立一个Excel App对象,并配置相关属性
        /// </summary>
        protected virtual void CreateExcelApplication()
        {
            // Releases any earlier application first, so calling this twice leaves this object
            // holding only the newest references.
            Dispose();

            _ExcelApp = new Excel.Application();
            _ExcelApp.Visible = false;						//是否允许Microsoft Excel交互
            _ExcelApp.AskToUpdateLinks = false;				//是否询问外部链接更新
            _ExcelApp.EnableSound = false;					//不让Office部件发声
            _ExcelApp.EnableEvents = false;					//不响应Office部件事件			
        }

        /// <summary>
        /// 当前正在操作的SHEET对象
        /// </summary>
        public Excel.Worksheet CurrSheet
        {
            get { return _ExcelCurrSheet; }
            set { _ExcelCurrSheet = value; }
        }

        /// <summary>
        /// 切换至指定的SHEET
        /// </summary>
        public virtual void ChangeCurrSheet(int newSheetIndex)
        {
            // Silently ignored when no workbook is open or when the index is 0 or negative; an
            // index past the end is clamped, so 5 in a three-sheet workbook selects sheet 3.
            if (_ExcelApp == null || _ExcelWorkbook == null) return;

            if (newSheetIndex <= 0)
                return;

            if (newSheetIndex > _ExcelWorkbook.Sheets.Count)
                newSheetIndex = _ExcelWorkbook.Sheets.Count;

            //线程冲突错误：不能将该对象的RCW组件用于在另一线程或上下文中执行的 COM 组件
            _ExcelCurrSheet = (Excel.Worksheet)_ExcelWorkbook.Worksheets[newSheetIndex];

            // Every cell of the newly selected sheet is set to text format, as OpenExcel does for
            // the first sheet.
            _ExcelCurrSheet.Cells.NumberFormat = "@";
        }

        /// <summary>
        /// 是否已经创建了 EXCEL 实例
        /// </summary>
        protected virtual bool IsCreateExcelApp
        {
            get
            {
                // All three references must be set; Rows, Cols, the last-index helpers and
                // SaveExcel rely on this check and return 0 or do nothing otherwise.
                if (_ExcelApp == null || _ExcelWorkbook == null || _ExcelCurrSheet == null)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// 读取当前SHEET的有效行数
        /// </summary>
        public virtual int Rows
        {
            get
            {
                if (IsCreateExcelApp)
                {
                    // This is a count, not a position: a used range covering rows 3 to 7 gives 5
                    // here, while LastRowIndex gives 7.
                    return _ExcelCurrSheet.UsedRange.Rows.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// 读取当前SHEET的有效列数
        /// </summary>
        public virtual int Cols
        {
            get
            {
                if (IsCreateExcelApp)
                {
                    return _ExcelCurrSheet.UsedRange.Columns.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Last used row number = first used row + used row count - 1; for a used range starting at
        /// row 3 with 5 rows, that is 3 + 5 - 1 = 7.
        /// </summary>
        private int LastRowIndex()
        {
            if (!IsCreateExcelApp) return 0;
            Excel.Range rg = _ExcelCurrSheet.UsedRange;
            return rg.Row + rg.Rows.Count - 1;
        }

        /// <summary>
        /// Same calculation for columns, so a used range starting at column 2 with 4 columns ends
        /// at column 5.
        /// </summary>
        private int LastColIndex()
        {
            if (!IsCreateExcelApp) return 0;
            Excel.Range rg = _ExcelCurrSheet.UsedRange;
            return rg.Column + rg.Columns.Count - 1;
        }

        /// <summary>
        /// 打开一个现有的EXCEL文档
        /// </summary>
        /// <param name="path">文件名</param>
        public virtual void OpenExcel(string path)
        {
            // The earlier workbook is released before the path is validated, so even a rejected
            // path leaves no workbook open.
            Dispose();

            if (path.IsEmptyOrNull())
            {
                throw new Exception("文件名不能为空");
            }

            if (!File.Exists(path))
            {
                throw new Exception("不存在指定的文件");
            }

            // Only names ending in .xls pass; "book.xlsx" is rejected.
            if (!path.EndsWith(".xls", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception("非Excel文件");
            }

            try
            {
                //创建EXCEL对像实例
                CreateExcelApplication();

                //打开
                _ExcelWorkbook = _ExcelApp.Workbooks.Open(path, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                _ExcelCurrSheet = (Excel.Worksheet)_ExcelWorkbook.Worksheets[1];

                // The first sheet becomes current and all its cells are switched to text format.
                _ExcelCurrSheet.Cells.NumberFormat = "@";
            }
            catch (Exception ex)
            {
                // Any failure while starting Excel or opening the file is handed to
                // ExceptionHandle.CatchThrow.
                ExceptionHandle.CatchThrow(ex);
            }
        }

        /// <summary>
        /// 读取当前SHEET的指定行的所有有效列
        /// </summary>
        public virtual string[] ReadRow(int rowIndex)
        {
            // Row range is checked against the last used row; the column index is not checked, and ReadCell
            // returns null for an empty cell.
            if (rowIndex <= 0 || rowIndex > LastRowIndex()) throw new Exception("无效的参数值：rowIndex");

            // The array has one entry per column from 1 to the last used column, so a used range
            // in columns 2 to 5 yields 5 entries, with column 1 at index 0.
            int cols = LastColIndex();
            string[] datas = new string[cols];
            for (int i = 1; i <= cols; ++i)
            {
                datas[i - 1] = ReadCell(rowIndex, i);
            }

            return datas;
        }

        /// <summary>
        /// 读取当前SHEET的从起始行到末行的 起始列 至 有效列。
        /// </summary>
        public virtual string[,] ReadRows(int rowIndexStart)
        {
            // Reads from rowIndexStart through the last used row.
            return ReadRows(rowIndexStart, LastRowIndex());
        }

        /// <summary>
        /// 读取当前SHEET的从起始行到结束行的 列1 至 有效列的结果。
        /// </summary>
        public virtual string[,] ReadRows(int rowIndexStart, int rowIndexEnd)
        {
            // rows and cols are last used positions, so the requested rows must lie between 1 and
            // the last used row, and the start must not exceed the end.
            int rows = LastRowIndex();
            int cols = LastColIndex();
            if (rowIndexEnd < rowIndexStart) throw new Exception("无效的参数值：rowIndexStart 与 rowIndexEnd");
            if (rowIndexStart < 1 || rowIndexStart > rows) throw new Exception("无效的参数值：rowIndexStart");
            if (rowIndexEnd < 1 || rowIndexEnd > rows) throw new Exception("无效的参数值：rowIndexEnd");

            // Always starts at column 1 and spans to the last used column, so columns before an offset
            // UsedRange are included.
            Excel.Range rg = (Excel.Range)_ExcelCurrSheet.Cells[rowIndexStart, 1];
            if (rg == null) return null;

            // Resize turns the single start cell into a block; for example, rows 2 to 4 with last
            // column 5 give a 3 by 5 range that is read in one Value2 call.
            rg = rg.Resize[rowIndexEnd - rowIndexStart + 1, cols];
            if (rg == null) return null;

            try
            {
                // A range of more than one cell returns a 1-based object[,]; a single cell returns
                // a scalar.
                object v = rg.Value2;
                object[,] objValues = v as object[,];
                // A one-cell block arrives as a scalar and is wrapped into a 1 by 1 array, keeping
                // null for an empty cell.
                if (objValues == null) return new string[,] { { v == null ? null : Convert.ToString(v) } };

                return CopyToStringArray(objValues);
            }
            finally
            {
                rg = null;
            }
        }

        /// <summary>
        /// Converts Excel's 1-based object block into a 0-based string array of the same size;
        /// result [0,0] holds source [1,1].
        /// </summary>
        protected virtual string[,] CopyToStringArray(object[,] objValues)
        {
            int rowCount = objValues.GetLength(0);
            int colCount = objValues.GetLength(1);

            string[,] values = new string[rowCount, colCount];

            //这样源数据中存在对于 object类型 的 2维数组仍然有 null 值时，通过 Array.Copy等 系统的命令顺利通过了。
            //这在 从 Excel 文档中取出的数据有效区域内存在空白单元格时发生。
            //这里直接用 for循环的方式来完成 要转换目标类型的 值 来取出数据。
            try
            {
                // The bulk copy succeeds only when every element can be stored as a string, so
                // numbers read as double make it throw and fall through to the loop.
                Array.Copy(objValues, values, objValues.Length);
            }
            catch
            {
                for (int r = 0; r < rowCount; r++)
                {
                    for (int c = 0; c < colCount; c++)
                    {
                        // Source indexes are shifted by one because the block is 1-based; null
                        // cells are skipped and stay null.
                        object o = objValues[r + 1, c + 1];
                        if (null == o)
                        {
                            //这样，values[r, c] 设置为 string 值时不改变默认引用类型的初始值，即为 null.
                            continue;
                        }

                        //从 Excel 文档中读取的数据 会将原来的长数字变为 double 等型的数字。
                        values[r, c] = Convert.ToString(o);
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// 读取当前SHEET的指定下标的值（以本程序规定的格式输出）
        /// </summary>
        public virtual string ReadCell(int rowIndex, int colIndex)
        {
            // Indexes are not checked against the used range; a cell beyond it reads as empty, and
            // the method returns null.
            Excel.Range oRg = (Excel.Range)_ExcelCurrSheet.Cells[rowIndex, colIndex];
            try
            {
                if (null != oRg)
                {
                    object o = oRg.Value2;
                    if (o != null)
                    {
                        // Value2 returns numbers as double, so a cell holding 12 comes back as
                        // "12", and a date comes back as the text of its serial number.
                        return o.ToString();    //将o -> string
                    }
                }
            }
            finally
            {
                oRg = null;
            }

            return null;
        }

        /// <summary>
        /// 创建一个全新的EXCEL文档
        /// </summary>
        public virtual void CreateExcel(string sheetName)
        {
            // CreateExcelApplication disposes any open workbook first, and that workbook is closed
            // without saving.
            try
            {
                // 创建EXCEL对像实例
                CreateExcelApplication();

                // 创建Excel 文档
                _ExcelWorkbook = _ExcelApp.Workbooks.Add(Missing.Value);
                _ExcelCurrSheet = (Excel.Worksheet)_ExcelWorkbook.Worksheets[1];

                // A null or empty name leaves the sheet with Excel's default name.
                if (sheetName != null && sheetName.Length > 0)
                {
                    // 设置活动工作表的名称
                    _ExcelCurrSheet.Name = sheetName;
                }

                //设置默认的格式设置
                SetCommonFormat();
            }
            catch (Exception ex)
            {
                ExceptionHandle.CatchThrow(ex);
            }
        }

        /// <summary>
        /// 保存Excel到指定路径。
        /// </summary>
        public virtual void SaveExcel(string path)
        {
            // Does nothing unless application, workbook and current sheet are all set.
            if (!IsCreateExcelApp) return;

            //文件扩展名 xls
            if (!path.EndsWith(".xls", StringComparison.CurrentCultureIgnoreCase))
                throw new Exception("文件扩展名不正确，应为.xls");

            try
            {
                // An existing file is deleted first, so SaveAs never meets an overwrite target.
                if (File.Exists(path)) File.Delete(path);

                //原来保存是 SaveAs ,但会弹出提示框。直接用 Save(), 有时报异常。
                _ExcelWorkbook.SaveAs(path, Excel.XlFileFormat.xlWorkbookNormal, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            catch (Exception ex)
            {
                ExceptionHandle.CatchThrow(ex);
            }
        }

        /// <summary>
        /// 设置当前SHNET的公式格式
        /// </summary>
        public virtual void SetCommonFormat()
        {
            // Applies to every cell of the current sheet; SetBorder then draws borders around the
            // used range.
            Excel.Range rg = _ExcelCurrSheet.Cells;

            rg.Cells.NumberFormat = "@";
            rg.Font.Size = 9;
            rg.VerticalAlignment = 2;
            rg.HorizontalAlignment = 1;
            rg.WrapText = false;
            rg.Orientation = 0;
            rg.AddIndent = false;
            rg.IndentLevel = 0;
            rg.ShrinkToFit = false;

            rg = null;

            SetBorder();
        }

        /// <summary>
        /// 设置当前SHNET的表头格式
        /// </summary>
        public virtual void SetTitleFormat(int rowIndex)
        {
            if (rowIndex < 1) return;
            // Rows is the used-row count, so rowIndex is compared with a count rather than with
            // the last used row number.
            if (rowIndex > Rows) return;

            // Centers the block from row 1 to rowIndex across columns 1 to Cols, so every row
            // above rowIndex is centered too.
            Excel.Range rg = _ExcelCurrSheet.Range[_ExcelCurrSheet.Cells[1, 1], _ExcelCurrSheet.Cells[rowIndex, Cols]];
            if (rg == null) return;

            rg.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;

            rg = null;
        }

        /// <summary>
        /// 设置当前SHNET的数据边框格式
        /// </summary>
        protected virtual void SetBorder()
        {
            // Clears both diagonals and draws all four outer edges; inner lines and column
            // auto-fit are added only for ranges of more than one cell.
            Excel.Range rg = _ExcelCurrSheet.UsedRange;
            if (rg == null) return;

            //绘制边框
            rg.Borders[Excel.XlBordersIndex.xlDiagonalDown].LineStyle = Excel.Constants.xlNone;
            rg.Borders[Excel.XlBordersIndex.xlDiagonalUp].LineStyle = Excel.Constants.xlNone;
            SetBorder(rg.Borders[Excel.XlBordersIndex.xlEdgeLeft]);
            SetBorder(rg.Borders[Excel.XlBordersIndex.xlEdgeTop]);
            SetBorder(rg.Borders[Excel.XlBordersIndex.xlEdgeRight]);
            SetBorder(rg.Borders[Excel.XlBordersIndex.xlEdgeBottom]);

            // Inner borders and AutoFit are attempted only here, and any exception from them is
            // ignored so that the formatting still completes.
            if (rg.Cells.Count > 1)
            {
                try
                {
                    SetBorder(rg.Borders[Excel.XlBordersIndex.xlInsideHorizontal]);
                    SetBorder(rg.Borders[Excel.XlBordersIndex.xlInsideVertical]);

                    //自动适应列宽
                    rg.Columns.AutoFit();
                }
                catch
                {
                }
            }

            rg = null;
        }

        /// <summary>
        /// 设置数据边框格式.
        /// </summary>
        /// <param name="border"></param>
        protected virtual void SetBorder(Excel.Border border)
        {
            // Every border drawn here gets the same continuous thin style and color index.
            border.LineStyle = Excel.XlLineStyle.xlContinuous;
            border.Weight = Excel.XlBorderWeight.xlThin;
            border.ColorIndex = 10;
        }

        /// <summary>
        /// 写 多列
        /// </summary>
        public virtual void WriteCell(int rowIndexStart, int colIndexStart, string[,] text)
        {
            // Writes the whole 2D array in one call: the start cell is resized to the array's rows
            // and columns, so a 2 by 3 array at (4,1) fills rows 4-5 and columns 1-3.
            Excel.Range oRng = (Excel.Range)_ExcelCurrSheet.Cells[rowIndexStart, colIndexStart];
            if (oRng == null) return;

            int rowCount = text.GetLength(0);
            int colCount = text.GetLength(1);
            oRng = oRng.Resize[rowCount, colCount];
            if (oRng == null) return;

            oRng.set_Value(Type.Missing, text);
            oRng = null;
        }

        /// <summary>
        /// 写 多列
        /// </summary>
        public virtual void WriteCell(string cellAddressStart, string[,] text)
        {
            // Same block write, with the start given as an A1-style address.
            Excel.Range oRng = _ExcelCurrSheet.get_Range(cellAddressStart, Missing.Value);
            if (oRng == null) return;

            int rowCount = text.GetLength(0);
            int colCount = text.GetLength(1);
            oRng = oRng.Resize[rowCount, colCount];
            if (oRng == null) return;

            oRng.set_Value(Type.Missing, text);
            oRng = null;
        }

        public virtual void WriteCell(int rowIndexStart, int colIndexStart, int rowIndexEnd, int colIndexEnd, string text)
        {
            // Unmerging and then merging leaves the range as one merged area even if it overlapped
            // earlier merges; the trimmed text, or an empty string for null, goes into it.
            Excel.Range oRng = _ExcelCurrSheet.get_Range(_ExcelCurrSheet.Cells[rowIndexStart, colIndexStart], _ExcelCurrSheet.Cells[rowIndexEnd, colIndexEnd]);
            if (oRng == null) return;
            oRng.MergeCells = false;
            oRng.MergeCells = true;
            oRng.Value2 = text == null ? "" : text.Trim();
            oRng = null;
        }

        /// <summary>
        /// 通过完整地址指定位置写数据
        /// </summary>
        public virtual void WriteCell(string cellAddressStart, string cellAddressEnd, string text)
        {
            Excel.Range oRng = _ExcelCurrSheet.get_Range(cellAddressStart, cellAddressEnd);
            if (oRng == null) return;
            oRng.MergeCells = false;
            oRng.MergeCells = true;
            oRng.Value2 = text == null ? "" : text.Trim();
            oRng = null;
        }

        /// <summary>
        /// 通过完整地址指定位置写数据
        /// </summary>
        public virtual void WriteCell(string cellAddress, string text)
        {
            Excel.Range oRng = _ExcelCurrSheet.get_Range(cellAddress, cellAddress);
            if (oRng == null) return;
            oRng.MergeCells = false;
            oRng.MergeCells = true;
            oRng.Value2 = text == null ? "" : text.Trim();
            oRng = null;
        }

        public virtual void WriteCell(int rowIndex, int colIndex, string text)
        {
            Excel.Range oRng = (Excel.Range)_ExcelCurrSheet.Cells[rowIndex, colIndex];
            // MergeArea of an unmerged cell is the cell itself, so the write goes either to the
            // single cell or to the whole merged area that contains it.
            if (oRng.MergeArea != null) oRng = oRng.MergeArea; //合并了单元格
            if (oRng == null) return;
            oRng.Value2 = text == null ? "" : text.Trim();
            oRng = null;
        }

        /// <summary>
        /// 释放掉EXCEL实例
        /// </summary>
        public virtual void Dispose()
        {
            // Quit runs before the references are released, and both steps swallow their own
            // errors, so Dispose can be called repeatedly, even with nothing open.
            QuitExcelApplication();

            ReleaseComRef();

            //回收资源
            GC.Collect();
            // The forced collection and wait let runtime wrappers that are no longer referenced be
            // finalized now rather than at some later collection.
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// 停止Excel Application 的运行。
        /// </summary>
        protected virtual void QuitExcelApplication()
        {
            try
            {
                // The workbook is closed without saving, then any remaining workbooks are closed
                // before Excel quits.
                if (_ExcelWorkbook != null) _ExcelWorkbook.Close(false, Missing.Value, Missing.Value);
                if (_ExcelApp != null)
                {
                    _ExcelApp.Workbooks.Close();
                    _ExcelApp.Quit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 释放掉EXCEL实例
        /// </summary>
        protected virtual void ReleaseComRef()
        {
            try
            {
                try
                {
                    #region =======================释放Excle进程========================
                    //释放WorkSheet
                    if (_ExcelCurrSheet != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(_ExcelCurrSheet);
                    // Released in order: sheet, then workbook, then application; the fields are
                    // set to null in finally even if a release throws.
                    if (_ExcelWorkbook != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(_ExcelWorkbook);
                    if (_ExcelApp != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(_ExcelApp);
                    #endregion
                }
                catch
                {
                }
            }
            finally
            {
                _ExcelApp = null;
                _ExcelWorkbook = null;
                _ExcelCurrSheet = null;
            }
        }
    }
}
