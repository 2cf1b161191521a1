/*
 * Hashes a byte array with MD5 and returns the 16-byte digest as 32 uppercase hex characters.
 */
using System;
using System.Security.Cryptography;

namespace ReaderAPI.Utils
{
    public class FileUtils
    {
        /// <summary>
        /// 计算数据的MD5, 返回十六进制字符串
        /// </summary>
        public static string BytesToMD5(byte[] data)
        {
            return Convert.ToHexString(MD5.HashData(data));
        }
    }
}
