/*
 * Carries one GPIO command as an internal value holder: a control word, the payload bytes and the
 * complete bytes sent, each stored and returned as given.
 */
namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 操作GPIO的信息类
    /// </summary>
    class GPIOInfo
    {

        /// <summary>
        /// 操作GPIO的命令的控制字
        /// </summary>
        private int controlWord;

        /// <summary>
        /// 操作GPIO的命令的发送内容
        /// </summary>
        private byte[] data;

        /// <summary>
        /// 操作GPIO的命令的发送全部内容
        /// </summary>
        private byte[] fullData;

        /// <summary>
        /// 操作GPIO的命令的控制字
        /// </summary>
        public int ControlWord
        {
            get
            {
                return controlWord;
            }

            set
            {
                controlWord = value;
            }
        }


        /// <summary>
        /// 操作GPIO的命令的发送内容
        /// </summary>
        public byte[] Data
        {
            get
            {
                return data;
            }

            // The array properties store and return the caller's array reference itself, so later
            // changes to that array show through Data and FullData.
            set
            {
                data = value;
            }
        }

        /// <summary>
        /// 操作GPIO的命令的发送全部内容
        /// </summary>
        public byte[] FullData
        {
            get
            {
                return fullData;
            }

            set
            {
                fullData = value;
            }
        }
    }
}
