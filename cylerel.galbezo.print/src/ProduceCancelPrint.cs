/*
 * Prints or previews a cancellation slip for a group of order details at one produce site, laid
 * out from paper and item settings loaded under a single print type. The constructor takes the
 * details, with the first one supplying the order, room and user line, and it loads the layout
 * items split into header, content and bottom lists by their Position. Print and Preview set up a
 * PrintDocument and hook BeginPrint, which resets the running state, and PrintPage, which draws
 * the header, content and bottom on one page in that order. _YPoint is shared: the header raises
 * it to the lowest edge it drew, the content moves it down row by row, and the bottom is placed
 * relative to it.
 */
using cylerel.dal;
using cylerel.galbezo.dal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace cylerel.galbezo.print
{
    public class ProduceCancelPrint
    {
        PrintDocument printDoc = new PrintDocument();
        PrintDialog printDlg = new PrintDialog();
        PrintPreviewDialog printPreDlg = new PrintPreviewDialog();

        /// <summary>
        /// Holds the paper size, margins and content row height, all in millimetres, loaded in
        /// InitPrintParameter.
        /// </summary>
        PtPaperEx _Paper = new PtPaperEx();
        /// <summary>
        /// 标题行
        /// </summary>
        List<PtItemEx> _ListTitles = new List<PtItemEx>();
        /// <summary>
        /// 内容
        /// </summary>
        List<PtItemEx> _ListContexts = new List<PtItemEx>();
        /// <summary>
        /// 底部
        /// </summary>
        List<PtItemEx> _ListBottoms = new List<PtItemEx>();

        Pen _pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1.5f);
        Font _font = new Font("宋体", 9);
        Brush _brush = Brushes.Black;

        private int _PaperWidth = 76;
        private int _PaperHeight = 297;

        const int _Height = 20;

        /// <summary>
        /// Running vertical position in hundredths of an inch. BeginPrint resets it to 0 at the
        /// start of each print job.
        /// </summary>
        int _YPoint;
        /// <summary>
        /// Sum of SubTotal over the detail rows drawn so far, shown by the bottom "金额合计" item.
        /// </summary>
        decimal _SumAmount;

        OpOrdersEx _Order;
        OpOrderDetailEx[] _OrderDetails;
        string _OrderUser;
        RmRoomEx _Room;
        string _ProduceSerialNumber;
        bool _IsCancelPrint;
        BaProduceSiteEx _ProduceSite;

        /// <summary>
        /// Throws when details is null or empty. The first detail decides the user label: a
        /// canceled detail gives the cancel user, which overrides the present user, which overrides
        /// the order user.
        /// </summary>
        public ProduceCancelPrint(OpOrderDetailEx[] details, string produceSerialNumber, BaProduceSiteEx produceSite)
        {
            _OrderDetails = details;
            if (_OrderDetails == null || _OrderDetails.Length == 0)
            {
                throw new Exception("没有要打印的数据!");
            }
            _ProduceSerialNumber = produceSerialNumber;
            _Order = _OrderDetails[0].Order;
            _OrderUser = "落单人:" + _OrderDetails[0].OrderUserName;
            if (_OrderDetails[0].IsPresent)
            {
                _OrderUser = "赠送人:" + _OrderDetails[0].OrderUserName;
            }

            if (_OrderDetails[0].IsCanceled)
            {
                _OrderUser = "取消人:" + _OrderDetails[0].CancelUserName;
            }
            _IsCancelPrint = _OrderDetails[0].IsCanceled;
            // Only the ID is set before Load, so RoomName comes from whatever Load fills in for
            // that ID.
            _Room = new RmRoomEx
            {
                ID = _Order.RoomID
            };
            _Room.Load();
            _ProduceSite = produceSite;
            InitPrintParameter();
        }

        private void InitPrintParameter()
        {
            _Paper.PrintType = "CPDQX";

            // Loads the paper record matching the PrintType set just above.
            _Paper.Load("PrintType");

            PtItemEx parameter = new PtItemEx();
            parameter.PrintType = "CPDQX";
            parameter.IsPrint = true;

            // Loads only the items of this print type that are flagged for printing. Any item
            // whose Position is not one of the three values below is ignored.
            PtItemEx[] pArray = parameter.LoadAll("PrintType", "IsPrint");

            if (pArray != null)
            {
                PtItemEx[] titleArray = pArray.Where(item => item.Position == "头部").ToArrayEx();//标题行
                PtItemEx[] contextArray = pArray.Where(item => item.Position == "内容").ToArrayEx();//内容
                PtItemEx[] bottomArray = pArray.Where(item => item.Position == "底部").ToArrayEx();

                // The null checks allow for ToArrayEx returning null, for example when no items
                // match.
                if (titleArray != null)
                {
                    _ListTitles.AddRange(titleArray);
                }
                if (contextArray != null)
                {
                    _ListContexts.AddRange(contextArray);
                }
                if (bottomArray != null)
                {
                    _ListBottoms.AddRange(bottomArray);
                }
            }
        }

        /// <summary>
        /// pen, font and brush are the defaults used by the 画横线, 画竖线, 写字 and DrawString helpers.
        /// The layout-driven drawing builds its own fonts with GetFont.
        /// </summary>
        public Pen pen
        {
            get { return _pen; }
            set { _pen = value; }
        }
        public Font font
        {
            get { return _font; }
            set { _font = value; }
        }
        public Brush brush
        {
            get { return _brush; }
            set { _brush = value; }
        }
        public int PaperWidth
        {
            get { return _PaperWidth; }
            set { _PaperWidth = value; }
        }
        public int PaperHeight
        {
            get { return _PaperHeight; }
            set { _PaperHeight = value; }
        }
        private void Print(bool isPrint)
        {
            printDlg.Document = printDoc;
            printPreDlg.Document = printDoc;
            printDlg.AllowSomePages = true;

            printDlg.PrinterSettings.MinimumPage = 1;
            printDlg.PrinterSettings.FromPage = 1;
            // Picks the installed printer whose name equals the produce site's ComputerName,
            // falling back to the document's current printer.
            printDlg.PrinterSettings.PrinterName = GetPrintName(printDlg, _ProduceSite.ComputerName);
            //纸张方式为手动送纸
            PaperSource pSource = new PaperSource();
            pSource.SourceName = "人工送纸";
            pSource.RawKind = (int)PaperSourceKind.Manual;
            printDoc.DefaultPageSettings.PaperSource = pSource;

            //设置纸张的大小
            PaperSize pSize = new PaperSize();
            pSize.PaperName = "";
            pSize.RawKind = 120;
            // Page size comes from _Paper, which is in millimetres. It is converted to hundredths
            // of an inch, the unit PaperSize uses.
            pSize.Width = MM2Atom(_Paper.PaperWidth);
            pSize.Height = MM2Atom(_Paper.PaperHeight);
            printDoc.DefaultPageSettings.PaperSize = pSize;

            //考虑打印机最小边距
            int margin = _Paper.Margin;
            Margins margins;
            // A margin of 0 means the printer's default margins are used. Otherwise the left and
            // right sides share the margin, and the top and bottom come from SpaceTop and
            // SpaceBottom.
            if (margin == 0)
            {
                margins = printDoc.PrinterSettings.DefaultPageSettings.Margins;
            }
            else
            {
                margins = new Margins(MM2Atom(margin), MM2Atom(margin), MM2Atom(_Paper.SpaceTop), MM2Atom(_Paper.SpaceBottom));
            }

            printDoc.DefaultPageSettings.Margins = margins;

            printDoc.DocumentName = "出品取消单" + _ProduceSerialNumber;
            // Removing the handlers before adding them keeps repeated Print or Preview calls on
            // this instance from drawing the page twice. Removing a handler that was never
            // attached does nothing.
            printDoc.PrintPage -= new PrintPageEventHandler(OnPrintPage);
            printDoc.BeginPrint -= new PrintEventHandler(printDoc_BeginPrint);
            printDoc.PrintPage += new PrintPageEventHandler(OnPrintPage);
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
            if (!isPrint)
            {
                // Preview shows a maximized modal window; Print sends the job straight to the
                // selected printer without a dialog.
                Form f = printPreDlg as Form;
                f.WindowState = FormWindowState.Maximized;
                printPreDlg.ShowDialog();
            }
            else
            {
                printDoc.Print();
            }
        }

        private string GetPrintName(PrintDialog printDlg, string keyName)
        {
            // The comparison is ordinal and case-sensitive, so a name differing only in case is
            // not matched.
            foreach (String printername in PrinterSettings.InstalledPrinters)
            {
                if (printername.Equals(keyName))
                {
                    return printername;
                }
            }

            return printDoc.PrinterSettings.PrinterName;
        }

        private void printDoc_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {

            // The reset matters because Preview followed by Print runs two jobs on the same
            // instance; without it the second job would start lower and double the total.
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

        private void OnPrintPage(Object obj, PrintPageEventArgs ppea)
        {
            Graphics grfx = ppea.Graphics;
            DrawPrintGraphic(grfx);
            // Everything goes on a single page. Content past the page bottom is not carried over
            // to another page.
            ppea.HasMorePages = false;
        }
        /// <summary>
        /// Called directly outside a print job, this does not reset _YPoint or _SumAmount, so they
        /// carry over from any earlier drawing.
        /// </summary>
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
            // Header items sit at absolute positions in millimetres, so their list order affects
            // only which item overdraws another.
            foreach (var item in _ListTitles)
            {
                if (item.Name == "分割线")
                {
                    this.PaintRowLine(new Pen(Color.Black, 1.5f), grfx, MM2Atom(item.X), MM2Atom(item.X) + item.Width, MM2Atom(item.Y));
                    // For a separator, _YPoint only reaches the line itself. For text it reaches
                    // the text's bottom edge: Y = 10 mm gives MM2Atom(10) = 39, plus the font
                    // height.
                    _YPoint = Math.Max(_YPoint, MM2Atom(item.Y));
                    continue;
                }
                string itemValue = GetHeaderValue(item);
                Font _font = GetFont(item);
                Brush _brush = Brushes.Black;
                grfx.DrawString(itemValue, _font, _brush, MM2Atom(item.X), MM2Atom(item.Y));
                _YPoint = Math.Max(_YPoint, MM2Atom(item.Y) + _font.Height);
            }
        }

        private string GetHeaderValue(PtItemEx t)
        {
            var itemValue = "";
            switch (t.Field)
            {
                case "出品点":
                    itemValue = _ProduceSite.ProduceSiteName; break;
                case "出品取消单":
                    itemValue = t.Name; break;
                case "房台":
                    itemValue = _Room.RoomName; break;
                // The serial number is joined to the label with a full-width colon, unlike the
                // bottom items, which use an ASCII colon.
                case "流水号": itemValue = t.Name + "：" + _ProduceSerialNumber; break;
                default:
                    itemValue = t.Name; break;
            }
            return itemValue;
        }
        private void DrawContext(Graphics grfx)
        {
            if (_ListContexts == null || _ListContexts.Count == 0)
            {
                return;
            }
            // A gap of half a content row separates the header from the column captions, which are
            // drawn at that Y and at each item's X.
            _YPoint += MM2Atom(_Paper.ContextRowHeight * 0.5f);
            foreach (var item in _ListContexts)
            {
                string itemValue = item.Name;
                Font _font = GetFont(item);
                Brush _brush = Brushes.Black;
                grfx.DrawString(itemValue, _font, _brush, MM2Atom(item.X), _YPoint);
            }

            int xuhao = 1;

            foreach (OpOrderDetailEx data in _OrderDetails)
            {
                // Gifted rows also add their SubTotal, even though their subtotal column shows a
                // user name.
                _SumAmount += data.SubTotal;
                this._YPoint += MM2Atom(_Paper.ContextRowHeight);
                int fontHeight = 0;
                for (int i = 0; i < _ListContexts.Count; i++)
                {
                    PtItemEx t = _ListContexts[i];
                    // A detail without an OrderSerialNumber leaves the number column blank and
                    // does not advance xuhao. For rows A, B (no serial) and C, the numbers are 1,
                    // -, 2.
                    if (data.OrderSerialNumber.IsEmptyOrNull() && t.Field == "序号")
                    {
                        continue;
                    }

                    string itemValue = GetDataValue(t, data, xuhao);
                    Font _font = GetFont(t);
                    Brush _brush = Brushes.Black;
                    if (t.Field == "菜品")
                    {
                        // The dish text wraps within t.Width. Any height beyond one row is kept in
                        // fontHeight and added after the row. With a row height of 5 mm (MM2Atom
                        // gives 20) and a measured height of 32, the extra is 12.
                        SizeF size = grfx.MeasureString(itemValue, _font, t.Width);
                        RectangleF rect = new RectangleF(new PointF(MM2Atom(t.X), this._YPoint + MM2Atom(t.Y)), size);
                        StringFormat strFmt = new StringFormat();
                        strFmt.Alignment = StringAlignment.Near;
                        grfx.DrawString(itemValue, _font, _brush, rect);
                        if (size.Height > MM2Atom(_Paper.ContextRowHeight))
                        {
                            fontHeight = (size.Height - MM2Atom(_Paper.ContextRowHeight)).ToInt32();
                        }
                    }
                    else
                    {
                        grfx.DrawString(itemValue, _font, _brush, MM2Atom(t.X), this._YPoint + MM2Atom(t.Y));
                    }
                }
                // If several items use the "菜品" field, fontHeight holds the value from the last
                // one that exceeded the row height.
                this._YPoint += fontHeight;
                if (!data.OrderSerialNumber.IsEmptyOrNull())
                {
                    xuhao++;
                }
            }
        }

        /// <summary>
        /// Maps a content item's Field to text for one detail row. Any field not handled here
        /// yields an empty string, which is still drawn.
        /// </summary>
        private string GetDataValue(PtItemEx t, OpOrderDetailEx data, int xuhao)
        {
            var itemValue = "";
            switch (t.Field)
            {
                case "序号":
                    itemValue = xuhao.ToString();
                    break;
                case "菜品":
                    itemValue = data.Goods.GoodsName;
                    if (!data.Remarks.IsEmptyOrNull())
                    {
                        itemValue = itemValue + "(" + data.Remarks + ")";
                    }
                    break;
                case "单价":
                    decimal _price = data.Price;
                    itemValue = _price.ToString(); break;
                case "数量":
                    // Quantity is shown negated with the goods unit appended: 2 of unit "份"
                    // becomes "-2份".
                    itemValue = "-" + data.GoodsCount.ToString() + data.Goods.Unit; break;
                case "小计":
                    if (data.IsPresent)
                    {
                        itemValue = data.OrderUserName;
                    }
                    else
                    {
                        itemValue = data.SubTotal.ToString();
                    }
                    break;
            }
            return itemValue;
        }

        private void DrawBottom(Graphics grfx)
        {
            if (_ListBottoms == null || _ListBottoms.Count == 0)
            {
                return;
            }

            // Bottom items are drawn from last to first. Each is placed at _YPoint plus its own Y,
            // so the order affects only overdraw, and these items never move _YPoint.
            for (int i = _ListBottoms.Count - 1; i > -1; i--)
            {
                PtItemEx item = _ListBottoms[i];

                if (item.Name == "分割线")
                {
                    this.PaintRowLine(new Pen(Color.Black, 1.5f), grfx, MM2Atom(item.X), MM2Atom(item.X) + item.Width, MM2Atom(item.Y) + this._YPoint);
                    continue;
                }
                string itemValue = GetBottomValue(item);
                Font _font = GetFont(item);
                Brush _brush = Brushes.Black;
                grfx.DrawString(itemValue, _font, _brush, MM2Atom(item.X), this._YPoint + MM2Atom(item.Y));
            }
        }

        private string GetBottomValue(PtItemEx t)
        {
            var itemValue = "";
            switch (t.Field)
            {
                case "金额合计":
                    // The total uses the decimal's default ToString, with no fixed number of
                    // decimal places.
                    itemValue = t.Name + ":" + _SumAmount; break;
                case "点单人":
                    itemValue = _OrderUser; break;
                case "出品时间":
                    // "出品时间" is the time of drawing, so a preview and a later print can show
                    // different times.
                    itemValue = t.Name + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm"); break;
                case "落单时间":
                    itemValue = t.Name + ":" + _Order.CreateTime.ToString("yyyy-MM-dd HH:mm"); break;
            }
            return itemValue;
        }

        /// <summary>
        /// Builds a new Font for each call from the item's name, size and flags. Bold and underline
        /// combine, so both flags give Bold | Underline.
        /// </summary>
        private Font GetFont(PtItemEx p)
        {
            string _fontName = p.FontName;
            float _fontSize = (float)p.FontSize;
            FontStyle fs = FontStyle.Regular;
            if (p.FontBold)
            {
                fs = fs | FontStyle.Bold;
            }
            if (p.FontUnderline)
            {
                fs = fs | FontStyle.Underline;
            }

            return new Font(_fontName, _fontSize, fs);
        }

        private void MoveYPoint()
        {
            // The default step is 7 mm, which MM2Atom turns into 28 (27.56 rounded).
            MoveYPoint(7);
        }

        private void MoveYPoint(int height)
        {
            this._YPoint += MM2Atom(height);
        }

        private void DrawString(string strDraw, Graphics grfx, PointF[] point)
        {
            // Only point[0] is used; the array must have at least one element.
            grfx.DrawString(strDraw, _font, _brush, point[0]);
        }

        private void DrawString(string strDraw, Graphics grfx, float x, float y)
        {
            grfx.DrawString(strDraw, _font, _brush, x, y);
        }

        private void DrawString(string strDraw, Graphics grfx, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y)
        {
            grfx.DrawString(strDraw, font, brush, x, y);
        }
        /// <summary>
        /// Coordinates are already in page units. Callers convert with MM2Atom first.
        /// </summary>
        private void PaintRowLine(Pen pen, Graphics grfx, float xStart, float xEnd, float y)
        {
            grfx.DrawLine(pen, xStart, y, xEnd, y);
        }

        /// <summary>
        /// Unlike PaintRowLine, this takes millimetres and converts them itself. It overwrites
        /// point[0] and point[1], so the array needs at least two elements.
        /// </summary>
        private void PaintColumnLine(Pen pen, PointF[] point, Graphics grfx, float x, float yStart, float yEnd)
        {
            point[0].X = MM2Atom(x);
            point[0].Y = MM2Atom(yStart);

            point[1].X = MM2Atom(x);
            point[1].Y = MM2Atom(yEnd);

            grfx.DrawLine(pen, point[0], point[1]);
        }
        /// <summary>
        /// These three helpers take page coordinates directly and draw with the public pen, font
        /// and brush properties.
        /// </summary>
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
        /// 毫米转换为点
        /// </summary>
        /// <param name="mm">要转换的值,单位为毫米</param>
        /// <returns>转换后的值,单位为点</returns>
        private int MM2Atom(float mm)
        {
            float inch = 25.4f;//1英寸=25.4毫米
            float dot = inch / 100f;//1点=1/100英寸

            // Divides by 0.254 mm per unit, then Convert.ToInt32 rounds to the nearest integer,
            // with ties going to even. 76 mm gives 299.2, which becomes 299; 297 mm gives 1169.3,
            // which becomes 1169.
            return Convert.ToInt32(mm / dot);
        }
        /// <summary>
        /// 将点转换为毫米
        /// </summary>
        /// <param name="dot">要转换的值,单位为点</param>
        /// <returns>转换后的值,单位为毫米</returns>
        private float Atom2MM(int dot)
        {
            float inch = 25.4f;//1英寸=25.4毫米
            float millimeter = inch / 100f;//1点=1/100英寸

            // The inverse of MM2Atom without rounding: 100 units give 25.4 mm. A round trip can
            // differ from the start by up to half a unit.
            return dot * millimeter;
        }


    }

}
