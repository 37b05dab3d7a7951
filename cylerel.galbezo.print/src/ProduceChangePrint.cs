/*
 * Prints or previews a one-page change slip for a batch of order detail lines at a production
 * site. The constructor loads the order and its room from the first detail line. It also loads the
 * paper settings and the enabled layout items for one print type, sorting the items into header,
 * content and bottom lists. Print or Preview configures the shared PrintDocument, whose page event
 * calls DrawPrintGraphic. The header, content and bottom are drawn in that order because they
 * share a running vertical cursor, _YPoint: the header leaves it at its lowest drawn edge, the
 * content advances it row by row, and the bottom is placed relative to its final value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using cylerel.galbezo.dal;
using cylerel.dal;

namespace cylerel.galbezo.print
{
    /// <summary>
    /// 出品换单打印
    /// </summary>
    public class ProduceChangePrint
    {
        /// <summary>
        /// Detail lines to print. The constructor rejects a null or empty array, and only the first
        /// element supplies the order ID, so every line is printed as part of that one order.
        /// </summary>
        private OpOrderDetailEx[] _OrderDetails; //要打印的订单项 出品换单的 点单项
        private OpOrdersEx _Order;  //订单对象属性
        private RmRoomEx _Room;      //房台对象属性
        private string _ProduceSerialNumber;//出品流水号
        private BaProduceSiteEx _ProduceSite;//出品点
        /// <summary>
        /// One PrintDocument per instance, reused by every Print and Preview call; Print reassigns
        /// its paper, margins, name and handlers each time.
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();//打印包含信息
        private PrintDialog printDlg = new PrintDialog();//打印信息设置
        private PrintPreviewDialog printPreDlg = new PrintPreviewDialog();//打印预览包含信息
        private PtPaperEx _Paper = new PtPaperEx(); //纸张参数
        private const int _Height = 20;//第一行实际高度

        #region 要打印的集合
        /// <summary>
        /// Filled by InitPrintParameter. Each list keeps the order the items were loaded in, which
        /// sets the drawing order and the left-to-right caption row of the content.
        /// </summary>
        private List<PtItemEx> _ListTitles = new List<PtItemEx>();
        private List<PtItemEx> _ListContexts = new List<PtItemEx>();
        private List<PtItemEx> _ListBottoms = new List<PtItemEx>();
        #endregion

        #region 线笔属性
        private Pen _pen = new Pen(Color.Black, 1.5f);
        private Font _font = new Font("宋体", 9f);
        private Brush _brush = Brushes.Black;
        /// <summary>
        /// 线笔
        /// </summary>
        public Pen pen
        {
            get { return _pen; }
            set { _pen = value; }
        }
        /// <summary>
        /// 字体
        /// </summary>
        public Font font
        {
            get { return _font; }
            set { _font = value; }
        }
        /// <summary>
        /// 画笔
        /// </summary>
        public Brush brush
        {
            get { return _brush; }
            set { _brush = value; }
        }
        #endregion

        //当前y坐标
        private int _YPoint;
        //图形纸宽度
        private int _PaperWidth = 76;
        /// <summary>
        /// 图形纸宽度
        /// </summary>
        public int PaperWidth
        {
            get { return _PaperWidth; }
            set { _PaperWidth = value; }
        }
        //图形纸高度
        private int _PaperHeight = 297;
        /// <summary>
        /// 图形纸高度
        /// </summary>
        public int PaperHeight
        {
            get { return _PaperHeight; }
            set { _PaperHeight = value; }
        }

        /// <summary>
        /// 打印订单信息
        /// </summary>
        /// <param name="details">要打印的信息 出品换单</param>
        /// <param name="produceSerialNumber">出品换单号</param>
        public ProduceChangePrint(OpOrderDetailEx[] details, string produceSerialNumber, BaProduceSiteEx produceSite)
        {
            this._OrderDetails = details;
            // The check comes before anything reads the array, so indexing element 0 below cannot
            // fail on an empty array.
            if (_OrderDetails == null || _OrderDetails.Length == 0)
                throw new Exception("没有要打印的数据!");
            this._ProduceSerialNumber = produceSerialNumber;
            this._Order = new OpOrdersEx();
            this._Order.ID = _OrderDetails[0].OrderID;//对象值赋值

            this._Order.Load();//对象装载完成
            // The room is found through the order's RoomID, so the order must be loaded first.
            this._Room = new RmRoomEx(); //加载 订单的 房台对象
            this._Room.ID = _Order.RoomID;
            this._Room.Load();
            this._ProduceSite = produceSite;
            // Runs last; all drawing depends on the paper settings and the three item lists filled
            // here.
            InitPrintParameter();
        }

        private void InitPrintParameter()
        {
            // Paper settings are looked up by the PrintType key alone, while items are filtered by
            // PrintType together with IsPrint = true, so disabled items never reach the lists.
            _Paper.PrintType = "CPDQX";
            _Paper.Load("PrintType");
            PtItemEx paperItem = new PtItemEx();
            paperItem.PrintType = "CPDQX";
            paperItem.IsPrint = true;
            PtItemEx[] items = paperItem.LoadAll("PrintType", "IsPrint");
            // If nothing loads, all three lists stay empty and each Draw method returns at once,
            // so the page comes out blank.
            if (items != null)
            {
                // Items are split by exact Position text; an item whose Position matches none of
                // the three values is never drawn.
                PtItemEx[] titles = items.Where(item => item.Position == "头部").ToArrayEx();
                PtItemEx[] contexts = items.Where(item => item.Position == "内容").ToArrayEx();
                PtItemEx[] bottoms = items.Where(item => item.Position == "底部").ToArrayEx();
                if (titles != null)
                    _ListTitles.AddRange(titles);
                if (contexts != null)
                    _ListContexts.AddRange(contexts);
                if (bottoms != null)
                    _ListBottoms.AddRange(bottoms);
            }
        }


        /// <summary>
        /// 内部打印方法
        /// </summary>
        private void Print(bool isPrint)
        {
            // The print dialog and the preview share printDoc, so the preview renders through the
            // same handlers and settings as the printed page.
            printDlg.Document = printDoc;
            printPreDlg.Document = printDoc;
            printDlg.AllowSomePages = true;
            printDlg.PrinterSettings.MinimumPage = 1;
            printDlg.PrinterSettings.FromPage = 1;
            // The printer is chosen by matching the produce site's ComputerName against installed
            // printer names; printDlg is never shown, so this is the only printer selection.
            printDlg.PrinterSettings.PrinterName = GetPrintName(printDlg, _ProduceSite.ComputerName);

            // Paper is set to come from the manual feed source.
            PaperSource ps = new PaperSource();
            ps.SourceName = "人工送纸";
            ps.RawKind = (int)PaperSourceKind.Manual;
            printDoc.DefaultPageSettings.PaperSource = ps;

            //自定义纸张大小
            PaperSize psize = new PaperSize();
            psize.PaperName = "";
            psize.RawKind = 120;
            // The paper size comes from the loaded paper settings in millimetres, converted to
            // hundredths of an inch, e.g. width 80 mm → 80 / 0.254 = 314.96 → 315.
            psize.Width = MM2Atom(_Paper.PaperWidth);
            psize.Height = MM2Atom(_Paper.PaperHeight);
            printDoc.DefaultPageSettings.PaperSize = psize;

            //设置白边
            int paperMargin = _Paper.Margin;
            Margins margins;
            // A Margin of zero keeps the printer's default margins. Otherwise left and right both
            // take Margin, and top and bottom take SpaceTop and SpaceBottom, e.g. Margin 3 mm →
            // 11.81 → 12.
            if (paperMargin == 0)
            {
                margins = printDoc.PrinterSettings.DefaultPageSettings.Margins;
            }
            else
            {
                margins = new Margins(MM2Atom(paperMargin), MM2Atom(paperMargin), MM2Atom(_Paper.SpaceTop), MM2Atom(_Paper.SpaceBottom));
            } printDoc.DefaultPageSettings.Margins = margins;

            //设置文档名称
            printDoc.DocumentName = "出品换单" + _ProduceSerialNumber;

            // Handlers are detached before being attached again, so each handler is attached once
            // however often Print or Preview is called on one instance.
            printDoc.PrintPage -= new PrintPageEventHandler(OnPrintPage);
            printDoc.PrintPage += new PrintPageEventHandler(OnPrintPage);
            printDoc.BeginPrint -= new PrintEventHandler(printDoc_BeginPrint);
            // BeginPrint has to be attached so _YPoint returns to zero before each rendering pass.
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            // Preview opens the preview dialog modally and maximized; Print sends the document
            // straight to the printer with no dialog.
            if (!isPrint)
            {
                printPreDlg.WindowState = FormWindowState.Maximized;
                printPreDlg.ShowDialog();
            }

            else printDoc.Print();
        }

        /// <summary>
        /// 获取打印机名字 如果没有找到 则返回默认打印机名
        /// </summary>
        /// <param name="printDlg"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        private string GetPrintName(PrintDialog printDlg,string keyName)
        {
            // Equals is an ordinal, case-sensitive comparison, so the name must match exactly; the
            // first match is returned.
            foreach (string item in PrinterSettings.InstalledPrinters)
            {
                if (item.Equals(keyName))
                    return item;
            }
            // With no match, the name already set on printDoc's printer settings is kept.
            return printDoc.PrinterSettings.PrinterName;
        }

        /// <summary>
        /// 开始打印之前讲y轴坐标设置为0
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // _YPoint only ever grows while drawing. Without this reset, a second Print or Preview
            // on the same instance would start below the previous content.
            _YPoint = 0;
        }

        /// <summary>
        /// 打印
        /// </summary>
        public void Print()
        {
            Print(true);
        }

        /// <summary>
        /// 预览
        /// </summary>
        public void Preview()
        {
            Print(false);
        }

        /// <summary>
        /// 打印事件
        /// </summary>
        private void OnPrintPage(Object obj, PrintPageEventArgs ppea)
        {
            Graphics grfx = ppea.Graphics;
            DrawPrintGraphic(grfx);
            // Everything goes on a single page; content below the paper height is not carried onto
            // another page.
            ppea.HasMorePages = false;
        }

        /// <summary>
        /// 绘图
        /// </summary>
        public void DrawPrintGraphic(Graphics grfx)
        {
            // The order matters: DrawContext starts from the _YPoint left by DrawTitle, and
            // DrawBottom is offset by the _YPoint left by DrawContext.
            DrawTitle(grfx);//绘制头部

            DrawContext(grfx);  //绘制内容
            DrawBottom(grfx);

        }

        /// <summary>
        /// 绘制头标题
        /// </summary>
        /// <param name="grfx"></param>
        private void DrawTitle(Graphics grfx)
        {
            // Header items sit at absolute page positions taken from their own X and Y in
            // millimetres. They do not read _YPoint; they only push it down to the lowest edge
            // they draw.
            if (_ListTitles.Count == 0)
                return;
            string displayValue;
            Font getFont; //获取字体
            Brush getBrush;
            foreach (PtItemEx item in _ListTitles)
            {   //分割线 为不验证外边距  采用实际的y坐标 验证外边距厚 y值什么的有改动
                // A separator runs from X to X + Width at height Y. Only its Y counts toward the
                // cursor, because a line adds no text height.
                if (item.Name == "分割线")
                {
                    PaintRowLine(new Pen(Color.Black, 1.5f), grfx, MM2Atom(item.X), MM2Atom(item.X) + item.Width, MM2Atom(item.Y));

                    // Math.Max keeps the lowest point whatever the list order. For example, text
                    // at Y 10 mm with a font height of 14 ends at 39 + 14 = 53.
                    _YPoint = Math.Max(_YPoint, MM2Atom(item.Y)); //记录y坐标点
                    continue;
                }
                // Fields with no case in GetHeaderValue give an empty string, so nothing visible
                // is drawn for them.
                displayValue = GetHeaderValue(item);
                getFont = GetFont(item);
                getBrush = Brushes.Black;
                grfx.DrawString(displayValue, getFont, getBrush, MM2Atom(item.X), MM2Atom(item.Y));
                _YPoint = Math.Max(_YPoint, MM2Atom(item.Y) + getFont.Height); //记录y坐标点
            }
        }
        /// <summary>
        /// 根据字段名 获取标题的实际值
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private string GetHeaderValue(PtItemEx t)
        {
            string displayValue = "";
            // Fields are matched by exact text. The serial field puts the item's Name in front as
            // a label, and one field prints a fixed caption regardless of Name.
            switch (t.Field)
            {
                case "出品点":
                    displayValue = _ProduceSite.ProduceSiteName;
                    break;
                case "出品取消单":
                    displayValue = "出品换单";
                    break;
                case "房台":
                    displayValue = _Room.RoomName;
                    break;
                case "流水号":
                    displayValue = t.Name + "：" + _ProduceSerialNumber;
                    break;
            }
            return displayValue;
        }

        /// <summary>
        /// 绘制内容
        /// </summary>
        private void DrawContext(Graphics grfx)
        {
            if (_ListContexts == null || _ListContexts.Count == 0)
                return;
            // Leaves half a row of space below the header, e.g. ContextRowHeight 6 mm → 3 mm → 12.
            _YPoint += MM2Atom(_Paper.ContextRowHeight * 0.5f); //预留空格
            #region 绘制标题
            string displayValue;
            Font getFont; //获取字体
            Brush getBrush;

            // Column captions are each item's Name, drawn on one line at the current _YPoint. Here
            // only X is applied; the item's Y offset is used for data rows.
            foreach (PtItemEx item in _ListContexts)
            {
                displayValue = item.Name;
                getFont = GetFont(item);
                getBrush = Brushes.Black;
                grfx.DrawString(displayValue, getFont, getBrush, MM2Atom(item.X), _YPoint);
            }

            #endregion
            int _heightAdd;
            // A running line number that only detail lines with a serial number use up.
            int xuhao = 1;
            foreach (OpOrderDetailEx data in _OrderDetails)
            {
                // Each detail moves down one full row before it is drawn, so the first data row
                // sits one row below the captions, e.g. 6 mm → 24 units.
                _YPoint += MM2Atom(_Paper.ContextRowHeight);//换行
                _heightAdd = 0;
                //绘制行列
                for (int i = 0; i < _ListContexts.Count; i++)
                {
                    PtItemEx temp = _ListContexts[i];
                    // A line with an empty OrderSerialNumber skips the number column and, through
                    // the check below, uses up no number. For example, serials "A", "", "B" print
                    // 1, blank, 2.
                    if (data.OrderSerialNumber.IsEmptyOrNull())
                    {
                        if (temp.Field == "序号")
                            continue;
                    }
                    displayValue = GetDataValue(temp, data,xuhao);
                    getFont = GetFont(temp);
                    getBrush = Brushes.Black;
                    // Only the dish column is measured, with temp.Width as the wrap width, so a
                    // long name wraps inside a rectangle of the measured size.
                    if (temp.Field == "菜品")
                    {
                        SizeF s = grfx.MeasureString(displayValue, getFont, temp.Width);
                        RectangleF r = new RectangleF(new PointF(MM2Atom(temp.X), _YPoint + MM2Atom(temp.Y)), s);
                        StringFormat format = new StringFormat();
                        format.Alignment = StringAlignment.Near;

                        grfx.DrawString(displayValue, getFont, getBrush, r);
                        // Any wrapped height above one row is added after the row, so the next row
                        // starts below the text, e.g. row 24 and text 40 → 16 extra. _heightAdd
                        // resets for each detail, and if several columns overflow, the last one to
                        // overflow sets it.
                        if (s.Height > MM2Atom(this._Paper.ContextRowHeight))
                            _heightAdd = (s.Height - MM2Atom(this._Paper.ContextRowHeight)).ToInt32();
                    }
                    else
                    {
                        // Other columns are drawn unwrapped at their X and at the row top plus
                        // their Y offset.
                        grfx.DrawString(displayValue, getFont, getBrush, MM2Atom(temp.X), _YPoint + MM2Atom(temp.Y));
                    }
                }
                _YPoint += _heightAdd;//如果换行换行
                if (!data.OrderSerialNumber.IsEmptyOrNull())
                {
                    xuhao++;
                }
            }
        }
        /// <summary>
        /// 根据字段名 获取内容的实际值
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private string GetDataValue(PtItemEx t, OpOrderDetailEx data,int xuhao)
        {
            string displayValue = "";
            switch (t.Field)
            {
                case "序号":
                    displayValue = xuhao.ToString();
                    break;
                case "菜品":
                    // Non-empty remarks are appended in parentheses after the goods name.
                    displayValue = data.Goods.GoodsName;
                    if (!data.Remarks.IsEmptyOrNull())
                        displayValue = displayValue + "(" + data.Remarks + ")";
                    break;
                case "数量":
                    // The count and unit are joined with no space, e.g. count 2 and unit "cup" →
                    // "2cup".
                    displayValue = data.GoodsCount.ToString() + data.Goods.Unit;
                    break;
            }
            return displayValue;
        }

        /// <summary>
        /// 绘制尾标题
        /// </summary>
        /// <param name="grfx"></param>
        private void DrawBottom(Graphics grfx)
        {
            // Bottom items are drawn from last to first. Their Y is measured from the _YPoint left
            // by the content, so the footer follows however many rows were printed; _YPoint is not
            // moved further.
            if (_ListBottoms == null || _ListBottoms.Count == 0)
                return;
            //Bottom需要倒序
            for (int i = (_ListBottoms.Count - 1); i > -1; i--)
            {
                PtItemEx item = _ListBottoms[i];
                if (item.Name == "分割线")
                {
                    // Separators are drawn as in the header, except that their Y is relative to
                    // the end of the content.
                    PaintRowLine(new Pen(Color.Black, 1.5f), grfx, MM2Atom(item.X), MM2Atom(item.X) + item.Width, MM2Atom(item.Y) + _YPoint);
                }
                else
                {
                    string displayValue = GetBottomValue(item);
                    Font getFont = GetFont(item);
                    Brush getBrush = Brushes.Black;
                    grfx.DrawString(displayValue, getFont, getBrush, MM2Atom(item.X), MM2Atom(item.Y) + _YPoint);
                }
            }

        }
        /// <summary>
        /// 根据字段名 获取底部的实际值
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private string GetBottomValue(PtItemEx t)
        {
            string displayValue = "";
            switch (t.Field)
            {
                // Two fields use the item's Name as their label. The print-time field has a fixed
                // label and shows the clock at drawing time rather than any order data.
                case "点单人":
                    displayValue = t.Name + ":" + _Order.CreateUserName;
                    break;
                case "出品时间":
                    displayValue = "换单时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    break;
                case "落单时间":
                    displayValue = t.Name + ":" + this._Order.CreateTime.ToString("yyyy-MM-dd HH:mm");
                    break;
            }
            return displayValue;
        }

        /// <summary>
        /// 获取字体
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Font GetFont(PtItemEx p)
        {
            //字体名
            string fontName = p.FontName;
            //字体大小
            float fontSize = (float)p.FontSize;
            //字体格式
            FontStyle fontStyle = FontStyle.Regular;
            // Bold and underline are OR-ed onto Regular. FontSize is cast to float and taken in
            // points, and every call builds a new Font object.
            if (p.FontBold)
            { fontStyle |= FontStyle.Bold; }
            if (p.FontUnderline)
            { fontStyle |= FontStyle.Underline; }
            return new Font(fontName, fontSize, fontStyle);
        }

        /// <summary>
        /// 让y坐标 移动一行的位置
        /// </summary>
        private void MoveYPoint()
        {
            // One row is taken as 7 mm: 7 / 0.254 = 27.56 → 28.
            MoveYPoint(7);
        }
        /// <summary>
        /// 让y坐标 移动指定行的位置
        /// </summary>
        private void MoveYPoint(int height)
        {
            _YPoint += MM2Atom(height);
        }

        /// <summary>
        /// 打印一行
        /// </summary>
        /// <param name="strDraw"></param>
        /// <param name="grfx"></param>
        /// <param name="point"></param>
        private void DrawString(string strDraw, Graphics grfx, PointF[] point)
        {
            // Only the first element of the array is used.
            grfx.DrawString(strDraw, _font, _brush, point[0]);
        }

        /// <summary>
        /// 打印一行
        /// </summary>
        /// <param name="strDraw"></param>
        /// <param name="grfx"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void DrawString(string strDraw, Graphics grfx, float x, float y)
        {
            grfx.DrawString(strDraw, _font, _brush, x, y);
        }

        /// <summary>
        /// 打印一行
        /// </summary>
        /// <param name="strDraw"></param>
        /// <param name="grfx"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void DrawString(string strDraw, Graphics grfx, Font font, Brush brush, float x, float y)
        {
            grfx.DrawString(strDraw, font, brush, x, y);
        }

        /// <summary>
        /// 横向画一条线
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="grfx"></param>
        /// <param name="xStart"></param>
        /// <param name="xEnd"></param>
        /// <param name="y"></param>
        private void PaintRowLine(Pen pen, Graphics grfx, float xStart, float xEnd, float y)
        {
            grfx.DrawLine(pen, xStart, y, xEnd, y);
        }

        /// <summary>
        /// 在水平方向画一条纵向线
        /// </summary>
        /// <param name="point"></param>
        /// <param name="grfx"></param>
        /// <param name="x"></param>
        /// <param name="yStart"></param>
        /// <param name="yEnd"></param>
        private void PaintColumnLine(Pen pen, PointF[] point, Graphics grfx, float x, float yStart, float yEnd)
        {
            // The converted coordinates are written into the caller's array, which needs at least
            // two elements. This method takes millimetres, while PaintRowLine takes values that
            // are already converted.
            point[0].X = MM2Atom(x);
            point[0].Y = MM2Atom(yStart);
            point[1].X = MM2Atom(x);
            point[1].Y = MM2Atom(yEnd);
            grfx.DrawLine(pen, point[0], point[1]);
        }
        /// <summary>
        /// These three draw with the public pen, font and brush properties, so setting those
        /// properties changes their output. Their coordinates are used as given, with no
        /// conversion.
        /// </summary>
        private void 画横线(Graphics grfx, float x, float y, float width) { grfx.DrawLine(pen, x, y, x + width, y); }
        private void 画竖线(Graphics grfx, float x, float y, float height) { grfx.DrawLine(pen, x, y, x, y + height); }
        private void 写字(Graphics grfx, float x, float y, string txt) { grfx.DrawString(txt, font, brush, x, y); }

        /// <summary>
        /// 毫米转换为点
        /// </summary>
        /// <param name="mm"></param>
        private int MM2Atom(float mm)
        {
            // One unit is 0.254 mm, a hundredth of an inch, the unit used by PaperSize and
            // Margins. Convert.ToInt32 rounds to the nearest integer with ties to even, e.g. 76 mm
            // → 299.21 → 299.
            float Inch = 25.4f;  //Inch
            float dot = Inch / 100;  //点
            return Convert.ToInt32(mm / dot);  //转换为点
        }

        /// <summary>
        /// 点转换为毫米
        /// </summary>
        /// <param name="dot"></param>
        private float Atom2MM(int dot)
        {
            // The inverse of MM2Atom without rounding: 299 → 75.946 mm, so a round trip can differ
            // slightly from the original millimetres.
            float Inch = 25.4f;  //Inch
            float dot1 = Inch / 100;  //点
            return dot * dot1;  //转换为毫米
        }
    }
}
