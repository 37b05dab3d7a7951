/*
 * Two string helpers. concatParams joins a sorted map into key=value pairs in its key order, and
 * byte2hex renders bytes as two-digit lowercase hex.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace cylerel.galbezo.webservice
{
    public static class ElemeMakeSignHelper
    {
        /// <summary>
        /// 按键的顺序拼成 key=value&amp;key=value
        /// </summary>
        public static string concatParams(SortedDictionary<string, object> dics)
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, object> pair in dics)
            {
                // Values go in unencoded; a null value yields "key=" because string concatenation
                // treats null as empty.
                items.Add(pair.Key + "=" + pair.Value);
            }
            return string.Join("&", items);
        }

        /// <summary>
        /// 字节转小写十六进制串
        /// </summary>
        public static string byte2hex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                // "x2" pads to two digits, so 0x0A becomes "0a".
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
