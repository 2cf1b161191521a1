/*
 * Holds the parameters of a reader frame filter: the memory bank to match in, the starting offset,
 * the length and the data to compare. Every value is kept exactly as set, with no range or format
 * checks.
 */
namespace ReaderAPI.UHF.Entity
{
    /// <summary>
    /// 设备帧过滤参数
    /// </summary>
    public class FilterEntity
    {
        /// <summary>
        /// Match data as a hex string; nothing here checks that its digit count agrees with Length.
        /// </summary>
        private string hexData;

        private int length;

        private int offset;

        private int bank;

        /// <summary>
        /// Leaves bank, offset and length at 0 and hexData null until the properties are set.
        /// </summary>
        public FilterEntity() { }

        /// <summary>
        /// Arguments come in bank, offset, length, data order, which differs from the order the
        /// fields are declared in.
        /// </summary>
        public FilterEntity(int bank, int offset, int length, string hexData)
        {
            this.bank = bank;
            this.offset = offset;
            this.length = length;
            this.hexData = hexData;
        }

        /// <summary>  
        /// 匹配数据的具体内容(单位:16进制数字)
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

        /// <summary>  
        /// 匹配数据的长度(byte位),最大12byte
        /// </summary>  
        public int Length
        {
            get
            {
                return length;
            }

            set
            {
                length = value;
            }
        }

        /// <summary>  
        /// 匹配数据的起始位置,单位为bit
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
        /// 配置及清除16byte的filter，默认该参数=1；<BR/>
        /// 0x00--EPC标签的PC区；0x01--EPC标签的EPC区；<BR/>
        /// 0x02--EPC标签的TID区；0x03--EPC标签的USER区；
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
    }
}
