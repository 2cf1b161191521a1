/*
 * Serial-port variant of the A4 reader. It wires one UHFDataHandleA4 to a SerialPortManage and to
 * the base class, and forwards the manager's connection events. Each output command sends a frame
 * and waits for the reply whose control word equals the output code. StartUpgradeTcpService
 * streams firmware buffered in upgradeDataList in 10240-byte chunks, switching the handler to raw
 * mode so the device's text replies can be read. It waits for success text after each chunk and
 * again at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ReaderAPI.UHF.Abstracts;
using ReaderAPI.UHF.ParseData;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Serialport;
using System.Threading;
using ReaderAPI.Utils;
using ReaderAPI.UHF.Enums;
using ReaderAPI.UHF.ReaderEventArgs;
using ReaderAPI.UHF.Interfaces;
using static ReaderAPI.UHF.ParseData.UHFDataHandleBase;
using Newtonsoft.Json.Linq;

namespace ReaderAPI.UHF
{
    public class UHFURA4SerialPort : UHFURA4
    {
        //发送数据类
        private UHFProtocolParseA4 uhfProtocolParseA4;
        private string TAG = "UHFURA4Network";
        SerialPortManage serialPortManage = null;

        public UHFURA4SerialPort()
        {
            uhfProtocolParseA4 = new UHFProtocolParseA4();
            // The same UHFDataHandleA4 instance is passed to the port manager and twice to
            // SetUHFProtocolParse.
            UHFDataHandleA4 uhfDatahandler = new UHFDataHandleA4();
            serialPortManage = new SerialPortManage(uhfDatahandler, true);
            SetUHFProtocolParse(serialPortManage, uhfDatahandler, uhfProtocolParseA4, uhfDatahandler);
            serialPortManage.ConnectionStateEvent += ConnectionStatus;
        }
        internal void ConnectionStatus(Object device, ConnectionStateEventArgs eventArgs)
        {
            // Forwards connection changes from the port manager; nothing is raised when no handler
            // is attached.
            ConnectionStateEvent?.Invoke(device, eventArgs);
        }
        public delegate void ConnectionStateEventHandler(Object device, ConnectionStateEventArgs eventArgs);
        public event ConnectionStateEventHandler ConnectionStateEvent;

        /// <summary>
        /// 连接并建立串口通信
        /// </summary>
        /// <param name="PortName"></param>
        /// <returns></returns>
        public bool Connect(string PortName)
        {
            // The baud rate is fixed at 115200. After a successful open, the RS232 activation
            // frame is sent without waiting for a reply or checking the send result, and then the
            // GPIO thread is started.
            bool bOpen = serialPortManage.Open(PortName, 115200);
            if (bOpen)
            {
                serialPortManage.Send(uhfProtocolParseA4.ActivateRS232SendData()); //激活 RS232功能
                StartGPIOThread();
            }
            
            return bOpen;
        }
        /// <summary>
        /// 断开串口通信
        /// </summary>
        /// <returns></returns>
        public bool DisConnect()
        {
            // Inventory and the GPIO thread are stopped before the port closes, and the return
            // value is the result of closing the port.
            StopInventory();
            StopGPIOThread(); 
            return serialPortManage.Close();
        }
        public bool WriteEthernetMac(string mac)
        {
            // mac is a hex string converted to bytes, and the reply is looked up under control
            // word 0x30.
            byte[] mBytes = DataConvert.HexStringToByteArray(mac);
            CMDInfo cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.WriteMacSendData(mBytes), 0x30, TimeOut);
            return uhfProtocolParseA4.ParseWriteMacData(cmdInfo);
        }

        public override bool Output1OnAndOff(bool on)
        {
            // The second argument is the control word the reply must carry, which is the same code
            // 0x0E the request payload starts with.
            CMDInfo cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIO1SendData(on ? 1 : 0), 0x0E, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIO1Data(cmdInfo);
        }

        public override bool Output2OnAndOff(bool on)
        {
            CMDInfo cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIO2SendData(on ? 1 : 0), 0x0F, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIO2Data(cmdInfo);
        }
        public override bool Output3OnAndOff(bool on)
        {
            CMDInfo cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIO3SendData(on ? 1 : 0), 0x10, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIO3Data(cmdInfo);
        }
        public override bool Output4OnAndOff(bool on)
        {
            CMDInfo cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIO4SendData(on ? 1 : 0), 0x11, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIO4Data(cmdInfo);
        }
        public override bool OutputWgData0OnAndOff(bool on)
        {
            CMDInfo cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIOWgData0SendData(on ? 1 : 0), 0x12, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIOWgData0Data(cmdInfo);
        }
        public override bool OutputWgData1OnAndOff(bool on)
        {
            CMDInfo cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIOWgData1SendData(on ? 1 : 0), 0x13, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIOWgData1Data(cmdInfo);
        }

        public override bool OutputOnAndOff(List<GPOEntity> list)
        {
            // Each of the six slots starts at 0xFF, and that is the value the device receives for
            // any output not named in list.
            byte[] onAndOff = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            // Only the first six list entries are read. Names outside the six cases are ignored, a
            // repeated name overwrites the earlier state, and GpoState is cast to byte.
            for (int i = 0; i < list.Count && i < onAndOff.Length; i++)
            {
                GPOEntity entity = list[i];
                switch (entity.GpoName)
                {
                    case "GPO1":
                        onAndOff[0] = (byte)entity.GpoState;
                        break;
                    case "GPO2":
                        onAndOff[1] = (byte)entity.GpoState;
                        break;
                    case "GPO3":
                        onAndOff[2] = (byte)entity.GpoState;
                        break;
                    case "GPO4":
                        onAndOff[3] = (byte)entity.GpoState;
                        break;
                    case "WiegandData0":
                        onAndOff[4] = (byte)entity.GpoState;
                        break;
                    case "WiegandData1":
                        onAndOff[5] = (byte)entity.GpoState;
                        break;
                }
            }
            CMDInfo cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIOOutputOnAndOffSendData(onAndOff), 0x17, TimeOut);
            return uhfProtocolParseA4.ParseGPIOOutputOnAndOffData(cmdInfo);
        }

        /// <summary>
        /// 开始升级,将文件分包发送给模组,并根据返回判断升级是否成功
        /// </summary>
        /// <returns></returns>
        public override bool StartUpgradeTcpService()
        {
            // Fails at once, with a message, when no upgrade data has been buffered.
            if (upgradeDataList.Count == 0)
            {
                if (iUpgradeProgress != null)
                {
                    iUpgradeProgress.Mesage("no data!");
                }
                return false;
            }
            // The buffered bytes are copied out and the list is emptied, so each call consumes the
            // data once, whatever the outcome.
            byte[] receiveBytes = new byte[upgradeDataList.Count];
            for (int i = 0; i < upgradeDataList.Count; i++)
            {
                receiveBytes[i] = upgradeDataList[i];
            }
            upgradeDataList.Clear();
            if (iUpgradeProgress != null)
            {
                iUpgradeProgress.Progress(0);
            }

            int uFileSize = receiveBytes.Length;
            LogUtils.d(TAG, "TCP服务升级第三步,发送文件长度uFileSize:" + uFileSize);
            string hexMD5 = FileUtils.BytesToMD5(receiveBytes);
            LogUtils.d(TAG, "TCP服务升级第三步,hexMD5:" + hexMD5);
            // GPIO polling is paused for a second and pending replies are discarded before the
            // size and MD5 are sent.
            IsDisableGPIO = true;
            System.Threading.Thread.Sleep(1000);
            uhfDatahandler.CleanAllCmd();
            // While isUpgradeFail is true, the finally block disconnects. It is cleared when the
            // size and MD5 send fails, when the device reports a fail state, or when any final
            // reply arrives; those paths keep the connection open.
            bool isUpgradeFail = true;
            try
            {
                bool isSend = SendUpgradeFileSizeAndMd5(uFileSize, hexMD5);//发送md5和filesize
                if (!isSend)
                {
                    LogUtils.d(TAG, "升级未完成终止升级操作,还没有开始分包升级");
                    if (iUpgradeProgress != null)
                    {
                        iUpgradeProgress.Mesage("Send command fail!");
                    }
                    isUpgradeFail = false;
                    return false;
                }

                #region 开始根据文件数据分包
                // From here on, each read is handed on unparsed with cmd left at 0, which matches
                // the command 0x00 that the polls below ask for.
                uhfDatahandler.IsDisableParse = true;
                uhfDatahandler.CleanAllCmd();
                int size = 10240;//1024*10
                byte[] databuf = new byte[size];

                // cnt rounds up. Example: 25000 bytes gives 2 full chunks with 4760 left over, so
                // cnt is 3: two chunks of 10240 bytes and a last one of 4760.
                int cnt = uFileSize / size;
                int cnt_left = uFileSize % size;
                int progressTotal = 0;
                if (cnt_left != 0)
                {
                    cnt++;
                }
                for (int i = 0; i < cnt; i++)
                {
                    progressTotal++;
                    if (cnt_left != 0 && i == cnt - 1)
                    {
                        databuf = ArrayUtils.CopyArray(receiveBytes, uFileSize - cnt_left, cnt_left);

                        Send(databuf);

                    }
                    else
                    {
                        int pos = i * size;
                        databuf = ArrayUtils.CopyArray(receiveBytes, pos, size);
                        Send(databuf);
                    }
                    bool isCheckPacket = false;
                    // Each chunk gets up to 10 polls, with a 100 ms pause after each poll that
                    // brings no acknowledgement. Any reply text containing success acknowledges
                    // the chunk, while a fail state only records that the device answered.
                    for (int j = 0; j < 10; j++)
                    {
                        List<CMDInfo> packetList = GetCmdList(0x00, -1, 500);
                        if (packetList != null && packetList.Count > 0)
                        {
                            foreach (CMDInfo packetInfo in packetList)
                            {
                                string resultData = Encoding.ASCII.GetString(packetInfo.fullData);
                                if (iUpgradeProgress != null)
                                {
                                    iUpgradeProgress.Mesage(resultData);
                                }
                                LogUtils.d(TAG, "发送升级命令返回=" + resultData);
                                if (resultData.Contains("success"))
                                {
                                    isCheckPacket = true;
                                    break;
                                }
                                else if (resultData.Contains("\"state\":\"fail\""))
                                {
                                    isUpgradeFail = false;
                                }
                            }
                        }
                        if (isCheckPacket)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(100);
                    }
                    // A chunk that is never acknowledged ends the upgrade. Unless a fail state was
                    // seen, isUpgradeFail is still true, so the finally block disconnects.
                    if (!isCheckPacket)
                    {
                        LogUtils.d(TAG, "升级出问题终止升级操作!");
                        if (iUpgradeProgress != null)
                        {
                            iUpgradeProgress.Mesage("Send command fail2!");
                        }
                        return false;
                    }
                    if (iUpgradeProgress != null)
                    {
                        // Progress counts sent chunks and is capped at 99; 100 is reported only in
                        // the finally block, which runs on success and failure alike.
                        int progress = progressTotal * 100 / cnt;
                        if (progress >= 100)
                        {
                            progress = 99;
                        }
                        iUpgradeProgress.Progress(progress);
                    }
                }
                #endregion
                LogUtils.d(TAG, "开始等待分包升级的结果");
                // Up to six polls for the final outcome, and success needs both upgrade_result and
                // success in one reply. Any other reply clears isUpgradeFail, so the port stays
                // open.
                for (int j = 0; j < 6; j++)
                {
                    Thread.Sleep(100);
                    List<CMDInfo> resultList = GetCmdList(0x00, -1, 500);
                    if (resultList != null && resultList.Count > 0)
                    {
                        foreach (CMDInfo resultInfo in resultList)
                        {
                            string resultData = Encoding.ASCII.GetString(resultInfo.fullData);
                            if (iUpgradeProgress != null)
                            {
                                iUpgradeProgress.Mesage(resultData);
                            }
                            LogUtils.d(TAG, "result resultData=" + resultData);
                            if (resultData.Contains("upgrade_result") && resultData.Contains("success"))
                            {
                                //收到升级成功的指令
                                if (iUpgradeProgress != null)
                                {
                                    // The 5 s pause before reporting success happens only when a
                                    // progress callback is set.
                                    Thread.Sleep(5000);
                                    iUpgradeProgress.Mesage("success!");
                                }
                                isUpgradeFail = false;
                                return true;
                            }
                            isUpgradeFail = false;
                        }
                    }
                }
            }
            catch (Exception throwE)
            {
                if (iUpgradeProgress != null)
                {
                    iUpgradeProgress.Mesage(throwE.ToString());
                }
                LogUtils.d(TAG, "升级Exception:" + throwE.ToString());
            }
            finally
            {
                // Disconnects only while isUpgradeFail is still true, for example after an
                // exception before any fail state or final reply was seen. GPIO, parsing and
                // progress 100 are restored on every path.
                if (isUpgradeFail)
                {
                    DisConnect();
                }
                IsDisableGPIO = false;
                uhfDatahandler.IsDisableParse = false;
                if (iUpgradeProgress != null)
                {
                    iUpgradeProgress.Progress(100);
                }
            }
            // Reached after an exception, or when the final polls bring no success reply.
            if (iUpgradeProgress != null)
            {
                iUpgradeProgress.Mesage("fail!");
            }
            return false;
        }
    }
}
