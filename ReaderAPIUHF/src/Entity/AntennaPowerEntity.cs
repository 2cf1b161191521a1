using ReaderAPI.UHF.Enums;

namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 天线功率
    /// </summary>
    public class AntennaPowerEntity
    {
        public AntennaEnum Antenna { get; set; }

        /// <summary>
        /// 功率, 单位 dBm
        /// </summary>
        public int Power { get; set; }
    }
}
