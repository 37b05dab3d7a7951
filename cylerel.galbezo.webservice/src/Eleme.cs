/*
 * Sends a signed GET request to the Eleme open platform and returns the raw response body. The
 * caller's parameters go into an ordinal-sorted map with consumer_key and a Unix-seconds timestamp
 * added. EleMakeSign.genMakSig signs the full URL plus that map with the secret, and the same map
 * becomes the query string, with sig last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace cylerel.galbezo.webservice
{
    /// <summary>
    /// 饿了么开放平台请求
    /// </summary>
    public class Eleme
    {
        /// <summary>
        /// 加上 consumer_key、timestamp 和签名 sig，以 GET 请求 EleMeConfig.reqBaseUrl + apiUrl，返回应答原文
        /// </summary>
        public string SendRequest(string apiUrl, string consumerKey, string consumerSecret, Dictionary<string, object> parameters)
        {
            string url = EleMeConfig.reqBaseUrl + apiUrl;
            // Ordinal sorting gives the signed text and the query the same key order. A caller key
            // named consumer_key or timestamp is replaced below.
            SortedDictionary<string, object> dics = new SortedDictionary<string, object>(StringComparer.Ordinal);
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    dics[pair.Key] = pair.Value;
                }
            }
            dics["consumer_key"] = consumerKey;
            // Whole seconds since 1970 UTC; the cast drops the fraction, so 1.9 s becomes 1.
            dics["timestamp"] = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            string sig = EleMakeSign.genMakSig(url, dics, consumerSecret);

            StringBuilder query = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in dics)
            {
                query.Append(pair.Key + "=" + HttpUtility.UrlEncode(Convert.ToString(pair.Value)) + "&");
            }
            query.Append("sig=" + sig);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + "?" + query);
            // HttpWebRequest.GetResponse throws WebException on an error status, so only success
            // bodies are returned.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                return reader.ReadToEnd();
            }
        }
    }
}
