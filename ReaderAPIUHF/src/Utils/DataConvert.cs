using System;

namespace ReaderAPI.Utils
{
    /// <summary>
    /// 字节数组与十六进制字符串的互相转换
    /// </summary>
    public class DataConvert
    {
        /// <summary>
        /// 字节数组转为大写十六进制字符串, 无分隔符
        /// </summary>
        public static string ByteArrayToHexString(byte[] data)
        {
            return ByteArrayToHexString(data, data.Length);
        }

        /// <summary>
        /// 字节数组的前 length 个字节转为大写十六进制字符串, 无分隔符
        /// </summary>
        public static string ByteArrayToHexString(byte[] data, int length)
        {
            return Convert.ToHexString(data, 0, length);
        }

        /// <summary>
        /// 十六进制字符串转为字节数组, 也接受 F0:B5:A1:2A:F1:19 这样的MAC格式
        /// </summary>
        /// <returns>空字符串或非十六进制字符串返回 null</returns>
        public static byte[] HexStringToByteArray(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return null;
            }
            try
            {
                return Convert.FromHexString(hex.Replace(":", ""));
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
