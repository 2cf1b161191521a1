namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 读写器信息
    /// </summary>
    public class ReaderInfo
    {
        /// <summary>
        /// 天线数量
        /// </summary>
        public int AntennaNumber { get; set; }
    }
}
