/*
 * Read and write power for four antennas, both as named fields and in the eight-slot Power array
 * ordered antenna 1 read, antenna 1 write, then antennas 2 to 4.
 */
namespace TalsaZa
{
    public class ReaderPower
    {
        public float Ant1_ReadPower;    //天线1的读功率
        public float Ant1_WritePower;   //天线1的写功率
        public float Ant2_ReadPower;
        public float Ant2_WritePower;
        public float Ant3_ReadPower;
        public float Ant3_WritePower;
        public float Ant4_ReadPower;
        public float Ant4_WritePower;
        public float[] Power = new float[8];    //按天线1读、写……天线4读、写的顺序
        public bool IsBelievable;               //数据是否可信
    }
}
