/*
 * Collects a reader's network settings as plain properties: the IPv4 address, gateway, mask and
 * DNS, three IPv6 addresses with two IPv6 DNS servers, the network port type and the WiFi name.
 * Addresses are kept as strings with no parsing, so empty or malformed text is held as is.
 */
namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// Public settings class with two constructors: one empty, and one that takes only the IPv4
    /// address.
    /// </summary>
    public class ReaderIPConfig
    {
        /// <summary>
        /// Leaves every string null and NetworkType at 0, which is none of the documented port
        /// types 1 to 3.
        /// </summary>
        public ReaderIPConfig()
        {
            

        }

        /// <summary>
        /// Sets only the address, through the Ip property; all other settings stay null or 0.
        /// </summary>
        public ReaderIPConfig(string ip)
        {
            this.Ip = ip;
        }

        private string ip;

        /// <summary>
        /// Gateway, mask and DNS are independent fields; nothing checks that the gateway lies in
        /// the subnet the mask describes.
        /// </summary>
        private string gateway;

        private string subnetMask;

        private string dns1;

        private string dns2;

        /// <summary>
        /// Three separate IPv6 address slots; any slot that is not set stays null.
        /// </summary>
        private string ipv6Ip1;

        private string ipv6Ip2;

        private string ipv6Ip3;

        private string ipv6Dns1;

        private string ipv6Dns2;

        /// <summary>
        /// Any int is accepted here, though only 1, 2 and 3 carry a documented meaning.
        /// </summary>
        private int networkType;

        /// <summary>
        /// WiFi network name, held as plain text and null when not set.
        /// </summary>
        private string ssid;



        /// <summary>
        /// 读写器IP地址
        /// </summary>
        public string Ip
        {
            get
            {
                return ip;
            }

            set
            {
                ip = value;
            }
        }

        /// <summary>
        /// 网关
        /// </summary>
        public string Gateway
        {
            get
            {
                return gateway;
            }

            set
            {
                gateway = value;
            }
        }
        /// <summary>
        /// 子网掩码
        /// </summary>
        public string SubnetMask
        {
            get
            {
                return subnetMask;
            }

            set
            {
                subnetMask = value;
            }
        }
        /// <summary>
        /// DNS1
        /// </summary>
        public string Dns1
        {
            get
            {
                return dns1;
            }

            set
            {
                dns1 = value;
            }
        }

        /// <summary>
        /// DNS2
        /// </summary>
        public string Dns2
        {
            get
            {
                return dns2;
            }

            set
            {
                dns2 = value;
            }
        }

        /// <summary>
        /// 无线TCIP6地址1
        /// </summary>
        public string Ipv6Ip1
        {
            get
            {
                return ipv6Ip1;
            }

            set
            {
                ipv6Ip1 = value;
            }
        }

        /// <summary>
        /// 无线TCIP6地址2
        /// </summary>
        public string Ipv6Ip2
        {
            get
            {
                return ipv6Ip2;
            }

            set
            {
                ipv6Ip2 = value;
            }
        }

        /// <summary>
        /// 无线TCIP6地址3
        /// </summary>
        public string Ipv6Ip3
        {
            get
            {
                return ipv6Ip3;
            }

            set
            {
                ipv6Ip3 = value;
            }
        }

        /// <summary>
        /// 无线TCIP6的DNS1
        /// </summary>
        public string Ipv6Dns1
        {
            get
            {
                return ipv6Dns1;
            }

            set
            {
                ipv6Dns1 = value;
            }
        }

        /// <summary>
        /// 无线TCIP6的DNS2
        /// </summary>
        public string Ipv6Dns2
        {
            get
            {
                return ipv6Dns2;
            }

            set
            {
                ipv6Dns2 = value;
            }
        }

        /// <summary>
        /// 网口类型  1为POE，2为萤火虫6丝，3为萤火虫8丝
        /// </summary>
        public int NetworkType
        {
            get
            {
                return networkType;
            }

            set
            {
                networkType = value;
            }
        }

        /// <summary>
        /// 连接WIFI的名称
        /// </summary>
        public string Ssid
        {
            get
            {
                return ssid;
            }

            set
            {
                ssid = value;
            }
        }
    }
}
