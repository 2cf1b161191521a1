/*
 * Builds outgoing payloads for an RFID reader and decodes the replies, with one builder and one
 * parser per operation. Each builder puts a sub-command byte first, then its arguments, and passes
 * that array with a command code to the inherited makeSendData. The codes are 0xA1 for general
 * settings, 0x10 and 0x12 for output power, and 0x28 and 0x2A for antennas. Each parser takes the
 * CMDInfo of a received reply and checks that its payload echoes the sub-command, usually followed
 * by a 0x01 status byte. It then turns the remaining bytes into a bool, number, string, list or
 * entity. The class keeps no state of its own, so builders and parsers can be called in any order:
 * send a builder's result, then pass the matching reply to its paired parser.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ReaderAPI.Utils;
using ReaderAPI.UHF.Entity;
using System.Collections.Generic;
using System.Text;

namespace ReaderAPI.UHF.ParseData
{
    /// <summary>
    /// Joins the general, single-reader and multi-antenna parse interfaces on top of
    /// UHFProtocolParse. Of the methods here, only the four beep methods are marked override; every
    /// other method is a new public member.
    /// </summary>
    class UHFProtocolParseAxBase : UHFProtocolParse, Interfaces.IUHFProtocolParseAxBase, Interfaces.IUHFProtocolParse, Interfaces.IUHFMultipleAntennaProtocolParse
    {
        #region cmd = 161(0xa1) 获取信息或者通用参数设置
        /// <summary>
        /// 设置蜂鸣器状态数据封装'A1 05 07 (01 / 00) 8位校验值'
        /// </summary>
        /// <param name="IsOpen"></param>
        /// <returns></returns>
        public override byte[] SetBeepSendData(bool IsOpen)
        {
            // The payload is two bytes, sub-command 0x07 then the flag. True gives 07 01 and false
            // gives 07 00, sent under command 0xA1.
            byte[] BeepOnoffData = new byte[2];
            BeepOnoffData[0] = 0x07;
            BeepOnoffData[1] = (byte)(IsOpen ? 0x01 : 0x00);
            return makeSendData(0xa1, BeepOnoffData);
        }

        /// <summary>
        /// 设置蜂鸣器状态数据解析'A1 04 07 01 8位校验值'
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public override bool ParseSetBeepData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            // A null payload or one shorter than two bytes falls through to false instead of
            // throwing. Bytes after the first two are ignored.
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                // The reply echoes the 0x07 subcommand, then 0x01 for success.
                if (data[0] == 0x07 && data[1] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取蜂鸣器状态数据封装：'A1 03 08 8位校验值'
        /// </summary>
        /// <returns></returns>
        public override byte[] GetBeepSendData()
        {
            // The read request is the lone sub-command 0x08 and carries no argument.
            byte[] getBeepData = new byte[1];
            getBeepData[0] = 0x08;
            return makeSendData(0xa1, getBeepData);
        }

        /// <summary>
        /// 获取蜂鸣器状态数据解析：'A1 04 08 (01 / 00) 8位校验值'
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public override int ParseGetBeepData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return -1;
            // -1 marks a null, short or mismatched reply, which keeps it apart from every real
            // value. On a match the second byte comes back as 0–255 and is not limited to 0 or 1.
            byte[] data = cmdinfo.data;
            if (data != null && data.Length > 1)
            {
                if (data[0] == 0x08)
                {
                    return (data[1] & 0xff);
                }
            }
            return -1;
        }
        /// <summary>
        /// 获取GPIO接口状态封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetGPIOInputStatusSendData()
        {
            // The payload is two bytes: 0x14 followed by a second byte that keeps its default of
            // zero.
            byte[] getGPIOData = new byte[2];
            getGPIOData[0] = 0x14;
            return makeSendData(0xa1, getGPIOData);
        }

        /// <summary>
        /// 获取设备硬件版本号封装'A1 03 24 8位校验值'
        /// </summary>
        /// <returns></returns>
        public byte[] GetDeviceHardwareVersionSendData()
        {
            // GetAndroidDeviceHardwareVersionSendData builds the same one-byte 0x24 payload, so
            // either builder's reply can be read by either hardware-version parser.
            byte[] getDeHVData = new byte[1];
            getDeHVData[0] = 0x24;
            return makeSendData(0xa1, getDeHVData);
        }
        /// <summary>
        /// 获取设备硬件版本号解析 'A1 09 24 01 31 36 35 41 32 31 4E A8'
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public string ParseGetDeviceHardwareVersionData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            // After the 0x24 echo and 0x01 status, every remaining byte is decoded as ASCII. A
            // reply of exactly two bytes returns an empty string, not null, so null means only a
            // null, short or rejected reply.
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x24 && data[1] == 0x01)
                {
                    string version = Encoding.ASCII.GetString(data, 2, data.Length - 2);
                    return version;
                }
            }
            return null;
        }

        /// <summary>
        /// 设置蜂鸣器响状态数据封装'A1 06 17 01 （时间(0-无限长，1-65535) - 2Bytes）'
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public byte[] SetBuzzerOnSendData(int time)
        {
            // The payload is four bytes: 0x0D, 0x01, then the time as a big-endian 16-bit value.
            // Only the low 16 bits survive: 300 is sent as 01 2C, and 70000 (0x11170) is sent as
            // 11 70, which is 4464.
            byte[] BeepOnoffData = new byte[4];
            BeepOnoffData[0] = 0x0D;
            BeepOnoffData[1] = 0x01;
            BeepOnoffData[2] = (byte)((time >> 8) & 0xff);
            BeepOnoffData[3] = (byte)((time) & 0xff);
            return makeSendData(0xa1, BeepOnoffData);
        }

        /// <summary>
        /// 设置蜂鸣器响状态数据解析'A1 05 17 01 8位校验值'
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public bool ParseSetBuzzerOnData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            // Success needs the 0x0D echo followed by status 0x01 in the first two bytes. Anything
            // else, including a null payload, gives false.
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x0D && data[1] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 设置蜂鸣器一直响状态关闭数据封装'A1 05 17 00 8位校验值'
        /// </summary>
        /// <returns></returns>
        public byte[] SetBuzzerOffSendData()
        {
            // The payload is 0x0D 0x00. It shares sub-command 0x0D with SetBuzzerOnSendData, and
            // the second byte selects off here and on there.
            byte[] BeepOnoffData = new byte[2];
            BeepOnoffData[0] = 0x0D;
            BeepOnoffData[1] = 0x00;
            return makeSendData(0xa1, BeepOnoffData);
        }

        /// <summary>
        /// 设置蜂鸣器一直响状态关闭数据解析'A1 05 17 01 8位校验值'
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public bool ParseSetBuzzerOffData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            // Accepts the same 0x0D 0x01 reply as ParseSetBuzzerOnData. The parser alone cannot
            // tell which of the two requests the reply answers, so the caller must track which one
            // was sent.
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x0D && data[1] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 开始远程升级固件数据封装
        /// </summary>
        /// <param name="fileLen"></param>
        /// <param name="md5"></param>
        /// <returns></returns>
        public byte[] StartUpgradeTcpServiceSendData(long fileLen, byte[] md5)
        {
            // The payload length is 9 plus the digest length: sub-command 0x15, eight bytes of
            // file length, then the digest bytes. A 16-byte digest gives 25 bytes. md5 must not be
            // null, because its Length is read before anything else.
            int bufferLength = 9 + md5.Length;
            byte[] data = new byte[bufferLength];
            data[0] = 0x15;
            // Shifts run from 56 down to 0, most significant byte first. A length of 70000
            // (0x11170) leaves indices 1–5 at zero and puts 01 11 70 in indices 6–8.
            data[1] = (byte)((fileLen >> 56) & 0xff);
            data[2] = (byte)((fileLen >> 48) & 0xff);
            data[3] = (byte)((fileLen >> 40) & 0xff);
            data[4] = (byte)((fileLen >> 32) & 0xff);
            data[5] = (byte)((fileLen >> 24) & 0xff);
            data[6] = (byte)((fileLen >> 16) & 0xff);
            data[7] = (byte)((fileLen >> 8) & 0xff);
            data[8] = (byte)(fileLen & 0xff);//文件大小
            // The loop counts from 1, so data[8 + i] writes indices 9 onward, directly after the
            // last length byte, in the digest's own order.
            for (int i = 1; i <= md5.Length; i++)
            {
                data[8 + i] = md5[i - 1];
            }

            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 开始远程升级固件数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public bool ParseStartUpgradeTcpServiceData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            // Success needs the 0x15 echo with status 0x01. ParseUpgradeFileSizeAndMd5ResultData
            // applies the identical test to the same sub-command.
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x15 && data[1] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取远程升级固件版本数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetTcpServiceVersionSendData()
        {
            // The version request is the single byte 0x16 with no argument.
            byte[] data = new byte[1];
            data[0] = 0x16;
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 获取远程升级固件版本数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public string ParseGetTcpServiceVersionData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            // Needs at least six bytes and takes exactly five ASCII characters after the 0x16
            // echo. Unlike most parsers here, no status byte is checked, and bytes past the sixth
            // are ignored.
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 6)
            {
                if (data[0] == 0x16)
                {
                    string v = Encoding.ASCII.GetString(data, 1, 5);
                    return v;
                }
            }
            return null;
        }

        /// <summary>
        /// 设置以太网手动网络配置讯息数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] SetEthernetConfigInfoSendData(ReaderIPConfig inData)
        {
            //A1 19 18 C0 A8 01 04 FF FF FF 00 72 9F 01 55 72 9F 01 56 72 9F 01 54 E7 
            byte[] data = new byte[25];
            // The array is fixed at 25 bytes. After the sub-command come four octets each for IP
            // (1–4), gateway (5–8), subnet mask (9–12), DNS1 (13–16) and DNS2 (17–20). Indices
            // 21–24 are never written and stay zero.
            data[0] = 0x18;
            //IP不能为0
            string[] ips = inData.Ip.Split('.');
            data[1] = byte.Parse(ips[0]);
            data[2] = byte.Parse(ips[1]);
            data[3] = byte.Parse(ips[2]);
            data[4] = byte.Parse(ips[3]);

            // An optional address that is null or empty leaves its four bytes at zero. That is how
            // an absent gateway, mask or DNS entry goes out, and the later fields keep their fixed
            // offsets.
            if (!string.IsNullOrEmpty(inData.Gateway))
            {
                string[] gs = inData.Gateway.Split('.');
                data[5] = byte.Parse(gs[0]);
                data[6] = byte.Parse(gs[1]);
                data[7] = byte.Parse(gs[2]);
                data[8] = byte.Parse(gs[3]);
            }
            if (!string.IsNullOrEmpty(inData.SubnetMask))
            {
                string[] ss = inData.SubnetMask.Split('.');
                data[9] = byte.Parse(ss[0]);
                data[10] = byte.Parse(ss[1]);
                data[11] = byte.Parse(ss[2]);
                data[12] = byte.Parse(ss[3]);
            }
            if (!string.IsNullOrEmpty(inData.Dns1))
            {
                string[] ds = inData.Dns1.Split('.');
                data[13] = byte.Parse(ds[0]);
                data[14] = byte.Parse(ds[1]);
                data[15] = byte.Parse(ds[2]);
                data[16] = byte.Parse(ds[3]);
            }
            if (!string.IsNullOrEmpty(inData.Dns2))
            {
                string[] ds = inData.Dns2.Split('.');
                data[17] = byte.Parse(ds[0]);
                data[18] = byte.Parse(ds[1]);
                data[19] = byte.Parse(ds[2]);
                data[20] = byte.Parse(ds[3]);
            }

            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 设置以太网手动网络配置讯息数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public bool ParseSetEthernetConfigInfoData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            // The reply must be exactly two bytes, stricter than the minimum-length checks of most
            // other parsers. A 0x18 0x01 reply with any trailing byte reads as failure.
            if (data != null && data.Length == 2)
            {
                if (data[0] == 0x18 && data[1] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置Wifi配置讯息数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] SetWifiConfigInfoSendData(WifiConfig inData)
        {
            //A1 19 18 C0 A8 01 04 FF FF FF 00 72 9F 01 55 72 9F 01 56 72 9F 01 54 E7 
            //A1 26 19 11 31 32 33 34 35 36 37 38 11 31 32 33 32 31 33 32 31 31 32 33 00 01 00 01 01 C0 A8 01 04 FF FF FF 00 72 9F 01 55 72 9F 01 56 72 9F 01 54 00 00 00 00 
            List<byte> datalist = new List<byte>();
            // A list is used because the SSID and password make the payload length variable.
            // Sub-command 0x19 always comes first.
            datalist.Add(0x19);

            string ssid = inData.Ssid;//目标网络标识
            // Each string goes out as a one-byte character count, then one byte per char. The cast
            // keeps only each char's low 8 bits, a count above 255 wraps modulo 256, and a null
            // Ssid or Password throws. Example: SSID "ab" adds 02 61 62.
            int ssidlen = ssid.Length;
            datalist.Add((byte)ssidlen);
            char[] ssidArr = ssid.ToCharArray();
            for (int i = 0; i < ssidArr.Length; i++)
            {
                datalist.Add((byte)ssidArr[i]);
            }

            // The password reuses ssidArr and is laid out exactly like the SSID: count byte, then
            // one byte per char. An empty password adds just 00.
            string pwd = inData.Password;//密码
            int pwdlen = pwd.Length;
            datalist.Add((byte)pwdlen);
            ssidArr = pwd.ToCharArray();
            for (int i = 0; i < ssidArr.Length; i++)
            {
                datalist.Add((byte)ssidArr[i]);
            }

            // Three single bytes follow the strings: security type, proxy setting and static-IP
            // flag, each cast straight to a byte, so values above 255 keep only their low 8 bits.
            datalist.Add((byte)(inData.SecurityType)); //目标网络安全设置 0- OPEN, 1 - WEP, 2- WPA PSK, 3 - WPA2 PSK, 4 - EAP
            datalist.Add((byte)(inData.Proxy));//目标网络使用代理设置 (0- 不适用, 1 - 使用）
            datalist.Add((byte)(inData.IsStaticIp ? 1 : 0));//0- 动态分配 IP（ DHCP ），  1- 静态分配 IP
            // With DHCP nothing more is appended, so SSID "ab", an empty password and DHCP give
            // eight bytes: 19 02 61 62 00, security, proxy, 00. The static branch adds 24 bytes
            // and needs StaticIpConfig and its Ip to be set.
            if (inData.IsStaticIp)
            {
                ReaderIPConfig ipConfig = inData.StaticIpConfig;
                string[] ips = ipConfig.Ip.Split('.');
                datalist.Add(byte.Parse(ips[0]));
                datalist.Add(byte.Parse(ips[1]));
                datalist.Add(byte.Parse(ips[2]));
                datalist.Add(byte.Parse(ips[3]));


                // A list has no preset slots, unlike the zero-filled array in
                // SetEthernetConfigInfoSendData. Each missing optional address is therefore
                // appended as four explicit zeros, which keeps the later addresses at fixed
                // offsets.
                if (!string.IsNullOrEmpty(ipConfig.Gateway))
                {
                    string[] gs = ipConfig.Gateway.Split('.');
                    datalist.Add(byte.Parse(gs[0]));
                    datalist.Add(byte.Parse(gs[1]));
                    datalist.Add(byte.Parse(gs[2]));
                    datalist.Add(byte.Parse(gs[3]));
                }
                else
                {
                    datalist.Add(0);
                    datalist.Add(0);
                    datalist.Add(0);
                    datalist.Add(0);
                }

                if (!string.IsNullOrEmpty(ipConfig.SubnetMask))
                {
                    string[] ss = ipConfig.SubnetMask.Split('.');
                    datalist.Add(byte.Parse(ss[0]));
                    datalist.Add(byte.Parse(ss[1]));
                    datalist.Add(byte.Parse(ss[2]));
                    datalist.Add(byte.Parse(ss[3]));
                }
                else
                {
                    datalist.Add(0);
                    datalist.Add(0);
                    datalist.Add(0);
                    datalist.Add(0);
                }

                if (!string.IsNullOrEmpty(ipConfig.Dns1))
                {
                    string[] ds = ipConfig.Dns1.Split('.');
                    datalist.Add(byte.Parse(ds[0]));
                    datalist.Add(byte.Parse(ds[1]));
                    datalist.Add(byte.Parse(ds[2]));
                    datalist.Add(byte.Parse(ds[3]));
                }
                else
                {
                    datalist.Add(0);
                    datalist.Add(0);
                    datalist.Add(0);
                    datalist.Add(0);
                }

                if (!string.IsNullOrEmpty(ipConfig.Dns2))
                {
                    string[] ds = ipConfig.Dns2.Split('.');
                    datalist.Add(byte.Parse(ds[0]));
                    datalist.Add(byte.Parse(ds[1]));
                    datalist.Add(byte.Parse(ds[2]));
                    datalist.Add(byte.Parse(ds[3]));
                }
                else
                {
                    datalist.Add(0);
                    datalist.Add(0);
                    datalist.Add(0);
                    datalist.Add(0);
                }

                // Four zero bytes close the static block after DNS2, bringing it to 24 bytes.
                datalist.Add(0x00);
                datalist.Add(0x00);
                datalist.Add(0x00);
                datalist.Add(0x00);
            }

            // Copies the list into a plain array of the same length and order for makeSendData.
            byte[] data = new byte[datalist.Count];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = datalist[i];
            }

            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 设置Wifi配置讯息数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public bool ParseSetWifiConfigInfoData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            // Like the Ethernet setter's parser, this one needs a reply of exactly two bytes, 0x19
            // then 0x01. Any extra byte gives false.
            if (data != null && data.Length == 2)
            {
                if (data[0] == 0x19 && data[1] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 修改端口数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] SetPortSendData(int port)
        {
            // The port goes out as four big-endian bytes after 0x20. 8080 gives 00 00 1F 90, and a
            // negative int is sent as its two's-complement bytes, so -1 gives FF FF FF FF.
            byte[] data = new byte[5];
            data[0] = 0x20;

            data[1] = (byte)((port >> 24) & 0xff);
            data[2] = (byte)((port >> 16) & 0xff);
            data[3] = (byte)((port >> 8) & 0xff);
            data[4] = (byte)(port & 0xff);

            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 修改端口数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public bool ParseSetPortData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            // The reply must be exactly two bytes, 0x20 then 0x01.
            if (data != null && data.Length == 2)
            {
                if (data[0] == 0x20 && data[1] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取wifi列表数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetWifiInfoSendData()
        {
            //A1 03 22 8D
            byte[] data = new byte[1];
            // The list request is the lone sub-command 0x22.
            data[0] = 0x22;
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 获取wifi列表数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public List<WifiHotspotInfo> ParseWifiInfoData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                // After the 0x22 echo and 0x01 status, bytes from index 2 are decoded as UTF-8
                // JSON that must be an array. An object or other top-level value fails the JArray
                // cast with an exception instead of returning null.
                if (data[0] == 0x22 && data[1] == 0x01)
                {
                    byte[] jsonByte = ArrayUtils.CopyArray<byte>(data, 2, data.Length - 2);
                    string str = Encoding.UTF8.GetString(jsonByte);
                    JArray jArr = (JArray)JsonConvert.DeserializeObject(str);
                    List<WifiHotspotInfo> list = new List<WifiHotspotInfo>();
                    for (int i = 0; i < jArr.Count; i++)
                    {
                        //{"ssid":"example-net","bssid":"00:00:00:00:00:00","rssi":"-49","securityType":"wpa psk+wpa2 psk","state":2}
                        JObject wifidata = (JObject)JsonConvert.DeserializeObject(jArr[i].ToString());
                        // Each element is turned back into text and parsed again as an object. A
                        // missing key makes the indexer return null, and ToString then throws, so
                        // one malformed entry aborts the whole list instead of being skipped.
                        string ssid = wifidata["ssid"].ToString();
                        string bssid = wifidata["bssid"].ToString();
                        string rssi = wifidata["rssi"].ToString();
                        string securityType = wifidata["securityType"].ToString();
                        string state = wifidata["state"].ToString();

                        WifiHotspotInfo wfinfo = new WifiHotspotInfo();
                        wfinfo.Ssid = ssid;
                        wfinfo.Bssid = bssid;
                        wfinfo.Rssi = rssi;
                        wfinfo.SecurityType = securityType;
                        // State is the only field converted, through int.Parse, so a non-numeric
                        // state throws. SSID, BSSID, RSSI and security type stay strings exactly
                        // as sent.
                        wfinfo.State = int.Parse(state);

                        list.Add(wfinfo);
                    }
                    // An empty JSON array gives an empty list, which stays distinct from the null
                    // returned for a null, short or rejected reply.
                    return list;
                }
            }
            return null;
        }

        /// <summary>
        /// 打开或关闭wifi数据封装
        /// </summary>
        /// <param name="open">true 打开wifi  false 关闭wifi</param>
        public byte[] OpenWifiSendData(bool open)
        {
            // The payload is 0x23 followed by 01 to turn Wi-Fi on or 00 to turn it off.
            byte[] data = new byte[2];
            data[0] = 0x23;
            data[1] = (byte)(open ? 0x01 : 0x00);
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 打开或关闭wifi数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public bool ParseOpenWifiData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                // Success needs the 0x23 echo with status 0x01. The reply does not say which state
                // was applied.
                if (data[0] == 0x23 && data[1] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取安卓设备硬件版本数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetAndroidDeviceHardwareVersionSendData()
        {
            // Builds the same 0x24 payload as GetDeviceHardwareVersionSendData, and
            // ParseAndroidDeviceHardwareVersionData decodes replies the same way as
            // ParseGetDeviceHardwareVersionData.
            byte[] data = new byte[1];
            data[0] = 0x24;
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 获取安卓设备硬件版本数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public string ParseAndroidDeviceHardwareVersionData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x24 && data[1] == 0x01)
                {
                    return Encoding.ASCII.GetString(data, 2, data.Length - 2);
                }
            }
            return null;
        }

        /// <summary>
        /// 获取UHF当前以太网IP配置讯息数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetEthernetIpConfigSendData()
        {
            // The request is the single byte 0x25 with no argument.
            byte[] data = new byte[1];
            data[0] = 0x25;
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 获取UHF当前以太网IP配置讯息数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public string ParseGetEthernetIpConfigData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x25 && data[1] == 0x01)
                {
                    // The text after the header is returned raw as ASCII without further parsing,
                    // unlike ParseUHFCurrentIpConfigResultData, which reads JSON into a
                    // ReaderIPConfig.
                    return Encoding.ASCII.GetString(data, 2, data.Length - 2);
                }
            }
            return null;
        }

        /// <summary>
        /// 获取UHF当前wifi IP配置讯息数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetWifiIpConfigSendData()
        {
            // The request is the single byte 0x26. Its reply is decoded the same way as the 0x25
            // Ethernet variant.
            byte[] data = new byte[1];
            data[0] = 0x26;
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 获取UHF当前wifi IP配置讯息数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public string ParseGetWifiIpConfigData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x26 && data[1] == 0x01)
                {
                    return Encoding.ASCII.GetString(data, 2, data.Length - 2);
                }
            }
            return null;
        }

        /// <summary>
        /// 设置天线闪烁数据封装
        /// </summary>
        /// <param name="ant"></param>
        /// <returns></returns>
        public byte[] SetAntBlinkSendData(byte[] ant)
        {
            // Copies exactly the first two bytes of ant after sub-command 0x27. ant needs at least
            // two elements or the indexing throws, and any later elements are ignored.
            byte[] data = new byte[3];
            data[0] = 0x27;
            data[1] = ant[0];
            data[2] = ant[1];
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 设置天线闪烁数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public bool ParseSetAntBlinkData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x27 && data[1] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 应答结果数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public int ParseErrorCodeData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            // Returns 0 for a null cmdinfo. It returns 0xFF for a null payload, one shorter than
            // two bytes, or one not led by 0x28. Otherwise it returns the second byte as 0–255, so
            // a reply carrying code 0 looks the same as a null cmdinfo.
            if (cmdinfo == null)
                return 0;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x28)
                {
                    return data[1] & 0xff;
                }
            }
            return 0xff;
        }

        /// <summary>
        /// 获取安卓设备重启信道数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetAndroidDeviceRebootSendData()
        {
            // The request is the single byte 0x29, and the reply is accepted only as 0x29 followed
            // by 0x01.
            byte[] data = new byte[1];
            data[0] = 0x29;
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 获取安卓设备重启信道数据
        /// </summary>
        /// <param name="cmdinfo"></param>
        public bool ParseAndroidDeviceRebootData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x29 && data[1] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 写入MAC数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] WriteMacSendData(byte[] data)
        {
            //A1 0A 30 00 10 16 17 18 19 20 21 57
            //A1 0A 30 28 FF FF FF FF FF FF FF
            byte[] d = new byte[0x07];
            // The payload is sub-command 0x30 followed by the first six bytes of data. The
            // argument must hold at least six elements, and extra elements are dropped.
            d[0] = 0x30;
            d[1] = data[0];
            d[2] = data[1];
            d[3] = data[2];
            d[4] = data[3];
            d[5] = data[4];
            d[6] = data[5];
            return makeSendData(0xa1, d);
        }
        /// <summary>
        /// 写入MAC数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public bool ParseWriteMacData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            // Only 0x30 0x01 means success. A 0x00 status with a reason byte, and any other shape,
            // both give false, and the reason in data[2] is not passed back to the caller.
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x30 && data[1] == 0x01)
                {
                    return true;
                }
                if (data[0] == 0x30 && data[1] == 0x00 && data.Length >= 3)
                {
                    //失败原因
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 读取MAC数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] ReadMacSendData()
        {
            // The read request is the lone sub-command 0x31.
            byte[] d = new byte[0x01];
            d[0] = 0x31;
            return makeSendData(0xa1, d);
        }
        /// <summary>
        /// 读取MAC数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns>MAC地址 或者 失败原因，请参考错误代码</returns>
        public byte[] ParseReadMacData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                // Success needs a total length of exactly 8: two header bytes and six address
                // bytes, returned from index 2 via CopyArray. A 0x31 0x01 reply of any other
                // length gives null, just like a failure.
                if (data[0] == 0x31 && data[1] == 0x01 && data.Length == 0x08)
                {
                    return ArrayUtils.CopyArray<byte>(data, 2, data.Length - 2);
                }
                if (data[0] == 0x31 && data[1] == 0x00 && data.Length >= 3)
                {
                    //失败原因
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// 设置以太网动态数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] SetEthernetDynamicSendData()
        {
            // The request is the single byte 0x32 with no arguments. The reply counts as success
            // only with the 0x32 echo and status 0x01.
            byte[] data = new byte[1];
            data[0] = 0x32;
            return makeSendData(0xa1, data);
        }
        /// <summary>
        /// 设置以太网动态数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public bool ParseSetEthernetDynamicResultData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x32 && data[1] == 0x01)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// UHF获取当前IP配置讯息数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetUHFCurrentIpConfigSendData()
        {
            // The request is the single byte 0x36. ParseUHFCurrentIpConfigResultData reads its
            // JSON reply.
            byte[] d = new byte[1];
            d[0] = 0x36;
            return makeSendData(0xa1, d);
        }
        /// <summary>
        /// UHF获取当前IP配置讯息数据解析
        /// </summary>
        /// <param name="cmdinfo"></param>
        public ReaderIPConfig ParseUHFCurrentIpConfigResultData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x36 && data[1] == 0x01)
                {
                    // Bytes from index 2 are decoded as ASCII, not the UTF-8 used by
                    // ParseWifiInfoData, so non-ASCII characters in values such as the SSID do not
                    // come through intact.
                    byte[] jsonByte = ArrayUtils.CopyArray<byte>(data, 2, data.Length - 2);
                    string str = Encoding.ASCII.GetString(jsonByte);
                    JObject ipConfigjson = (JObject)JsonConvert.DeserializeObject(str);

                    // Every value is read by a fixed key name. networkType is the only one
                    // converted to an int, and all the others stay strings.
                    string ssid = ipConfigjson["ssid"].Value<string>();
                    string rssi = ipConfigjson["rssi"].Value<string>();
                    string ip = ipConfigjson["ipv4"].Value<string>();
                    string ipv6ip1 = ipConfigjson["ipV61"].Value<string>();
                    string ipv6ip2 = ipConfigjson["ipV62"].Value<string>();
                    string ipv6ip3 = ipConfigjson["ipV63"].Value<string>();
                    string subnetMask = ipConfigjson["subnetMask"].Value<string>();
                    string gateway = ipConfigjson["gateway"].Value<string>();
                    string ipv4dns1 = ipConfigjson["ipv4dns1"].Value<string>();
                    string ipv4dns2 = ipConfigjson["ipv4dns2"].Value<string>();
                    string ipv6dns1 = ipConfigjson["ipv6dns1"].Value<string>();
                    string ipv6dns2 = ipConfigjson["ipv6dns2"].Value<string>();

                    int networkType = ipConfigjson["networkType"].Value<int>();

                    // The JSON keys ipv4dns1 and ipv4dns2 fill Dns1 and Dns2, the same properties
                    // SetEthernetConfigInfoSendData reads, while the IPv6 values go to their own
                    // properties.
                    ReaderIPConfig config = new ReaderIPConfig();
                    config.Dns1 = ipv4dns1;
                    config.Dns2 = ipv4dns2;
                    config.Gateway = gateway;
                    config.Ip = ip;
                    config.Ipv6Dns1 = ipv6dns1;
                    config.Ipv6Dns2 = ipv6dns2;
                    config.Ipv6Ip1 = ipv6ip1;
                    config.Ipv6Ip2 = ipv6ip2;
                    config.Ipv6Ip3 = ipv6ip3;
                    config.NetworkType = networkType;
                    config.Ssid = ssid;
                    config.SubnetMask = subnetMask;
                    return config;
                }
            }
            return null;
        }
        #endregion

        #region cmd = 16(0x10) 读写模组工作接口
        /// <summary>
        /// 设置输出功率数据封装
        /// </summary>
        /// <param name="ant"></param>
        /// <param name="power"></param>
        /// <returns></returns>
        public byte[] SetPowerSendData(Enums.AntennaEnum ant, int power)
        {
            // The local flag is set to true and never changed, so the first payload byte is always
            // 0x02.
            bool inventoryFast = true;
            byte[] powerData = new byte[6];
            // Power in whole units is multiplied by 100 and written big-endian twice, in bytes 2–3
            // and again in 4–5. Example: 20 becomes 2000 = 0x07D0, giving 07 D0 07 D0. Only the
            // low 16 bits are sent, so a power above 655 wraps.
            int p = power * 100;
            if (inventoryFast)
                powerData[0] = 0x02;
            else
                powerData[0] = 0x00;
            // The antenna enum value is cast directly to a byte and sits between the mode byte and
            // the power bytes.
            powerData[1] = (byte)ant;
            powerData[2] = (byte)((p >> 8) & 0xff);
            powerData[3] = (byte)((p) & 0xff);
            powerData[4] = (byte)((p >> 8) & 0xff);
            powerData[5] = (byte)((p) & 0xff);
            return makeSendData(0x10, powerData);
        }

        /// <summary>
        /// 设置输出功率数据解析
        /// </summary>
        /// <param name="data"></param>
        public bool ParseSetPowerData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            // For command 0x10 the reply has no sub-command echo. Success is simply a first
            // payload byte of 0x01.
            if (data != null && data.Length > 0)
            {
                if (data[0] == 0x01)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 获取输出功率数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetPowerSendData()
        {
            // The power read is command 0x12 with an empty payload.
            byte[] powerData = new byte[0];
            return makeSendData(0x12, powerData);
        }
        /// <summary>
        /// 获取输出功率数据解析
        /// </summary>
        /// <param name="data"></param>
        public List<Entity.AntennaPowerEntity> ParseGetPowerData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            //A9 11 60 19 00 01 02 07 D0 02 00 07 D0 03 00 07 D0 04  00 07 D0 D6 ==》20.00
            //A7 11 60 19 00 05 08 07 D0 02 00 07 D0 03 00 07 D0 04  00 07 D0 3A ==》20.00
            //A6 46 60 19 00 01 06 07 D0 02 00 07 D0 03 00 07 D0 04  00 07 D0 09 00 05 07 D0 0A 00 07 D0 83 ==》20.00
            //符合数据结构的情况
            if (data != null && data.Length >= 0x04)
            {
                // The reply must lead with status 0x00 and hold at least four bytes. Records
                // follow in 5-byte steps from index 1, with len = (Length − 1) / 5 and the
                // remainder ignored. A 21-byte payload gives four records, and a four- or
                // five-byte payload gives none, so an empty list comes back.
                if (data[0] == 0x00)
                {
                    int len = (data.Length - 1) / 5;
                    List<Entity.AntennaPowerEntity> list = new List<Entity.AntennaPowerEntity>();
                    int firstPower = 0;

                    for (int i = 0; i < len; i++)
                    {
                        int offset = i * 5;
                        //偏移1 索引2
                        offset = offset + 1;
                        if (data.Length < offset + 1)//防止数组越界
                            continue;
                        // Only the first three bytes of each record are read: antenna index, then
                        // the high and low power bytes. An index of 0 is treated as antenna 1.
                        int index = data[offset];
                        if (index == 0) index = 1;
                        //偏移2 索引3
                        //偏移3 索引4
                        int p = 0;
                        // Power arrives in hundredths. 07 D0 is 7 × 256 + 208 = 2000, and dividing
                        // by 100 gives 20. Integer division truncates, so 2050 also gives 20.
                        p = (data[offset + 1] & 0xff) * 0x100;
                        p += (data[offset + 2] & 0xff);
                        p /= 100;
                        // Antenna 1's power is kept as the fallback, and records with an index
                        // above 8 are dropped. A later record with power 0 takes that fallback,
                        // which is still 0 if antenna 1 has not yet appeared, because records are
                        // handled in arrival order.
                        if (index == 1)
                        {
                            firstPower = p;
                        }
                        else if (index > 0x08)
                        {
                            continue;
                        }
                        if (p == 0)
                        {
                            p = firstPower;
                        }

                        Entity.AntennaPowerEntity aeEntity = new Entity.AntennaPowerEntity();
                        aeEntity.Antenna = Enums.Antenna.GetAntennaEnumByValue(index);
                        aeEntity.Power = p;
                        list.Add(aeEntity);
                    }

                    //这里是有发过来数据不足4个天线的情况。。
                    if (list != null && list.Count > 0)
                    {
                        // Pads antennas 1–4 only, matching existing entries by casting Antenna to
                        // int. Each one not found is appended with antenna 1's power. Example:
                        // records only for antennas 1 and 2 at 20 give four entries, with 3 and 4
                        // also at 20.
                        for (int i = 1; i <= 4; i++)
                        {
                            bool isfind = false;
                            for (int j = 0; j < list.Count; j++)
                            {
                                if (i == (int)list[j].Antenna)
                                {
                                    isfind = true;
                                    break;
                                }
                            }
                            if (!isfind)
                            {
                                Entity.AntennaPowerEntity aeEntity = new Entity.AntennaPowerEntity();
                                aeEntity.Antenna = Enums.Antenna.GetAntennaEnumByValue(i);
                                aeEntity.Power = firstPower;
                                list.Add(aeEntity);
                            }
                        }
                    }

                    return list;
                }
            }
            return null;
        }
        #endregion

        #region cmd = 40(0x28) 设置工作天线
        /// <summary>
        /// 设置天线数据封装
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public byte[] SetANTSendData(List<Entity.AntennaState> list)
        {
            // tempant[0] is never set, so it stays 0, and all enable bits sit in tempant[1], with
            // bit n−1 for antenna n. ANT1 and ANT3 enabled give 0x05. Disabled entries and repeats
            // change nothing, because bits are only ORed in.
            byte[] tempant = new byte[2];
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].IsEnable)
                {
                    if (list[i].AntennaEnum == Enums.AntennaEnum.ANT1)
                        tempant[1] |= 0x01;
                    if (list[i].AntennaEnum == Enums.AntennaEnum.ANT2)
                        tempant[1] |= 0x02;
                    if (list[i].AntennaEnum == Enums.AntennaEnum.ANT3)
                        tempant[1] |= 0x04;
                    if (list[i].AntennaEnum == Enums.AntennaEnum.ANT4)
                        tempant[1] |= 0x08;
                    if (list[i].AntennaEnum == Enums.AntennaEnum.ANT5)
                        tempant[1] |= 0x10;
                    if (list[i].AntennaEnum == Enums.AntennaEnum.ANT6)
                        tempant[1] |= 0x20;
                    if (list[i].AntennaEnum == Enums.AntennaEnum.ANT7)
                        tempant[1] |= 0x40;
                    if (list[i].AntennaEnum == Enums.AntennaEnum.ANT8)
                        tempant[1] |= 0x80;
                }
            }
            // The payload is 0x01, 0x00 and the mask, sent on command 0x28. An empty or
            // all-disabled list sends mask 0x00, and a null list throws on Count.
            byte[] antdata = new byte[3];
            antdata[0] = 0x01;
            antdata[1] = tempant[0];
            antdata[2] = tempant[1];
            return makeSendData(0x28, antdata);
        }

        /// <summary>
        /// 设置天线数据解析
        /// </summary>
        /// <param name="data"></param>
        public bool ParseSetANTData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length > 0)
            {
                // Like the power setter's parser, this checks only that the first payload byte is
                // 0x01.
                if (data[0] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取天线数据封装
        /// </summary>
        /// <returns></returns>
        public byte[] GetANTSendData()
        {
            // The antenna read is command 0x2A with an empty payload.
            byte[] getantdata = new byte[0];
            return makeSendData(0x2A, getantdata);
        }
        /// <summary>
        /// 获取天线数据解析
        /// </summary>
        /// <param name="data"></param>
        public List<Entity.AntennaState> ParseGetANTData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            // Only byte 1 is decoded, with bit n−1 giving antenna n. Reply 00 05 yields eight
            // entries with only ANT1 and ANT3 enabled. Byte 0 is not checked, so any payload of
            // two or more bytes is accepted.
            if (data != null && data.Length > 1)
            {
                //新的读天线协议
                List<Entity.AntennaState> list = new List<Entity.AntennaState>();
                list.Add(new Entity.AntennaState(Enums.AntennaEnum.ANT1, (data[1] & 0x01) == 0x01 ? true : false));
                list.Add(new Entity.AntennaState(Enums.AntennaEnum.ANT2, (data[1] & 0x02) == 0x02 ? true : false));
                list.Add(new Entity.AntennaState(Enums.AntennaEnum.ANT3, (data[1] & 0x04) == 0x04 ? true : false));
                list.Add(new Entity.AntennaState(Enums.AntennaEnum.ANT4, (data[1] & 0x08) == 0x08 ? true : false));
                list.Add(new Entity.AntennaState(Enums.AntennaEnum.ANT5, (data[1] & 0x10) == 0x10 ? true : false));
                list.Add(new Entity.AntennaState(Enums.AntennaEnum.ANT6, (data[1] & 0x20) == 0x20 ? true : false));
                list.Add(new Entity.AntennaState(Enums.AntennaEnum.ANT7, (data[1] & 0x40) == 0x40 ? true : false));
                list.Add(new Entity.AntennaState(Enums.AntennaEnum.ANT8, (data[1] & 0x80) == 0x80 ? true : false));
                return list;
            }
            return null;
        }
        #endregion

        #region cmd = 49(0x31) 设置工作时间
        /// <summary>
        /// 设置天线工作时间数据封装
        /// </summary>
        /// <param name="antnum"></param>
        /// <param name="WorkTime"></param>
        /// <returns></returns>
        public byte[] SetAntennaWorkTimeSendData(Enums.AntennaEnum antnum, int WorkTime)
        {
            return null;
        }

        /// <summary>
        /// 设置天线工作时间数据解析
        /// </summary>
        /// <param name="data"></param>
        public bool ParseSetAntennaWorkTimeData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            return false;
        }
        #endregion

        #region 远程升级固件
        /// <summary>
        /// Produces the same bytes as StartUpgradeTcpServiceSendData: sub-command 0x15, eight
        /// big-endian length bytes, then the md5 bytes, under command 0xA1. md5 must not be null.
        /// </summary>
        public byte[] UpgradeFileSizeAndMd5SendData(long fileLen, byte[] md5)
        {
            int bufferLength = 9 + md5.Length;
            byte[] data = new byte[bufferLength];
            data[0] = 0x15;
            data[1] = (byte)((fileLen >> 56) & 0xff);
            data[2] = (byte)((fileLen >> 48) & 0xff);
            data[3] = (byte)((fileLen >> 40) & 0xff);
            data[4] = (byte)((fileLen >> 32) & 0xff);
            data[5] = (byte)((fileLen >> 24) & 0xff);
            data[6] = (byte)((fileLen >> 16) & 0xff);
            data[7] = (byte)((fileLen >> 8) & 0xff);
            data[8] = (byte)(fileLen & 0xff);//文件大小
            for (int i = 1; i <= md5.Length; i++)
            {
                data[8 + i] = md5[i - 1];
            }
            return makeSendData(0xa1, data);
        }

        /// <summary>
        /// 上传固件文件和md5文件数据检查
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public bool ParseUpgradeFileSizeAndMd5ResultData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x15 && data[1] == 0x01)
                    return true;
            }
            return false;
        }
        #endregion

        #region 安卓独有功能
        /// <summary>
        /// 设置蜂鸣器响状态数据封装'A1 06 17 01 （时间 - 2Bytes）'
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public byte[] SetBuzzerOnOfAndroidSendData(int time)
        {
            // Gives the same bytes as SetBuzzerOnSendData for any time value, keeping only the low
            // 16 bits of time.
            byte[] BeepOnoffData = new byte[4];
            BeepOnoffData[0] = 0x0D;
            BeepOnoffData[1] = 0x01;
            BeepOnoffData[2] = (byte)((time >> 8) & 0xff);
            BeepOnoffData[3] = (byte)((time) & 0xff);
            return makeSendData(0xa1, BeepOnoffData);
        }

        /// <summary>
        /// 设置蜂鸣器响状态数据解析'A1 05 17 01 8位校验值'
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public bool ParseSetBuzzerOnOfAndroidData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x0D && data[1] == 0x01)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 获取读写器信息数据封装'A1 03 42 8位校验值'
        /// </summary>
        /// <returns>a1 0e 42 01 0c 41 34 2e 35 2e 30 5f 63 5f 76 32 2e 30 75 01 eb</returns>
        public byte[] GetReaderInfoSendData()
        {
            // The request is the single byte 0x42. The reply carries a length-prefixed name as
            // described above.
            byte[] d = new byte[1];
            d[0] = 0x42;
            return makeSendData(0xa1, d);
        }
        /// <summary>
        /// 获取读写器信息数据解析'a1 0e 42 01 0c 41 34 2e 35 2e 30 5f 63 5f 76 32 2e 30 75 01 eb'
        /// 长度（0c）+产品型号（41 34 2e 35 2e 30 5f 63 5f 76 32 2e 30 ）+厂商信息（75 01）
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public Entity.ReaderInfo ParseGetReaderInfoResultData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return null;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                if (data[0] == 0x42 && data[1] == 0x01)
                {
                    // After the 0x42 0x01 header, data[2] holds the name length, and that many
                    // bytes from index 3 are read as ASCII via CopyArray. Any bytes after the name
                    // are not read by this method.
                    int len = data[2] & 0xff;
                    byte[] valuebyte = Utils.ArrayUtils.CopyArray<byte>(data, 3, len);
                    string name = Encoding.ASCII.GetString(valuebyte);
                    Entity.ReaderInfo info = new Entity.ReaderInfo();
                    // The name selects the antenna count. Two of the compared names give 4, and
                    // every other name, listed or not, gives 8. No other ReaderInfo member is set
                    // here.
                    if ("A4_RK_3568_110" == name)
                    {
                        info.AntennaNumber = 4;
                    }
                    else if ("A4_8953_90" == name)
                    {
                        info.AntennaNumber = 4;
                    }
                    else if ("A4C8_RK_3568_110" == name)
                    {
                        info.AntennaNumber = 8;
                    }
                    else if ("A8_8909" == name)
                    {
                        info.AntennaNumber = 8;
                    }
                    else if ("A8_8953_90" == name)
                    {
                        info.AntennaNumber = 8;
                    }
                    else
                    {
                        info.AntennaNumber = 8;
                    }

                    return info;
                }
            }
            return null;
        }
        /// <summary>
        /// 激活RS232组件数据封装'A1 03 40 8位校验值'
        /// </summary>
        /// <returns></returns>
        public byte[] ActivateRS232SendData()
        {
            // The request is the single byte 0x40, with no argument.
            byte[] d = new byte[1];
            d[0] = 0x40;
            return makeSendData(0xa1, d);
        }
        /// <summary>
        /// 激活RS232组件数据解析'A1 04 40 01 8位校验值'
        /// </summary>
        /// <param name="cmdinfo"></param>
        /// <returns></returns>
        public bool ParseActivateRS232ResultData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo == null)
                return false;
            byte[] data = cmdinfo.data;
            if (data != null && data.Length >= 2)
            {
                // Success needs the 0x40 echo with status 0x01. Any other reply, including a null
                // or short payload, gives false.
                if (data[0] == 0x40 && data[1] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
