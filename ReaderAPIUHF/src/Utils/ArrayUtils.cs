using System;

namespace ReaderAPI.Utils
{
    public class ArrayUtils
    {
        /// <summary>
        /// 复制数组的前 length 个元素
        /// </summary>
        public static T[] CopyArray<T>(T[] src, int length)
        {
            return CopyArray(src, 0, length);
        }

        /// <summary>
        /// 从 start 开始复制 length 个元素
        /// </summary>
        public static T[] CopyArray<T>(T[] src, int start, int length)
        {
            T[] dest = new T[length];
            Array.Copy(src, start, dest, 0, length);
            return dest;
        }
    }
}
