/*
 * Describes one write: bank, four-byte big-endian start word address, word count, and the data,
 * which starts empty rather than null.
 */
namespace TalsaZa
{
    public class WritePlan
    {
        public byte Bank;                           //写存储区域
        public byte[] WordAddress = new byte[4];    //字起始地址，高位在前
        public byte WordLength;                     //写字长度
        public byte[] Data = new byte[0];           //待写入的数据
    }
}
