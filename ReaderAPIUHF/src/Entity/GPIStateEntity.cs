namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 输入口状态
    /// </summary>
    public class GPIStateEntity
    {
        public GPIStateEntity(string gpiName, int gpiState)
        {
            GpiName = gpiName;
            GpiState = gpiState;
        }

        /// <summary>
        /// GPI1 ~ GPI4
        /// </summary>
        public string GpiName { get; }

        /// <summary>
        /// 1 有效, 0 无效
        /// </summary>
        public int GpiState { get; }
    }
}
