/*
 * Sends receipt text to a cloud printing service as URL-encoded HTTP form posts. Every request
 * method escapes the content, builds a form body from the device serial, key and other fields, and
 * posts its UTF-8 bytes. It reads the reply as UTF-8 text, or returns the HTTP status name when
 * the request fails. YunProducePrint.print is the public entry and builds its address from its IP
 * argument plus HOSTNAME. FeiEPrint's two methods are private and post to relative paths.
 */
using System;
using System.Text;
using System.IO;
using System.Net;

namespace cylerel.galbezo.print
{
    /// <summary>
    /// 飞蛾
    /// </summary>
    public class FeiEPrint
    {
        public FeiEPrint()
        {

        }

        /**
         * 打印测试小票
         * @param sn 打印机SN
         * @param strkey 打印机KEY
         * @param times 打印次数
         * @return 成功或失败
         */
        private static String print(String sn, String strkey, int times)
        {
            // 中文
            String content = "<CB>测试打印</CB><BR>";
            content += "名称　　　　　 单价  数量 金额<BR>";
            content += "--------------------------------<BR>";
            content += "番　　　　　　 1.0    1   1.0<BR>";
            content += "番茄　　　　　 10.0   10  10.0<BR>";
            content += "番茄炒　　　　 10.0   100 100.0<BR>";
            content += "番茄炒粉　　　 100.0  100 100.0<BR>";
            content += "番茄炒粉粉　　 1000.0 1   100.0<BR>";
            content += "番茄炒粉粉粉粉 100.0  100 100.0<BR>";
            content += "番茄炒粉粉粉粉 15.0   1   15.0<BR>";
            content += "备注：快点送到<BR>";
            content += "--------------------------------<BR>";
            content += "合计：xx.0元<BR>";
            content += "送货地点：xxxxxxxxxxxxxxxxx<BR>";
            content += "联系电话：138000000000<BR>";
            content += "订餐时间：2011-01-06 19:30:10<BR>";
            content += "----------请扫描二维码----------";
            content += "<QR>http://www.baidu.com</QR>";
            content += "<BR>";
            // Escaping keeps characters such as & and = in the receipt from being read as separate
            // form fields. It also makes the content ASCII, so the body's byte count equals its
            // length.
            content = Uri.EscapeDataString(content);     //把字符串数据转换成标准的URL数据格式

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("/printOrderAction") as HttpWebRequest; //向URL发送请求

            request.Method = "POST"; //发送方式
            UTF8Encoding encoding = new UTF8Encoding(); 

            // Only the content is escaped; sn and key go into the body as given.
            String postData = "sn=" + sn;
            postData += "&printContent=" + content;
            postData += "&key=" + strkey;
            postData += "&times=" + times;
            byte[] byteArray = encoding.GetBytes(postData); //postData 组装的post数据
            request.ContentType = "application/x-www-form-urlencoded";
            // ContentLength must equal the number of bytes written to the request stream.
            request.ContentLength = byteArray.Length;
            Stream newStream = request.GetRequestStream();
            newStream.Write(byteArray, 0, byteArray.Length);
            newStream.Close();

            HttpWebResponse response;
            String strResult = "";
            try
            {
                response = (HttpWebResponse)request.GetResponse();// 获取响应对象
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                strResult = sr.ReadToEnd();

            }
            catch (WebException ex)
            {
                // An HTTP error status comes back with the exception's response, and its status
                // name, such as NotFound, becomes the result.
                response = (HttpWebResponse)ex.Response;
                strResult = "" + response.StatusCode;
            }

            response.Close();
            request.Abort();

            return strResult;
        }

        /**
         * 查询订单打印状态(订单被打印过返回yes，否则返回no)
         * @param strorderindex 打印请求接口返回的orderindex订单索引
         * @return 订单状态
         */
        private static String queryOrderState(String sn,String strkey,String strorderindex)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("/queryOrderStateAction") as HttpWebRequest; //向URL发送请求
            request.Method = "POST"; //发送方式
            UTF8Encoding encoding = new UTF8Encoding(); //设置编码

            String postData = "sn=" + sn;
            postData += "&key=" + strkey;
            postData += "&index=" + strorderindex;
            byte[] byteArray = encoding.GetBytes(postData); //postData为组装后的数据格式
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = byteArray.Length;
            Stream newStream = request.GetRequestStream();
            newStream.Write(byteArray, 0, byteArray.Length);
            newStream.Close();

            HttpWebResponse response;
            String strResult = "";
            try
            {
                response = (HttpWebResponse)request.GetResponse();// 获取响应对象
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                strResult = sr.ReadToEnd();

            }
            catch (WebException ex)
             {
                response = (HttpWebResponse)ex.Response;
                strResult = "" + response.StatusCode;
            }


            response.Close();
            request.Abort();

            return strResult;
        }
    }

    public class YunProducePrint
    {
        /// <summary>
        /// print takes sn and key as parameters and does not read these two fields.
        /// </summary>
        public static String PRINTER_SN = "YOUR_PRINTER_SN";
        public static String KEY = "YOUR_PRINTER_KEY";
        public static String IP = "http://dzp.feieyun.com";
        public static String HOSTNAME = "/FeieServer";

        public YunProducePrint(string sn, string key, string server, int times)
        {
        }

        /**
         * 打印小票
         * @param orderInfo 即打印内容，详情见飞鹅后台LOG日志
         * @param sn 打印机SN
         * @return 成功或失败
         */
        public static String print(String orderInfo,String sn, String key, String IP, int times)
        {
            //UTF - 8
            orderInfo = Uri.EscapeDataString(orderInfo);     //把字符串数据转换成标准的URL数据格式

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create( IP + HOSTNAME + "/printOrderAction") as HttpWebRequest; //向URL发送请求

            request.Method = "POST"; //发送方式
            UTF8Encoding encoding = new UTF8Encoding();
            
            String postData = "sn=" + sn;
            postData += "&printContent=" + orderInfo;
            postData += "&key=" + key;
            postData += "&times=" + times;
            byte[] byteArray = encoding.GetBytes(postData); //postData 组装的post数据
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = byteArray.Length;
            Stream newStream = request.GetRequestStream();
            newStream.Write(byteArray, 0, byteArray.Length);
            newStream.Close();

            HttpWebResponse response;
            String strResult = "";
            try
            {
                response = (HttpWebResponse)request.GetResponse();// 获取响应对象
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                strResult = sr.ReadToEnd();

            }
            catch (WebException ex)
            {
                response = (HttpWebResponse)ex.Response;
                // Same rule as above: on an HTTP error the status name is returned, and a failure
                // with no response returns the name of the exception status.
                strResult = response != null ? "" + response.StatusCode : "" + ex.Status;
            }

            // A failure with no response leaves nothing to close, so only the request is aborted.
            if (response != null)
                response.Close();
            request.Abort();

            return strResult;
        }

    }


}
