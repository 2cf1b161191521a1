/*
 * Exposes a network UHF reader's device, network, antenna, buzzer and upgrade operations by
 * building each request with the protocol parser, exchanging it through SendAndReceiveCmd and
 * turning the reply back into a result with the same parser. A background GPIO thread queries the
 * input status about every 300 ms, compares each reply with the last cached frame and raises
 * GPIStateChangedEvent when it differs. The Wi-Fi hotspot scan stops normal parsing and GPIO
 * queries for its duration, then collects raw frames and joins them into one buffer for parsing.
 * Firmware upgrade data is built up in upgradeDataList before the subclass starts the upgrade.
 * SetUHFProtocolParse must run before any command, because every method dereferences the parser
 * field it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ReaderAPI.UHF.Abstracts;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Enums;
using ReaderAPI.UHF.Interfaces;
using ReaderAPI.UHF.ParseData;
using ReaderAPI.UHF.ReaderEventArgs;
using ReaderAPI.Utils;

namespace ReaderAPI.UHF.Base
{
	/// <summary>
	/// Uhf网络读写器基类
	/// </summary>
	public abstract class UHFURAxBase : UHFBase, IURAx
	{
		/// <summary>
		/// Set only by SetUHFProtocolParse; it stays null until then, so any command issued earlier
		/// throws a NullReferenceException.
		/// </summary>
		private IUHFProtocolParseAxBase iuhfProtocolParseAx;
		private string TAG = "UHFURAxAPI";
		//GPI 状态改变时的事件
		public delegate void GPIStateChangedEventHandler(Object device, GPIStateChangedEventArgs eventArgs);
		//GPI 状态改变事件
		public event GPIStateChangedEventHandler GPIStateChangedEvent;
		/// <summary>
		/// Read by Reversal0And1, so it affects both the values passed to the GPI event and the
		/// debug log output.
		/// </summary>
		private bool isGPIStateReverse = false;//GPIO 输入状态值是否反转

		/// <summary>
		/// Supplies GPIO reply frames to the polling thread; when it is null, ParseGPIODataThread
		/// returns at once and no GPIO events are raised.
		/// </summary>
		private IGPIO igpio = null;
		/// <summary>
		/// Raised by GetWifiHotspotInfo; while true the GPIO thread keeps reading queued frames but
		/// stops sending new status queries, so they cannot mix with the hotspot reply frames.
		/// </summary>
		internal bool IsDisableGPIO = false;//是否 停止了GPIO，获取天线WIFI信息时 要停止GPIO
		/// <summary>
		/// Maps an antenna string to the TickCount of its last blink command, which SendAntState
		/// uses to limit blinks to one per antenna per 300 ms.
		/// </summary>
		private Dictionary<string, int> listAntSendLastTime = new Dictionary<string, int>();

		/// <summary>
		/// 构造方法
		/// </summary>
		public UHFURAxBase()
		{

		}
		/// <summary>
		/// Keeps the parser and GPIO source here, then hands the same parser to the base overload,
		/// so the base's iuhfProtocolParse and this class's iuhfProtocolParseAx refer to one
		/// object.
		/// </summary>
		internal void SetUHFProtocolParse(UHFSendData uhfSendData, UHFDataHandleBase uhfDatahandler, IUHFProtocolParseAxBase iuhfProtocolParse,IGPIO igpio)
		{
			this.igpio = igpio;
			this.iuhfProtocolParseAx = iuhfProtocolParse;
			this.SetUHFProtocolParse(uhfSendData, uhfDatahandler, iuhfProtocolParse);
		}

		/// <summary>
		/// 获取设备硬件版本号,为Android设备时为OS的版本号,为MCU设备时为固件版本号
		/// </summary>
		/// <returns>返回设备硬件版本号,为Android设备时为OS的版本号,为MCU设备时为固件版本号</returns>
		public string GetDeviceHardwareVersion()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetDeviceHardwareVersionSendData(), 0X24, TimeOut);
			return iuhfProtocolParseAx.ParseGetDeviceHardwareVersionData(cmd);
		}

		/// <summary>
		/// 获取tcp服务程序的版本号
		/// </summary>
		/// <returns>返回tcp服务程序的版本号</returns>
		public string GetTCPServiceVersion()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetTcpServiceVersionSendData(), 0X16, TimeOut);
			return iuhfProtocolParseAx.ParseGetTcpServiceVersionData(cmd);
		}

		/// <summary>
		/// 设备重启
		/// </summary>
		/// <returns>重启成功返回true, 否则返回false</returns>
		public bool DeviceReboot()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetAndroidDeviceRebootSendData(), 0X29, TimeOut);
			return iuhfProtocolParseAx.ParseAndroidDeviceRebootData(cmd);
		}

		/// <summary>
		/// 设置有线网连接模式
		/// </summary>
		/// <param name="ipconfig">ipconfig</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool SetEthernetConfigInfo(ReaderIPConfig ipconfig)
		{
			// A null config or a missing IP returns false without sending anything, while a
			// malformed IP, gateway, mask or Dns1 throws ArgumentException; Dns2 is checked only
			// when present.
			if (ipconfig == null || ipconfig.Ip == null || ipconfig.Ip == "")
			{
				return false;
			}


			if (!StringUtils.IsIP(ipconfig.Ip))
			{
				throw new ArgumentException("ip error!");
			}

			if (!StringUtils.IsIP(ipconfig.Gateway))
			{
				throw new ArgumentException("gateway error!");
			}

			if (!StringUtils.IsIP(ipconfig.SubnetMask))
			{
				throw new ArgumentException("subnetMask error!");
			}

			if (!StringUtils.IsIP(ipconfig.Dns1))
			{
				throw new ArgumentException("dns1 error!");
			}

			if (!string.IsNullOrEmpty(ipconfig.Dns2))
			{
				if (!StringUtils.IsIP(ipconfig.Dns2))
				{
					throw new ArgumentException("dns2 error!");
				}
			}

			LogUtils.d(TAG, "");
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.SetEthernetConfigInfoSendData(ipconfig), 0X18, TimeOut);
			return iuhfProtocolParseAx.ParseSetEthernetConfigInfoData(cmd);
		}

		/// <summary>
		/// 设置Wifi连接
		/// </summary>
		/// <param name="ipconfig">ipconfig</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool SetWifiConfigInfo(WifiConfig ipconfig)
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.SetWifiConfigInfoSendData(ipconfig), 0X19, TimeOut);
			return iuhfProtocolParseAx.ParseSetWifiConfigInfoData(cmd);
		}

		/// <summary>
		/// 设置TCP服务器端口号
		/// </summary>
		/// <param name="port">port</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool SetTCPServicePort(int port)
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.SetPortSendData(port), 0X20, TimeOut);
			return iuhfProtocolParseAx.ParseSetPortData(cmd);
		}

		/// <summary>
		/// 获取有线网配置 IP
		/// </summary>
		/// <returns>返回有线网配置 IP</returns>
		public ReaderIPConfig GetEthernetIpConfig()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetEthernetIpConfigSendData(), 0X25, TimeOut);
			string strJsonConfigInfo = iuhfProtocolParseAx.ParseGetEthernetIpConfigData(cmd);
			// A missing reply or JSON text shorter than 20 characters counts as no configuration
			// and yields null; each key is then read without a presence check.
			if (strJsonConfigInfo == null || strJsonConfigInfo.Length < 20)
			{
				return null;
			}

			JObject jObject = JsonConvert.DeserializeObject<JObject>(strJsonConfigInfo);
			string ip = jObject["ip"].Value<string>();
			string subnetMask = jObject["subnetMask"].Value<string>();
			string gateway = jObject["gateway"].Value<string>();
			string dns1 = jObject["dns1"].Value<string>();
			string dns2 = jObject["dns2"].Value<string>();

			ReaderIPConfig config = new ReaderIPConfig();
			config.Ip = ip;
			config.SubnetMask = subnetMask;
			config.Gateway = gateway;
			config.Dns1 = dns1;
			config.Dns2 = dns2;
			return config;
		}

		/// <summary>
		/// 获取Wiif配置 IP
		/// </summary>
		/// <returns>返回Wiif配置 IP</returns>
		public WifiConfig GetWifiIpConfig()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetWifiIpConfigSendData(), 0X26, TimeOut);
			string strJsonConfigInfo = iuhfProtocolParseAx.ParseGetWifiIpConfigData(cmd);
			// Same 20-character threshold as the Ethernet query; below it the method returns null
			// instead of a partly filled WifiConfig.
			if (strJsonConfigInfo == null || strJsonConfigInfo.Length < 20)
			{
				return null;
			}
			JObject jObject = JsonConvert.DeserializeObject<JObject>(strJsonConfigInfo);
			string ssid = jObject["ssid"].Value<string>();
			if (ssid != null && ssid.Length > 0)
			{
				// Removes double quotes embedded in the SSID text so the caller gets the bare
				// network name.
				ssid = ssid.Replace("\"", "");
			}
			string rssi = jObject["rssi"].Value<string>();
			string ip = jObject["ip"].Value<string>();
			string subnetMask = jObject["subnetMask"].Value<string>();
			string gateway = jObject["gateway"].Value<string>();
			string dns1 = jObject["dns1"].Value<string>();
			string dns2 = jObject["dns2"].Value<string>();

			WifiConfig wifiConfig = new WifiConfig();
			// The Wi-Fi IP settings are returned as a ReaderIPConfig nested in
			// WifiConfig.StaticIpConfig, not as fields of WifiConfig itself.
			ReaderIPConfig wifiIpconfig = new ReaderIPConfig();
			wifiConfig.Ssid = ssid;
			wifiConfig.StaticIpConfig = wifiIpconfig;
			wifiIpconfig.Ip = ip;
			wifiIpconfig.SubnetMask = subnetMask;
			wifiIpconfig.Gateway = gateway;
			wifiIpconfig.Dns1 = dns1;
			wifiIpconfig.Dns2 = dns2;
			return wifiConfig;
		}

		/// <summary>
		/// 写以太网（有线）MAC 地址，本读写器并不支持此命令
		/// </summary>
		/// <param name="mac">mac</param>
		/// <returns>成功返回 true, 否则返回 false</returns>
		public bool WriteEthernetMac(string mac)
		{
			//本读写器不支持写MAC
			return false;
		}

		/// <summary>
		/// 读以太网（有线）MAC 地址
		/// </summary>
		/// <returns>返回以太网（有线）MAC 地址</returns>
		public string ReadEthernetMac()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.ReadMacSendData(), 0X31, TimeOut);
			byte[] mac = iuhfProtocolParseAx.ParseReadMacData(cmd);
			// A null or empty MAC reply gives null; otherwise the raw bytes are returned as a hex
			// string.
			if (mac == null || mac.Length == 0)
			{
				return null;
			}

			return DataConvert.ByteArrayToHexString(mac);
		}

		/// <summary>
		/// 获取读写器当前网络连接的IP配置
		/// </summary>
		/// <returns>返回读写器当前网络连接的IP配置</returns>
		public ReaderIPConfig GetReaderCurrentIpConfig()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetUHFCurrentIpConfigSendData(), 0X36, TimeOut);
			return iuhfProtocolParseAx.ParseUHFCurrentIpConfigResultData(cmd);
		}

		/// <summary>
		/// 打开Wifi模块(读写器将会自动重启连接Wifi)
		/// </summary>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool OpenWifi()
		{
			// Opening and closing send the same request with a true or false flag, and both
			// replies go through ParseOpenWifiData.
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.OpenWifiSendData(true), 0X23, TimeOut);
			return iuhfProtocolParseAx.ParseOpenWifiData(cmd);
		}

		/// <summary>
		/// 关闭Wifi模块
		/// </summary>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool CloseWifi()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.OpenWifiSendData(false), 0X23, TimeOut);
			return iuhfProtocolParseAx.ParseOpenWifiData(cmd);
		}

		/// <summary>
		/// 获取附近Wifi热点信息
		/// </summary>
		/// <returns>List 类型的附近Wifi热点信息</returns>
		public List<WifiHotspotInfo> GetWifiHotspotInfo()
		{
			try
			{
				// Both flags are raised before sending, so neither the GPIO thread nor the normal
				// parser takes the hotspot frames; the 2-second sleep lets replies already in
				// flight arrive so that CleanAllCmd can discard them.
				IsDisableGPIO = true;
				uhfDatahandler.IsDisableParse = true;
				Thread.Sleep(2000);
				uhfDatahandler.CleanAllCmd();
				if (Send(iuhfProtocolParseAx.GetWifiInfoSendData()))
				{
					byte[] allData = new byte[10240]; //一般10K的buf就足够了
					int index = 0;
					int startTime = Environment.TickCount;//超时计时
					int endTime = 0;
					// Waits at most 7 seconds overall; when no frames are pending and some data
					// has already arrived, it stops once 500 ms pass with nothing new, so a short
					// reply does not have to wait the full 7 seconds.
					while ((Environment.TickCount - startTime) < 7000)//超时7秒
					{
						List<UHFDataHandleBase.CMDInfo> list = GetCmdList(0, -1, 500);
						if (list == null)
						{
							if (endTime != 0 && ((Environment.TickCount - endTime) > 500))//最后一条回应指令,超过500毫秒的时间,则跳出超时等待
							{
								break;
							}

							Thread.Sleep(100);
							continue;
						}

						for (int i = 0; i < list.Count; i++)
						{
							//一帧一帧的拼接
							if (list[i].fullData == null || list[i].fullData.Length == 0)
							{
								continue;
							}
							byte[] data = list[i].fullData;
							// The buffer grows only as far as needed; for example, three 4000-byte
							// frames need 12000 bytes on the third copy, so allData is resized
							// from 10240 to 12000.
							if (index + data.Length > allData.Length) Array.Resize(ref allData, index + data.Length);//超过10K时扩大
							Array.Copy(data, 0, allData, index, data.Length);
							index += data.Length;
							endTime = Environment.TickCount;//记录收到有效数据的时间
						}
					}

					if (index > 0)
					{
						// The joined frames are prefixed with the bytes 0x22 and 0x01 and wrapped
						// in a CMDInfo built here, so ParseWifiInfoData gets them as if they were
						// one reply's data.
						byte[] sendData = new byte[index + 2];
						sendData[0] = 0x22;
						sendData[1] = 0x01;
						Array.Copy(allData, 0, sendData, 2, sendData.Length - 2);

						UHFDataHandleBase.CMDInfo cmd = new UHFDataHandleBase.CMDInfo();
						cmd.data = sendData;
						//继续解析
						return iuhfProtocolParseAx.ParseWifiInfoData(cmd);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				IsDisableGPIO = false;
				uhfDatahandler.IsDisableParse = false;
			}

			return null;
		}

		/// <summary>
		/// 设置蜂鸣器状态
		/// </summary>
		/// <param name="IsOpen">IsOpen</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public override bool SetBeep(bool IsOpen)
		{
			// The request is built with iuhfProtocolParseAx and the reply is parsed with the
			// base's iuhfProtocolParse; these are the same object once SetUHFProtocolParse has
			// run.
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.SetBeepSendData(IsOpen), 0X07, TimeOut);
			return iuhfProtocolParse.ParseSetBeepData(cmd);
		}

		/// <summary>
		/// 获取蜂鸣器状态
		/// </summary>
		/// <returns>小于0失败，0关闭，1打开</returns>
		public override int GetBeep()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetBeepSendData(), 0X08, TimeOut);
			return iuhfProtocolParse.ParseGetBeepData(cmd);
		}

		/// <summary>
		/// 鸣叫
		/// </summary>
		/// <param name="time">time 鸣叫时间，单位100ms：对于AR1780-L6 1-255有效，当时间为0时蜂鸣器关闭</param>
		public void BuzzerOn(int time)
		{
			// Sent without waiting for a reply, so the caller gets no success result; BuzzerOff
			// sends the same request with time 0 and does wait for the reply.
			Send(iuhfProtocolParseAx.SetBuzzerOnOfAndroidSendData(time));
		}

		/// <summary>
		/// 停止鸣叫（关闭）
		/// </summary>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool BuzzerOff()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.SetBuzzerOnOfAndroidSendData(0), 0X0D, TimeOut);
			return iuhfProtocolParseAx.ParseSetBuzzerOnOfAndroidData(cmd);
		}

		/// <summary>
		/// 设置天线状态
		/// </summary>
		/// <param name="list">list 要设置的天线状态</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool SetANT(List<AntennaState> list)
		{
			// Uses the SendAndReceiveCmd overload that takes no reply code or timeout, as the
			// other antenna and power commands here do.
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.SetANTSendData(list));
			return iuhfProtocolParseAx.ParseSetANTData(cmd);
		}

		/// <summary>
		/// 获取天线状态
		/// </summary>
		/// <returns>成功返回true, 否则返回false</returns>
		public List<AntennaState> GetANT()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetANTSendData());
			return iuhfProtocolParseAx.ParseGetANTData(cmd);
		}

		/// <summary>
		/// 设置天线功率
		/// </summary>
		/// <param name="ant">读写器天线端口</param>
		/// <param name="power">天线功率, 取值范围(0-30)</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool SetAntennaPower(AntennaEnum ant, int power)
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.SetPowerSendData(ant, power));
			return iuhfProtocolParseAx.ParseSetPowerData(cmd);
		}

		/// <summary>
		/// 获取天线功率
		/// </summary>
		/// <returns>List 类型的天线功率</returns>
		public List<AntennaPowerEntity> GetAntennaPower()
		{
			UHFDataHandleBase.CMDInfo cmd = SendAndReceiveCmd(iuhfProtocolParseAx.GetPowerSendData());
			return iuhfProtocolParseAx.ParseGetPowerData(cmd);
		}

		/// <summary>
		/// Throttles antenna blink commands: the first tag seen on an antenna blinks it at once,
		/// and later tags blink it only after more than 300 ms; for example, tags on antenna "2" at
		/// 0, 100 and 350 ms blink it at 0 and 350 ms. A null tag or empty antenna string is
		/// ignored.
		/// </summary>
		internal override void SendAntState(UHFTAGInfo uhftaginfo)
		{
			if (uhftaginfo != null)
			{
				string strAnt = uhftaginfo.Ant;
				if (strAnt != null && strAnt.Length > 0)
				{
					if (!listAntSendLastTime.Keys.Contains(strAnt))
					{
						listAntSendLastTime.Add(strAnt, Environment.TickCount);
						SetAntBlink(strAnt);
					}
					else
					{
						int time = listAntSendLastTime[strAnt];
						if (Environment.TickCount - time > 300)
						{
							listAntSendLastTime.Remove(strAnt);
							listAntSendLastTime.Add(strAnt, Environment.TickCount);
							SetAntBlink(strAnt);
						}
					}
				}

			}
		}

		/// <summary>
		/// Maps antenna "1" to "8" onto a single bit of the second byte, antenna n giving 1 shifted
		/// left by n-1 (for example, "3" gives 0x04). Any other string leaves both bytes zero and
		/// the command is still sent; it goes straight to uhfSendData without waiting for a reply.
		/// </summary>
		private void SetAntBlink(String strAnt)
		{
			byte[] antData = new byte[2] { 0x00, 0x00 };
			if ("1" == strAnt)
			{
				antData[1] = 0x01;
			}
			else if ("2" == strAnt)
			{
				antData[1] = 0x02;
			}
			else if ("3" == strAnt)
			{
				antData[1] = 0x04;
			}
			else if ("4" == strAnt)
			{
				antData[1] = 0x08;
			}
			else if ("5" == strAnt)
			{
				antData[1] = 0x10;
			}
			else if ("6" == strAnt)
			{
				antData[1] = 0x20;
			}
			else if ("7" == strAnt)
			{
				antData[1] = 0x40;
			}
			else if ("8" == strAnt)
			{
				antData[1] = 0x80;
			}

			byte[] cmd = iuhfProtocolParseAx.SetAntBlinkSendData(antData);
			uhfSendData.Send(cmd);
		}

		/// <summary>
		/// 是否反转GPIO输入状态 0表示输入高电平，1表示低电平
		/// </summary>
		/// <param name="isReverse">isReverse</param>
		public void SetGPIStateReverse(bool isReverse)
		{
			isGPIStateReverse = isReverse;
		}
	

		/// <summary>
		/// volatile so the polling loop sees a stop request made by StopGPIOThread on another
		/// thread.
		/// </summary>
		private volatile bool gpioFlag = false;
		private Thread gpioThread = null;
		private GPIOInfo gpioInfo = null;

		//开启GPIO线程，把读写器GPIO回复的最后一条指令发送到SDK中保存
		internal void StartGPIOThread()
		{
			// Does nothing if a thread already exists, so repeated calls never start a second
			// poller.
			if (gpioThread == null)
			{
				gpioFlag = true;
				gpioThread = new Thread(ParseGPIODataThread);
				gpioThread.IsBackground = true;
				gpioThread.Start();
			}
		}
		internal void StopGPIOThread()
		{
			if (gpioThread != null)
			{
				// Clearing the flag ends the loop, and Interrupt breaks a pending Thread.Sleep;
				// the resulting exception is caught inside the loop, which then sees the flag
				// false. Join is skipped when called from the GPIO thread itself (for example,
				// from an event handler), because a thread cannot wait for its own end.
				gpioFlag = false;
				Thread old = gpioThread;
				old.Interrupt();
				if (old != Thread.CurrentThread) old.Join();//等旧线程结束, 再开启时不会有两个线程
				gpioThread = null;
			}
		}
		private void ParseGPIODataThread()
		{
			if (igpio == null)
			{
				return;
			}
			int time = Environment.TickCount;
			byte[] cmdGPIO = iuhfProtocolParseAx.GetGPIOInputStatusSendData();
			// The first status query is sent at once; the loop then re-sends it when more than 300
			// ms have passed, unless a hotspot scan has disabled GPIO.
			uhfSendData.Send(cmdGPIO);
			LogUtils.d(TAG, "GPIO 解析线程开启了");
			while (gpioFlag)
			{
				try
				{
					if ((Environment.TickCount - time) > 300)//毫秒
					{
						time = Environment.TickCount;
						if (!IsDisableGPIO)
						{
                            uhfSendData.Send(cmdGPIO);
                        }
					}

					// When no frame is queued the thread sleeps 50 ms, so the loop checks for
					// frames and for the 300 ms resend about every 50 ms.
					UHFDataHandleBase.CMDInfo cmdInfo = igpio.GetGPIOData();
					if (cmdInfo == null)
					{
						Thread.Sleep(50);
						continue;
					}
					parseGPIO(cmdInfo);
				}
				catch (Exception ex)
				{
					LogUtils.d(TAG, "ParseDataThread  ex=" + ex.Message);
				}
			}
			// Clears the cached frame on exit, so after a restart the first frame received is
			// always reported as a change.
			gpioInfo = null;
			igpio.CleanGPIOData();
			gpioThread = null;
			LogUtils.d(TAG, "GPIO 解析线程关闭了");
		}

		/// <summary>
		/// With reversal on, 0 becomes 1 and any other value becomes 0; with it off, the value
		/// passes through unchanged.
		/// </summary>
		private int Reversal0And1(int value)
		{
			if (isGPIStateReverse)
			{
				if (value == 0)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return value;
			}
		}

		private void parseGPIO(UHFDataHandleBase.CMDInfo cmdInfo)
		{
			if (cmdInfo == null)
			{
				return;
			}
			if (GPIStateChangedEvent != null)
			{
				// Bytes 1 and 2 of the reply form a big-endian 16-bit word: bit 0 is the success
				// flag and bits 1 to 4 are inputs 1 to 4. For example, 0x00 and 0x0B give 0x000B,
				// so success is 1, input1 is 1, input2 is 0, input3 is 1 and input4 is 0. The
				// reply data must have at least 3 bytes.
				int gpioData = (((cmdInfo.data[1] & 0XFF) << 8) |
											 (cmdInfo.data[2] & 0XFF));
				int isSuccess = (gpioData & 0X0001);
				int input1 = ((gpioData & 0X0002) == 0x0002) ? 1 : 0;
				int input2 = ((gpioData & 0X0004) == 0x0004) ? 1 : 0;
				int input3 = ((gpioData & 0X0008) == 0x0008) ? 1 : 0;
				int input4 = ((gpioData & 0X0010) == 0x0010) ? 1 : 0;
				if (LogUtils.isDebug())
				{
					LogUtils.d(TAG, "isSUccess=" + isSuccess
						+ "  input1=" + Reversal0And1(input1)
						+ "  input2=" + Reversal0And1(input2)
						+ "  input3=" + Reversal0And1(input3)
						+ "  input4=" + Reversal0And1(input4));
				}
				if (isSuccess == 0x01)
				{
					if (GPIStateChangedEvent != null)
					{
						GPIOInfo lastGpioInfo = gpioInfo;
						input1 = Reversal0And1(input1);
						input2 = Reversal0And1(input2);
						input3 = Reversal0And1(input3);
						input4 = Reversal0And1(input4);
						// An event is raised when there is no earlier frame or its length differs;
						// otherwise the whole data array, byte 0 included, is compared and at most
						// one event is raised for the first differing byte.
						if (lastGpioInfo == null || lastGpioInfo.Data.Length != cmdInfo.data.Length)
						{
							if (LogUtils.isDebug())
							{
								LogUtils.d(TAG, "GPIStateEvent  GPIO回调  input1=" + input1
								+ "  input2=" + input2
								+ "  input3=" + input3
								+ "  input4=" + input4);

							}
							List<GPIStateEntity> listGpioState = new List<GPIStateEntity>();
							listGpioState.Add(new GPIStateEntity("GPI1", input1));
							listGpioState.Add(new GPIStateEntity("GPI2", input2));
							listGpioState.Add(new GPIStateEntity("GPI3", input3));
							listGpioState.Add(new GPIStateEntity("GPI4", input4));
							// The sender argument is always null; handlers get the four inputs,
							// after any reversal, only through the event args.
							GPIStateChangedEvent?.Invoke(null, new GPIStateChangedEventArgs(listGpioState));

						}
						else
						{
							for (int i = 0; i < lastGpioInfo.Data.Length; i++)
							{
								if (lastGpioInfo.Data[i] != cmdInfo.data[i])
								{
									if (LogUtils.isDebug())
									{
										string log = "GPIStateEvent  GPIO回调= input1"
										+ "" + input1
										+ "  input2=" + input2
										+ "  input3=" + input3
										+ "  input4=" + input4;
										LogUtils.d(TAG, log);
									}
									List<GPIStateEntity> listGpioState = new List<GPIStateEntity>();
									listGpioState.Add(new GPIStateEntity("GPI1", input1));
									listGpioState.Add(new GPIStateEntity("GPI2", input2));
									listGpioState.Add(new GPIStateEntity("GPI3", input3));
									listGpioState.Add(new GPIStateEntity("GPI4", input4));
									GPIStateChangedEvent?.Invoke(null, new GPIStateChangedEventArgs(listGpioState));
									break;
								}
							}
						}
					}
				}
			}

			//缓存当前数据
			if (gpioInfo != null)
			{
				gpioInfo.Data = cmdInfo.data;
				gpioInfo.FullData = cmdInfo.fullData;
			}
			else
			{
				gpioInfo = new GPIOInfo();
				// ControlWord is captured only when the cache is first created; later frames
				// update Data and FullData only.
				gpioInfo.ControlWord = cmdInfo.data[0];
				gpioInfo.Data = cmdInfo.data;
				gpioInfo.FullData = cmdInfo.fullData;
			}

		}

		internal Interfaces.IUpgradeProgress iUpgradeProgress = null;
		/// <summary>
		/// Filled in order: ReadyUpgradeTcpService clears it, SetUpgradeTcpServiceData appends each
		/// chunk, and then StartUpgradeTcpService is called.
		/// </summary>
		internal List<byte> upgradeDataList = new List<byte>();
		/// <summary>
		/// 设置升级Tcp服务程序的进度回调
		/// </summary>
		/// <param name="iUpgradeProgress">iUpgradeProgress</param>
		public void SetUpgradeProgress(IUpgradeProgress iUpgradeProgress)
		{
			this.iUpgradeProgress = iUpgradeProgress;
		}

		/// <summary>
		/// 初始化数据,升级Tcp服务程序开始前调用
		/// </summary>
		public void ReadyUpgradeTcpService()
		{
			upgradeDataList.Clear();
		}

		/// <summary>
		/// 拼接升级的数据
		/// </summary>
		/// <param name="data">data</param>
		/// <returns>成功返回true, 否则返回false</returns>
		public bool SetUpgradeTcpServiceData(byte[] data)
		{
			// A null or empty chunk returns false and leaves the accumulated data unchanged.
			if (data == null || data.Length == 0)
			{
				return false;
			}
			for (int i = 0; i < data.Length; i++)
			{
				upgradeDataList.Add(data[i]);
			}

			return true;
		}


		/// <summary>
		/// 启动升级Tcp服务程序
		/// </summary>
		/// <returns>成功返回true, 否则返回false</returns>
		public abstract bool StartUpgradeTcpService();

		internal bool SendUpgradeFileSizeAndMd5(long fileLen, string hexMd5)
		{
			// The hex MD5 text is converted to bytes before the size-and-digest request is built;
			// the parsed reply gives the result.
			byte[] cmd = iuhfProtocolParseAx.UpgradeFileSizeAndMd5SendData(fileLen, DataConvert.HexStringToByteArray(hexMd5));
			LogUtils.d(TAG, "开始发送升级文件大小和md5指令");
			UHFDataHandleBase.CMDInfo cmdInfo = SendAndReceiveCmd(cmd);
			return iuhfProtocolParseAx.ParseUpgradeFileSizeAndMd5ResultData(cmdInfo);
		}
	}
}
