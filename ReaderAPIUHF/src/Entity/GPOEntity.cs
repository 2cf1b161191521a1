namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 输出口状态
    /// </summary>
    public class GPOEntity
    {
        /// <summary>
        /// GPO1 ~ GPO4, WiegandData0, WiegandData1
        /// </summary>
        public string GpoName { get; set; }

        /// <summary>
        /// 1 开, 0 关
        /// </summary>
        public int GpoState { get; set; }
    }
}
