/*
 * Draws one-dimensional barcodes onto a Graphics surface. Each method encodes the value to an
 * image with BarcodeLib and then draws that image with its top-left corner at (x, y).
 */
using cylerel.dal;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BarcodeLib;


namespace cylerel.galbezo.print
{
    /// <summary>
    /// 一维码条码生成类。
    /// </summary>
    public class BarCode
    {
        public BarCode()
        {
        }

        /// <summary>
        /// Draw39Code 函数画3of9码到指定的坐标位置 
        /// </summary>
        /// <param name="grfx">绘图表面。</param>
        /// <param name="code">条形码值。</param>
        /// <param name="x">左上角X坐标。</param>
        /// <param name="y">左上角Y坐标。</param>
        /// <param name="width">宽度</param>
        /// <param name="height">条形码高度。</param>
        public void Draw39Code(Graphics grfx, string code, int x, int y, int width, int height)
        {
            Barcode b = new Barcode();
            // BarcodeLib renders the image at the requested width and height. Characters that Code
            // 39 cannot encode make Encode fail before anything is drawn.
            Image imgBarCode = b.Encode(TYPE.CODE39, code, width, height);
            grfx.DrawImage(imgBarCode, x, y);
        }

        public void Draw128Code(Graphics grfx, string code, int x, int y, int width, int height)
        {
            // Same as Draw39Code except for the symbology; Code 128 accepts the full ASCII range.
            Barcode b = new Barcode();
            Image imgBarCode = b.Encode(TYPE.CODE128, code, width, height);
            grfx.DrawImage(imgBarCode, x, y);
        }
    }
}
