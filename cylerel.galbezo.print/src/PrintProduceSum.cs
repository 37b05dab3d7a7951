/*
 * Prints or previews a summary sheet of produced items for one production site through
 * System.Drawing printing. The constructor stores the rows and loads the paper settings. Print or
 * Preview then sets up the shared PrintDocument with the printer, manual feed, a custom paper size
 * and margins, and starts the job. BeginPrint loads the layout items, splits them into header,
 * content and bottom lists, and refills a queue with the rows. Each PrintPage call draws the
 * header, the column names and as many queued rows as fit, and only the bottom section ends
 * paging. Layout values are in millimetres and MM2Atom turns them into hundredths of an inch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using System.Drawing;
using cylerel.galbezo.dal;
using System.Windows.Forms;

namespace cylerel.galbezo.print
{
    public class PrintProduceSum
    {
        /// <summary>
        /// Only DrawBottom sets this flag, and OnPrintPage reads it to decide HasMorePages.
        /// </summary>
        bool _PrintEnded = false;
        List<string[]> _PrintData;//存放打印的数据
        /// <summary>
        /// Rebuilt from _PrintData on every BeginPrint, so a preview followed by a print starts
        /// again at the first row; each page dequeues the rows it draws.
        /// </summary>
        Queue<string[]> _PrintDataQueue;
        /// <summary>
        /// One document serves both the print dialog and the preview dialog, so both produce the
        /// same pages.
        /// </summary>
        System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
        PrintDialog printDlg = new PrintDialog();
        PrintPreviewDialog printPreDlg = new PrintPreviewDialog();

        /// <summary>
        /// Paper layout in millimetres, loaded in InitPrintParameter before any printing.
        /// </summary>
        PtPaperEx _Paper = new PtPaperEx();
        /// <summary>
        /// These three lists are filled in BeginPrint according to each item's Position value:
        /// header, content columns and bottom.
        /// </summary>
        List<PtItemEx> _ListTitles = new List<PtItemEx>();
        List<PtItemEx> _ListContexts = new List<PtItemEx>();
        List<PtItemEx> _ListBottoms = new List<PtItemEx>();
        BaProduceSiteEx _ProduceSite = null;

        /// <summary>
        /// The default of 20 is replaced in InitPrintParameter by the configured row height, e.g. 5
        /// mm gives 5 / 0.254 = 19.7, rounded to 20.
        /// </summary>
        int _RowHeight = 20;//明细每一行的行高
        /// <summary>
        /// Vertical drawing cursor in hundredths of an inch; it is reset to 0 at the start of each
        /// page.
        /// </summary>
        int _YPoint = 0;

        /// <summary>
        /// Throws on a null or empty list. produceSite is not checked here, but Print and
        /// GetHeaderValue read from it.
        /// </summary>
        public PrintProduceSum(List<string[]> lst, BaProduceSiteEx produceSite)
        {
            if (lst == null || lst.Count == 0)
            {
                throw new Exception("没有要打印的数据!");
            }

            this._PrintData = lst;
            this._ProduceSite = produceSite;

            this.InitPrintParameter();
        }

        /// <summary>
        /// 初始化打印参数
        /// </summary>
        private void InitPrintParameter()
        {
            //1.获取打印页面参数
            _Paper.PrintType = "CPDHZ";
            _Paper.Load("PrintType");

            //2.设置行高
            _RowHeight = MM2Atom(_Paper.ContextRowHeight);
        }

        private void Print(bool isPrint)
        {
            printDlg.Document = printDoc;
            printPreDlg.Document = printDoc;

            printDlg.AllowSomePages = true;
            printDlg.PrinterSettings.MinimumPage = 1;
            printDlg.PrinterSettings.FromPage = 1;
            // Uses the installed printer whose name equals the site's ComputerName, otherwise the
            // document's current printer.
            printDlg.PrinterSettings.PrinterName = this.GetPrintName(printDlg,this._ProduceSite.ComputerName);

            //获取打印机打印机纸来源名称
            PaperSource paperSource = new PaperSource();
            // Sets a manual paper feed as the default paper source for every page.
            paperSource.SourceName = "人工送纸";
	        paperSource.RawKind = (int)PaperSourceKind.Manual;
	        printDoc.DefaultPageSettings.PaperSource = paperSource;

            //设置纸张大小
            System.Drawing.Printing.PaperSize paperSize = new System.Drawing.Printing.PaperSize();
            paperSize.PaperName =  "";
	        paperSize.RawKind = 120;
	        // The custom paper size comes from the configured width and height, e.g. 80 mm becomes
	        // 80 / 0.254 = 315 hundredths of an inch.
	        paperSize.Width =this.MM2Atom(_Paper.PaperWidth);
	        paperSize.Height = this.MM2Atom(_Paper.PaperHeight);
	        printDoc.DefaultPageSettings.PaperSize = paperSize;

            //设置打印页面边距
            int margin = _Paper.Margin;
	        System.Drawing.Printing.Margins margins;
	        // A margin of 0 keeps the printer's default margins. Any other value sets left and
	        // right from Margin, and top and bottom from SpaceTop and SpaceBottom; a 5 mm margin
	        // gives 20 on each side.
	        if(margin ==0)
	        {
                margins = printDoc.PrinterSettings.DefaultPageSettings.Margins;
	        }
	        else
	        {
                margins = new Margins(MM2Atom(margin)/*left*/, MM2Atom(margin)/*right*/, 
			       MM2Atom(_Paper.SpaceTop)/*top*/, MM2Atom(_Paper.SpaceBottom)/*bottom*/);
           }
	        printDoc.DefaultPageSettings.Margins = margins;

            //设置将要打印的文件名称
            printDoc.DocumentName = "出品汇总单";
            // The handlers are detached before they are added, so calling Print or Preview more
            // than once on one instance runs each handler once per event.
            printDoc.PrintPage -= new PrintPageEventHandler(this.OnPrintPage);
            printDoc.BeginPrint -= new PrintEventHandler(this.printDoc_BeginPrint);
            printDoc.PrintPage += new PrintPageEventHandler(this.OnPrintPage);//在打印每页时会引发打印事件。
            printDoc.BeginPrint += new PrintEventHandler(this.printDoc_BeginPrint);

	        if(!isPrint)
	        {
                // The preview dialog is handled as a Form so it can be shown maximized.
                System.Windows.Forms.Form form=printPreDlg;
                form.WindowState = FormWindowState.Maximized;

                // Showing the preview runs the same BeginPrint and PrintPage handlers as printing,
                // so the drawing code serves both.
                printPreDlg.ShowDialog();
	        }
	        else
	        {
                printDoc.Print();
	        }
        }
        /// <summary>
        /// Compares names exactly, with case counting, against every installed printer. With no
        /// match it returns the name already in printDoc's settings.
        /// </summary>
        private string GetPrintName(PrintDialog printDlg,string keyName)
        {
            foreach (string printerId in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (printerId.Equals(keyName))
                {
                    return printerId;
                }
            }
            
            return printDoc.PrinterSettings.PrinterName;
        }

        //初始化加载数据
        private void printDoc_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            //1.加载打印内容
            PtItemEx item = new PtItemEx();
            item.PrintType = "CPDHZ";
            item.IsPrint = true;
            // Each item is then assigned to a list by its Position. A null result, or a null
            // filtered array, leaves the lists unchanged.
            PtItemEx[] arItem = item.LoadAll("PrintType","IsPrint");
            if (arItem != null)
            {
                PtItemEx[] titles = arItem.Where(x => x.Position == "头部").ToArrayEx();
                PtItemEx[] contexts = arItem.Where(x => x.Position == "内容").ToArrayEx();
                PtItemEx[] bottoms = arItem.Where(x => x.Position == "底部").ToArrayEx();
                if (titles != null)
                {
                    _ListTitles.AddRange(titles);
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

            _PrintDataQueue = new Queue<string[]>();
            //2.将需要打印的数据放入队列
            foreach (string[] detail in _PrintData)
            {
                _PrintDataQueue.Enqueue(detail);
            }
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
        /// 打印时触发
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="ppea"></param>
        private void OnPrintPage(object obj, System.Drawing.Printing.PrintPageEventArgs ppea)
        {
            // The header is drawn again on every page, so the cursor starts at the top each time.
            _YPoint = 0;
            System.Drawing.Graphics grfx = ppea.Graphics;
            this.DrawPrintGraphic(grfx);
            // _PrintEnded is set only when DrawContext reaches DrawBottom. It is cleared here
            // so the next pass starts over.
            if (_PrintEnded)
            {
                ppea.HasMorePages = false;
                _PrintEnded = false;
            }
            else
            {
                ppea.HasMorePages = true;
            }
        }

        /// <summary>
        /// 绘制打印图形
        /// </summary>
        public void DrawPrintGraphic(Graphics grfx)
        {
            //1.绘制Title
            this.DrawTitle(grfx);

            //2.绘制内容明细
            this.DrawContext(grfx);
        }

        /// <summary>
        /// 绘制表头
        /// </summary>
        /// <param name="grfx"></param>
        private void DrawTitle(Graphics grfx)
        {
            if (_ListTitles.Count == 0)
                return;

            foreach (PtItemEx t in _ListTitles)
            {
                if (t.Name == "分割线")
                {
                    PaintRowLine(new Pen(Color.Black, (float)1.5), grfx, this.MM2Atom(t.X), this.MM2Atom(t.X) + t.Width, this.MM2Atom(t.Y));
                    // The cursor moves only downward, to the lowest Y reached by any header item,
                    // so the content starts below the whole header whatever order the items come
                    // in.
                    this._YPoint = Math.Max(this._YPoint, this.MM2Atom(t.Y));
                }
                else
                {
                    string data = this.GetHeaderValue(t);
                    Font font = this.GetFont(t);
                    System.Drawing.Brush brush = Brushes.Black;

                    grfx.DrawString(data, font, brush, this.MM2Atom(t.X), this.MM2Atom(t.Y));

                    // Text items push the cursor to their top plus the font's line height.
                    this._YPoint = Math.Max(this._YPoint, this.MM2Atom(t.Y) + font.Height);
                } 
            }
        }
        /// <summary>
        /// The production-site field shows the site name, and the print-time field appends the
        /// current time as yyyy-MM-dd HH:mm to the item's name. Every other field shows the item's
        /// Name unchanged.
        /// </summary>
        private string GetHeaderValue(PtItemEx t)
        {
            string val = "";
            switch (t.Field)
            {
                case "出品点":
                    val = this._ProduceSite.ProduceSiteName;
                    break;
                case "出品汇总单":
                    val = t.Name;
                    break;
                case "打印时间":
                    val = t.Name + ":" + DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    break;
                default:
                    val = t.Name;
                    break;
            }

            return val;
        }

        /// <summary>
        /// 绘制明细
        /// </summary>
        /// <param name="grfx"></param>
        private void DrawContext(Graphics grfx)
        {
            // With no content columns only the bottom is drawn, and the page is the last one.
            if (_ListContexts == null || _ListContexts.Count == 0)
            {
                this.DrawBottom(grfx);
                return;
            }

            //输出标题
            _YPoint += MM2Atom(_Paper.ContextRowHeight * 0.5F);
            foreach (PtItemEx context in _ListContexts)
            {
                 string data = context.Name;
                 Font font = this.GetFont(context);
                 System.Drawing.Brush brush = Brushes.Black;

                 grfx.DrawString(data, font, brush, this.MM2Atom(context.X), this._YPoint);
            }

            // Serial numbers come from this counter, which starts at 1 on each call, so numbering
            // restarts on every page.
            int j = 1;
            while (_PrintDataQueue.Count > 0)//打印数据最少量
            {
                //如果在打印纸上打印不完，则将剩余的数据打印在打印机纸张下一页
                if (_YPoint + _RowHeight > this.MM2Atom(_Paper.PaperHeight - _Paper.SpaceBottom))
                {
                    return;
                }

                //遍历数据，并设置其值
                this._YPoint += _RowHeight;
                int contextRowHeight = 0;
                string[] p = _PrintDataQueue.Dequeue();
                for (int i = 0; i < _ListContexts.Count; i++)
                {
                    PtItemEx t = _ListContexts[i];

                    string data = this.GetDataValue(t,p,j);
                    Font font = this.GetFont(t);
                    System.Drawing.Brush brush = Brushes.Black;

                    // The dish column wraps within t.Width. Any measured height beyond one row,
                    // e.g. 40 against 20, adds 20 to the cursor once the row is done, so the next
                    // row starts below the wrapped text.
                    if (t.Field == "菜品")//需要全部写入
                    {
                        SizeF sizef = grfx.MeasureString(data, font, t.Width);
                        RectangleF rf = new RectangleF(new PointF(this.MM2Atom(t.X), this._YPoint + this.MM2Atom(t.Y)), sizef);
                        StringFormat format = new StringFormat();
                        format.Alignment = StringAlignment.Near;
                        grfx.DrawString(data, font, brush, rf);

                        if (sizef.Height > this.MM2Atom(_Paper.ContextRowHeight))
                        {
                            contextRowHeight = ObjectExtend.ToInt32(sizef.Height - this.MM2Atom(_Paper.ContextRowHeight));
                        }
                    }
                    else
                    {
                        grfx.DrawString(data, font, brush, this.MM2Atom(t.X), this._YPoint + this.MM2Atom(t.Y));
                    }
                }

                this._YPoint += contextRowHeight;
                j++;
            }

            this.DrawBottom(grfx);
        }
        /// <summary>
        /// Row arrays are read by fixed position: 0 dish, 1 produced, 2 cancelled. Any unlisted
        /// field prints empty.
        /// </summary>
        private string GetDataValue(PtItemEx t, string[] detail, int xuhao)
        {
            string val = "";
            switch (t.Field)
            {
                case "序号":
                    val = xuhao.ToString();
                    break;
                case "菜品":
                    val = detail[0];
                    break;
                case "出品":
                    val = detail[1];
                    break;
                case "取消":
                    val = detail[2];
                    break;
                default:
                    break;
            }

            return val;
        }

        /// <summary>
        /// 绘制底部
        /// </summary>
        /// <param name="grfx"></param>
        private void DrawBottom(Graphics grfx)
        {
            // With no bottom items the current page is the last one.
            if (_ListBottoms.Count == 0)
            {
                _PrintEnded = true;
                return;
            }

            // The loop walks backward, so removing the current text item does not shift the items
            // still to be visited. Separator lines are not removed, so they are drawn again
            // whenever DrawBottom runs.
            for (int i = _ListBottoms.Count - 1; i > -1; i--)//此种循环用于删除集合中的元素
            {
                PtItemEx t = _ListBottoms[i];
                if (t.Name == "分割线")
                {
                    // Bottom positions are offsets below the last drawn row, not fixed page
                    // positions.
                    PaintRowLine(new Pen(Color.Black, (float)1.5), grfx, this.MM2Atom(t.X), this.MM2Atom(t.X) + t.Width, this.MM2Atom(t.Y) + this._YPoint);
                }
                else
                {
                    string data = this.GetBottomValue(t);
                    Font font = this.GetFont(t);
                    System.Drawing.Brush brush = Brushes.Black;

                    grfx.DrawString(data, font, brush, this.MM2Atom(t.X), this._YPoint + this.MM2Atom(t.Y));

                    _ListBottoms.Remove(t);//底部只需要打印一次
                }
            }

            _PrintEnded = true;
        }
        /// <summary>
        /// The switch has only a default case, so every bottom text item prints as an empty string.
        /// </summary>
        private string GetBottomValue(PtItemEx t)
        {
            string val = "";
            switch (t.Field)
            {
                default:
                    break;
            }

            return val;
        }

        /// <summary>
        /// 获取字体
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Font GetFont(PtItemEx p)
        {
            // Size and style come from the layout item, and bold and underline can be combined,
            // e.g. both flags give Bold | Underline.
            string srtName = p.FontName;
            float fltSize = (float)p.FontSize;
            FontStyle fs = FontStyle.Regular;
            if (p.FontBold)
            {
                fs = fs | FontStyle.Bold;
            }
            if (p.FontUnderline)
            {
                fs = fs | FontStyle.Underline;
            }

            return new Font(srtName, fltSize, fs);
        }

        /// <summary>
        /// 换行
        /// </summary>
        private void MoveYPoint()
        {
            // The default step is 7 mm, which MM2Atom turns into 28.
            MoveYPoint(7);
        }
        private void MoveYPoint(int height)
        {
            this._YPoint += MM2Atom(height);
        }

        /// <summary>
        /// 写信息
        /// </summary>
        /// <param name="strDraw"></param>
        /// <param name="grfx"></param>
        /// <param name="font"></param>
        /// <param name="brush"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void DrawString(string strDraw, System.Drawing.Graphics grfx, Font font, Brush brush,float x, float y)
        {
            grfx.DrawString(strDraw, font, brush, x,y);
        }

        /// <summary>
        /// 画实线 y
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="grfx"></param>
        /// <param name="xStart"></param>
        /// <param name="xEnd"></param>
        /// <param name="y"></param>
        private void PaintRowLine(Pen pen, Graphics grfx, float xStart, float xEnd, float y)
        {
            // Draws a horizontal line; the coordinates are used as given, with no conversion.
            grfx.DrawLine(pen, xStart, y, xEnd, y);
        }

        /// <summary>
        /// 画实线 x
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="point"></param>
        /// <param name="grfx"></param>
        /// <param name="x"></param>
        /// <param name="yStart"></param>
        /// <param name="yEnd"></param>
        private void PaintColumnLine(Pen pen, PointF[] point, Graphics grfx, float x, float yStart, float yEnd)
        {
            // Converts the millimetre arguments and writes them into the caller's array, which
            // must hold at least two points and keeps the values afterwards.
            point[0].X = this.MM2Atom(x);
            point[0].Y = this.MM2Atom(yStart);
            point[1].X = this.MM2Atom(x);
            point[1].Y = this.MM2Atom(yEnd);

            grfx.DrawLine(pen, point[0], point[1]);
        }

        /// <summary>
        /// 毫米转换
        /// </summary>
        /// <param name="mm"></param>
        /// <returns></returns>
        private int MM2Atom(float mm)
        {
            // Divides millimetres by 0.254 (one hundredth of an inch) and rounds, e.g. 25.4 mm
            // becomes 100.
            float OneInch = 25.4F;
            float fltAcc = OneInch / 100;
            return Convert.ToInt32(mm / fltAcc);
        }

        /// <summary>
        /// The inverse of MM2Atom without rounding, e.g. 100 becomes 25.4.
        /// </summary>
        private float Atom2MM(int dot)
        {
            float inch = 25.4F;
            float acc = inch / 100;
            return dot * acc;
        }
    }
}
