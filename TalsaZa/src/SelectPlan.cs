/*
 * Selection mask: bank, four-byte big-endian start bit, bit count and mask bytes; Data starts
 * empty rather than null.
 */
namespace TalsaZa
{
    public class SelectPlan
    {
        public byte Bank;                           //筛选存储区域
        public byte[] BitAddress = new byte[4];     //筛选起始比特地址，高位在前
        public byte BitLength;                      //筛选比特数
        public byte[] Data = new byte[0];           //筛选数据
    }
}
