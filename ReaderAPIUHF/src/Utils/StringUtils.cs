/*
 * Checks dotted-decimal IPv4 text by hand: exactly four parts, each one to three digits with a
 * value of at most 255.
 */
namespace ReaderAPI.Utils
{
    public class StringUtils
    {
        /// <summary>
        /// 是否为点分十进制的 IPv4 地址, 例: 192.168.1.100
        /// </summary>
        public static bool IsIP(string ip)
        {
            if (string.IsNullOrEmpty(ip))
            {
                return false;
            }
            string[] parts = ip.Split('.');
            if (parts.Length != 4)
            {
                return false;
            }
            foreach (string part in parts)
            {
                // Empty parts, as in 1..2.3, and parts longer than three digits are refused here,
                // which also keeps int.Parse below from throwing.
                if (part.Length == 0 || part.Length > 3)
                {
                    return false;
                }
                foreach (char c in part)
                {
                    if (c < '0' || c > '9')
                    {
                        return false;
                    }
                }
                if (int.Parse(part) > 255)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
