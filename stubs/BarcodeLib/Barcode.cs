// Stand-in for the BarcodeLib library, which NuGet does not serve: only the members that
// cylerel.galbezo.print/src/BarCode.cs calls. The bars are encoded by ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace BarcodeLib
{
    /// <summary>
    /// 条码类型
    /// </summary>
    public enum TYPE
    {
        CODE39,
        CODE128
    }

    /// <summary>
    /// 一维条码生成
    /// </summary>
    public class Barcode
    {
        /// <summary>
        /// 按类型编码，返回 width × height 的图片
        /// </summary>
        public Image Encode(TYPE type, string data, int width, int height)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = type == TYPE.CODE39 ? BarcodeFormat.CODE_39 : BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = width, Height = height, Margin = 0, PureBarcode = true }
            };
            return writer.Write(data);
        }
    }
}
