/*
 * Gen2 settings as single bytes, with IsBelievable marking whether they came from a valid reading.
 */
namespace TalsaZa
{
    public class Gen2
    {
        public byte Q;
        public byte Va;
        public byte Se;
        public byte T;
        public byte M;
        public byte BL;
        public byte Ta;
        public bool IsBelievable;   //数据是否可信
    }
}
