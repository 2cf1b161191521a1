/*
 * Describes one read: the memory bank, a four-byte big-endian start word address, and a word
 * count.
 */
namespace TalsaZa
{
    public class ReadPlan
    {
        public byte Bank;                           //读存储区域
        public byte[] WordAddress = new byte[4];    //字起始地址，高位在前
        public byte WordLength;                     //读字长度
    }
}
