/*
 * Prints or previews a one-page pick-up slip for stored drinks, built from an OpPickBeerEx record.
 * The constructor loads the producing site and the "PickBeer" paper and item configuration. Print
 * and Preview share one routine: it sets the printer, paper and margins on a PrintDocument, then
 * either prints or opens a maximized preview. At BeginPrint the configured header items are copied
 * into a working list. The page handler draws each item as a separator line or as labelled text at
 * its configured position, then empties the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data;
using cylerel.galbezo.dal;

namespace cylerel.galbezo.print
{
    public class PrintBeerPick
    {
        #region 变量
        private PrintDocument printDoc = new PrintDocument();
        private PrintDialog printDlg = new PrintDialog();
        private PrintPreviewDialog printPreDlg = new PrintPreviewDialog();
        /// <summary>
        /// Paper width, height, margins and row height in millimetres, loaded for print type
        /// "PickBeer" in InitPrintParameter.
        /// </summary>
        private PtPaperEx _Paper;    //打印配置信息
        /// <summary>
        /// Configured items whose Position is "头部". It stays null when no items load, and then
        /// nothing is drawn on the page.
        /// </summary>
        private PtItemEx[] _PrintTitle;//标题打印
        //打印信息
        private Int32 _RowHeight = 10;   //设置行高
        private Int32 _XPoint;
        private Int32 _YPoint;
        //打印单据存酒
        private OpPickBeerEx _PickBeer;
        /// <summary>
        /// Working copy filled from _PrintTitle at each BeginPrint and cleared once the page is
        /// drawn, so each print or preview run starts again from the configured items.
        /// </summary>
        private List<PtItemEx> _ListTitles = new List<PtItemEx>();
        /// <summary>
        /// Loaded by the stored record's ProduceSiteID; its ComputerName is used to choose the
        /// printer.
        /// </summary>
        private BaProduceSiteEx _ProduceSite;
        //打印完成/生成套打文件完成
        private bool _PrintEnded;

        private Int32 _Height;
        private Int32 _Width;
        #endregion

        #region 初始化
        /// <summary>
        /// The record and its KeepBeer are dereferenced here, so both must be non-null.
        /// InitPrintParameter must run before the conversions below, because they read _Paper.
        /// </summary>
        public PrintBeerPick(OpPickBeerEx pick)
        {
            _PickBeer = pick;
            _ProduceSite = new BaProduceSiteEx() { ID = _PickBeer.KeepBeer.ProduceSiteID };
            _ProduceSite.Load();
            InitPrintParameter();
            //参数
            _RowHeight = MM2Atom(_Paper.ContextRowHeight);
            //设置打印大小
            _Height = MM2Atom(_Paper.PaperHeight);
            _Width = MM2Atom(_Paper.PaperWidth);
        }
        private void InitPrintParameter()
        {
            //加载纸张
            _Paper = new PtPaperEx();
            // The property values set before Load and LoadAll are the ones whose names are passed
            // to those calls.
            _Paper.PrintType = "PickBeer";
            _Paper.Load("PrintType");
            //加载标题
            PtItemEx _PrintParameter = new PtItemEx();
            _PrintParameter.PrintType = "PickBeer";
            _PrintParameter.IsPrint = true;
            PtItemEx[] _SourceTitle = _PrintParameter.LoadAll("PrintType", "IsPrint");
            if (_SourceTitle != null)
            {
                //1获取头部输出的项目
                _PrintTitle = _SourceTitle.Where(item => item.Position == "头部").ToArrayEx();
            }
        }
        #endregion
        #region 打印设置
        /// <summary>
        /// When isPrint is true the document goes straight to the printer; when it is false the
        /// preview dialog opens instead.
        /// </summary>
        private void Print(bool isPrint)
        {
            printDlg.Document = printDoc;
            printPreDlg.Document = printDoc;
            printDlg.AllowSomePages = true;
            printDlg.PrinterSettings.MinimumPage = 1;
            printDlg.PrinterSettings.FromPage = 1;
            // Chooses the installed printer whose name equals the site's ComputerName.
            printDlg.PrinterSettings.PrinterName = this.GetPrintName(printDlg, _ProduceSite.ComputerName);
            PaperSource ps = new PaperSource();
            ps.SourceName = "人工送纸";
            ps.RawKind = (int)PaperSourceKind.Manual;
            printDoc.DefaultPageSettings.PaperSource = ps;
            // Custom paper size built from the configured millimetres. For example, 80 mm wide
            // becomes 80 / 0.254 = 314.96, rounded to 315 hundredths of an inch.
            PaperSize pz = new PaperSize();
            pz.PaperName = "";
            pz.RawKind = 120;
            pz.Width = MM2Atom(_Paper.PaperWidth);
            pz.Height = MM2Atom(_Paper.PaperHeight);
            printDoc.DefaultPageSettings.PaperSize = pz;
            int m = _Paper.Margin;
            // A Margin of 0 falls back to the printer's default margins. Otherwise left and right
            // both use Margin, top uses SpaceTop and bottom uses SpaceBottom.
            Margins ms = m == 0 ? printDoc.PrinterSettings.DefaultPageSettings.Margins :
                new Margins(MM2Atom(_Paper.Margin), MM2Atom(m), MM2Atom(_Paper.SpaceTop), MM2Atom(_Paper.SpaceBottom));
            printDoc.DefaultPageSettings.Margins = ms;
            printDoc.DocumentName = "酒单打印";
            // 绑定OnPrintPage事件
            printDoc.PrintPage -= new PrintPageEventHandler(OnPrintPage);
            printDoc.BeginPrint -= new PrintEventHandler(this.printDoc_BeginPrint);
            printDoc.EndPrint -= new PrintEventHandler(this.printDoc_EndPrint);
            printDoc.PrintPage += new PrintPageEventHandler(OnPrintPage);
            printDoc.BeginPrint += new PrintEventHandler(this.printDoc_BeginPrint);
            printDoc.EndPrint += new PrintEventHandler(this.printDoc_EndPrint);
            if (!isPrint)
            {
                // Cast to Form so the window state can be set and the preview shows maximized.
                Form form = printPreDlg;
                form.WindowState = FormWindowState.Maximized;
                printPreDlg.ShowDialog();
            }
            else
            {
                printDoc.Print();
            }

        }
        /// <summary>
        /// The comparison is exact and case-sensitive. When no installed printer matches, the
        /// document's current printer name is returned unchanged.
        /// </summary>
        private string GetPrintName(PrintDialog printDlg, string keyName)
        {
            foreach (string strPrinterName in PrinterSettings.InstalledPrinters)
            {
                if (strPrinterName.Equals(keyName))
                {
                    return strPrinterName;
                }
            }
            return printDoc.PrinterSettings.PrinterName;
        }
        /// <summary>
        /// Refills the working list each time printing starts. Both preview rendering and real
        /// printing raise this event.
        /// </summary>
        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            if (_PrintTitle != null)
            {
                _ListTitles.AddRange(_PrintTitle);
            }
        }
        private void printDoc_EndPrint(object sender, PrintEventArgs e)
        {
        }
        #endregion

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
        //打印事件
        private void OnPrintPage(object obj, PrintPageEventArgs ppea)
        {
            // The page starts from the origin. Only one page is ever produced, because
            // HasMorePages is set to false.
            _XPoint = 0;
            _YPoint = 0;
            Graphics grfx = ppea.Graphics;
            DrawPrintGraphic(grfx);
            ppea.HasMorePages = false;
        }
        /// <summary>
        /// 绘制存酒取酒
        /// </summary>
        /// <param name="grfx"></param>
        public void DrawPrintGraphic(Graphics grfx)
        {
            DrawPickBeer(grfx);
        }
        private void DrawPickBeer(Graphics grfx)
        {
            if (_PickBeer == null)
            {
                return;
            }
            // Items are drawn in the order they were loaded. A "分割线" item becomes a horizontal
            // line at its Y, starting at its converted X. Its Width is added to that start as
            // given, without conversion.
            foreach (PtItemEx title in _ListTitles)
            {
                if (title.Name == "分割线")
                {
                    PaintRowLine(new Pen(Color.Black, 1.5f), grfx, MM2Atom(title.X), MM2Atom(title.X) + title.Width, MM2Atom(title.Y));
                    continue;
                }
                string text = GetHeaderValue(title);
                // Font and text come from the item's own settings. The text is built by
                // GetHeaderValue from the pick record.
                Font f = GetFont(title);
                Brush b = Brushes.Black;
                // Remarks are drawn into a rectangle measured with Width as the maximum line
                // width, so long text wraps. Other items are drawn unbounded from their point.
                if (title.Field == "备注")
                {
                    SizeF sizeF = grfx.MeasureString(text, f, title.Width);
                    RectangleF rectangle = new RectangleF(new PointF(MM2Atom(title.X), MM2Atom(title.Y)), sizeF);
                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Near;
                    grfx.DrawString(text, f, b, rectangle);
                }
                else
                {
                    grfx.DrawString(text, f, b, MM2Atom(title.X), MM2Atom(title.Y));
                }

            }
            // Emptied after drawing; BeginPrint refills it for the next run.
            _ListTitles.Clear();
        }
        /// <summary>
        /// Maps an item's Field to its text. Most cases give the item's Name, a full-width colon,
        /// and a value from the pick or its stored record; for example, Name "数量", PickNum 2 and
        /// Unit "瓶" give "数量：2瓶". "打印时间" prints only the current time with no label. "取酒单" and any
        /// unknown Field print the Name alone.
        /// </summary>
        private string GetHeaderValue(PtItemEx t)
        {
            string text = "";
            switch (t.Field)
            {
                case "取酒单":
                    text = t.Name;
                    break;
                case "打印时间":
                    DateTime dt = DateTime.Now;
                    text = dt.ToString("yyyy-MM-dd HH:mm");
                    break;
                case "存酒卡号":
                    text = t.Name + "：" + _PickBeer.KeepBeer.KeepNo;
                    break;
                case "存酒酒水":
                    text = t.Name + "：" + _PickBeer.GoodsName;
                    break;
                case "数量":
                    text = t.Name + "：" + _PickBeer.PickNum + _PickBeer.Unit;
                    break;
                case "剩余数量":
                    text = t.Name + "：" + _PickBeer.KeepBeer.RemainNum;
                    break;
                case "存酒日期":
                    text = t.Name + "：" + _PickBeer.KeepBeer.KeepDate.ToString("yyyy-MM-dd");
                    break;
                case "过期日期":
                    text = t.Name + "：" + _PickBeer.KeepBeer.ExpireDate.ToString("yyyy-MM-dd");
                    break;
                case "存酒房":
                    text = t.Name + "：" + _PickBeer.KeepBeer.RoomName.DropNullAndEmpty();
                    break;
                case "订房人":
                    text = t.Name + "：" + _PickBeer.KeepBeer.ReservationUser.DropNullAndEmpty();
                    break;
                case "存酒人":
                    text = t.Name + "：" + _PickBeer.KeepBeer.DutyUser;
                    break;
                case "取酒人":
                    text = t.Name + "：" + _PickBeer.DutyUser;
                    break;
                case "操作时间":
                    text = t.Name + "：" + _PickBeer.PickDate.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                case "房号":
                    text = t.Name + "：" + _PickBeer.RoomName;
                    break;
                case "客人":
                    text = t.Name + "：" + _PickBeer.KeepBeer.Customer;
                    break;
                case "电话":
                    text = t.Name + "：" + _PickBeer.KeepBeer.Telphone;
                    break;
                case "取酒点":
                    text = t.Name + "：" + _PickBeer.KeepBeer.ProduceSite;
                    break;
                case "备注":
                    text = t.Name + "：" + _PickBeer.Remarks;
                    break;
                default:
                    text = t.Name;
                    break;
            }
            return text;
        }
        #region 绘制线条
        /// <summary>
        /// 打印行线条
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
        /// 打印列线条
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="point"></param>
        /// <param name="grfx"></param>
        /// <param name="x"></param>
        /// <param name="yStart"></param>
        /// <param name="yEnd"></param>
        private void PaintColumnLine(Pen pen, PointF[] point, Graphics grfx, float x, float yStart, float yEnd)
        {
            point[0].X = MM2Atom(x);
            point[0].Y = MM2Atom(yStart);
            point[1].X = MM2Atom(x);
            point[1].Y = MM2Atom(yEnd);
            grfx.DrawLine(pen, point[0], point[1]);
        }
        #endregion
        //毫米转换成打印点数
        private Int32 MM2Atom(float mm)
        {
            float mm_inch = 25.4f;
            float point_mm = mm_inch / 100F;
            return Convert.ToInt32(mm / point_mm);
        }
        //打印点数转换成毫米
        private float Atom2MM(Int32 dot)
        {
            float mm_inch = 25.4f;
            float point_mm = mm_inch / 100F;
            return dot * point_mm;
        }
        /// <summary>
        /// 获取字体
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Font GetFont(PtItemEx p)
        {
            string fontFamily = p.FontName;
            float emSize = (float)p.FontSize;
            FontStyle style = FontStyle.Regular;
            if (p.FontBold)
            {
                style |= FontStyle.Bold;
            }
            if (p.FontUnderline)
            {
                style |= FontStyle.Underline;
            }
            return new Font(fontFamily, emSize, style);
        }
    }
}
