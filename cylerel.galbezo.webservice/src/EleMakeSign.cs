using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace cylerel.galbezo.webservice
{
    public class EleMakeSign
    {
        /// <summary>
        /// This dictionary belongs to one EleMakeSign instance and is kept sorted by key
        /// with the default string comparer. SetValue overwrites an existing key.
        /// </summary>
        public SortedDictionary<String, Object> SignValue = new SortedDictionary<String, Object>();

        public void SetValue(String key, Object value)
        {
            // Values set through this instance are kept until they are overwritten.
            this.SignValue[key] = value;
        }

        public Object GetValue(String key)
        {
            Object o = null;
            this.SignValue.TryGetValue(key, out o);
            return o;
        }

        /// <summary>
        /// A key that is stored with a null value counts as not set.
        /// </summary>
        public bool IsSet(String key)
        {
            Object o = null;
            this.SignValue.TryGetValue(key, out o);
            if (null != o)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Each pair is written in KeyValuePair's own "[key, value]" form, and key is used as a
        /// separator after every pair, including the last one. An empty dictionary gives "".
        /// </summary>
        public static String sortedToString(SortedDictionary<String, Object> SignValue, String key)
        {
            String sb = "";
            foreach (KeyValuePair<String, Object> pair in SignValue)
            {
                sb = sb + pair + key;
            }
            return sb;
        }

         /// <summary>
         /// The signed text is pathUrl + "?" + the concatenated parameters + the secret. That text
         /// is hex-encoded as UTF-8 bytes, the hex string is hashed with SHA-1, and the digest is
         /// hex-encoded again. The other side must repeat each step in this order, or the
         /// signatures will not match.
         /// </summary>
         public static string genMakSig(string pathUrl, SortedDictionary<string, object> dics, string consumerSecret)
        {
            string before = ElemeMakeSignHelper.concatParams(dics);

            before = pathUrl + "?" + before + consumerSecret;

            SHA1 sha = SHA1.Create();
    
            byte[] result = sha.ComputeHash(Encoding.UTF8.GetBytes(ElemeMakeSignHelper.byte2hex(Encoding.UTF8.GetBytes(before))));

            return ElemeMakeSignHelper.byte2hex(result);
        }
    }
}
