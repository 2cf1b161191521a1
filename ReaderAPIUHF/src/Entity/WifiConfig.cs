/*
 * Holds Wi-Fi settings as plain mutable properties with no validation. Unset members keep type
 * defaults: null strings and IP config, zero for the integer codes, and false for IsStaticIp.
 */
namespace ReaderAPI.UHF.Entity
{
    public class WifiConfig
    {
        /// <summary>
        /// Nothing here ties this value to IsStaticIp, so callers must keep the two consistent.
        /// </summary>
        private ReaderIPConfig staticIpConfig;
        public ReaderIPConfig StaticIpConfig
        {
            get { return staticIpConfig; }
            set { staticIpConfig = value; }
        }

        private string ssid;
        public string Ssid
        {
            get { return ssid; }
            set { ssid = value; }
        }

        private string password;
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        private int securityType;
        public int SecurityType
        {
            get { return securityType; }
            set { securityType = value; }
        }

        private int proxy;
        public int Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        private bool isStaticIp;
        public bool IsStaticIp
        {
            get { return isStaticIp; }
            set { isStaticIp = value; }
        }
    }
}
