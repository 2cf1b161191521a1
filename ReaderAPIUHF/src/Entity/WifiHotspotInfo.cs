/*
 * Describes one nearby Wi-Fi network from a scan; signal strength and security type are kept as
 * strings, while State is an int.
 */
namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 附近的 Wifi 热点
    /// </summary>
    public class WifiHotspotInfo
    {
        public string Ssid { get; set; }
        public string Bssid { get; set; }
        public string Rssi { get; set; }
        public string SecurityType { get; set; }
        public int State { get; set; }
    }
}
