/*
 * Encrypts and decrypts strings with DES using a process-wide key held in a static property. Both
 * methods take the first eight characters of Key as UTF-8 bytes and use those bytes as both key
 * and IV. Text encrypted under one Key therefore decrypts only under the same Key. Ciphertext is
 * carried as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;



namespace cylerel.security
{
    /// <summary>
    /// des加密公共类
    /// </summary>
    public sealed class DESEncrypt
    {
        private DESEncrypt() { }

        private DESEncrypt(string key)
        {
            Key = key;
        }

        //默认密钥向量
        private static string _Key = "YOUR_DES_KEY";

        /// <summary>
        /// 密钥
        /// </summary>
        public static string Key
        {
            get { return DESEncrypt._Key; }
            set
            {
                // Keys shorter than eight characters are rejected because both methods take
                // Substring(0, 8); a null value throws NullReferenceException at Length.
                if (value.Length < 8)
                    throw new Exception("密匙长度不能小于8位!");
                DESEncrypt._Key = value;
            }
        }


        /// <summary>
        /// DES 加密字符串
        /// </summary>
        /// <param name="encryptString">待加密的字符串</param>
        /// <returns>返回加密后的字符串</returns>
        public static string DesEncrypt(string encryptString)
        {
            // DES needs exactly 8 key bytes, which these characters give only when each one
            // encodes to a single UTF-8 byte.
            byte[] rgbKey = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
            byte[] rgbIV = rgbKey;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Writes the padded last block; without it the final bytes would not reach the memory
            // stream.
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }

        /// <summary>
        /// DES 解密字符串
        /// </summary>
        /// <param name="decryptString">待解密的字符串</param>
        /// <returns>返回解密后的字符串</returns>

        public static string DesDecrypt(string decryptString)
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(Key.Substring(0, 8));
            byte[] rgbIV = rgbKey;
            // Input that is not valid Base64 throws FormatException here.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
    }
}
