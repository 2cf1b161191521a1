/*
 * Splits a byte stream into frames (A5 5A, two length bytes, command, payload, XOR byte, 0D 0A),
 * turns each complete frame into a CMDInfo and passes it to the subclass through AddCmdList. Bytes
 * after the last complete frame stay in part_pack and are put in front of the next input, so a
 * frame may arrive over several reads. Pending replies sit in cmdList under objLock, where
 * GetCmdList takes them by command and control word, and entries older than five seconds are
 * dropped. With IsDisableParse set, framing is skipped and each raw read is forwarded whole.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.UHF.Abstracts;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Interfaces;
using ReaderAPI.UHF.Enums;
using ReaderAPI.Utils;
using Newtonsoft.Json.Linq;

namespace ReaderAPI.UHF.ParseData
{
    internal abstract class UHFDataHandleBase
    {
        /// <summary>
        /// One received message. cmd is the frame's command byte and controlWord is the first
        /// payload byte, or 0 when the payload is empty. data is the payload alone, and fullData is
        /// the whole frame when the subclass asks for it, or the raw read when parsing is off. time
        /// is Environment.TickCount in milliseconds at arrival and drives the five second expiry.
        /// </summary>
        public class CMDInfo
        {
            public int cmd;
            public int controlWord;
            public byte[] data;
            public byte[] fullData;
            public long time;
            /// <summary>
            /// Set only on entries made from raw reads while IsDisableParse is on.
            /// </summary>
            public bool isJson;//是否是JSON数据协议
        }

        /// <summary>
        /// When true, parseData stops framing and forwards each input buffer unchanged. The upgrade
        /// flow turns it on while it streams file chunks.
        /// </summary>
        public bool IsDisableParse { get; set; }

        /// <summary>
        /// Called for each complete frame. Returning true makes parseData rebuild the whole frame
        /// into fullData; otherwise fullData stays null.
        /// </summary>
        public abstract bool IsBuildFullData(CMDInfo cmdinfo);

        /// <summary>
        /// Receives every parsed frame and every raw read, and the subclass decides where it is
        /// stored. AddOtherCmd and tagCmdList are the containers offered here.
        /// </summary>
        public abstract void AddCmdList(CMDInfo info);

        protected List<CMDInfo> cmdList = new List<CMDInfo>();
        /// <summary>
        /// Read by GetTagCmd and not guarded by objLock here; the initial capacity is 20480
        /// entries.
        /// </summary>
        protected Queue<CMDInfo> tagCmdList = new Queue<CMDInfo>(1024*20);
        string TAG = "UHFDataHandleBase";
        object objLock = new object();
        /// <summary>
        /// Parser states used in parseData, one per frame field, in the order the fields arrive.
        /// </summary>
        const int R_START = 0;
        const int R_5A = 1;
        const int R_LEN_H = 2;
        const int R_LEN_L = 3;
        const int R_CMD = 4;
        const int R_DATA = 5;
        const int R_XOR = 6;
        const int R_END_0D = 7;
        const int R_END_0A = 8;
        const int STEP_FINISH = 9;

        private const int Head1 = 0xA5;
        private const int Head2 = 0x5A;
        private const int Tail1 = 0x0D;
        private const int Tail2 = 0x0A;

        /// <summary>
        /// Payload buffer for the frame being parsed; 2048 bytes covers the largest payload the
        /// length check allows, which is 2040.
        /// </summary>
        byte[] rbuf = new byte[2048];
        /// <summary>
        /// Unconsumed bytes from earlier calls, or null. It persists between parseData calls, so
        /// one instance must see one stream, in order.
        /// </summary>
        byte[] part_pack = null;

        public UHFDataHandleBase()
        {
        }

        /// <summary>
        /// Returns the oldest queued entry, or null when the queue is empty, because Dequeue then
        /// throws and the exception is swallowed.
        /// </summary>
        public CMDInfo GetTagCmd()
        {
            try
            {
                return tagCmdList.Dequeue();
            }
            catch (Exception)
            {

            }
            return null;
        }

        public void CleanTagCmd()
        {
            tagCmdList.Clear();
        }

        /// <summary>
        /// Matches on command alone, whatever the control word.
        /// </summary>
        public List<CMDInfo> GetCmdList(int cmd)
        {
            return GetCmdList(cmd, -1);
        }

        protected void AddOtherCmd(CMDInfo cmd)
        {
            lock (objLock)
            {
                cmdList.Add(cmd);
            }
        }

        /// <summary>
        /// Removes and returns, oldest first, every pending entry whose cmd matches and, unless
        /// controlWord is -1, whose controlWord matches too. Returns null when nothing matches. The
        /// same scan also discards non-matching entries older than 5000 ms, so any lookup clears
        /// stale replies for every caller.
        /// </summary>
        public List<CMDInfo> GetCmdList(int cmd, int controlWord)
        {
            lock (objLock)
            {
                if (cmdList.Count == 0)
                    return null;
                List<CMDInfo> list= null;
                // Walks backward so that RemoveAt(i) does not shift entries still to be visited;
                // matches are therefore gathered newest first.
                for (int i = cmdList.Count - 1; i >= 0; i--)
                {
                    CMDInfo info = cmdList[i];
                    bool isDelete = false;
                    if (info.cmd == cmd)
                    {
                        if (controlWord == -1)
                        {
                            if (list == null)
                                list = new List<CMDInfo>();
                            list.Add(info);
                            isDelete = true;
                            cmdList.RemoveAt(i);
                        }
                        else
                        {
                            if (controlWord == info.controlWord)
                            {
                                if (list == null)
                                    list = new List<CMDInfo>();
                                list.Add(info);
                                isDelete = true;
                                cmdList.RemoveAt(i);
                            }
                        }
                    }
                    // An entry this caller did not take expires after five seconds.
                    if (!isDelete&& Environment.TickCount - info.time > 5000)
                    {
                        cmdList.Remove(info);
                    }
                }
                // Reverses the gathered list back into arrival order.
                if(list!=null&&list.Count>0)
                {
                    List<CMDInfo> newList = new List<CMDInfo>();
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        newList.Add(list[i]);
                    }
                    return newList;
                }
                return list;
            }
        }

        /// <summary>
        /// Empties the pending list when more than 100 entries are waiting; otherwise it drops only
        /// those older than 5000 ms.
        /// </summary>
        public void CleanOldCmd()
        {
            lock (objLock)
            {
                if (cmdList.Count == 0)
                    return;
                if(cmdList.Count>100)
                {
                    cmdList.Clear();
                    return;
                }
                for (int i = cmdList.Count - 1; i >= 0; i--)
                {
                    CMDInfo info = cmdList[i];
                    if (Environment.TickCount - info.time > 5000)
                    {
                        cmdList.RemoveAt(i);
                    }
                }
            }
        }

        public void CleanAllCmd()
        {
            lock (objLock)
            {
                cmdList.Clear();
            }
        }

        //读写操作的返回信息
        public void parseData(byte[] inDataBuf)
        {
            // Null or empty input is ignored and leaves part_pack untouched.
            if (inDataBuf == null || inDataBuf.Length == 0)
            {
                return;
            }
            if (IsDisableParse)
            {
                // In raw mode the whole buffer becomes one entry with cmd 0 and no data, and
                // part_pack is neither used nor cleared.
                CMDInfo ci = new CMDInfo();
                ci.isJson = true;
                ci.time = Environment.TickCount;
                ci.fullData = inDataBuf;
                AddCmdList(ci);
                return;
            }
            //如果有不完整的命令包储存到part_pack中，需要获取part_pack的数据
            //重新组装
            if (part_pack != null && part_pack.Length > 0)
            {
                LogUtils.d(TAG, "");
                // Leftover bytes go first, so a frame split across reads is parsed as one.
                byte[] resp = new byte[inDataBuf.Length + part_pack.Length];
                Array.Copy(part_pack, resp, part_pack.Length);
                Array.Copy(inDataBuf, 0, resp, part_pack.Length, inDataBuf.Length);
                part_pack = resp;
            }
            else
            {
                //如果没有后续数据，直接复制到part_pack中
                part_pack = inDataBuf;
            }

            // All parser state is local, so each call rescans part_pack from its start; a split
            // frame is completed only because its earlier bytes were kept there.
            Array.Clear(rbuf, 0, rbuf.Length);
            int step = 0;
            int len = 0;
            int dIndex = 0;
            int cmd = 0;
            int xor = 0;
            int finish = 0;
            byte[] rev16 = new byte[2];
            // packEnd is the index just past the last complete frame; everything from there on is
            // kept for the next call.
            int packEnd = 0;
            for (int i = 0; i < part_pack.Length; i++)
            {
                int curData = (part_pack[i]) & 0xff;
                switch (step)
                {
                    // Any byte other than A5 is skipped, and every byte seen in this state resets
                    // the XOR, payload index and length for a fresh frame.
                    case R_START:
                        if (curData == Head1)
                        {
                            step = R_5A;
                        }
                        else
                        {
                            step = R_START;
                        }
                        xor = 0;
                        dIndex = 0;
                        len = 0;
                        finish = 0;
                        Array.Clear(rbuf, 0, rbuf.Length);
                        break;

                    case R_5A:
                        if (curData == Head2)
                        {
                            step = R_LEN_H;
                        }
                        else
                        {
                            step = R_START;
                        }
                        break;
                    // The length is big-endian and counts toward the XOR; both bytes are saved in
                    // rev16 so the frame can be rebuilt later.
                    case R_LEN_H:
                        rev16[1] = (byte)curData;
                        xor ^= curData;
                        len = ((curData & 0xff) * 256);
                        step = R_LEN_L;
                        break;
                    case R_LEN_L:
                        rev16[0] = (byte)curData;
                        xor ^= curData;
                        len += (curData & 0xff);
                        // The length counts the whole frame including its 8 fixed bytes, so values
                        // from 8 to 2048 are accepted and len becomes the payload size. Example:
                        // in A5 5A 00 0A 8F 01 02 86 0D 0A the length is 10, so there are 2
                        // payload bytes, and the XOR of 00, 0A, 8F, 01 and 02 is 86.
                        if (len >= 8 && len <= 2048)
                        {
                            len -= 8;
                            step = R_CMD;
                        }
                        else
                            step = R_START;
                        break;
                    case R_CMD:
                        xor ^= curData;
                        cmd = curData;
                        if (len > 0)
                        {
                            step = R_DATA;
                        }
                        else
                        {
                            step = R_XOR;
                        }
                        break;

                    case R_DATA:
                        if (len == 0)
                        {
                            step = R_START;
                            break;
                        }
                        if (dIndex < len)
                        {
                            xor ^= curData;
                            rbuf[dIndex] = (byte)(curData & 0xff);
                            dIndex++;
                            if (dIndex >= len)
                            {
                                step = R_XOR;
                            }
                        }
                        break;

                    // The check byte must equal the XOR of the length, command and payload bytes.
                    // A mismatch drops the frame and the parser looks for a new head.
                    case R_XOR:
                        if (xor == curData)
                        {
                            step = R_END_0D;
                        }
                        else
                        {
                            step = R_START;
                        }
                        break;

                    case R_END_0D:
                        if (curData == Tail1)
                        {
                            step = R_END_0A;
                        }
                        else
                        {
                            step = R_START;
                        }
                        break;

                    // The parser returns to R_START after this byte either way, and only a final
                    // 0A completes the frame.
                    case R_END_0A:
                        step = R_START;
                        if (curData == Tail2)
                        {
                            packEnd = i + 1;
                            finish = 1;//命令结束
                        }
                        break;
                    default:
                        Array.Clear(rbuf, 0, rbuf.Length);
                        xor = 0;
                        dIndex = 0;
                        len = 0;
                        finish = 0;
                        break;
                }
                if (finish == 1)
                {
                    // Caps the pending list: when it holds more than 1000 entries it is emptied
                    // before the new frame is handed on.
                    if (cmdList.Count > 1000)
                    {
                        lock (objLock)
                        {
                            LogUtils.d(TAG, "");
                            cmdList.Clear();
                        }
                    }
                    CMDInfo info = new CMDInfo();
                    info.cmd = cmd;
                    if (len > 0)
                    {
                        byte[] np = new byte[len];
                        Array.Copy(rbuf, np, np.Length);
                        info.data = np;
                        // The first payload byte becomes the control word that GetCmdList filters
                        // on.
                        info.controlWord = np[0];

                    }
                    else
                    {
                        info.data = new byte[0];
                    }

                    // The rebuilt frame holds the same bytes that were received: header, saved
                    // length bytes, command, payload, XOR and tail.
                    if (IsBuildFullData(info))
                    {
                        //生成头部数据
                        byte[] tmpSendData = new byte[8 + len];
                        tmpSendData[0] = Head1;
                        tmpSendData[1] = Head2;
                        tmpSendData[2] = rev16[1];
                        tmpSendData[3] = rev16[0];
                        tmpSendData[4] = (byte)cmd;
                        if (len > 0)
                        {
                            for (int l = 0; l < len; l++)
                            {
                                tmpSendData[5 + l] = info.data[l];
                            }
                        }
                        tmpSendData[tmpSendData.Length - 3] = (byte)xor;
                        tmpSendData[tmpSendData.Length - 2] = Tail1;
                        tmpSendData[tmpSendData.Length - 1] = Tail2;
                        info.fullData = tmpSendData;
                    }
                    info.time = Environment.TickCount;
                    finish = 0;//数据包识别完整
                    AddCmdList(info);
                }
            }
            // Example: a 1500-byte input with no complete frame leaves 1500 unconsumed bytes,
            // which is over 1024, so none of them are carried over.
            if (part_pack.Length - packEnd > 1024)//未处理完的数据太长，被认为是不符合约定数据协议，直接清理掉
            {
                LogUtils.d(TAG, "");
                part_pack = null;
            }
            else
            {
                if (part_pack.Length > packEnd)//保存未处理完的数据
                {
                    byte[] nps = new byte[part_pack.Length - packEnd];
                    Array.Copy(part_pack, packEnd, nps, 0, nps.Length);
                    part_pack = nps;
                }
                else
                {
                    part_pack = null;
                }
            }
        }
    }
}
