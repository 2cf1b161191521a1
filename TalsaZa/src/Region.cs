/*
 * A frequency region's number and name, with a validity flag.
 */
namespace TalsaZa
{
    public class Region
    {
        public byte Num;            //频率范围编号
        public string Str;          //频率范围名称
        public bool IsBelievable;   //数据是否可信
    }
}
