/*
 * One tag report: read count, signed RSSI, antenna, PC and EPC as bytes and text, any data read,
 * and when it arrived.
 */
using System;

namespace TalsaZa
{
    public class TagInfo
    {
        public int Count;               //读到的次数
        public int RSSI;                //信号强度，有符号
        public byte Antana;             //天线号
        public byte[] PC = new byte[2];
        public string PCstring;
        public byte[] EPC;
        public string EPCstring;
        public byte[] Data;             //读到的数据
        public DateTime Time;           //收到的时间
    }
}
