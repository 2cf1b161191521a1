/*
 * Describes one erase: the memory bank, a four-byte big-endian start word address, and a word
 * count.
 */
namespace TalsaZa
{
    public class ErasePlan
    {
        public byte Bank;                           //擦除存储区域
        public byte[] WordAddress = new byte[4];    //字起始地址，高位在前
        public byte WordLength;                     //擦除字长度
    }
}
