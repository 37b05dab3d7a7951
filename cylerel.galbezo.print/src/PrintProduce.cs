/*
 * Prints or previews a one-page production slip for a set of order details. The header, table and
 * footer items come from stored print settings. The constructor takes the order, room, user label
 * and flags from the first detail and loads the layout. Print or Preview then sets up the
 * PrintDocument and hooks OnPrintPage, which draws the title block, then the detail rows, then the
 * footer. These three steps share _YPoint as a vertical cursor and _SumAmount as a running total,
 * so they must run in that order. BeginPrint resets both values, and MM2Atom turns millimetre
 * positions into hundredths of an inch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.print
{
    public class PrintProduce
    {
        private const int _Height = 20;

        private PrintDocument printDoc = new PrintDocument();
        private PrintDialog printDlg = new PrintDialog();
        private PrintPreviewDialog printPreDlg = new PrintPreviewDialog();

        private OpOrdersEx _Order;
        private OpOrderDetailEx[] _OrderDetails;

        private string _OrderUser;
        /// <summary>
        /// Page settings filled in InitPrintParameter. Print reads its width, height, margin and
        /// top and bottom spacing, and DrawContext reads its ContextRowHeight to space the rows.
        /// </summary>
        private PtPaperEx _Paper = new PtPaperEx();
        private RmRoomEx _Room;
        private OpOpenRoomEx _OpenRoom;
        private string _ProduceSerialNumber;
        private bool _IsCancelPrint;

        private bool _IsPresent;

        private BaProduceSiteEx _ProduceSite;


        /// <summary>
        /// Layout items sorted by their Position value. Titles and contexts are drawn in list
        /// order. Bottoms are walked from last to first.
        /// </summary>
        private List<PtItemEx> _ListTitles = new List<PtItemEx>();
        private List<PtItemEx> _ListContexts = new List<PtItemEx>();
        private List<PtItemEx> _ListBottoms = new List<PtItemEx>();

        /// <summary>
        /// Running vertical position in print units. DrawTitle pushes it down to the lowest text or
        /// line it draws, DrawContext moves it down row by row, and DrawBottom places every footer
        /// item relative to its final value.
        /// </summary>
        private int _YPoint;

        /// <summary>
        /// Total of SubTotal over the non-present details drawn so far. The footer sum item reads
        /// it after DrawContext has run.
        /// </summary>
        private decimal _SumAmount;

        private Pen _pen = new Pen(Color.Black, 1.5f);
        private Font _font = new Font("宋体", 9);
        private Brush _brush = Brushes.Black;
        private int _PaperWidth = 76;
        private int _PaperHeight = 297;
        /// <summary>
        /// Throws when details is null or empty, because every later step reads element zero and
        /// the whole array.
        /// </summary>
        public PrintProduce(OpOrderDetailEx[] details,string produceSerialNumber,BaProduceSiteEx produceSite)
        {
            _OrderDetails = details;
            if (_OrderDetails == null || _OrderDetails.Length == 0)
            {
                throw new Exception("没有要打印的数据!");
            }
            _ProduceSerialNumber = produceSerialNumber;

            // All slip-wide data (order, user, flags) comes from the first detail, so every detail
            // passed in is taken to belong to that one order.
            _Order = _OrderDetails[0].Order;
            _OrderUser = "落单人:"+_OrderDetails[0].OrderUserName;
            if (_OrderDetails[0].IsPresent)
            {
                _OrderUser = "赠送人:" + _OrderDetails[0].OrderUserName;
            }
            // The checks run in order, so a detail that is both present and canceled ends up with
            // the cancel label. _IsCancelPrint and _IsPresent keep both flags for the title text.
            if (_OrderDetails[0].IsCanceled)
            {
                _OrderUser = "取消人:" + _OrderDetails[0].CancelUserName;
            }
            _IsCancelPrint = _OrderDetails[0].IsCanceled;
            _IsPresent = _OrderDetails[0].IsPresent;

            // The room is loaded by the order's RoomID. Its RoomOpCode is then used to fill the
            // open-room record, so this step must come first.
            this._Room = new RmRoomEx() { ID = _Order.RoomID};
            this._Room.Load();
            this._OpenRoom = new OpOpenRoomEx() { OpCode = _Room.RoomOpCode };
            this._OpenRoom.Load("OpCode");
            this._ProduceSite = produceSite;
            InitPrintParameter();

        }

        /// <summary>
        /// 初始化打印参数
        /// </summary>
        private void InitPrintParameter()
        {
            // Layout rows are selected by PrintType "CPD". Only items with IsPrint set are kept.
            _Paper.PrintType = "CPD";
            _Paper.Load("PrintType");

            PtItemEx q = new PtItemEx();
            q.PrintType = "CPD";
            q.IsPrint = true;
            PtItemEx[] items =q.LoadAll(new string[] { "PrintType", "IsPrint" });
            if (items != null)
            {
                // Items whose Position matches none of the three values are dropped, so they are
                // never drawn.
                PtItemEx[] title = items.Where(item => item.Position == "头部").ToArrayEx();
                PtItemEx[] contexts = items.Where(item => item.Position == "内容").ToArrayEx();
                PtItemEx[] bottoms = items.Where(item => item.Position == "底部").ToArrayEx();
                if (title != null)
                {
                    _ListTitles.AddRange(title);
                }
                if (contexts != null)
                {
                    _ListContexts.AddRange(contexts);
                }
                if (bottoms != null)
                {
                    _ListBottoms.AddRange(bottoms);
                }
            }
           
        }

        #region 属性

        

        /// <summary>
        /// 获取或设置钢笔
        /// </summary>
        public Pen pen
        {
            get { return _pen; }
            set { _pen = value; }
        }

        /// <summary>
        /// 获取或设置字体
        /// </summary>
        public Font font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// 获取或设置笔刷
        /// </summary>
        public Brush brush
        {
            get { return _brush; }
            set { _brush = value; }
        }
        public int PaperWidth
        {
            get
            {
                return _PaperWidth;
            }
            set
            {
                _PaperWidth = value;
            }
        }
        public int PaperHeight
        {
            get
            {
                return _PaperHeight;
            }
            set
            {
                _PaperHeight = value;
            }
        }

        #endregion

        /// <summary>
        /// 执行打印
        /// </summary>
        private void Print(bool isPrint)
        {
            // Both dialogs share printDoc, so Preview and Print use the same page setup and the
            // same PrintPage handler.
            printDlg.Document = printDoc;
            printPreDlg.Document = printDoc;
            printDlg.AllowSomePages = true;
            printDlg.PrinterSettings.MinimumPage = 1;
            printDlg.PrinterSettings.FromPage = 1;
            // Picks the installed printer whose name equals the produce site's ComputerName, and
            // logs the result.
            printDlg.PrinterSettings.PrinterName = GetPrintName(this.printDlg, _ProduceSite.ComputerName);
            cylerel.log.Log.Write("打印机:" + printDlg.PrinterSettings.PrinterName);
            ////设置送纸方式
            PaperSource paperSource = new PaperSource();
            paperSource.SourceName = "人工送纸";
            paperSource.RawKind = (int)(PaperSourceKind.Manual);
            printDoc.DefaultPageSettings.PaperSource = paperSource;
            ////设置纸张大小
            PaperSize psize = new PaperSize();
            psize.PaperName = "";
            psize.RawKind = 120;
            // Paper size comes from _Paper, not from the PaperWidth and PaperHeight properties.
            // For example, a width of 76 mm becomes 76 / 0.254 = 299.2, which is 299 hundredths of
            // an inch.
            psize.Width = MM2Atom(_Paper.PaperWidth);
            psize.Height = MM2Atom(_Paper.PaperHeight);
            printDoc.DefaultPageSettings.PaperSize = psize;

            //设置打印的margins
            int margin = _Paper.Margin;
            // A margin of 0 keeps the printer's default margins. Otherwise the left and right
            // margins both use _Paper.Margin, and the top and bottom use SpaceTop and SpaceBottom,
            // each converted from millimetres.
            Margins margins = margin == 0 ? printDoc.PrinterSettings.DefaultPageSettings.Margins : new Margins(MM2Atom(margin), MM2Atom(margin), MM2Atom(_Paper.SpaceTop), MM2Atom(_Paper.SpaceBottom));
            printDoc.DefaultPageSettings.Margins = margins;
            printDoc.DocumentName = "出品单" + this._ProduceSerialNumber;
            // The handlers are detached before they are added, so calling Print or Preview more
            // than once on the same instance keeps a single handler of each kind.
            printDoc.PrintPage -= new PrintPageEventHandler(OnPrintPage);
            printDoc.BeginPrint -= printDoc_BeginPrint;
            printDoc.PrintPage += new PrintPageEventHandler(OnPrintPage);
            printDoc.BeginPrint += printDoc_BeginPrint;



            // false opens the maximized preview window, and true sends the document straight to
            // the printer without showing a dialog.
            if (!isPrint)
            {
                Form frmPre = printPreDlg;
                frmPre.WindowState = FormWindowState.Maximized;
                printPreDlg.ShowDialog();
            }
            else
            {
                printDoc.Print();

            }
        }

        /// <summary>
        /// Exact, case-sensitive name match against the installed printers. When nothing matches,
        /// it returns the printer name printDoc already holds.
        /// </summary>
        string GetPrintName(PrintDialog printDlg, string keyName)
        {
            foreach (string printName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (printName.Equals(keyName))
                {
                    return printName;
                }
            }
            return printDoc.PrinterSettings.PrinterName;
        }

        /// <summary>
        /// Resets the cursor and the total at the start of each print job, so a preview followed by
        /// a print lays out and sums the same way both times.
        /// </summary>
        void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            _YPoint = 0;
            _SumAmount = 0;
        }
       
        public void Print()
        {
            Print(true);
        }
        public void Preview()
        {
            Print(false);
        }
        private void OnPrintPage(object obj, PrintPageEventArgs ppea)
        {
            Graphics grfx = ppea.Graphics;
            DrawPrintGraphic(grfx);
            // Everything goes on one page. Content that runs past the paper height is not carried
            // onto a further page.
            ppea.HasMorePages = false;
        }

        public void DrawPrintGraphic(Graphics grfx)
        {
            DrawTitle(grfx);
            DrawContext(grfx);
            DrawBottom(grfx);
        }

        private void DrawTitle(Graphics grfx)
        {
            if (_ListTitles.Count == 0)
            {
                return;
            }
            foreach (PtItemEx item in _ListTitles)
            {
               
                // A divider line is drawn at the item's own Y. Its end is the converted X plus
                // item.Width, added without conversion.
                if (item.Name == "分割线")
                {

                    PaintRowLine(new System.Drawing.Pen(Color.Black, 1.5f), grfx, MM2Atom(item.X), MM2Atom(item.X ) + item.Width, MM2Atom(item.Y));
                    _YPoint = Math.Max(_YPoint, MM2Atom(item.Y));
                }
                else if (item.Name == "条形码")
                {
                    // The barcode does not move _YPoint, so the table can start above a barcode
                    // placed lower than the other header items.
                    cylerel.galbezo.print.BarCode code = new BarCode();
                    code.Draw128Code(grfx, GetHeaderValue(item), MM2Atom(item.X), MM2Atom(item.Y), item.Width, (int)item.FontSize);
                }
                else
                {
                    string value = GetHeaderValue(item);
                    Font font = GetFont(item);
                    Brush brush = Brushes.Black;
                    grfx.DrawString(value, font, brush, MM2Atom(item.X), MM2Atom(item.Y));
                    // Text moves the cursor to its baseline bottom, meaning its Y plus the font's
                    // line height. Because Math.Max is used, the lowest header item wins whatever
                    // the list order.
                    _YPoint = Math.Max(_YPoint, MM2Atom(item.Y) + font.Height);
                }
            }

        }

        private string GetHeaderValue(PtItemEx t)
        {
            string value = "";
            switch (t.Field)
            {
                case "出品点":
                    value = _ProduceSite.ProduceSiteName;
                    break;
                case "总单号":
                    value = t.Name + ":" + _Order.ID;
                    break;
                case "出品单":
                    value = t.Name;
                    if (_IsPresent)
                    {
                        // The cancel check comes second, so a canceled slip reads as canceled even
                        // when the detail is also present.
                        value = "出品单(赠)";
                    }
                    if (_IsCancelPrint)
                    {
                        value = "出品取消单";
                    }
                    break;
                case "房台":
                    value = _Room.RoomName;
                    break;
                case "流水号":
                    value = t.Name + "：" + _ProduceSerialNumber;
                    break;
                case "打印次数":
                    // Shows one more than the smallest PrintCount among the details. For example,
                    // counts 0 and 2 give 1.
                    value = t.Name + "：" + (_OrderDetails.Min(item => item.PrintCount) + 1).ToString();
                    break;
                case "条形码":
                    // The barcode encodes "M" plus the order ID when there is no produce serial
                    // number, and "F" plus the serial otherwise.
                    if (this._ProduceSerialNumber.IsEmptyOrNull())
                    {
                        value = "M" + _Order.ID.ToString();
                    }
                    else
                    {
                        value = "F" + this._ProduceSerialNumber;
                    }
                    break;
                default:
                    value = t.Name;
                    break;
            }
            return value;
        }
        private void DrawContext(Graphics grfx)
        {
            if (_ListContexts == null || _ListContexts.Count == 0)
            {
                return;
            }
            //写表头
            _YPoint = _YPoint + MM2Atom(_Paper.ContextRowHeight * 0.5f);

            foreach (PtItemEx item in _ListContexts)
            {
                string value = item.Name;
                Font font = GetFont(item);
                Brush brush = Brushes.Black;
                grfx.DrawString(value, font, brush, MM2Atom(item.X), _YPoint);
            }

            // Running row number for the sequence column. It advances only for details that have
            // an OrderSerialNumber.
            int xuhao = 1;
            //写单据内容
            foreach (OpOrderDetailEx detail in _OrderDetails)
            {
                // Present items are left out of the footer sum. Their subtotal cell shows the
                // ordering user instead.
                if (!detail.IsPresent)
                {
                    _SumAmount += detail.SubTotal;
                }
                
                // Each detail starts one full row below the previous one. For example, a 5 mm row
                // is 5 / 0.254 = 19.7, which rounds to 20 units.
                _YPoint += MM2Atom(_Paper.ContextRowHeight);
                int append = 0;

                for (int index = 0; index < _ListContexts.Count; index++)
                {
                    PtItemEx t = _ListContexts[index];
                    // Details without an OrderSerialNumber leave the sequence cell blank.
                    if (detail.OrderSerialNumber.IsEmptyOrNull() && t.Field == "序号")
                    {
                        continue;
                    }
                    string value = GetDataValue(t, detail,xuhao);
                    Font font = GetFont(t);
                    Brush brush = Brushes.Black;
                    if (t.Field == "菜品")
                    {
                        // The dish name is measured with a wrap width of t.Width, so long names
                        // wrap within that column.
                        SizeF s = grfx.MeasureString(value, font, t.Width);
                        RectangleF layOutf = new RectangleF(new Point(MM2Atom(t.X), _YPoint + MM2Atom(t.Y)), s);
                        StringFormat sFormat = new StringFormat();
                        sFormat.Alignment = StringAlignment.Near;
                        // A box is drawn around the dish name only when the detail has no
                        // ProduceSerialNumber.
                        if (detail.ProduceSerialNumber.IsEmptyOrNull())
                        {
                            grfx.DrawRectangle(pen, layOutf.X, layOutf.Y, layOutf.Width, layOutf.Height);
                        }
                        grfx.DrawString(value, font, brush, layOutf);
                        // Height beyond one row is carried into append. For example, 35 units of
                        // text in a 20-unit row pushes the next row down by 15.
                        if (s.Height > MM2Atom(_Paper.ContextRowHeight))
                        {
                            append =ObjectExtend.ToInt32( s.Height - MM2Atom(_Paper.ContextRowHeight));
                        }

                    }
                    else
                    {   
                        grfx.DrawString(value, font, brush, MM2Atom(t.X), _YPoint + MM2Atom(t.Y));
                    }
                    

                }
                // Added after all columns are drawn, so only the wrapped dish cell can stretch a
                // row.
                _YPoint += append;
                if (!detail.OrderSerialNumber.IsEmptyOrNull())
                {
                    xuhao++;
                }
            }
        }

        private string GetDataValue(PtItemEx t, OpOrderDetailEx data,int xuhao)
        {
            string value = "";
            switch (t.Field)
            {
                case "序号":
                    value = xuhao.ToString();
                    break;
                case "菜品":
                    // Remarks, when present, are added in parentheses after the goods name.
                    value = data.Goods.GoodsName;
                    if (!data.Remarks.IsEmptyOrNull())
                    {
                        value = value + "(" + data.Remarks + ")";
                    }
                    break;
                case "单价":
                    decimal price = data.Price;
                    value = price.ToString();
                    break;
                case "数量":
                    // The count is written with the goods unit appended directly, with no
                    // separator.
                    value = data.GoodsCount.ToString() + data.Goods.Unit;
                    break;
                case "小计":
                    if (data.IsPresent)
                    {
                        value = data.OrderUserName;
                    }
                    else
                    {
                        value = data.SubTotal.ToString();
                    }
                    break;
                default:
                    break;
            }
            return value;
        }
        private void DrawBottom(Graphics grfx)
        {
            if (_ListBottoms == null || _ListBottoms.Count == 0)
            {
                return;
            }
            // Footer items are placed at their Y offset plus the final _YPoint, so the footer
            // always follows the last table row.
            for (int i = _ListBottoms.Count - 1; i > -1; i--)
            {
                PtItemEx t = _ListBottoms[i];
                if (t.Name == "分割线")
                {

                    // Divider lines do not use GetBottomValue or GetFont, so their Field is
                    // ignored.
                    PaintRowLine(new System.Drawing.Pen(Color.Black, 1.5f), grfx, MM2Atom(t.X), MM2Atom(t.X ) + t.Width, MM2Atom(t.Y) + _YPoint);
                    continue;
                }
                string value = GetBottomValue(t);
                Font font = GetFont(t);
                Brush brush = Brushes.Black;
                // The taste requirement is drawn into a rectangle sized by MeasureString at width
                // t.Width, so long text wraps. The other footer items are drawn on one line.
                if (t.Field == "口味要求")
                {
                    SizeF s = grfx.MeasureString(value, font, t.Width);
                    RectangleF layOutf = new System.Drawing.RectangleF(new PointF(MM2Atom(t.X), _YPoint + MM2Atom(t.Y)), s);
                    StringFormat sFormat = new System.Drawing.StringFormat();
                    sFormat.Alignment = System.Drawing.StringAlignment.Near;
                    grfx.DrawString(value, font, brush, layOutf);
                }
                else
                {
                    grfx.DrawString(value, font, brush, MM2Atom(t.X), _YPoint + MM2Atom(t.Y));
                }
            }

        }

        private string GetBottomValue(PtItemEx t)
        {
            string value = "";
            switch (t.Field)
            {
                case "金额合计":
                    // The value is _SumAmount as built by DrawContext, so it is only meaningful
                    // after the table has been drawn.
                    value = t.Name + ":" + _SumAmount;
                    break;
                case "点单人":
                    value = this._OrderUser;
                    break;
                case "出品时间":
                    // The produce time is the clock time when the page is drawn. The order time
                    // comes from the order's CreateTime.
                    value = t.Name + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    break;
                case "落单时间":
                    value = t.Name + ":" + _Order.CreateTime.ToString("yyyy-MM-dd HH:mm");
                    break;
                case "口味要求":
                    value = t.Name + ":" + _Order.CustomerRequirement;
                    break;

                default:
                    break;
            }
            return value;
        }

        /// <summary>
        /// Builds a new Font for each call from the item's name and size, combining Bold and
        /// Underline flags when set.
        /// </summary>
        Font GetFont(PtItemEx p)
        {
            string _FontName = p.FontName;
            float _FontSize = (float)p.FontSize;

            FontStyle style = System.Drawing.FontStyle.Regular;
            if (p.FontBold)
            {
                style = style | System.Drawing.FontStyle.Bold;
            }
            if (p.FontUnderline)
            {
                style = style | System.Drawing.FontStyle.Underline;
            }

            return new Font(_FontName, _FontSize, style);
        }
        private void MoveYPoint()
        {
            MoveYPoint(7);
        }
        /// <summary>
        /// Moves the cursor by a height given in millimetres. The parameterless overload uses 7 mm.
        /// </summary>
        private void MoveYPoint(int height)
        {
            _YPoint = _YPoint + MM2Atom(height);
        }
        private void DrawString(string strDraw, Graphics grfx, PointF[] point)
        {
            grfx.DrawString(strDraw, _font, _brush, point[0]);
        }
        private void DrawString(string strDraw, Graphics grfx, float x, float y)
        {
            grfx.DrawString(strDraw, _font, _brush, x, y);
        }
        private void DrawString(string strDraw, Graphics grfx, Font font, Brush brush, float x, float y)
        {
            grfx.DrawString(strDraw, font, brush, x, y);
        }
        private void PaintRowLine(Pen pen, Graphics grfx, float xStart, float xEnd, float y)
        {
            grfx.DrawLine(pen, xStart, y, xEnd, y);
        }
        /// <summary>
        /// Writes the two line ends into point[0] and point[1], so the caller's array must hold at
        /// least two entries and is changed in place.
        /// </summary>
        private void PaintColumnLine(Pen pen, PointF[] point, Graphics grfx, float x, float yStart, float yEnd)
        {
            point[0].X = MM2Atom(x);
            point[0].Y = (float)MM2Atom(yStart);
            point[1].X = (float)MM2Atom(x);
            point[1].Y = (float)MM2Atom(yEnd);
            grfx.DrawLine(pen, point[0], point[1]);
        }
        private void 画横线(Graphics grfx, float x, float y, float width)
        {
            grfx.DrawLine(pen, x, y, x + width, y);
        }
        private void 画竖线(Graphics grfx, float x, float y, float height)
        {
            grfx.DrawLine(pen, x, y, x, y + height);
        }
        private void 写字(Graphics grfx, float x, float y, string txt)
        {
            grfx.DrawString(txt, font, brush, x, y);
        }
        /// <summary>
        /// 将MM单位转成打印单位
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        private int MM2Atom(float mm)
        {
            // Divides by 0.254 mm, one hundredth of an inch, and rounds to the nearest whole unit.
            // For example, 10 mm gives 39.37, which becomes 39.
            float inch = 25.4f;//每英寸为25.4mm
            float point = inch / 100;
            return System.Convert.ToInt32(mm / point);
        }
        /// <summary>
        /// 将打印单位装成MM单位
        /// </summary>
        /// <param name="dot"></param>
        /// <returns></returns>
        private float Atom2MM(int dot)
        {
            // Inverse of MM2Atom without rounding. For example, 39 units give 9.906 mm.
            float inch = 25.4f;//每英寸为25.4mm
            float point = inch / 100;
            return dot * point;
        }
        
    }

}
