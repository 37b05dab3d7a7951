/*
 * Lays out and prints, or previews, a one-page slip for a batch of order detail rows sent to one
 * production site. Header, item rows and footer are placed from configurable layout items. The
 * constructor treats the first detail as representative for the order, room, user label and
 * cancel/present flags, then loads the paper settings and the printable layout items of type CPZD,
 * split by position into header, content and footer lists. Print and Preview configure a
 * PrintDocument and hand page rendering to OnPrintPage, which runs DrawTitle, DrawContext and
 * DrawBottom in that order. Those three share the vertical cursor _YPoint and the running total
 * _SumAmount, both reset in BeginPrint, and layout positions in millimetres are converted to
 * hundredths of an inch by MM2Atom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

using System.Drawing.Imaging;

using cylerel.galbezo.dal;

namespace cylerel.galbezo.print
{
    /// <summary>
    /// 出品单打印
    /// </summary>
    public class PrintProduceMain
    {
        const int _Height = 20;

        private cylerel.galbezo.dal.OpOrdersEx _Order;       //落单记录
        private cylerel.galbezo.dal.OpOrderDetailEx[] _OrderDetails;   //落单明细记录
        private string _OrderUser; //点单责任人，赠送责任人，或取消责任人
        private cylerel.galbezo.dal.RmRoomEx _Room;      //房台
        private cylerel.galbezo.dal.OpOpenRoomEx _OpenRoom;  //开房记录
        private string _ProduceSerialNumber;    //出品单号
        /// <summary>
        /// Taken from the first detail's IsCanceled, at the same point where the cancel-user label
        /// is chosen.
        /// </summary>
        private bool _IsCancelPrint;
        /// <summary>
        /// Taken from the first detail; when true the whole slip is a present slip, which changes
        /// the title text, the pay-mode text and which rows count toward the total.
        /// </summary>
        private bool _IsPresent;

        /// <summary>
        /// Supplies the site name shown in the header and the ComputerName used to pick the
        /// printer.
        /// </summary>
        private cylerel.galbezo.dal.BaProduceSiteEx _ProduceSite;

        /// <summary>
        /// Vertical drawing cursor in hundredths of an inch, shared by DrawTitle, DrawContext and
        /// DrawBottom within one page render; printDoc_BeginPrint resets it to 0.
        /// </summary>
        private int _YPoint = 0;
        /// <summary>
        /// Sum of the counted rows' SubTotal, built in DrawContext and printed by the 金额合计 footer
        /// item, so DrawContext must run before DrawBottom.
        /// </summary>
        private decimal _SumAmount = 0;

        /// <summary>
        /// One document shared by both dialogs; Print wires it up again on every call.
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();
        private PrintDialog printDlg = new PrintDialog();
        private PrintPreviewDialog printPreDlg = new PrintPreviewDialog();

        #region Paper Parameter

        //纸的参数
        private PtPaperEx _Paper = new PtPaperEx();

        /// <summary>
        /// Filled once by InitPrintParameter according to each item's Position value; items with
        /// any other Position are not kept in any list.
        /// </summary>
        List<PtItemEx> _ListTitles = new List<PtItemEx>();
        List<PtItemEx> _ListContexts = new List<PtItemEx>();
        List<PtItemEx> _ListBottoms = new List<PtItemEx>();

        //主题色
        private Pen _pen = new Pen(Color.Black, 1.5f);  //画笔
        /// <summary>
        /// Default font used only by the DrawString overloads and 写字; layout items get their font
        /// from GetFont instead.
        /// </summary>
        private Font _font = new Font("宋体", 9);       //字体
        private Brush _brush = Brushes.Black;       //画刷
        #endregion


        #region 纸参数
        /// <summary>
        /// Exposed through PaperWidth and PaperHeight; the page size set in Print comes from
        /// _Paper.PaperWidth and _Paper.PaperHeight.
        /// </summary>
        private int _PaperWidth = 76; //纸张宽度（毫米）
        private int _PaperHeight = 297; //纸张高度（毫米）
        #endregion

        /// <summary>
        /// 出品单构造函数
        /// </summary>
        /// <param name="details">需要打印的订单数据</param>
        public PrintProduceMain(cylerel.galbezo.dal.OpOrderDetailEx[] details, string produceSerialNumber,BaProduceSiteEx produceSite)
        {
            this._OrderDetails = details;
            // Rejects null or empty input before index 0 is read below.
            if (this._OrderDetails == null || this._OrderDetails.Length == 0)
            {
                throw new Exception("没有要打印的数据!");
            }
            _ProduceSerialNumber = produceSerialNumber;

            // The first detail stands for the whole batch: its order, user names and flags are
            // used for every row.
            this._Order = _OrderDetails[0].Order;

            // Label precedence is canceled, then present, then ordinary, because each later check
            // overwrites the earlier one; a canceled present detail shows the cancel user.
            _OrderUser = "落单人:" + _OrderDetails[0].OrderUserName;
            if (this._OrderDetails[0].IsPresent)
            {
                _OrderUser = "赠送人:" + _OrderDetails[0].OrderUserName;
            }
            //取消订单
            if (this._OrderDetails[0].IsCanceled)
            {
                _OrderUser = "取消人:" + _OrderDetails[0].CancelUserName;
            }

            _IsCancelPrint = this._OrderDetails[0].IsCanceled;
            _IsPresent = this._OrderDetails[0].IsPresent;

            // The room is loaded by the order's RoomID, and the open-room record is then loaded by
            // that room's RoomOpCode, so the room load must come first.
            this._Room = new cylerel.galbezo.dal.RmRoomEx() { ID = _Order.RoomID };
            this._Room.Load();

            this._OpenRoom = new cylerel.galbezo.dal.OpOpenRoomEx() { OpCode = _Room.RoomOpCode };
            this._OpenRoom.Load("OpCode");

            this._ProduceSite = produceSite;

            InitPrintParameter();
        }
        private void InitPrintParameter()
        {
            // Paper settings and layout items are both selected by the CPZD print type; Load and
            // LoadAll receive the names of the fields set just before them.
            _Paper.PrintType = "CPZD";
            _Paper.Load("PrintType");

            PtItemEx itemCondition = new PtItemEx();
            itemCondition.PrintType = "CPZD";
            itemCondition.IsPrint = true;
            PtItemEx[] items = itemCondition.LoadAll("PrintType","IsPrint");
            // If nothing is returned, all three lists stay empty and the matching Draw methods
            // return without drawing.
            if (items != null)
            {
                PtItemEx[] itemTitles = items.Where(item => item.Position == "头部").ToArrayEx();
                PtItemEx[] itemContexts = items.Where(item => item.Position == "内容").ToArrayEx();
                PtItemEx[] itemBottoms = items.Where(item => item.Position == "底部").ToArrayEx();
                if (itemTitles != null)
                {
                    _ListTitles.AddRange(itemTitles);
                }
                if (itemContexts != null)
                {
                    _ListContexts.AddRange(itemContexts);
                }
                if (itemBottoms != null)
                {
                    _ListBottoms.AddRange(itemBottoms);
                }
            }
        }


        #region 获取或设置出品单参数
        public Pen pen //画笔
        {
            get { return _pen; }
            set { _pen = value; }
        }
        public Font font //字体
        {
            get { return _font; }
            set { _font = value; }
        }
        public Brush brush //画刷
        {
            get { return _brush; }
            set { _brush = value; }
        }
        public int PaperWidth //纸张宽度（毫米）
        {
            get { return _PaperWidth; }
            set { _PaperWidth = value; }
        }
        public int PaperHeight //纸张高度（毫米）
        {
            get { return _PaperHeight; }
            set { _PaperHeight = value; }
        }
        #endregion
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="isPrint"></param>
        private void Print(bool isPrint)
        {

            // Both dialogs share printDoc, so preview and print render identically through
            // OnPrintPage.
            this.printDlg.Document = this.printDoc;
            this.printPreDlg.Document = this.printDoc;

            printDlg.AllowSomePages = true;
            printDlg.PrinterSettings.MinimumPage = 1;
            printDlg.PrinterSettings.FromPage = 1;

            // Prefers an installed printer whose name equals the site's ComputerName, and
            // otherwise keeps the document's current printer.
            printDlg.PrinterSettings.PrinterName = GetPrintName(this.printDlg, _ProduceSite.ComputerName);

            PaperSource paper = new PaperSource();
            paper.SourceName = "人工送纸";
            paper.RawKind = (int)PaperSourceKind.Manual;
            this.printDoc.DefaultPageSettings.PaperSource = paper; //设置打印纸张来源的人工送纸

            PaperSize paperSize = new PaperSize();
            paperSize.PaperName = "";
            paperSize.RawKind = 120;
            // Width and height come from _Paper in millimetres; for example, 76 mm becomes
            // MM2Atom(76) = 299 hundredths of an inch.
            paperSize.Width = MM2Atom(_Paper.PaperWidth);//设置纸张宽度
            paperSize.Height = MM2Atom(_Paper.PaperHeight);//设置纸张高度
            this.printDoc.DefaultPageSettings.PaperSize = paperSize;//设置系统打印机默认纸张大小

            int margin = _Paper.Margin;
            Margins printMargins;
            // Margin 0 keeps the printer's default margins; otherwise Margin sets left and right,
            // and SpaceTop and SpaceBottom set top and bottom, e.g. a Margin of 3 gives 12 units
            // on each side.
            if (margin == 0)//使用打印机默认的边距
            {
                printMargins = printDoc.PrinterSettings.DefaultPageSettings.Margins;
            }
            else
            {
                printMargins = new Margins(MM2Atom(margin), MM2Atom(margin), MM2Atom(_Paper.SpaceTop), MM2Atom(_Paper.SpaceBottom));
            }
            printDoc.DefaultPageSettings.Margins = printMargins;
            printDoc.DocumentName = "收款单" + _Order.ID;

            // The handlers are detached and attached again on every Print call, so calling Print or
            // Preview more than once on one instance keeps each handler subscribed only once.
            this.printDoc.PrintPage -= new PrintPageEventHandler(OnPrintPage);
            this.printDoc.BeginPrint -= new PrintEventHandler(printDoc_BeginPrint);
            this.printDoc.PrintPage += new PrintPageEventHandler(OnPrintPage);
            this.printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);

            // isPrint false shows the maximized preview dialog; true sends the document straight
            // to the chosen printer without showing printDlg.
            if (!isPrint)
            {
                Form frm = printPreDlg;
                frm.WindowState = FormWindowState.Maximized;
                printPreDlg.ShowDialog();
            }
            else
            {
                printDoc.Print();
            }
        }

        /// <summary>
        /// 根据关键字，从所有的打印机中找到对应的打印机
        /// </summary>
        /// <param name="printDlg"></param>
        /// <param name="keyName"></param>
        /// <returns></returns>
        private string GetPrintName(PrintDialog printDlg, string keyName)
        {
            foreach (string p in PrinterSettings.InstalledPrinters)
            {
                // string.Equals is an exact, case-sensitive match; a null keyName matches nothing
                // and falls through to the current printer.
                if (p.Equals(keyName))
                {
                    return p;
                }
            }
            return printDoc.PrinterSettings.PrinterName;
        }
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Runs at the start of every print or preview render, so a second render of the same
            // instance starts from the top with a zero total.
            _YPoint = 0;
            _SumAmount = 0;
        }
        /// <summary>
        /// 打印
        /// </summary>
        public void Print()
        {
            this.Print(true);
        }

        /// <summary>
        /// 打印预览
        /// </summary>
        public void Preview()
        {
            this.Print(false);
        }

        /// <summary>
        /// 打印事件
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="ppea"></param>
        private void OnPrintPage(Object obj, PrintPageEventArgs ppea)
        {
            Graphics grfx = ppea.Graphics;
            this.DrawPrintGraphic(grfx);
            // The whole slip goes on a single page; anything drawn below the page's printable
            // height is not continued on another page.
            ppea.HasMorePages = false;
        }


        #region 打印方法
        /// <summary>
        /// 画出收款订单打印图形
        /// </summary>
        /// <param name="grfx">Graphics对象</param>
        public void DrawPrintGraphic(Graphics grfx)
        {
            // Order matters: DrawTitle sets the starting _YPoint, DrawContext advances it and
            // fills _SumAmount, and DrawBottom draws relative to the result.
            this.DrawTitle(grfx);
            this.DrawContext(grfx);
            this.DrawBottom(grfx);
        }
        private void DrawTitle(Graphics grfx)
        {
            if (_ListTitles.Count == 0) return;
            // Header items sit at absolute mm coordinates; _YPoint ends at the lowest point
            // reached, either a divider's Y or a text's Y plus its font height, and barcodes do
            // not move it.
            foreach (PtItemEx t in _ListTitles)
            {
                if (t.Name == "分割线")
                {
                    PaintRowLine(new Pen(Color.Black, 1.5f), grfx, MM2Atom(t.X), MM2Atom(t.X) + t.Width, MM2Atom(t.Y));
                    _YPoint = Math.Max(_YPoint, MM2Atom(t.Y));
                    continue;
                }
                else if (t.Name == "条形码")
                {
                    string content = GetHeaderValue(t);
                    BarCode bCode = new BarCode();
                    // The barcode content comes from the 条形码 case of GetHeaderValue.
                    bCode.Draw128Code(grfx, content, MM2Atom(t.X), MM2Atom(t.Y),t.Width, (int)t.FontSize);
                }
                else
                {
                    string content = GetHeaderValue(t);
                    Font font = GetFont(t);
                    grfx.DrawString(content, font, Brushes.Black, MM2Atom(t.X), MM2Atom(t.Y));
                    _YPoint = Math.Max(_YPoint, MM2Atom(t.Y) + font.Height);
                }
            }
        }

        /// <summary>
        /// Maps a header item's Field to its text; any unrecognized field prints the item's Name as
        /// a static label.
        /// </summary>
        private string GetHeaderValue(PtItemEx t)
        {
            string s = "";
            switch (t.Field)
            {
                case "出品点":
                    s = _ProduceSite.ProduceSiteName;
                    break;
                case "总单号":
                    s = t.Name + ":" + _Order.ID;
                    break;
                case "收款单":
                    s = t.Name;
                    if (this._IsPresent)
                        s = "赠送单";
                    break;
                case "房台":
                    s = _Room.RoomName;
                    break;
                case "付款方式":
                    s = t.Name + "：" + _Order.PayModeName;
                    if (this._IsPresent)
                        s = t.Name;
                    break;
                case "条形码":
                    // Uses "F" plus the produce serial number when one was given, and otherwise
                    // "M" plus the order ID; e.g. order 1024 with no serial number gives M1024.
                    if (_ProduceSerialNumber.IsEmptyOrNull())
                        s = "M" + _Order.ID.ToString();
                    else
                        s = "F" + _ProduceSerialNumber;
                    break;
                default:
                    s = t.Name;
                    break;
            }
            return s;
        }

        private void DrawContext(Graphics grfx)
        {
            if (_ListContexts == null || _ListContexts.Count == 0) return;
            // Starts half a content row below the header, then draws the column headings (the item
            // Names) on that line at each item's X, ignoring its Y.
            _YPoint += MM2Atom(_Paper.ContextRowHeight * 0.5f);
            //绘制摘要
            foreach (PtItemEx t in _ListContexts)
            {
                string text = t.Name;
                Font font = GetFont(t);
                Brush brush = Brushes.Black;
                grfx.DrawString(text, font, brush, MM2Atom(t.X), _YPoint);
            }
            //绘制内容
            int xuhao = 1;

            foreach (cylerel.galbezo.dal.OpOrderDetailEx dataItem in _OrderDetails)
            {
                // On a present slip every row is counted; otherwise only non-present rows are. For
                // example, rows of 30 and a present 20 total 30 normally and 50 on a present slip.
                if (this._IsPresent || !dataItem.IsPresent)
                    _SumAmount += dataItem.SubTotal;

                // Each detail moves down one full ContextRowHeight before its columns are drawn at
                // _YPoint plus each item's Y offset.
                _YPoint += MM2Atom(_Paper.ContextRowHeight);
                int strHeight = 0;
                for (int j = 0; j < _ListContexts.Count; j++)
                {
                    PtItemEx t = _ListContexts[j];
                    // A detail without an OrderSerialNumber (an item of a set meal) leaves the
                    // sequence-number column blank.
                    if (dataItem.OrderSerialNumber.IsEmptyOrNull() && t.Field == "序号") continue;
                    string text = GetDataValue(t, dataItem, xuhao);

                    Font font = GetFont(t);
                    Brush brush = Brushes.Black;
                    // The goods column wraps within t.Width; any measured height beyond one row is
                    // kept in strHeight and added after the row, so the next row does not overlap
                    // it.
                    if (t.Field == "菜品")
                    {
                        SizeF size = grfx.MeasureString(text, font, t.Width);
                        RectangleF rect = new RectangleF(new PointF(MM2Atom(t.X), _YPoint + MM2Atom(t.Y)), size);

                        StringFormat format = new StringFormat();
                        format.Alignment = StringAlignment.Near;
                        grfx.DrawString(text, font, brush, rect);
                        // For example, a ContextRowHeight of 5 mm is 20 units, so a wrapped name
                        // measuring 34 units leaves strHeight at 14.
                        if (size.Height > MM2Atom(_Paper.ContextRowHeight))
                        {
                            strHeight = ((float)(size.Height - MM2Atom(_Paper.ContextRowHeight))).ToInt32();
                        }
                    }
                    else
                    {
                        grfx.DrawString(text, font, brush, MM2Atom(t.X), (_YPoint + MM2Atom(t.Y)));
                    }
                }

                _YPoint += strHeight;
                // xuhao only advances past lines that carry an OrderSerialNumber, so the numbers
                // stay consecutive.
                if (!dataItem.OrderSerialNumber.IsEmptyOrNull())
                    xuhao++;
            }
        }
        /// <summary>
        /// Unknown fields return an empty string. For a present detail the 小计 column shows
        /// OrderUserName instead of an amount, and remarks, when present, follow the goods name in
        /// parentheses.
        /// </summary>
        private string GetDataValue(PtItemEx t, OpOrderDetailEx data, int xuhao)
        {
            string s = "";
            switch (t.Field)
            {
                case "序号":
                    s = xuhao.ToString();
                    break;
                case "菜品":
                    s = data.Goods.GoodsName;
                    if (!data.Remarks.IsEmptyOrNull())
                        s = s + "(" + data.Remarks + ")";
                    break;
                case "单价":
                    decimal price = data.Price;
                    s = price.ToString();
                    break;
                case "数量":
                    // Count and unit are joined with no separator.
                    s = data.GoodsCount.ToString() + data.Goods.Unit;
                    break;
                case "小计":
                    if (data.IsPresent)
                        s = data.OrderUserName;
                    else
                        s = data.SubTotal.ToString();
                    break;
            }


            return s;
        }
        private void DrawBottom(Graphics grfx)
        {
            if (_ListBottoms == null || _ListBottoms.Count == 0) return;
            // Footer items are drawn from last to first, each at its Y offset below the final
            // _YPoint, so the footer follows however many rows were drawn; the drawing order only
            // decides which overlapping item paints on top.
            for (int i = _ListBottoms.Count - 1; i > -1; i--)
            {
                PtItemEx t = _ListBottoms[i];
                if (t.Name == "分割线")
                {
                    PaintRowLine(new Pen(Color.Black, 1.5f), grfx, MM2Atom(t.X), MM2Atom(t.X) + t.Width, MM2Atom(t.Y) + _YPoint);
                    continue;
                }
                else
                {
                    string content = GetBottomValue(t);
                    Font font = GetFont(t);
                    Brush brush = Brushes.Black;
                    grfx.DrawString(content, font, brush, MM2Atom(t.X), (_YPoint + MM2Atom(t.Y)));
                }
            }
        }
        /// <summary>
        /// Unknown fields give an empty string, unlike the header, which falls back to Name.
        /// </summary>
        private string GetBottomValue(PtItemEx t)
        {
            string s = "";
            switch (t.Field)
            {
                case "金额合计":
                    // _SumAmount only holds the right total after DrawContext has run in the same
                    // render.
                    s = t.Name + ":" + _SumAmount;
                    break;
                case "收款人":
                    s = t.Name + ":" + StringExtend.DropNullAndEmpty(_Order.CashUserName);
                    break;
                case "收款时间":
                    // A null CashTime prints the label with nothing after the colon.
                    s = t.Name + ":" + (_Order.CashTime == null ? "" : ((DateTime)_Order.CashTime).ToString("yyyy-MM-dd HH:mm"));
                    break;
                case "点单人":
                    s = _OrderUser;
                    break;
                case "出品时间":
                    // Uses the time of rendering, so a preview and a later print can show
                    // different times.
                    s = t.Name + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    break;
                case "落单时间":
                    s = t.Name + ":" + _Order.CreateTime.ToString("yyyy-MM-dd HH:mm");
                    break;

            }
            return s;
        }


        /// <summary>
        /// Creates a new Font on each call from the item's name and size, adding bold and underline
        /// when those flags are set.
        /// </summary>
        private Font GetFont(PtItemEx p)
        {
            string fontName = p.FontName;
            float fontSize = (float)p.FontSize;

            FontStyle fs = FontStyle.Regular;
            if (p.FontBold) fs |= FontStyle.Bold;
            if (p.FontUnderline) fs |= FontStyle.Underline;

            Font font = new Font(fontName, fontSize, fs);
            return font;
        }

        /// <summary>
        /// Moves the cursor down by 7 mm, which is MM2Atom(7) = 28 units.
        /// </summary>
        private void MoveYPoint()
        {
            MoveYPoint(7);
        }

        private void MoveYPoint(int height)
        {
            _YPoint += MM2Atom(height);
        }

        /// <summary>
        /// Only the first point of the array is used.
        /// </summary>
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
        /// Converts the mm arguments and writes them into point[0] and point[1], so point needs at
        /// least two elements and is modified in place.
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
        /// Takes coordinates already in page units and draws with the pen property; unlike
        /// PaintColumnLine it does no mm conversion.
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
            grfx.DrawString(txt, _font, _brush, x, y);
        }

        /// <summary>
        /// Converts millimetres to hundredths of an inch by dividing by 0.254 and rounding to the
        /// nearest integer, e.g. 10 mm gives 39.37, returned as 39.
        /// </summary>
        private int MM2Atom(float mm)
        {
            return Convert.ToInt32(mm / (25.4f / 100f));
        }

        /// <summary>
        /// Reverses MM2Atom without rounding, e.g. 39 gives about 9.906 mm, so a round trip can
        /// lose up to half a unit.
        /// </summary>
        private float Atom2MM(int dot)
        {
            return dot * (25.4f / 100f);
        }
        #endregion
    }
}
