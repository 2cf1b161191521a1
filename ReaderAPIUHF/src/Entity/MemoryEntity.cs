/*
 * Describes one tag memory access as a bank, a starting offset and a word count, plus a hex
 * string. That string carries the data read back or, when erasing a non-EPC bank, the hex of the
 * byte count. Values are stored exactly as given, and no bank, offset or length range is checked.
 */
namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 读取标签数据的实体类
    /// </summary>
    public class MemoryEntity
    {
        /// <summary>
        /// Bank holds the two-bit area codes from the Bank comment as an int, so 0 is the password
        /// area and 3 (binary 11) is the user area.
        /// </summary>
        private int bank;
        private int offset;
        private int length;
        private string hexData;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MemoryEntity() { }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="bank"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        public MemoryEntity(int bank, int offset, int length)
        {
            // This form leaves hexData null, so HexData returns null until it is set.
            this.bank = bank;
            this.offset = offset;
            this.length = length;
        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="bank"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="hexData"></param>
        public MemoryEntity(int bank, int offset, int length, string hexData)
        {
            this.bank = bank;
            this.offset = offset;
            this.length = length;
            this.hexData = hexData;
        }

        /// <summary>  
        /// 存储区域1.RESERVE=00（密码区）；2.EPC=01（EPC区）；3.TID=10（TID区）；4.USER=11（用户区）
        /// </summary>  
        public int Bank
        {
            get
            {
                return bank;
            }

            set
            {
                bank = value;
            }
        }

        /// <summary>  
        /// 从标签的哪个位置开始读，当读TID和EPC区时，EA=1至标签支持的最大值<BR/>
        /// 当读USER区时，EA=0至标签支持的最大值
        /// </summary>  
        public int Offset
        {
            get
            {
                return offset;
            }

            set
            {
                offset = value;
            }
        }

        /// <summary>  
        /// 指定从标签内存数据中读取的字数。如果EL= 0x00 则会将数据字段内存的数据全部返回
        /// </summary>  
        public int Length
        {
            get
            {
                return length;
            }

            // A Length of 0 is stored as is; per the Length comment, it asks for the whole area
            // rather than for nothing.
            set
            {
                length = value;
            }
        }

        /// <summary>
        /// 读取的数据内容。在擦除标签的非EPC区时，写要擦除的字节数的16进制数据
        /// </summary>
        public string HexData
        {
            get
            {
                return hexData;
            }

            set
            {
                hexData = value;
            }
        }

    }
}
