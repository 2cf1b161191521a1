/*
 * One complete received frame, held as a growable byte list, with its arrival time.
 */
using System;
using System.Collections.Generic;

namespace TalsaZa
{
    public class FrameMessage
    {
        public List<byte> Data = new List<byte>();  //一帧完整的数据
        public DateTime Time;                       //收到该帧的时间
    }
}
