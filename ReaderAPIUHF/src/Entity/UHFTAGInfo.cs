namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 标签信息
    /// </summary>
    public class UHFTAGInfo
    {
        /// <summary>
        /// PC, 十六进制字符串
        /// </summary>
        public string Pc { get; set; }

        /// <summary>
        /// EPC, 十六进制字符串
        /// </summary>
        public string Epc { get; set; }

        public byte[] EpcBytes { get; set; }

        /// <summary>
        /// TID, 十六进制字符串, EPC+TID 模式才有
        /// </summary>
        public string Tid { get; set; }

        /// <summary>
        /// 用户区数据, 十六进制字符串, EPC+TID+USER 模式才有
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// 信号强度, 例: -55.30
        /// </summary>
        public string Rssi { get; set; }

        /// <summary>
        /// 天线号
        /// </summary>
        public string Ant { get; set; }
    }
}
