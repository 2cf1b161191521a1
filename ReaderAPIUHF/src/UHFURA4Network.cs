/*
 * Drives a UHF reader reached by IP and port. The constructor wires one protocol parser and one
 * data handler into the socket manager and the base class, and socket connection-state changes are
 * re-raised to subscribers. Connect and DisConnect wrap the socket with starting and stopping the
 * GPIO thread and inventory. Each output method builds a command with the parser, sends it through
 * SendAndReceiveCmd with TimeOut and hands the reply back to the parser for a bool.
 * StartUpgradeTcpService streams the buffered firmware bytes in 10 KB packets, waits for a text
 * reply after each, then polls for the final result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using ReaderAPI.UHF.Abstracts;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Enums;
using ReaderAPI.UHF.ParseData;
using ReaderAPI.UHF.ReaderEventArgs;
using ReaderAPI.UHF.TcpIp;
using ReaderAPI.Utils;

namespace ReaderAPI.UHF
{
    public class UHFURA4Network : UHFURA4
    {
        public delegate void ConnectionStateEventHandler(object device, ConnectionStateEventArgs eventArgs);

        internal UHFProtocolParseA4 uhfProtocolParseA4;

        private UHFSocketManage uhfSocketManage = null;
        private string TAG = "UHFURA4Network";

        public UHFURA4Network()
        {
            uhfProtocolParseA4 = new UHFProtocolParseA4();
            // The socket manager and both handler arguments of SetUHFProtocolParse receive this
            // same object, so the socket layer and the base class share one handler.
            UHFDataHandleA4 uhfDatahandler = new UHFDataHandleA4();
            uhfSocketManage = new UHFSocketManage(uhfDatahandler);
            SetUHFProtocolParse(uhfSocketManage, uhfDatahandler, uhfProtocolParseA4, uhfDatahandler);

            // Every state change from the socket manager is forwarded through ConnectionStatus to
            // this class's ConnectionStateEvent.
            uhfSocketManage.ConnectionStateEvent += ConnectionStatus;
        }
        
        //定义委托接收Socket连接状态
        public event ConnectionStateEventHandler ConnectionStateEvent;

        //接受Socket连接状态
        internal void ConnectionStatus(object device, ConnectionStateEventArgs eventArgs)
        {
            // The null-conditional call makes a state change with no subscribers a no-op.
            ConnectionStateEvent?.Invoke(device, eventArgs);
        }
        
       
        /// <summary>
        /// 以IP和端口连接设备
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool Connect(String ip, int port)
        {
            // An open connection is closed first, so calling Connect again reconnects, possibly to
            // a different ip and port.
            if (uhfSocketManage.GetConnectStatus() == ConnectionState.CONNECTED)
            {
                this.uhfSocketManage.DisConnect();
            }

            // State is read again after the optional disconnect; a connection still in progress or
            // being torn down raises an exception instead of connecting.
            if (uhfSocketManage.GetConnectStatus() == ConnectionState.CONNECTING)
            {
                throw new NotImplementedException("正在连接...，请勿重复连接!");
            }
            else if (uhfSocketManage.GetConnectStatus() == ConnectionState.DISCONNECTING)
            {
                throw new NotImplementedException("正在断开连接...,无法建立连接!");
            }
            else
            {
                bool ret = uhfSocketManage.Connect(ip, port);
                if (ret == true)
                {
                    // The GPIO thread is started only after a successful connect, so a failed
                    // attempt does not start it.
                    this.StartGPIOThread();
                }
                return ret;
            }
        }

        /// <summary>
        /// 断开设备连接
        /// </summary>
        /// <returns></returns>
        public bool DisConnect()
        {
            // Inventory is stopped before the socket closes and the GPIO thread after it; the
            // return value reflects only the socket disconnect.
            this.StopInventory();
            bool ret = uhfSocketManage.DisConnect();
            this.StopGPIOThread();
            return ret;
        }

        public override bool Output1OnAndOff(bool on)
        {
            // true sends 1 and false sends 0, and the parser turns the reply into the returned
            // bool. The other single-output methods follow the same pattern, each with its own
            // builder, parser and second argument.
            var cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIO1SendData(on ? 1 : 0), 14, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIO1Data(cmdInfo);
        }

        public override bool Output2OnAndOff(bool on)
        {
            var cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIO2SendData(on ? 1 : 0), 15, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIO2Data(cmdInfo);
        }
   
        public override bool Output3OnAndOff(bool on)
        {
            var cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIO3SendData(on ? 1 : 0), 16, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIO3Data(cmdInfo);
        }
  
        public override bool Output4OnAndOff(bool on)
        {
            var cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIO4SendData(on ? 1 : 0), 17, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIO4Data(cmdInfo);
        }
     
        public override bool OutputWgData0OnAndOff(bool on)
        {
            var cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIOWgData0SendData(on ? 1 : 0), 18, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIOWgData0Data(cmdInfo);
        }
 
        public override bool OutputWgData1OnAndOff(bool on)
        {
            var cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIOWgData1SendData(on ? 1 : 0), 19, TimeOut);
            return uhfProtocolParseA4.ParseSetGPIOWgData1Data(cmdInfo);
        }

        public override bool OutputOnAndOff(List<GPOEntity> list)
        {
            // Six slots, one per output in the order GPO1 to GPO4, WiegandData0, WiegandData1; any
            // slot not named in the list is sent as 0xff.
            var data = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
            // Only the first six list entries are examined, even when later entries name other
            // outputs; a null list throws on Count.
            for (int i = 0; i < list.Count && i < data.Length; i++)
            {
                GPOEntity gpoEntity = list[i];
                // Names are matched exactly, including case; unknown names are skipped, and a
                // repeated name keeps its last state. Example: a list holding only GPO2 with state
                // 1 sends ff 01 ff ff ff ff.
                switch (gpoEntity.GpoName)
                {
                    case "GPO1":
                        data[0] = (byte)gpoEntity.GpoState;
                        break;
                    case "GPO2":
                        data[1] = (byte)gpoEntity.GpoState;
                        break;
                    case "GPO3":
                        data[2] = (byte)gpoEntity.GpoState;
                        break;
                    case "GPO4":
                        data[3] = (byte)gpoEntity.GpoState;
                        break;
                    case "WiegandData0":
                        data[4] = (byte)gpoEntity.GpoState;
                        break;
                    case "WiegandData1":
                        data[5] = (byte)gpoEntity.GpoState;
                        break;
                }
            }
      
            var cmdInfo = SendAndReceiveCmd(uhfProtocolParseA4.SetGPIOOutputOnAndOffSendData(data), 23, TimeOut);
            return uhfProtocolParseA4.ParseGPIOOutputOnAndOffData(cmdInfo);
        }
    
        public override bool StartUpgradeTcpService()
        {

            // An empty buffer reports no data! and returns false before GPIO is disabled or
            // anything is sent.
            if (upgradeDataList.Count == 0)
            {
                if (iUpgradeProgress != null)
                {
                    iUpgradeProgress.Mesage("no data!");
                }
                return false;
            }


          
            // The buffered bytes are copied into an array and the list is cleared, so a second
            // call without new data finds nothing to send.
            byte[] datalist = new byte[upgradeDataList.Count];
            for (int i = 0; i < upgradeDataList.Count; i++)
            {
                datalist[i] = upgradeDataList[i];
            }
            upgradeDataList.Clear();
             
            if (iUpgradeProgress != null)
            {
                iUpgradeProgress.Progress(0);
            }
            int uFileSize = datalist.Length;
            LogUtils.d(TAG, "TCP服务升级第三步,发送文件长度uFileSize:" + uFileSize);
            string hexMD5 = FileUtils.BytesToMD5(datalist);
            LogUtils.d(TAG, "TCP服务升级第三步,hexMD5:" + hexMD5);
            //第一步,禁止GPIO
            IsDisableGPIO = true;

            // After GPIO is disabled, the code pauses one second and then clears all pending
            // commands, so earlier replies do not reach the upgrade's reply checks.
            Thread.Sleep(1000);
            this.uhfDatahandler.CleanAllCmd();
            // Stays true only if the upgrade ends without a decisive reply, and finally then drops
            // the connection. It is cleared when the size and MD5 send fails, when a packet reply
            // contains a fail state, and on any reply in the result loop.
            bool isUpgradeFail = true;
            try
            {
                //第二步 传输文件长度和校验码
                bool result = SendUpgradeFileSizeAndMd5(uFileSize, hexMD5);
                if (!result)
                {
                    LogUtils.d(TAG, "发送升级命令失败...");
                    if (iUpgradeProgress != null)
                    {
                        iUpgradeProgress.Mesage("Send command fail!");
                    }
                    isUpgradeFail = false;
                    return false;
                }

                //第三步,传输文件内容,确保模块文件系统有足够空间保存,每包10K
                this.uhfDatahandler.IsDisableParse = true;
                this.uhfDatahandler.CleanAllCmd();

                int size = 1024 * 10;
                byte[] databuf = new byte[size];
                // The packet count rounds up. Example: 25000 bytes gives cnt 2 and cnt_left 4520,
                // so cnt becomes 3, with full packets at offsets 0 and 10240 and a 4520-byte
                // packet at 20480.
                int cnt = uFileSize / size;
                int cnt_left = uFileSize % size;
                int progressTotal = 0;
                if (cnt_left != 0)
                {
                    cnt = cnt + 1;
                }
            
                for (int i = 0; i < cnt; i++)
                {
                    progressTotal++;
                    if (cnt_left != 0 && (i == (cnt - 1)))
                    {
                        databuf = ArrayUtils.CopyArray(datalist, uFileSize - cnt_left, cnt_left);
                        this.Send(databuf);
                    }
                    else
                    {
                        int pos = i * size;
                        databuf = ArrayUtils.CopyArray(datalist, pos, size);
                        this.Send(databuf);
                    }

                    bool getResult = false;
                    //10次
                    for (int k = 0; k < 10; k++)
                    {
                        // Up to ten polls, with a 100 ms sleep after each miss, wait for a reply
                        // containing success; every reply text also goes to the progress listener.
                        var list = GetCmdList(0, -1, 500);
                        if (list != null && list.Count > 0)
                        {
                            foreach (UHFDataHandleBase.CMDInfo cmdInfo in list)
                            {
                                string resultData = Encoding.ASCII.GetString(cmdInfo.fullData);
                                if (iUpgradeProgress != null)
                                {
                                    iUpgradeProgress.Mesage(resultData);
                                }
                                LogUtils.d(TAG, "发送升级命令返回=" + resultData);
                                if (resultData.Contains("success"))
                                {
                                    getResult = true;
                                    break;
                                }
                                else if (resultData.Contains("\"state\":\"fail\""))
                                {
                                    isUpgradeFail = false;
                                }
                            }
                        }

                        if (getResult)
                        {
                            break;
                        }
                        Thread.Sleep(100);
                    }
                 
                    // A packet with no success reply ends the upgrade with false; isUpgradeFail
                    // stays true unless a fail state was seen, so the connection is then dropped.
                    if (!getResult)
                    {
                        LogUtils.d(TAG, "发送升级命令失败...");
                        if (iUpgradeProgress != null)
                        {
                            iUpgradeProgress.Mesage("Send command fail2!");
                        }
                        return false;
                    }

                    if (iUpgradeProgress != null)
                    {
                        //更新进度条
                        int progress = progressTotal * 100 / cnt;
                        // Progress is capped at 99 until the end. Example: with 3 packets it goes
                        // 33, 66, then 100, which is capped to 99; finally reports 100.
                        if (progress >= 100)
                        {
                            progress = 99;
                        }
                        iUpgradeProgress.Progress(progress);
                    }
                }

                //第四步,文件传输完成后，获取升级结果
                LogUtils.d(TAG, "发送升级命令成功,获取升级结果");

                // Six polls, each after a 100 ms sleep, look for a reply containing both
                // upgrade_result and success. Any other reply still clears isUpgradeFail, so the
                // connection stays open even though false is returned.
                for (int i = 0; i < 6; i++)
                {
                    Thread.Sleep(100);
                    var list = GetCmdList(0, -1, 500);
                    if (list != null && list.Count > 0)
                    {
                        foreach (UHFDataHandleBase.CMDInfo cmdInfo in list)
                        {
                            string resultData = Encoding.ASCII.GetString(cmdInfo.fullData);
                            if (iUpgradeProgress != null)
                            {
                                iUpgradeProgress.Mesage(resultData);
                            }
                            LogUtils.d(TAG, "result resultData=" + resultData);
                            // The 5-second wait after success happens only when a progress
                            // listener is set; without one, true is returned at once.
                            if (resultData.Contains("upgrade_result") && resultData.Contains("success"))
                            {
                                //升级成功
                                if (iUpgradeProgress != null)
                                {
                                    //提示5秒后能用
                                    Thread.Sleep(5000);
                                    iUpgradeProgress.Mesage("success!");
                                }
                                isUpgradeFail = false;
                                return true;
                            }
                            else
                            {
                                isUpgradeFail = false;
                            }
                        }
                    } 
                }
            }
            catch (Exception e)
            {
                // The exception text goes to the listener and the log, and execution then passes
                // through finally to the fail! message and false.
                if (iUpgradeProgress != null)
                {
                    iUpgradeProgress.Mesage(e.ToString());
                }
                LogUtils.d(TAG, "升级Exception:" + e.ToString());
            }
            finally
            {
                // Runs on every exit, including the early returns. It disconnects if no decisive
                // reply came, re-enables GPIO and parsing, and reports progress 100 even on
                // failure.
                if (isUpgradeFail)
                {
                    //升级失败，断开连接
                    this.DisConnect();
                }
                //恢复GPIO命令操作
                IsDisableGPIO = false;

                //恢复解析模块命令
                this.uhfDatahandler.IsDisableParse = false;

                if (iUpgradeProgress != null)
                {
                    iUpgradeProgress.Progress(100);
                }
            }
            // Reached after an exception, or when the result loop ends without a success reply.
            if (iUpgradeProgress != null)
            {
                iUpgradeProgress.Mesage("fail!");
            }
            return false;
        }    
    }

}
