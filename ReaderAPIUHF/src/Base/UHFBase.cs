/*
 * Drives a UHF reader module over a send channel. Each public command asks the protocol parser for
 * a request frame and sends it through uhfSendData. It then polls uhfDatahandler until a reply
 * arrives whose command is the request's byte at index 4 plus one, or until TimeOut expires, and
 * hands that reply back to the parser to decode. Continuous inventory works differently:
 * StartInventory sends the start frame and launches a background thread that drains tag frames
 * from the data handler, calls SendAntState and raises InventoryTagEvent for each parsed tag.
 * SetUHFProtocolParse must supply the three collaborators before any command is used, because
 * every method dereferences them without checks.
 */
using System;
using System.Collections.Generic;
using ReaderAPI.UHF.Abstracts;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Interfaces;
using ReaderAPI.UHF.ParseData;
using ReaderAPI.UHF.ReaderEventArgs;
using ReaderAPI.Utils;

namespace ReaderAPI.UHF.Base
{
    /// <summary>
    /// UHF 基类, 协议有差异的部分写成虚方法
    /// </summary>
    public abstract class UHFBase : IUHF
    {
        /// <summary>
        /// Log tag passed to LogUtils.d for every message written by this class.
        /// </summary>
        private String TAG = "UHFAPI";
        /// <summary>
        /// uhfSendData, iuhfProtocolParse and uhfDatahandler stay null until SetUHFProtocolParse
        /// assigns them.
        /// </summary>
        internal UHFSendData uhfSendData;
        internal IUHFProtocolParse iuhfProtocolParse = null;
        internal UHFDataHandleBase uhfDatahandler = null;
        /// <summary>
        /// Written by the caller's thread in Start/StopInventory and read on every pass of the
        /// parse thread's loop; volatile so the loop sees the change to false and exits.
        /// </summary>
        internal volatile bool isInventory = false;
        /// <summary>
        /// Non-null only while a parse thread exists: StartInventoryThread starts one only when
        /// this is null, and StopInventoryThread clears it after the thread has ended.
        /// </summary>
        private System.Threading.Thread inventoryThread = null;

        /// <summary>
        /// Polling window used by GetCmd and the one-argument SendAndReceiveCmd; the three-argument
        /// overload takes its own timeout instead.
        /// </summary>
        internal int TimeOut = 2000;//串口命令超时时间 单位 毫秒

        public delegate void InventoryTagEventHandler(Object device, InventoryTagEventArgs eventArgs);
        private InventoryTagEventHandler inventoryTagEvent = null;

        /// <summary>
        /// Handlers run on the background parse thread, not on the thread that called
        /// StartInventory, and always receive null as the sender.
        /// </summary>
        public event InventoryTagEventHandler InventoryTagEvent
        {
            add
            {
                // Locking on the instance keeps concurrent subscribe and unsubscribe calls from
                // losing updates to the shared delegate field.
                lock (this)
                {
                    inventoryTagEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    inventoryTagEvent -= value;
                }
            }
        }

        public UHFBase()
        {

        }

        /// <summary>
        /// Must run before any command: it wires the sender, the incoming-frame handler and the
        /// protocol-specific frame builder and parser that every method below relies on.
        /// </summary>
        internal void SetUHFProtocolParse(UHFSendData uhfSendData, UHFDataHandleBase uhfDatahandler, IUHFProtocolParse iuhfProtocolParse)
        {
            this.uhfSendData = uhfSendData;
            this.uhfDatahandler = uhfDatahandler;
            this.iuhfProtocolParse = iuhfProtocolParse;
        }

        #region 实现接口方法

        /// <summary>
        /// 设置模式 EPC
        /// </summary>
        /// <returns>true 成功, false 失败</returns>
        public bool SetEPCMode()
        {
            // Pattern shared by most commands: the parser builds the frame, SendAndReceiveCmd
            // waits up to TimeOut for the matching reply, and that reply goes back to the parser
            // to decode. The reply is null if the send failed or the wait timed out.
            UHFDataHandleBase.CMDInfo data = SendAndReceiveCmd(iuhfProtocolParse.SetEPCModeSendData());
            return iuhfProtocolParse.ParseSetEPCModeData(data);
        }

        /// <summary>
        /// 设置模式 EPC+TID 模式
        /// </summary>
        /// <returns></returns>
        public bool SetEPCAndTIDMode()
        {
            UHFDataHandleBase.CMDInfo data = SendAndReceiveCmd(iuhfProtocolParse.SetEPCAndTIDModeSendData());
            return iuhfProtocolParse.ParseSetEPCAndTIDModeData(data);
        }

        /// <summary>
        /// 设置模式 EPC + TID+USER 模式
        /// </summary>
        /// <param name="userAddress">用户区地址</param>
        /// <param name="userLenth">读取数据长度</param>
        /// <returns></returns>
        public bool SetEPCAndTidUserMode(int userAddress, int userLenth)
        {
            UHFDataHandleBase.CMDInfo data = SendAndReceiveCmd(iuhfProtocolParse.SetEPCAndTIDUserModeSendData(userAddress, userLenth));
            return iuhfProtocolParse.ParseSetEPCAndTIDUserModeData(data);
        }

        /// <summary>
        /// 获取模式 E F
        /// </summary>
        /// <param name="userAddress"></param>
        /// <param name="userLenth"></param>
        /// <returns></returns>
        public int GetEPCAndTidUserMode(ref int userAddress, ref int userLenth)
        {
            UHFDataHandleBase.CMDInfo data = SendAndReceiveCmd(iuhfProtocolParse.GetEPCTIDModeSendData());
            byte[] res = iuhfProtocolParse.ParseGetEPCTIDModeData(data);
            // A null parse result gives -1. Otherwise the first byte is returned as the mode, and
            // the ref arguments are overwritten only when it is 0x02, so callers keep their own
            // values for any other mode. For example, bytes {0x02, 0x10, 0x04} set userAddress to
            // 16 and userLenth to 4 and return 2.
            if (res == null)
            {
                return -1;
            }
            if (res[0] == 0x02)
            {
                userAddress = res[1];
                userLenth = res[2];
            }
            return res[0];
        }

        /// <summary>
        /// 设置 过滤
        /// 
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public bool SetFilter(FilterEntity filter)
        {
            UHFDataHandleBase.CMDInfo data = SendAndReceiveCmd(iuhfProtocolParse.SetFilterSendData(filter));
            return iuhfProtocolParse.ParseSetFilterData(data);
        }

        /// <summary>
        /// 查询单标签, 如果有多个标签, 则返回第一个
        /// </summary>
        /// <returns></returns>
        public UHFTAGInfo InventorySingle()
        {
            UHFDataHandleBase.CMDInfo data = SendAndReceiveCmd(iuhfProtocolParse.GetInventorySingleTagSendData());
            return iuhfProtocolParse.ParseInventorySingleTagData(data);
        }

        /// <summary>
        /// 开启盘点, 会陆续返回标签信息
        /// </summary>
        /// <returns></returns>
        public bool StartInventory()
        {
            // A second start while a session is running is refused, so no second parse thread or
            // start frame is issued.
            if (isInventory)
            {
                LogUtils.d(TAG, "已经在盘点");
                return false;
            }
            
            LogUtils.d(TAG, "上次 指令, SendData");
            // Discards tag frames buffered from earlier activity so the new parse thread reports
            // only tags read after this start.
            uhfDatahandler.CleanTagCmd();
            byte[] SendData = iuhfProtocolParse.GetStartInventoryTagSendData();
            // The parse thread starts only if the start frame was sent. No reply is awaited here,
            // since tag frames keep arriving and ParseDataThread drains them.
            if (uhfSendData.Send(SendData))
            {
                StartInventoryThread();
                return true;
            }
            return false;
        }

        public bool StopInventory()
        {
            if (!isInventory)
            {
                LogUtils.d(TAG, "not isInventory");
                return false;
            }
            LogUtils.d(TAG, "上次 指令, SendData");
            // The stop frame is sent and its reply awaited through GetCmd for up to TimeOut before
            // the thread is torn down, so the parse thread keeps draining tags during that wait.
            uhfSendData.Send(iuhfProtocolParse.GetStopInventorySendData());
            bool res = iuhfProtocolParse.ParseStopInventoryData(GetCmd(0x8D));
            // Cleared before StopInventoryThread so the loop ends whether or not the stop reply
            // arrived; res reports only how the stop reply parsed.
            isInventory = false;
            StopInventoryThread();
            return res;
        }

        /// <summary>
        /// 启动解析数据 的线程
        /// </summary>
        private void StartInventoryThread()
        {
            if (inventoryThread == null)
            {
                // Set before Start so the new thread's while condition is true on its first check.
                isInventory = true;
                inventoryThread = new System.Threading.Thread(new System.Threading.ThreadStart(ParseDataThread));
                inventoryThread.IsBackground = true;
                inventoryThread.Start();
            }
        }

        /// <summary>
        /// 结束解析数据的线程
        /// </summary>
        private void StopInventoryThread()
        {
            if (inventoryThread != null)
            {
                isInventory = false;
                // Interrupt wakes the thread if it is inside Thread.Sleep. The resulting
                // ThreadInterruptedException lands in ParseDataThread's catch, after which the
                // cleared flag ends the loop.
                inventoryThread.Interrupt();
                // The guard skips Join when this runs on the parse thread itself, for example from
                // an InventoryTagEvent handler that calls StopInventory, where joining itself
                // would deadlock.
                if (inventoryThread != System.Threading.Thread.CurrentThread) inventoryThread.Join();//等旧线程结束, 再开盘点时不会有两个线程
                inventoryThread = null;
            }
        }

        /// <summary>
        /// 解析数据
        /// </summary>
        private void ParseDataThread()
        {
            // Takes one buffered tag frame per pass, sleeps 50 ms when none is waiting, and stops
            // once isInventory is false.
            while (isInventory)
            {
                try
                {
                    UHFDataHandleBase.CMDInfo data = this.GetTagInfo();
                    if (data == null)
                    {
                       LogUtils.d(TAG, "解 析 数 据 ： 没 有");
                        System.Threading.Thread.Sleep(50);
                        continue;
                    }
                    // Frames the parser cannot turn into a tag yield null and are dropped without
                    // logging.
                    UHFTAGInfo info = iuhfProtocolParse.ParseContinuousInventoryTagData(data);
                    if (info != null)
                    {
                        // For each tag, SendAntState runs on this thread before the event is
                        // raised.
                        SendAntState(info);
                        inventoryTagEvent?.Invoke(null, new InventoryTagEventArgs(info));
                    }
                }
                catch (Exception ex)
                {
                    LogUtils.d(TAG, "ParseDataThread  ex=" + ex.Message);
                }
            }
            LogUtils.d(TAG, "线 程 结 束");
        }


        /// <summary>
        /// 设置协议
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool SetProtocol(int type)
        {
            byte[] SendData = iuhfProtocolParse.SetProtocolSendData(type);
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseSetProtocolData(data);
        }

        /// <summary>
        /// 获取协议
        /// </summary>
        /// <returns></returns>
        public int GetProtocol()
        {
            byte[] SendData = iuhfProtocolParse.GetProtocolSendData();
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseGetProtocolData(data);
        }

        /// <summary>
        /// 设置 蜂鸣器
        /// </summary>
        /// <param name="IsOpen"></param>
        /// <returns></returns>
        public virtual bool SetBeep(bool IsOpen)
        {
            // The base class returns false without sending anything; a subclass overrides this to
            // support the command.
            return false;
        }

        /// <summary>
        /// 获取 蜂鸣器
        /// </summary>
        /// <returns></returns>
        public virtual int GetBeep()
        {
            // The base class returns -1 without sending anything; a subclass overrides this to
            // query the device.
            return -1;
        }

        /// <summary>
        /// 获取模块固件版本
        /// </summary>
        /// <returns></returns>
        public string GetUHFFirmwareVersion()
        {
            byte[] SendData = iuhfProtocolParse.GetUHFFirmwareVersionSendData();
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            string version = iuhfProtocolParse.ParseGetUHFFirmwareVersionData(data);
            if (version != null)
            {
                // Removes every NUL character from the decoded text, so NUL padding from a
                // fixed-width field does not reach the caller.
                version = version.Replace("\0", "");
            }
            return version;
        }

        /// <summary>
        /// 设置 射频输出
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public bool SetCW(int flag)
        {
            byte[] SendData = iuhfProtocolParse.SetCWSendData(flag);
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseSetCWData(data);
        }

        /// <summary>
        /// 设置 频段
        /// </summary>
        /// <param name="region"></param>
        /// <returns></returns>
        public bool SetFrequencyMode(int region)
        {
            byte[] SendData = iuhfProtocolParse.SetFrequencyModeSendData(region);
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseSetFrequencyModeData(data);
        }

        /// <summary>
        /// 获取 频段
        /// </summary>
        /// <returns>-1 未知频段, 1 国内频段, 其他参考 UHFConstValue</returns>
        public int GetFrequencyMode()
        {
            byte[] SendData = iuhfProtocolParse.GetFrequencyModeSendData();
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseGetFrequencyModeData(data);
        }

        /// <summary>
        /// 获取温度
        /// </summary>
        /// <returns></returns>
        public int GetTemperature()
        {
            byte[] SendData = iuhfProtocolParse.GetTemperatureSendData();
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseGetTemperatureData(data);
        }

        /// <summary>
        /// 设置 链路模式类型, 
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool SetRFLink(int mode)
        {
            byte[] SendData = iuhfProtocolParse.SetRFLinkSendData(mode);
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseSetRFLinkData(data);
        }

        /// <summary>
        /// 获取 链路模式类型, 低 4 位: ASK 传输方式，DSB_ASK，PR_ASK，SSB_ASK, 高 4 位: 调制深度
        /// </summary>
        /// <returns></returns>
        public int GetRFLink()
        {
            byte[] SendData = iuhfProtocolParse.GetRFLinkSendData();
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseGetRFLinkData(data);
        }

        /// <summary>
        /// 设置FastID
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public bool SetFastID(int flag)
        {
            byte[] SendData = iuhfProtocolParse.SetFastIdSendData(flag);
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseSetFastIdData(data);
        }

        /// <summary>
        /// 获取FastID
        /// </summary>
        /// <returns></returns>
        public int GetFastID()
        {
            byte[] SendData = iuhfProtocolParse.GetFastIDSendData();
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(SendData);
            return iuhfProtocolParse.ParseGetFastIdData(data);
        }

        /// <summary>
        /// 设置 聚焦模式
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public bool SetTagfocus(int flag)
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.SetTagfocusSendData(flag));
            return iuhfProtocolParse.ParseSetTagfocusData(data);
        }

        /// <summary>
        /// 获取 聚焦模式
        /// </summary>
        /// <returns></returns>
        public int GetTagfocus()
        {

            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.GetTagfocusSendData());
            return iuhfProtocolParse.ParseGetTagfocusData(data);
        }

        /// <summary>
        /// 读标签数据
        /// </summary>
        /// <param name="hexAccessPwd">访问密码 8字节</param>
        /// <param name="filter">过滤区数据</param>
        /// <param name="memorybank">读取内存数据</param>
        /// <returns>返回读取的数据</returns>
        public string ReadData(String hexAccessPwd, FilterEntity filter, MemoryEntity memorybank)
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.GetReadSendData(hexAccessPwd, filter, memorybank));
            return iuhfProtocolParse.ParseReadData(data);
        }

        /// <summary>
        /// 写标签数据
        /// </summary>
        /// <param name="hexAccessPwd">访问密码 8字节</param>
        /// <param name="filter">过滤区数据</param>
        /// <param name="memorybank">写入内存数据</param>
        /// <returns>true 成功, false 失败</returns>
        public bool WriteData(String hexAccessPwd, FilterEntity filter, MemoryEntity memorybank)
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.GetWriteSendData(hexAccessPwd, filter, memorybank));
            return iuhfProtocolParse.ParseWriteData(data);
        }

        /// <summary>
        /// 锁标签
        /// </summary>
        /// <param name="hexAccessPwd">访问密码 8字节</param>
        /// <param name="filter">过滤区数据</param>
        /// <param name="hexlock">Lock_MemBank , 3 字节, 协议指导书对照获取</param>
        /// <returns></returns>
        public bool LockTag(String hexAccessPwd, FilterEntity filter, String hexlock)
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.GetLockSendData(hexAccessPwd, filter, hexlock));
            return iuhfProtocolParse.ParseLockData(data);
        }

        /// <summary>
        /// 灭活标签
        /// </summary>
        /// <param name="hexAccessPwd">访问密码 8字节</param>
        /// <param name="filter">过滤区数据</param>
        /// <returns></returns>
        public bool KillTag(String hexAccessPwd, FilterEntity filter)
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.GetKillSendData(hexAccessPwd, filter));
            return iuhfProtocolParse.ParseKillData(data);
        }

        /// <summary>
        /// 设置 GEN2 参数
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool SetGen2(Gen2Entity entity)
        {
            // A null entity is reported as failure, while an incomplete entity throws.
            if (entity == null)
            {
                return false;
            }

            // Any field still equal to -1 rejects the whole entity before a frame is built, so
            // nothing is sent to the module.
            if (entity.LinkFrequency == -1 || entity.MaxQ == -1 || entity.MinQ == -1 || entity.Q == -1
                     || entity.QueryDR == -1 || entity.QueryM == -1 || entity.QuerySel == -1 || entity.QuerySession == -1
                     || entity.QueryTarget == -1 || entity.QueryTRext == -1 || entity.SelectAction == -1
                     || entity.SelectTarget == -1 || entity.SelectTruncate == -1 || entity.StartQ == -1)
            {
                throw new ArgumentException("entity error!");
            }

            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.SetGen2SendData(entity));
            return iuhfProtocolParse.ParseSetGen2Data(data);
        }

        /// <summary>
        /// 获取 GEN2 参数
        /// </summary>
        /// <returns></returns>
        public Gen2Entity GetGen2()
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.GetGen2SendData());
            return iuhfProtocolParse.ParseGetGen2Data(data);
        }

        /// <summary>
        /// 跳转到 BootLoader
        /// </summary>
        /// <param name="flag">在跳转到 BootLoader 之前是否保存应用程序数据
        /// true:保存应用程序数据，false：直接跳转到 BootLoader
        /// </param>
        /// <returns></returns>
        public bool Jump2Boot(int flag)
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.UHFJump2BootSendData(flag));
            return iuhfProtocolParse.ParseUHFJump2BootData(data);
        }

        /// <summary>
        /// 开始更新固件
        /// </summary>
        /// <returns></returns>
        public bool StartUpdate()
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.UHFStartUpdateSendData());
            return iuhfProtocolParse.ParseUHFStartUpdateData(data);
        }

        /// <summary>
        /// 固件升级
        /// </summary>
        /// <param name="buf">数据内容</param>
        /// <param name="len">长度 会位移</param>
        /// <returns></returns>
        public bool Updating(byte[] buf, int len)
        {
            // Only the first len bytes of buf are framed, so the caller can pass a buffer larger
            // than the chunk being sent.
            byte[] data = ArrayUtils.CopyArray(buf, 0, len);
            UHFDataHandleBase.CMDInfo cmdInfo = this.SendAndReceiveCmd(iuhfProtocolParse.UHFUpdatingSendData(data));
            return iuhfProtocolParse.ParseUHFUpdatingData(cmdInfo);
        }

        /// <summary>
        /// 停止更新固件
        /// </summary>
        /// <returns></returns>
        public bool StopUpdate()
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.UHFStopUpdateSendData());
            return iuhfProtocolParse.ParseUHFStopUpdateData(data);
        }

        public byte[] CalibrationVoltage()
        {
            UHFDataHandleBase.CMDInfo data = this.SendAndReceiveCmd(iuhfProtocolParse.CalibrationVoltageSendData());
            return iuhfProtocolParse.ParseCalibrationVoltageData(data);
        }

        #endregion



        /// <summary>
        /// Called on the parse thread for each tag parsed during continuous inventory, before
        /// InventoryTagEvent is raised; each concrete reader class supplies it.
        /// </summary>
        internal abstract void SendAntState(UHFTAGInfo info);

        #region 工具方法

        internal bool Send(byte[] sendData)
        {
            return this.uhfSendData.Send(sendData);
        }

        /// <summary>
        /// 发送并等待返回
        /// </summary>
        /// <param name="sendData">完整数据帧</param>
        /// <param name="controlWord">控制字</param>
        /// <param name="timeOut">超时时间 单位 毫秒</param>
        /// <returns></returns>
        internal UHFDataHandleBase.CMDInfo SendAndReceiveCmd(byte[] sendData, int controlWord, int timeOut)
        {
            // Unlike the one-argument overload, the reply is matched on both the expected command
            // and controlWord. It is awaited for the given timeOut rather than the TimeOut field.
            if (this.Send(sendData))
            {
                // For example, a request whose byte at index 4 is 0x20 waits for replies with
                // command 0x21.
                List<UHFDataHandleBase.CMDInfo> res = GetCmdList((sendData[4] + 1), controlWord, timeOut);
                if (res == null || res.Count == 0)
                {
                    return null;
                }
                return res[res.Count - 1];//注意, 只返回最后一个命令
            }
            return null;
        }

        /// <summary>
        /// 发送并阻塞等待, 默认超时时间
        /// </summary>
        /// <param name="sendData">发送的字节数据</param>
        /// <returns>阻塞直到收到数据或者超时. 如果成功, 返回起始地址为数据命令(sencData[4] + 1)的数据帧; 如果不成功, 或者超时, 则返回 null</returns>
        internal UHFDataHandleBase.CMDInfo SendAndReceiveCmd(byte[] sendData)
        {
            // A failed send returns null at once without waiting for a reply.
            if (this.Send(sendData))
            {
                return this.GetCmd(sendData[4] + 1);
            }
            return null;
        }

        /// <summary>
        /// 返回控制字为 cmd 的命令, 如果没有, 就返回 null
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        internal UHFDataHandleBase.CMDInfo GetCmd(int cmd)
        {
            List<UHFDataHandleBase.CMDInfo> res = GetCmdList(cmd);
            if (res == null || res.Count == 0)
            {
                return null;
            }
            return res[res.Count - 1];          //注意, 只返回最后一个命令
        }

        /// <summary>
        /// 获取 cmd 数量为 1 的直接返回
        /// </summary>
        /// <param name="cmd">命令控制字</param>
        /// <returns></returns>
        internal List<UHFDataHandleBase.CMDInfo> GetCmdList(int cmd)
        {
            // Polls the data handler every 1 ms until it returns a non-empty list. With TimeOut at
            // 2000, the deadline is the tick count at entry plus 2000 ms, after which null is
            // returned. TickCount64 counts milliseconds since system start in 64 bits, so the
            // comparison does not wrap.
            long end = Environment.TickCount64 + TimeOut;
            while (Environment.TickCount64 < end)   //超时检测, 单位 毫秒
            {
                List<UHFDataHandleBase.CMDInfo> ret = this.uhfDatahandler.GetCmdList(cmd);
                if (ret != null && ret.Count > 0)
                {
                    return ret;
                }
                System.Threading.Thread.Sleep(1);
            }
            return null;
        }

        /// <summary>
        /// Same polling as the one-argument overload, but also filtered by controlWord. The TimeOut
        /// parameter hides the field of the same name, so the caller's value sets the deadline.
        /// </summary>
        internal List<UHFDataHandleBase.CMDInfo> GetCmdList(int cmd, int controlWord, int TimeOut)
        {
            long end = Environment.TickCount64 + TimeOut;
            while (Environment.TickCount64 < end)   //超时检测, 单位 毫秒
            {
                List<UHFDataHandleBase.CMDInfo> ret = this.uhfDatahandler.GetCmdList(cmd, controlWord);
                if (ret != null && ret.Count > 0)
                {
                    return ret;
                }
                System.Threading.Thread.Sleep(1);
            }
            return null;
        }

        /// <summary>
        /// ParseDataThread treats a null result as no tag frame waiting and sleeps 50 ms before
        /// retrying.
        /// </summary>
        internal UHFDataHandleBase.CMDInfo GetTagInfo()
        {
            return this.uhfDatahandler.GetTagCmd();
        }
        #endregion
    }
}
