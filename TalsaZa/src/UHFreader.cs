/*
 * Drives a UHF RFID reader over either a serial port or a TCP socket, using a binary request and
 * reply protocol. Each public operation builds a request frame (0xAA 0x55, length, command code,
 * payload, XOR checksum, 0x0D) and writes it through DataSend. It then drops buffered replies
 * older than five seconds with FrameTimeOutClear and polls FrameReceive. FrameReceive cuts
 * complete 0xBB 0xDD reply frames out of Receive_buffer into Frame_buffer, and the operation scans
 * that list for a reply whose byte 3 repeats its command code and whose byte 4 is copied into
 * StatusCode. ComConnect or NetConnect must succeed first, because every operation checks
 * Connect_Lable and returns an empty or false result while it is 0. The last few methods bypass
 * the framing to send plain-text update commands and read raw text back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;            //串口需要的类
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Security.Cryptography;     //加密和解密需要的类
using System.IO;            //包含输入和输出类的类

namespace TalsaZa
{
    /// <summary>
    /// Holds one connection, serial or TCP, and passes incoming data through two stages. Raw bytes
    /// wait in Receive_buffer until a whole frame can be checked. Checked frames then wait in
    /// Frame_buffer until a command's polling loop claims one by its command code, or until it ages
    /// out. Nothing here locks the two lists, and every polling loop removes the frame it claims,
    /// so only one operation should be polling at a time.
    /// </summary>
    public class UHFreader
    {
        /// <summary>
        /// Created once with the instance and reused: ComConnect only configures and opens it, and
        /// Disconnect closes it, so the same object is reopened on the next serial connect.
        /// </summary>
        public SerialPort COM = new SerialPort();   //打开串口
        /// <summary>
        /// Null until the first network connect. After a failed or timed-out attempt it can hold an
        /// unconnected socket, which the connect methods close and replace when Connected is false.
        /// </summary>
        public Socket ClientSocket = null;          //监听连接上设备的任务
        /// <summary>
        /// Selects the transport in DataSend and FrameReceive. Every device operation returns its
        /// empty result while this is 0. It is set to 1 only after the port has opened, and to 2
        /// only after the socket reports Connected.
        /// </summary>
        public int Connect_Lable = 0;       //Connect_Lable=0表示端口未连接，等于1表示串口连接，等于2表示网口连接。
        /// <summary>
        /// Holds the status byte (byte 4) of the last matched reply. Each operation presets it to
        /// 255, so after a call 255 means no reply was matched: a timeout, no connection, or
        /// arguments rejected before sending. StatusCodeTranslate turns any value into text.
        /// </summary>
        public byte StatusCode = 0;         //标志的返回错误标志

        /// <summary>
        /// Raw incoming bytes not yet cut into a frame. FrameReceive keeps this at no more than
        /// 4096 bytes by reading only the free room left.
        /// </summary>
        private List<Byte> Receive_buffer = new List<Byte>();
        /// <summary>
        /// Checked reply frames in arrival order, at most 4096 of them. Each entry's Data holds the
        /// whole frame from 0xBB to 0x0D, and its Time holds the moment it was parsed. Frames leave
        /// this list when a polling loop claims them or when FrameTimeOutClear finds them older
        /// than the given age.
        /// </summary>
        private List<FrameMessage> Frame_buffer = new List<FrameMessage>();

        /// <summary>
        /// Does nothing. The port object and both buffers come from the field initializers, and no
        /// connection exists until ComConnect or NetConnect succeeds.
        /// </summary>
        public UHFreader()
        {

        }

        /// <summary>
        /// Opens the named serial port at 115200 baud, 8 data bits, one stop bit and no parity. Any
        /// exception from setting the name or opening the port is swallowed, and success is judged
        /// only by IsOpen afterwards, so a bad or busy port name simply returns false. It refuses
        /// while any connection is recorded, and also while the port object is already open.
        /// </summary>
        public bool ComConnect(string portName)
        {
            // Only one transport at a time: a call while serial or network is recorded as
            // connected returns false and touches neither.
            if (Connect_Lable != 0) return false;

            try
            {
                if (COM.IsOpen) return false;

                COM.PortName = portName;
                // This fixed line setting is the only one used; nothing here changes the rate
                // after opening.
                COM.BaudRate = 115200;
                COM.DataBits = 8;
                COM.StopBits = StopBits.One;
                COM.Parity = Parity.None;

                // Open throws for a missing or busy port; the empty catch below turns that into a
                // false result through the IsOpen test.
                COM.Open();
            }
            catch
            { }

            // Reached both after a clean open and after a swallowed exception; IsOpen decides
            // which.
            if (COM.IsOpen == false) return false;
            Connect_Lable = 1;     //  表示串口连接
            return true;
        }
        //网口连接
        public bool NetConnect(string IP, int Port)
        {
            // Connects by TCP and blocks for about one second while waiting for the result.
            // BeginConnect starts without a callback, then Connected is polled 1000 times with
            // Delay(1), and the first true sets Connect_Lable to 2. A malformed IP makes
            // IPAddress.Parse throw, which the catch turns into false. A socket that did not
            // connect in time stays in ClientSocket with Connect_Lable still 0, so a later call
            // closes it and starts over.
            if (Connect_Lable != 0) return false;                         //如果端口已经被连接了就返回false
            int i;
            try
            {
                // An existing connected socket sends the call to the else branch's false, so a
                // live socket is never replaced here.
                if (ClientSocket == null)
                {
                    IPAddress ip = IPAddress.Parse(IP);
                    ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IPEndPoint ipPort = new IPEndPoint(ip, Port);
                    // No callback is given; completion is observed only by polling Connected in
                    // the loop below.
                    ClientSocket.BeginConnect(ipPort, null, null);
                }
                else
                {
                    if (ClientSocket.Connected == false)
                    {
                        IPAddress ip = IPAddress.Parse(IP);
                        // The unconnected socket is closed first so it is released before the
                        // replacement is created.
                        ClientSocket.Close();
                        ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        IPEndPoint ipPort = new IPEndPoint(ip, Port);
                        ClientSocket.BeginConnect(ipPort, null, null);
                    }
                    else
                    { return false; }
                }

            }
            catch
            { return false; }
            //判断IP，端口不通的情况下，
            i = 1000;   //等待1000个毫秒
            // 1000 passes of Delay(1) set a limit of roughly one second. The loop does not cancel
            // a pending connect; it only stops waiting for it.
            while (i > 0)
            {
                Delay(1);
                i--;
                // Connected turns true once the asynchronous connect completes, so this is the
                // only place the outcome is seen.
                if (ClientSocket.Connected == true)
                {
                    Connect_Lable = 2; //  表示网口连接
                    return true;
                }
            }
            // Returning here leaves any pending BeginConnect running and Connect_Lable at 0.
            return false;
        }

        /// <summary>
        /// Non-blocking variant of NetConnect. It returns at once and reports the outcome through
        /// getConnectHandler from ConnectTestCallback, which is also where Connect_Lable becomes 2.
        /// There is no try block, so a malformed IP throws to the caller. A socket that is already
        /// connected is left alone and no callback is raised. Unlike NetConnect, it does not check
        /// Connect_Lable first.
        /// </summary>
        public void NetConnect_up(string IP, int Port)
        {
            if (ClientSocket == null)
            {
                IPAddress ip = IPAddress.Parse(IP);
                ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint ipPort = new IPEndPoint(ip, Port);
                // The socket is passed as the state object, so the callback ends the connect on
                // this exact instance even if ClientSocket has been replaced by then.
                ClientSocket.BeginConnect(ipPort, new AsyncCallback(ConnectTestCallback), ClientSocket);
            }
            else
            {
                if (ClientSocket.Connected == false)
                {
                    IPAddress ip = IPAddress.Parse(IP);
                    ClientSocket.Close();
                    ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    IPEndPoint ipPort = new IPEndPoint(ip, Port);
                    ClientSocket.BeginConnect(ipPort, new AsyncCallback(ConnectTestCallback), ClientSocket);
                }
            }
        }

        /// <summary>
        /// Static, so one event is shared by every reader instance. ConnectTestCallback sets it on
        /// a successful connect, and nothing in this class resets it.
        /// </summary>
        private static ManualResetEvent connectDone = new ManualResetEvent(false);
        /// <summary>
        /// Receives true after EndConnect succeeds, and false when EndConnect throws on a socket
        /// that is not connected. It runs on the thread that completes the asynchronous connect,
        /// not on the thread that called NetConnect_up.
        /// </summary>
        public delegate void GetConnectHandler(bool result);
        public GetConnectHandler getConnectHandler;

        /// <summary>
        /// Completion callback for NetConnect_up. EndConnect throws if the connection failed, so
        /// the catch branch is the failure path. The handler is invoked only when one is
        /// registered.
        /// </summary>
        private void ConnectTestCallback(IAsyncResult ar)
        {
            try
            {
                Socket cons = (Socket)ar.AsyncState;
                // EndConnect must be called to finish the asynchronous operation and surface its
                // error; everything after it runs only on success.
                cons.EndConnect(ar);
                Connect_Lable = 2; //  表示网口连接
                connectDone.Set();

                if(getConnectHandler != null)
                {
                    getConnectHandler(true);
                }
            }
            catch(Exception)
            {
                // If the success handler itself throws, the socket is already connected, and this
                // test stops a second report of false.
                if (getConnectHandler != null && !((Socket)ar.AsyncState).Connected)
                {
                    getConnectHandler(false);
                }
            }
        }

        /// <summary>
        /// Closes whichever transport Connect_Lable names. It returns true only when something live
        /// was closed: an open serial port or a connected socket. A socket the peer already dropped
        /// is still closed and the label cleared, but false is returned. With no recorded
        /// connection it just sets the label to 0 and returns false.
        /// </summary>
        public bool Disconnect()
        {
            if (Connect_Lable == 1)
            {
                if (COM.IsOpen)
                {
                    COM.Close();        //如果串口已经打开了，就关闭串口
                    Connect_Lable = 0;  //将标志位设置为0
                    return true;        //并且返回True
                }
                else
                    return false;       //串口没有打开就返回Flase
            }
            else if (Connect_Lable == 2)
            {
                // Connected reflects the state after the socket's last operation, so a peer that
                // closed quietly can still read as true here.
                if (ClientSocket.Connected == true)
                {
                    ClientSocket.Close();
                    Connect_Lable = 0;
                    return true;
                }
                else
                {
                    // Closing releases the socket even though the peer has gone; Connect_Lable
                    // drops to 0 so operations stop sending.
                    ClientSocket.Close();   //对方已断开，也要释放连接
                    Connect_Lable = 0;
                    return false;
                }
            }
            else
            {
                Connect_Lable = 0;
                return false;
            }
        }

        /// <summary>
        /// Collects identity strings by sending a series of 0x70 requests whose byte 4 selects the
        /// item: 0 module name, 1 module hardware version, 2 module firmware version, 3 mainboard
        /// hardware version, 4 mainboard firmware version, 6 reader version. One 0x91 request for
        /// the serial number follows. Each request waits up to about 100 polls, and each reply
        /// payload becomes a string byte by byte. The sequence stops after the first request if no
        /// module name arrives, and sub-ops 4 and 6 run only when sub-op 3 succeeded.
        /// </summary>
        public ReaderMessage getReaderMessage()
        {
            // 255 is the no-reply marker; each reply matched below overwrites it, so after the
            // call it reflects the last reply matched in the sequence.
            StatusCode = 255;
            ReaderMessage messages = new ReaderMessage();
            // APIversion is filled before the connection check, so even a call while disconnected
            // returns it.
            messages.APIversion = "V1.6";
            // Records whether the sub-op 3 reply succeeded; only then are sub-ops 4 and 6
            // requested.
            bool MainboardF = false;
            // The returned message is empty apart from APIversion, and IsBelievable stays false.
            if (Connect_Lable == 0) return messages;           //如果设备没有被连接返回空

            byte[] command = new byte[7];
            command[0] = 170; command[1] = 85;  //帧起始字符
            command[2] = 1;                     //数据长度
            command[3] = 0x70;                  //命令码---获取阅读器信息
            command[4] = 0;                     //操作字符----获取模块名称
            // Checksum is the XOR of bytes 2 through 4: 0x01 ^ 0x70 ^ 0x00 = 0x71, so the request
            // on the wire is AA 55 01 70 00 71 0D.
            command[5] = (byte)(command[2] ^ command[3] ^ command[4]);
            command[6] = 0x0D;        //结束字符

            DataSend(command, 0, command.Length);  //数据发送
            // Frames older than 5000 ms are dropped first, so an old 0x70 reply is not taken as
            // this one. Any 0x70 frame younger than that which is already queued can still match.
            FrameTimeOutClear(5000);
            // Delay(10) gives the device a moment before the first poll; the 100 passes after it
            // are the real time limit.
            Delay(10);
            int i = 100;    //等待100个循环
            // With i starting at 100, while (i-- > 0) allows 100 passes. Setting i to 0 after a
            // match makes the next test fail, which ends the wait right after the current pass.
            while (i-- > 0)
            {
                // Each pass pulls in whatever bytes have arrived and appends any completed frames
                // to Frame_buffer before the scan.
                FrameReceive();                      //帧读取数据
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    // Only the command code is compared, not the sub-op. Only a zero-status reply
                    // is removed below; one with another status stays queued until
                    // FrameTimeOutClear ages it out, and later loops here will copy its status
                    // again.
                    if (Frame_buffer[j].Data[3] == 0x70) //判断第3位帧头，0X70为命令码
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            string str = ""; int length; int n = 5;//5为模块名称开始数据的位数
                            // Data.Count - 7 is the payload length: two header bytes, length,
                            // command, status, checksum and end byte surround it. A 12-byte frame
                            // therefore carries a 5-byte name starting at index 5, and the result
                            // equals the length byte Data[2].
                            length = Frame_buffer[j].Data.Count - 7;//数据结束位置
                            for (int ii = 0; ii < length; ii++)
                            {
                                // Each byte becomes one char with the same code, so the text is
                                // read as single-byte characters and not decoded as UTF-8.
                                str = str + ((char)Frame_buffer[j].Data[n++]).ToString();  //模块名称数值
                            }
                            messages.ModuleName = str;       //模块名称数据类型ascll码
                            messages.IsBelievable = true;
                            // The claimed frame is removed before breaking, because index j is no
                            // longer valid after RemoveAt and later calls must not see the frame
                            // again.
                            Frame_buffer.RemoveAt(j);      //删除缓冲区发送数据
                            i = 0;
                            break;  //执行完结束
                            #endregion
                        }
                    }
                }
                // One spin-wait of about a millisecond per pass; together with i, this bounds the
                // wait at roughly 100 ms plus parsing time.
                Delay(1);
            }

            // Without a module name nothing else is requested.
            if (messages.IsBelievable == false) return messages;
            #region
            command = new byte[7];
            command[0] = 170; command[1] = 85;
            command[2] = 1;
            command[3] = 0x70;
            command[4] = 0x01;                  //操作字符----获取模块硬件版本号
            command[5] = (byte)(command[2] ^ command[3] ^ command[4]);
            command[6] = 0x0D;

            // Sub-op 1 uses the same request shape. From here on a missing reply no longer ends
            // the sequence; that item is simply left unset.
            DataSend(command, 0, command.Length);
            FrameTimeOutClear(5000);
            Delay(10);
            i = 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x70)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            string str = ""; int length; int n = 5;
                            length = Frame_buffer[j].Data.Count - 7;
                            for (int ii = 0; ii < length; ii++)
                            {
                                str = str + ((char)Frame_buffer[j].Data[n++]).ToString();//获取模块硬件版本号
                            }
                            messages.ModuleHardwareVersion = str;
                            // IsBelievable is already true from the module name, and later
                            // successes only reassert it, so it does not show which of the later
                            // items arrived.
                            messages.IsBelievable = true;
                            Frame_buffer.RemoveAt(j);
                            i = 0;
                            break;
                            #endregion
                        }
                    }
                }
                Delay(1);
            }

            command = new byte[7];
            command[0] = 170; command[1] = 85;
            command[2] = 1;
            command[3] = 0x70;
            command[4] = 0x02;              //操作字符----获取模块固件版本号
            command[5] = (byte)(command[2] ^ command[3] ^ command[4]);
            command[6] = 0x0D;

            DataSend(command, 0, command.Length);
            FrameTimeOutClear(5000);
            Delay(10);
            i = 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x70)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            string str = ""; int length; int n = 5;
                            length = Frame_buffer[j].Data.Count - 7;//数据内容数量
                            for (int ii = 0; ii < length; ii++)
                            {
                                str = str + ((char)Frame_buffer[j].Data[n++]).ToString();//获取模块固件版本号
                            }
                            messages.ModuleFirmwareVersion = str;
                            messages.IsBelievable = true;
                            Frame_buffer.RemoveAt(j);
                            i = 0;
                            break;
                            #endregion
                        }
                    }
                }
                Delay(1);
            }

            command = new byte[7];
            command[0] = 170; command[1] = 85;
            command[2] = 1;
            command[3] = 0x70;
            command[4] = 0x03;                  //操作字符----获取主板硬件版本号
            command[5] = (byte)(command[2] ^ command[3] ^ command[4]);
            command[6] = 0x0D;

            DataSend(command, 0, command.Length);
            FrameTimeOutClear(5000);
            Delay(10);
            i = 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x70)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            string str = ""; int length; int n = 5;
                            length = Frame_buffer[j].Data.Count - 7;//数据内容数量
                            for (int ii = 0; ii < length; ii++)
                            {
                                str = str + ((char)Frame_buffer[j].Data[n++]).ToString();
                            }
                            messages.MainboardHardwareVersion = str; //主板硬件版本号
                            // Unlike the other items, this one does not touch IsBelievable; it
                            // only opens the mainboard branch below.
                            MainboardF = true;
                            Frame_buffer.RemoveAt(j);
                            i = 0;
                            break;
                            #endregion
                        }
                    }
                }
                Delay(1);
            }
            if (MainboardF == true)
            {
                command = new byte[7];
                command[0] = 170; command[1] = 85;
                command[2] = 1;
                command[3] = 0x70;
                command[4] = 0x04;                  //操作字符----获取主板固件版本号
                command[5] = (byte)(command[2] ^ command[3] ^ command[4]);
                command[6] = 0x0D;

                DataSend(command, 0, command.Length);
                FrameTimeOutClear(5000);
                Delay(10);
                i = 100;
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x70)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                #region
                                string str = ""; int length; int n = 5;
                                length = Frame_buffer[j].Data.Count - 7;//数据内容数量
                                for (int ii = 0; ii < length; ii++)
                                {
                                    str = str + ((char)Frame_buffer[j].Data[n++]).ToString();
                                }
                                messages.MainboardFirmwareVersion = str;//主板固件版本号
                                messages.IsBelievable = true;
                                Frame_buffer.RemoveAt(j);
                                i = 0;
                                break;
                                #endregion
                            }
                        }
                    }
                    Delay(1);
                }

                command = new byte[7];
                command[0] = 170; command[1] = 85;
                command[2] = 1;
                command[3] = 0x70;
                // Sub-op 5 is never requested; the reader version comes from sub-op 6.
                command[4] = 0x06;                  //操作字符----主板生产日期国家，获得阅读器生产日期（不适用手持机）
                command[5] = (byte)(command[2] ^ command[3] ^ command[4]);
                command[6] = 0x0D;

                DataSend(command, 0, command.Length);
                FrameTimeOutClear(5000);
                Delay(10);
                i = 100;
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x70)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                #region
                                string str = ""; int length; int n = 5;
                                length = Frame_buffer[j].Data.Count - 7;       //数据内容数量
                                for (int ii = 0; ii < length; ii++)
                                {
                                    str = str + ((char)Frame_buffer[j].Data[n++]).ToString();
                                }
                                messages.ReaderVersion = str;       //硬件设备签  字符型
                                messages.IsBelievable = true;
                                Frame_buffer.RemoveAt(j);
                                i = 0;
                                break;
                                #endregion
                            }
                        }
                    }
                    Delay(1);
                }
            }
            #endregion
            // 0x91 takes no payload: the length is 0, and byte 4 is the checksum 0x00 ^ 0x91 =
            // 0x91, which is why it repeats the command code.
            command = new byte[6];
            command[0] = 170; command[1] = 85;
            command[2] = 0;
            command[3] = 0x91;
            command[4] = 0x91;
            command[5] = 0x0D;

            // The wait has the same shape as before but matches code 0x91.
            DataSend(command, 0, command.Length);
            FrameTimeOutClear(5000);
            Delay(10);
            i = 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x91)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {

                            // str starts as null rather than empty. Concatenation treats null as
                            // empty, but a zero-length payload leaves ModuleSN null.
                            string str = null; int length; int n = 5;
                            length = Frame_buffer[j].Data.Count - 7;
                            for (int ii = 0; ii < length; ii++)
                            {
                                str = str + ((char)Frame_buffer[j].Data[n++]).ToString();
                            }
                            messages.ModuleSN = str;
                            messages.IsBelievable = true;
                            Frame_buffer.RemoveAt(j);
                            i = 0;
                            // The serial number is the last item, so the finished message is
                            // returned as soon as it arrives.
                            return messages;

                        }
                    }
                }
                Delay(1);
            }
            // Reached when the serial number never arrived; the items gathered earlier are still
            // returned.
            return messages;
        }

        /*天线工作方式单工作和多工作*/
        public bool SetAntenna_SingleOpration(byte AntChannel)
        {
            // Selects single-antenna mode with 0x41: byte 4 = 1 picks single mode and byte 5
            // carries the port, 1 to 4. Ports outside 1..4 are rejected before the connection
            // check, returning false with StatusCode still 255. Worked frame for port 2: the
            // checksum is 0x02 ^ 0x41 ^ 0x01 ^ 0x02 = 0x40, giving AA 55 02 41 01 02 40 0D.
            StatusCode = 255;
            // The non-short-circuit | evaluates both tests, which gives the same result as || on
            // bools. For a byte, <= 0 can only mean 0.
            if (AntChannel <= 0 | AntChannel > 4) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            #region
            // Eight bytes: header (2), length, command, mode, port, checksum, end.
            byte[] command = new byte[8];
            command[0] = 170; command[1] = 85;
            command[2] = 2;     //帧长度
            command[3] = 0x41;  //命令码---设置天线工作时间
            command[4] = 1;     //请求天线口的数量
            command[5] = AntChannel; //天线口号。0x01,0x02,0x03,0x04对应天线1，2，3，4
            command[6] = 0;     //校验位
            // XORs indexes 2 to 5, everything between the header and the checksum slot. The slot
            // starts at 0, so it adds nothing to its own sum.
            for (int j = 2; j < command.Length - 2; j++) command[6] ^= command[j];//校验位为从第三位开始到倒数第二位的异或值
            command[7] = 0x0D;  //结束符0x0D

            DataSend(command, 0, command.Length);//发送命令
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;
            while (i-- > 0)
            {
                // Unlike most methods, Frame_buffer is scanned only on passes where FrameReceive
                // cut at least one new frame. A 0x41 reply queued before the call is therefore not
                // examined until something new arrives.
                if (FrameReceive() > 0)
                {
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x41)  //第三位判断码
                        {
                            StatusCode = Frame_buffer[j].Data[4];  //自定义状态码---成功和失败
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                // A matched reply is removed whether it reports success or not.
                                // The status is consumed once StatusCode holds it, so a later call
                                // cannot match the same frame.
                                Frame_buffer.RemoveAt(j);
                                return true;
                            }
                            else
                            {
                                Frame_buffer.RemoveAt(j);
                                return false;
                            }
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Selects multi-antenna mode with 0x41 sub-op 2, followed by the port list in cycle order:
        /// 1 to 32 entries, each 1..4, with repeats allowed. The frame is m + 7 bytes and its
        /// length byte is m + 1. Example ports {1, 3}: AA 55 03 41 02 01 03 42 0D, where the
        /// checksum is 0x03 ^ 0x41 ^ 0x02 ^ 0x01 ^ 0x03 = 0x42.
        /// </summary>
        public bool SetAntenna_MultOpration(byte[] AntChannel)
        {
            StatusCode = 255;
            int m = AntChannel.Length;
            // m <= 32 keeps the length byte m + 1 small, and an empty list is rejected. A null
            // array throws on Length instead of returning false.
            if (m == 0 | m > 32) return false;
            for (int j = 0; j < m; j++)
            {
                // One bad entry rejects the whole list before anything is sent.
                if (AntChannel[j] <= 0 | AntChannel[j] > 4) return false;
            }
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            // The fixed bytes are header (2), length, command, mode, checksum and end, which makes
            // 7, plus one byte per port.
            int arrlength = m + 7;
            byte[] command = new byte[arrlength];
            command[0] = 170; command[1] = 85;
            // The length counts the mode byte plus the ports.
            command[2] = (byte)(m + 1);
            command[3] = 0x41;
            command[4] = 0x02;
            for (int j = 0; j < m; j++) command[j + 5] = AntChannel[j];

            int jiaoyan_position = arrlength - 2;//校验位所在位置

            command[jiaoyan_position] = 0;
            // The loop stops before the checksum slot, so the sum covers length, command, mode and
            // every port.
            for (int j = 2; j < jiaoyan_position; j++) command[jiaoyan_position] ^= command[j];
            command[arrlength - 1] = 0x0D;
            DataSend(command, 0, command.Length);
            FrameTimeOutClear(5000);
            // Thread.Sleep yields the thread instead of spinning like Delay. A requested 1 ms
            // sleep can last longer, so the 100-pass wait may stretch in wall-clock time.
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待返回值次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x41)
                    {
                        StatusCode = Frame_buffer[j].Data[4];   //状态码
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return false;
        }
        /// <summary>
        /// Asks for the single-mode antenna with 0x71 sub-op 1. A reply counts only if its status
        /// is 0 and its byte 5 echoes mode 1; byte 6 is the port. Returns 0 when not connected, on
        /// timeout, or when the reply reports another mode. Valid ports start at 1, so 0 marks
        /// failure.
        /// </summary>
        public byte GetAntenna_SingleOpration()//单工作  查询读写器天线口
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return 0;           //如果设备没有被连接返回空
            byte[] command = new byte[7];
            command[0] = 170; command[1] = 85;
            command[2] = 1;                     //帧长度
            command[3] = 0x71;                  //命令码---获取天线工作时间
            command[4] = 1;                     //送出天线口数量
            // Checksum 0x01 ^ 0x71 ^ 0x01 = 0x71.
            command[5] = (byte)(command[2] ^ command[3] ^ command[4]);//校验位
            command[6] = 0x0D;            //结束字符

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待100个循环
            while (i-- > 0)
            {
                FrameReceive();                      //帧读取数据
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x71) //判断第3位帧头，0X71为命令码
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            // A zero-status reply that reports another mode is neither used nor
                            // removed; it stays in Frame_buffer until it ages out.
                            if (Frame_buffer[j].Data[5] == 1)
                            {
                                // The port is read before RemoveAt, since after removal index j
                                // refers to the next frame.
                                byte value = Frame_buffer[j].Data[6];
                                Frame_buffer.RemoveAt(j);      //删除缓冲区发送数据
                                return value;
                            }
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return 0;
        }
        /// <summary>
        /// Asks for the multi-mode antenna cycle with 0x71 sub-op 2 and returns the port list from
        /// the reply. The payload is the mode byte followed by the ports, so the count is Data[2] -
        /// 1 and the ports start at Data[6]. An empty array means not connected, timeout, or a
        /// refused request.
        /// </summary>
        public byte[] GetAntenna_MultOpration()
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return new byte[0];           //如果设备没有被连接返回空
            byte[] command = new byte[7];
            command[0] = 170; command[1] = 85;
            command[2] = 1;
            command[3] = 0x71;
            command[4] = 2;
            // Checksum 0x01 ^ 0x71 ^ 0x02 = 0x72.
            command[5] = (byte)(command[2] ^ command[3] ^ command[4]);
            command[6] = 0x0D;

            DataSend(command, 0, command.Length);//发送流程
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);//延时
            int i = 100;
            while (i-- > 0)//超时等待
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)//读取反馈的数据
                {
                    if (Frame_buffer[j].Data[3] == 0x71)//CMD命令码
                    {
                        StatusCode = Frame_buffer[j].Data[4];//状态码
                        if (Frame_buffer[j].Data[4] == 0x00)//返回的数据包
                        {
                            if (Frame_buffer[j].Data[5] == 0x02)
                            {
                                // Example: a reply with length byte 4 (mode byte plus three ports)
                                // gives len 3, with the ports copied from Data[6], Data[7] and
                                // Data[8].
                                int len = Frame_buffer[j].Data[2] - 1;//返回数据长度
                                byte[] value = new byte[len];
                                for (int n = 0; n < len; n++)
                                {
                                    value[n] = Frame_buffer[j].Data[n + 6];
                                }
                                Frame_buffer.RemoveAt(j);
                                return value;
                            }
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            // StatusCode separates a refusal (the device's code) from a timeout (255), since both
            // return an empty array.
            return new byte[0];
        }


        /// <summary>
        /// Sends 0x42 with read and write power for all four antennas. Power must hold eight values
        /// in the order ant1 read, ant1 write, ant2 read, and so on to ant4 write. Each value is
        /// clamped into 5.0..33.0 inside the caller's own array, so the caller sees the clamped
        /// numbers afterwards. Each value is sent as a 16-bit big-endian integer of value × 100
        /// after its antenna number, which makes four 5-byte blocks and a 20-byte payload.
        /// </summary>
        public bool SetPower(float[] Power)  /*设置设备的读功率和写功率  8位设多工作*/
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            // A null array throws on Length; any count other than eight is rejected with
            // StatusCode still 255.
            if (Power.Length != 8) return false;       //八个参数false  """判断""""
            for (int j = 0; j < 8; j++)
            {
                // Clamping keeps value × 100 within 500..3300, well inside Int16.
                if (Power[j] < 5.0f) Power[j] = 5.0f;       //功率值判断
                if (Power[j] > 33.0f) Power[j] = 33.0f;     //功率值判断
            }

            #region
            // 26 bytes: header (2), length, command, four 5-byte antenna blocks, checksum, end.
            byte[] command = new byte[26];
            command[0] = 170;
            command[1] = 85;
            command[2] = 20;       //帧长度
            command[3] = 0x42;           //命令码---设置天线输出功率
            // Each block starts with its antenna number, 1 to 4, then read power high and low
            // bytes, then write power high and low bytes.
            command[4] = 1;             //天线口号。1，2，3，4
            // Example: 30.5 becomes 3050 = 0x0BEA, so byte 5 gets 0x0B and byte 6 gets 0xEA. The
            // cast truncates, so 30.456 becomes 3045.
            Int16 power = (Int16)(Power[0] * 100);
            command[6] = (byte)(power & 0xff);       //强制类型转换  天线1的读功率
            command[5] = (byte)((power >> 8) & 0xff);
            power = (Int16)(Power[1] * 100);
            command[8] = (byte)(power & 0xff);          //天线1的写功率
            command[7] = (byte)((power >> 8) & 0xff);
            command[9] = 2;             //天线口号。1，2，3，4对应天线1，2，3，4
            power = (Int16)(Power[2] * 100);
            command[11] = (byte)(power & 0xff);         //天线2的读功率
            command[10] = (byte)((power >> 8) & 0xff);
            power = (Int16)(Power[3] * 100);
            command[13] = (byte)(power & 0xff);         //天线2的写功率
            command[12] = (byte)((power >> 8) & 0xff);
            command[14] = 3;             //天线口号。1，2，3，4对应天线1，2，3，4
            power = (Int16)(Power[4] * 100);        //天线3的读功率
            command[16] = (byte)(power & 0xff);
            command[15] = (byte)((power >> 8) & 0xff);
            power = (Int16)(Power[5] * 100);    //天线3的写功率
            command[18] = (byte)(power & 0xff);
            command[17] = (byte)((power >> 8) & 0xff);
            command[19] = 4;            //天线口号。1，2，3，4对应天线1，2，3，4
            power = (Int16)(Power[6] * 100);    //天线4的读功率
            command[21] = (byte)(power & 0xff);
            command[20] = (byte)((power >> 8) & 0xff);
            power = (Int16)(Power[7] * 100);    //天线4的写功率
            command[23] = (byte)(power & 0xff);
            command[22] = (byte)((power >> 8) & 0xff);
            command[24] = 0;            //校验位
            // The checksum spans indexes 2 to 23, from the length byte through the last power
            // byte.
            for (int j = 2; j < 24; j++) command[24] ^= command[j];
            command[25] = 0x0D;   //结束字符0x0D
            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();

                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x42)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }
        /*设置设备的读功率和写功率 2位设四位工作*/
        public bool SetPower(float ReadPower, float WritePower)
        {
            // Uses the same read and write pair for all four antennas. Clamping and sending are
            // left to the array overload; the clamped values are not visible here, because the
            // array is built locally.
            return SetPower(new float[] { ReadPower, WritePower, ReadPower, WritePower, ReadPower, WritePower, ReadPower, WritePower });
        }

        /*设置设备的读功率和写功率 1位单一工作*/
        public bool SetPower(float ReadPower)
        {
            // Uses one value as both read and write power on every antenna.
            return SetPower(new float[] { ReadPower, ReadPower, ReadPower, ReadPower, ReadPower, ReadPower, ReadPower, ReadPower });
        }

        /// <summary>
        /// Requests 0x72 and decodes four 5-byte blocks from the reply. Bytes 5, 10, 15 and 20 are
        /// skipped, matching the antenna-number positions of the SetPower frame, and the two byte
        /// pairs after each are read and write values in hundredths. Example bytes 0B EA decode to
        /// 3050 / 100 = 30.5. The numbers are stored both in the named fields and in Power[0..7] in
        /// SetPower's order, and IsBelievable marks a decoded reply.
        /// </summary>
        public ReaderPower GetPower()      //获取设备的读功率和写功率
        {
            StatusCode = 255;
            ReaderPower value = new ReaderPower();
            // The returned ReaderPower has IsBelievable false on every failure path, so callers
            // must check it before trusting the numbers.
            if (Connect_Lable == 0) return value;           //如果设备没有被连接返回空
            #region
            // No payload, so byte 4 is the checksum 0x00 ^ 0x72 = 0x72.
            byte[] command = new byte[6];
            command[0] = 170; command[1] = 85;
            command[2] = 0;             //帧长度
            command[3] = 0x72;          //命令码---获取天线输出功率
            command[4] = 0x72;          //打断符
            command[5] = 0x0D;    //结束字符

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;        //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x72)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            int power;
                            // The high byte is shifted 8 bits and the low byte added in int
                            // arithmetic, so values up to 65535 decode with no sign handling.
                            power = Frame_buffer[j].Data[6] << 8; power += Frame_buffer[j].Data[7];
                            value.Ant1_ReadPower = power / 100.0f;//第一根天线的读功率
                            power = Frame_buffer[j].Data[8] << 8; power += Frame_buffer[j].Data[9];
                            value.Ant1_WritePower = power / 100.0f;//第一根天线的写功率
                            power = Frame_buffer[j].Data[11] << 8; power += Frame_buffer[j].Data[12];
                            value.Ant2_ReadPower = power / 100.0f;
                            power = Frame_buffer[j].Data[13] << 8; power += Frame_buffer[j].Data[14];
                            value.Ant2_WritePower = power / 100.0f;
                            power = Frame_buffer[j].Data[16] << 8; power += Frame_buffer[j].Data[17];
                            value.Ant3_ReadPower = power / 100.0f;
                            power = Frame_buffer[j].Data[18] << 8; power += Frame_buffer[j].Data[19];
                            value.Ant3_WritePower = power / 100.0f;
                            power = Frame_buffer[j].Data[21] << 8; power += Frame_buffer[j].Data[22];
                            value.Ant4_ReadPower = power / 100.0f;
                            power = Frame_buffer[j].Data[23] << 8; power += Frame_buffer[j].Data[24];
                            value.Ant4_WritePower = power / 100.0f;
                            Frame_buffer.RemoveAt(j);
                            // Power mirrors the named fields in SetPower's order, so the eight
                            // values can be handed back to SetPower(float[]) unchanged.
                            value.Power[0] = value.Ant1_ReadPower;
                            value.Power[1] = value.Ant1_WritePower;
                            value.Power[2] = value.Ant2_ReadPower;
                            value.Power[3] = value.Ant2_WritePower;
                            value.Power[4] = value.Ant3_ReadPower;
                            value.Power[5] = value.Ant3_WritePower;
                            value.Power[6] = value.Ant4_ReadPower;
                            value.Power[7] = value.Ant4_WritePower;
                            value.IsBelievable = true;
                            return value;
                            #endregion
                        }
                    }
                }
                Delay(1);
            }
            return value;
            #endregion
        }

        /*设置设备通道频率集*/
        public bool SetFrequency(float[] Frequency)
        {
            // Replaces the channel list with 0x43. It takes 1 to 32 frequencies, each
            // 840.0..960.0, and sends them in order as three big-endian bytes of value × 1000. The
            // frame is 3m + 6 bytes with length byte 3m. Example: 915.25 becomes 915250 =
            // 0x0DF732, sent as 0D F7 32. All input is checked before the connection test, so bad
            // data returns false even while disconnected.
            StatusCode = 255;
            int m = Frequency.Length;
            // m <= 32 keeps the length byte 3m at or below 96.
            if (m == 0 | m > 32) return false;//大于32通道，false
            for (int j = 0; j < m; j++)
            {
                // One out-of-range value rejects the whole set; both bounds are inclusive.
                if (Frequency[j] < 840.0f | Frequency[j] > 960.0f) return false;
            }
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            // Header (2), length, command, 3 bytes per channel, checksum and end make 3m + 6.
            int arrlength = m * 3 + 6;
            byte[] command = new byte[arrlength];
            command[0] = 170; command[1] = 85;
            command[2] = (byte)(m * 3);       //帧长度
            command[3] = 0x43;              //频率命令
            for (int j = 0; j < m; j++)
            {
                // The cast truncates toward zero, dropping anything finer than one thousandth.
                int x = (int)(Frequency[j] * 1000);     //int类型
                // The bytes are filled from the lowest (offset 6) up to the highest (offset 4),
                // shifting x right by 8 bits between steps.
                command[j * 3 + 6] = (byte)(x & 0xff);   //最低位
                x >>= 8;
                command[j * 3 + 5] = (byte)(x & 0xff);  //中间位
                x >>= 8;
                command[j * 3 + 4] = (byte)(x & 0xff);   //最高位
            }
            // The checksum slot sits just before the end byte; the loop covers length, command and
            // every channel byte.
            int jiaoyan_position = arrlength - 2;//校验位所在位置
            command[jiaoyan_position] = 0;   //校验位
            for (int j = 2; j < jiaoyan_position; j++) command[jiaoyan_position] ^= command[j];
            command[arrlength - 1] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x43)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }

            return false;
        }
        /*获取设备的通道集频率*/
        public float[] GetFrequency()
        {
            // Requests 0x73 and rebuilds the channel list. The reply's length byte divided by 3
            // gives the count, and each 24-bit big-endian value starting at Data[5 + 3k] is
            // divided by 1000. Bytes 0D F7 32 become 915250 / 1000 = 915.25. An empty array means
            // not connected, a refused request, or no reply.
            StatusCode = 255;
            if (Connect_Lable == 0) return new float[0];           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[6];
            command[0] = 170; command[1] = 85;
            command[2] = 0;         //帧长度
            command[3] = 0x73;      //命令码---获取承受范围内的频率表
            command[4] = 0x73;      //打断符
            command[5] = 0x0D;//结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x73)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            // Integer division drops a trailing partial group of three bytes, if
                            // any.
                            int n = Frame_buffer[j].Data[2] / 3;        //帧长度对应的通道数量，已经分配的频率范围
                            float[] value = new float[n];
                            // Channel k occupies Data[5 + 3k] through Data[7 + 3k], high byte
                            // first.
                            for (int k = 0; k < n; k++)
                            {
                                int x = Frame_buffer[j].Data[k * 3 + 5];
                                x <<= 8; x += Frame_buffer[j].Data[k * 3 + 6];
                                x <<= 8; x += Frame_buffer[j].Data[k * 3 + 7];
                                value[k] = x / 1000.0f;
                            }
                            Frame_buffer.RemoveAt(j);
                            return value;
                            #endregion
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return new float[0];
            #endregion
        }

        /// <summary>
        /// Selects a region table with 0x44 and a one-byte code. Codes 0..12 are accepted, the same
        /// range GetRegion has names for. Example code 6: the checksum is 0x01 ^ 0x44 ^ 0x06 =
        /// 0x43, giving AA 55 01 44 06 43 0D.
        /// </summary>
        public bool SetRegion(byte region) /*设置设备频率范围*/
        {
            StatusCode = 255;
            if (region < 0 | region > 12) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            byte[] command = new byte[7];
            command[0] = 170; command[1] = 85;
            command[2] = 1;     //帧长度
            command[3] = 0x44;  //命令码---频率范围命令
            command[4] = region;
            command[5] = 0x00;   //校验位
            for (int j = 2; j < command.Length - 2; j++) command[5] ^= command[j];
            command[6] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x44)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return false;
        }

        /// <summary>
        /// Reads the current region code with 0x74. On a successful reply Num always gets the raw
        /// byte from Data[5], while Str is set only for codes 0x00 to 0x0C. Any other code leaves
        /// Str as Region initialises it. IsBelievable marks a decoded reply.
        /// </summary>
        public Region GetRegion()      //获取设备当前频率范围，就是判断之前设置过吗，获得上次设置读取方式的频率
        {
            StatusCode = 255;
            Region value = new Region();
            if (Connect_Lable == 0) return value;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[6];
            command[0] = 170; command[1] = 85;
            command[2] = 0;     //帧长度
            command[3] = 0x74;  //命令码---获取频率范围
            command[4] = 0x74;  //打断符
            command[5] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x74)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            value.Num = Frame_buffer[j].Data[5];

                            // The names follow the codes SetRegion accepts, 0x00 through 0x0C.
                            switch (Frame_buffer[j].Data[5])
                            {
                                #region
                                case 0x00:
                                    value.Str = "Open";
                                    break;
                                case 0x01:
                                    value.Str = "China1";
                                    break;
                                case 0x02:
                                    value.Str = "China2";
                                    break;
                                case 0x03:
                                    value.Str = "Europe";
                                    break;
                                case 0x04:
                                    value.Str = "Europe2";
                                    break;
                                case 0x05:
                                    value.Str = "Europe3";
                                    break;
                                case 0x06:
                                    value.Str = "US";
                                    break;
                                case 0x07:
                                    value.Str = "NA";
                                    break;
                                case 0x08:
                                    value.Str = "Korea";
                                    break;
                                case 0x09:
                                    value.Str = "Korea2";
                                    break;
                                case 0x0A:
                                    value.Str = "Japan";
                                    break;
                                case 0x0B:
                                    value.Str = "Australia";
                                    break;
                                case 0x0C:
                                    value.Str = "India";
                                    break;
                                #endregion
                            }

                            value.IsBelievable = true;
                            Frame_buffer.RemoveAt(j);
                            return value;
                            #endregion
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return value;
            #endregion
        }

        /// <summary>
        /// Sends Gen2 inventory parameters with 0x45 as packed nibbles: byte 4 holds Q high and Va
        /// low, byte 5 Se high and T low, byte 6 M high and BL low, and byte 7 Ta high with a zero
        /// low nibble. Bytes 8 to 11 are zero. The low fields are masked to 4 bits, and the (byte)
        /// cast drops the upper bits of each shifted high field, so every field is meaningful only
        /// in 0..15. A Q of 17 goes out as 1.
        /// </summary>
        public bool SetGen2(Gen2 gen2)
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            // 14 bytes: header (2), length 8, command, four packed parameter bytes, four zero
            // bytes, checksum, end.
            byte[] command = new byte[14];
            command[0] = 170;
            command[1] = 85;
            command[2] = 8;     //帧长度
            command[3] = 0x45;  //命令码---设置Gen2标签的参数
            // Example: Q = 4, Va = 1 gives (4 << 4) | 1 = 0x41.
            command[4] = (byte)((gen2.Q << 4) | (gen2.Va & 0x0f));
            command[5] = (byte)((gen2.Se << 4) | (gen2.T & 0x0f));
            command[6] = (byte)((gen2.M << 4) | (gen2.BL & 0x0f));
            // Ta fills only the high nibble; the low nibble is always 0.
            command[7] = (byte)(gen2.Ta << 4);
            command[8] = 0;
            command[9] = 0;
            command[10] = 0;
            command[11] = 0;
            command[12] = 0;   //校验位
            for (int j = 2; j < command.Length - 2; j++) command[12] ^= command[j];
            command[13] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x45)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Requests 0x75 and splits Data[5] to Data[8] back into the same nibble fields SetGen2
        /// packs. 0x41 in Data[5] gives Q = 4 and Va = 1.
        /// </summary>
        public Gen2 GetGen2()      //获取完成Gen2指令设置的参数
        {
            StatusCode = 255;
            Gen2 value = new Gen2();
            if (Connect_Lable == 0) return value;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[6];
            command[0] = 170; command[1] = 85;
            command[2] = 0;
            command[3] = 0x75;
            command[4] = 0x75;
            command[5] = 0x0D;

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x75)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            // Shifting right by 4 alone isolates the high nibble, because each
                            // element is a single byte.
                            value.Q = (byte)((Frame_buffer[j].Data[5] >> 4));
                            value.Va = (byte)(Frame_buffer[j].Data[5] & 0x0f);
                            value.Se = (byte)((Frame_buffer[j].Data[6] >> 4));
                            value.T = (byte)(Frame_buffer[j].Data[6] & 0x0f);
                            value.M = (byte)((Frame_buffer[j].Data[7] >> 4));
                            value.BL = (byte)(Frame_buffer[j].Data[7] & 0x0f);
                            // Only Ta's high nibble is read; the low nibble of Data[8] is ignored.
                            value.Ta = (byte)(Frame_buffer[j].Data[8] >> 4);
                            value.IsBelievable = true;
                            Frame_buffer.RemoveAt(j);
                            return value;
                            #endregion
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return value;
            #endregion
        }

        /// <summary>
        /// Drives one output with 0x51: port 1..8, a level byte, and a 16-bit big-endian time. Only
        /// the low 16 bits of Timeout are sent, and negative values are not rejected.
        /// </summary>
        public bool SetGPO(int Port, byte Value, int Timeout)
        {
            StatusCode = 255;
            // The port range is checked before the connection, so a bad port returns false with
            // StatusCode still 255.
            if (Port <= 0 | Port > 8) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[10];
            command[0] = 170;
            command[1] = 85;
            command[2] = 4;     //帧长度
            command[3] = 0x51;  //命令码---设置GPIO的输出状态
            command[4] = (byte)Port;    //输出口号1，2，3，4
            command[5] = Value;        //输出口电平，1输出高电平，OM模块固件V1.20及以上版本开始支持
            // Timeout 500 = 0x01F4, so byte 6 gets 0x01 and byte 7 gets 0xF4.
            command[6] = (byte)((Timeout >> 8) & 0xff);        //执行时间，默认为0为输出
            command[7] = (byte)(Timeout & 0xff);
            command[8] = 0;    //校验位
            for (int j = 2; j < command.Length - 2; j++) command[8] ^= command[j];
            command[9] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x51)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Extended 0x51 form with three 16-bit big-endian times: Timeout, BufferTime and
        /// InvertTime. It uses the same command code as the short overload; only the length byte (8
        /// instead of 4) and the two extra time fields differ.
        /// </summary>
        public bool SetGPO(int Port, byte Value, int Timeout, int BufferTime, int InvertTime)
        {
            StatusCode = 255;
            if (Port <= 0 | Port > 8) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            #region
            byte[] command = new byte[14];
            command[0] = 170;
            command[1] = 85;
            command[2] = 8;     //帧长度
            command[3] = 0x51;  //命令码---设置GPIO的输出状态
            command[4] = (byte)Port;    //输出口号1，2，3，4
            command[5] = Value;        //输出口电平，1输出高电平，OM模块固件V1.20及以上版本开始支持
            command[6] = (byte)((Timeout >> 8) & 0xff);        //执行时间，默认为0为输出
            command[7] = (byte)(Timeout & 0xff);
            // BufferTime and InvertTime use the same big-endian split, and each keeps only its low
            // 16 bits.
            command[8] = (byte)((BufferTime >> 8) & 0xff);        //缓冲时间
            command[9] = (byte)(BufferTime & 0xff);
            command[10] = (byte)((InvertTime >> 8) & 0xff);        //反转时间
            command[11] = (byte)(InvertTime & 0xff);
            command[12] = 0;    //校验位
            for (int j = 2; j < command.Length - 2; j++) command[12] ^= command[j];
            command[13] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x51)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Requests 0x81 and unpacks two bitmasks: Data[5] for outputs and Data[6] for inputs. The
        /// raw masks are kept in OutputValue and InputValue, and each bit is also spread into its
        /// own boolean.
        /// </summary>
        public GPIO GetGPIO()      //获取GPIO口的输入输出状态
        {
            StatusCode = 255;
            GPIO value = new GPIO();
            if (Connect_Lable == 0) return value;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[6];
            command[0] = 170; command[1] = 85;
            command[2] = 0;
            command[3] = 0x81;
            command[4] = 0x81;
            command[5] = 0x0D;

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x81)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            value.InputValue = Frame_buffer[j].Data[6];
                            value.OutputValue = Frame_buffer[j].Data[5];
                            // Bit 0 maps to GPIO1, up to bit 7 for GPIO8. Example: Data[5] = 0x05
                            // sets OutputGPIO1Value and OutputGPIO3Value and clears the other six.
                            if ((Frame_buffer[j].Data[5] & 0x01) == 0x01) value.OutputGPIO1Value = true; else value.OutputGPIO1Value = false;
                            if ((Frame_buffer[j].Data[5] & 0x02) == 0x02) value.OutputGPIO2Value = true; else value.OutputGPIO2Value = false;
                            if ((Frame_buffer[j].Data[5] & 0x04) == 0x04) value.OutputGPIO3Value = true; else value.OutputGPIO3Value = false;
                            if ((Frame_buffer[j].Data[5] & 0x08) == 0x08) value.OutputGPIO4Value = true; else value.OutputGPIO4Value = false;
                            if ((Frame_buffer[j].Data[5] & 0x10) == 0x10) value.OutputGPIO5Value = true; else value.OutputGPIO5Value = false;
                            if ((Frame_buffer[j].Data[5] & 0x20) == 0x20) value.OutputGPIO6Value = true; else value.OutputGPIO6Value = false;
                            if ((Frame_buffer[j].Data[5] & 0x40) == 0x40) value.OutputGPIO7Value = true; else value.OutputGPIO7Value = false;
                            if ((Frame_buffer[j].Data[5] & 0x80) == 0x80) value.OutputGPIO8Value = true; else value.OutputGPIO8Value = false;

                            // The input mask in Data[6] uses the same bit order.
                            if ((Frame_buffer[j].Data[6] & 0x01) == 0x01) value.InputGPIO1Value = true; else value.InputGPIO1Value = false;
                            if ((Frame_buffer[j].Data[6] & 0x02) == 0x02) value.InputGPIO2Value = true; else value.InputGPIO2Value = false;
                            if ((Frame_buffer[j].Data[6] & 0x04) == 0x04) value.InputGPIO3Value = true; else value.InputGPIO3Value = false;
                            if ((Frame_buffer[j].Data[6] & 0x08) == 0x08) value.InputGPIO4Value = true; else value.InputGPIO4Value = false;
                            if ((Frame_buffer[j].Data[6] & 0x10) == 0x10) value.InputGPIO5Value = true; else value.InputGPIO5Value = false;
                            if ((Frame_buffer[j].Data[6] & 0x20) == 0x20) value.InputGPIO6Value = true; else value.InputGPIO6Value = false;
                            if ((Frame_buffer[j].Data[6] & 0x40) == 0x40) value.InputGPIO7Value = true; else value.InputGPIO7Value = false;
                            if ((Frame_buffer[j].Data[6] & 0x80) == 0x80) value.InputGPIO8Value = true; else value.InputGPIO8Value = false;

                            Frame_buffer.RemoveAt(j);
                            value.IsBelievable = true;
                            return value;
                            #endregion
                        }
                    }
                }
                Delay(1);
            }
            return value;
            #endregion
        }

        /// <summary>
        /// Configures an input port in two exchanges: first 0x53 with the port and trigger model
        /// 0..3, then 0x54 uploading Action into slot 1 for that port. A nonzero status in either
        /// step returns false, and only a zero status on the upload returns true. Action may hold
        /// up to 248 bytes, which keeps the length byte Action.Length + 2 at no more than 250.
        /// </summary>
        public bool SetInputGPIOaction(int Port, int TriggerModel, byte[] Action)
        {
            StatusCode = 255;
            if (Port <= 0 | Port > 8) return false;
            // Trigger models 0 to 3 are listed in the comment block above the five-argument
            // overload.
            if (TriggerModel < 0 | TriggerModel > 3) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            if (Action == null) return false;
            if (Action.Length > 248) return false;
            #region
            {
                // The first exchange sets only the trigger model; the action bytes follow in a
                // separate 0x54 frame.
                byte[] command = new byte[8];
                command[0] = 170;
                command[1] = 85;
                command[2] = 2;     //帧长度
                command[3] = 0x53;  //命令码---配置Input Port1， 2， 3， 4的Action
                command[4] = (byte)Port;    //输出口号1，2，3，4
                command[5] = (byte)TriggerModel;        //触发方式0，1，2，3
                command[6] = 0;    //校验位
                for (int j = 2; j < command.Length - 2; j++) command[6] ^= command[j];
                command[7] = 0x0D;   //结束字符0x0D

                DataSend(command, 0, command.Length);  //数据发送
                FrameTimeOutClear(5000);
                Delay(10);
                int i = 100;    //等待执行的次数
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x53)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                Frame_buffer.RemoveAt(j);
                                // Setting i to 0 and breaking ends this wait, so the upload starts
                                // at once.
                                i = 0;
                                break;
                            }
                            else
                            {
                                Frame_buffer.RemoveAt(j);
                                // A refused trigger setting ends the call before any action bytes
                                // are sent.
                                return false;
                            }
                        }
                    }
                    Delay(1);
                }
            }

            #region
            // The upload frame is header, length, 0x54, port, slot 1, action bytes, checksum and
            // end, which is Action.Length + 8 bytes. Three action bytes give length 5 and an
            // 11-byte frame.
            int length = Action.Length + 2;
            byte[] command1 = new byte[length + 6];
            int cloum = 0;
            command1[cloum++] = 170;
            command1[cloum++] = 85;
            command1[cloum++] = (byte)length;     //帧长度
            command1[cloum++] = 0x54;  //命令码---上传配置GPIO的输入动作
            command1[cloum++] = (byte)Port;    //输出口号1，2，3，4
            // Slot 1 holds the main action; the five-argument overload also fills slots 2 and 3.
            command1[cloum++] = 0x01;
            for (int ii = 0; ii < Action.Length; ii++)
            {
                command1[cloum++] = Action[ii];
            }
            command1[cloum] = 0;   //校验位
            // The checksum slot sits at cloum, which equals Length - 2 here, so the loop covers
            // exactly the bytes before it.
            for (int ii = 2; ii < command1.Length - 2; ii++) command1[cloum] ^= command1[ii];
            cloum++;
            command1[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command1, 0, command1.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            {
                int i = 100;    //等待执行的次数
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x54)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                Frame_buffer.RemoveAt(j);
                                return true;
                            }
                            else
                            {
                                Frame_buffer.RemoveAt(j);
                                return false;
                            }
                        }
                    }
                    Delay(1);
                }
                // No 0x54 reply within about 100 polls gives false, even if the trigger model was
                // accepted.
                return false;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Reads back an input port's configuration in four exchanges: 0x83 for the trigger model,
        /// then 0x84 with slots 1, 2 and 3 for Action, Action_Success and Action_Fail. Each slot
        /// reply echoes the slot at Data[5] and carries the bytes from Data[6], so its size is
        /// Data.Count - 8. A failed or missing reply leaves that field unset. Only the slot 3
        /// exchange sets StatusCode and IsBelievable.
        /// </summary>
        public GPIOaction GetInputGPIOaction(int Port)      //获取input port1 ，2，3，4的action
        {
            StatusCode = 255;
            GPIOaction value = new GPIOaction();
            // The port is checked first, so an invalid port returns an empty GPIOaction even while
            // connected.
            if (Port <= 0 | Port > 8) return value;
            if (Connect_Lable == 0) return value;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[7];
            command[0] = 170; command[1] = 85;
            command[2] = 1;
            command[3] = 0x83;
            command[4] = (byte)Port;
            command[5] = 0;
            // Example for port 1: 0x01 ^ 0x83 ^ 0x01 = 0x83.
            for (int i = 2; i < command.Length - 2; i++) command[5] ^= command[i];
            command[6] = 0x0D;

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int iii = 100;    //等待执行的次数
            while (iii-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x83)
                    {
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            // The trigger model is stored without touching StatusCode; a refused
                            // 0x83 reply is left queued.
                            value.TriggerModel = Frame_buffer[j].Data[5];
                            Frame_buffer.RemoveAt(j);
                            iii = 0;
                            break;
                        }
                    }
                }
                Delay(1);
            }

            command = new byte[8];
            command[0] = 170; command[1] = 85;
            command[2] = 2;
            command[3] = 0x84;
            command[4] = (byte)Port;
            // Slot 1 requests the main Action bytes.
            command[5] = 1;
            command[6] = 0;
            for (int i = 2; i < command.Length - 2; i++) command[6] ^= command[i];
            command[7] = 0x0D;

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            iii = 100;    //等待执行的次数
            while (iii-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x84)
                    {
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            // Data.Count - 8 is the usual 7 framing and status bytes plus the slot
                            // byte, so a 12-byte reply holds 4 action bytes.
                            byte[] value1 = new byte[(Frame_buffer[j].Data.Count - 8)];
                            int cloum = 6;
                            for (int ii = 0; ii < value1.Length; ii++)
                            {
                                value1[ii] = Frame_buffer[j].Data[cloum++];
                            }
                            value.Action = value1;
                            Frame_buffer.RemoveAt(j);
                            iii = 0;
                            break;
                        }
                    }
                }
                Delay(1);
            }

            command = new byte[8];
            command[0] = 170; command[1] = 85;
            command[2] = 2;
            command[3] = 0x84;
            command[4] = (byte)Port;
            // Slot 2 fills Action_Success.
            command[5] = 2;
            command[6] = 0;
            for (int i = 2; i < command.Length - 2; i++) command[6] ^= command[i];
            command[7] = 0x0D;

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            iii = 100;    //等待执行的次数
            while (iii-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x84)
                    {
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            byte[] value2 = new byte[(Frame_buffer[j].Data.Count - 8)];
                            int cloum = 6;
                            for (int ii = 0; ii < value2.Length; ii++)
                            {
                                value2[ii] = Frame_buffer[j].Data[cloum++];
                            }
                            value.Action_Success = value2;
                            Frame_buffer.RemoveAt(j);
                            iii = 0;
                            break;
                        }
                    }
                }
                Delay(1);
            }

            #region
            command = new byte[8];
            command[0] = 170; command[1] = 85;
            command[2] = 2;
            command[3] = 0x84;
            command[4] = (byte)Port;
            // Slot 3 fills Action_Fail, and it is the only exchange whose success marks the result
            // believable.
            command[5] = 3;
            command[6] = 0;
            for (int i = 2; i < command.Length - 2; i++) command[6] ^= command[i];
            command[7] = 0x0D;

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            iii = 100;    //等待执行的次数
            while (iii-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x84)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            byte[] value3 = new byte[(Frame_buffer[j].Data.Count - 8)];
                            int cloum = 6;
                            for (int ii = 0; ii < value3.Length; ii++)
                            {
                                value3[ii] = Frame_buffer[j].Data[cloum++];
                            }
                            value.Action_Fail = value3;
                            Frame_buffer.RemoveAt(j);
                            value.IsBelievable = true;
                            return value;
                            #endregion
                        }
                    }
                }
                Delay(1);
            }
            #endregion

            #endregion
            // Also reached when slot 3 failed; earlier fields may be filled while IsBelievable
            // stays false.
            return value;
        }
        /****Port 输入GPIO口                  ***TriggerModel 触发方式
          **TriggerModel=0  标签出现触发译码
          **TriggerModel=1  持续输入
          **TriggerModel=2  上升沿
          **TriggerModel=3  下降沿
          **Action   触发数据
          *****/
        public bool SetInputGPIOaction(int Port, int TriggerModel, byte[] Action, byte[] Action_Success, byte[] Action_Fail)
        {
            // Works like the three-argument overload but can upload all three action slots, each
            // as its own 0x54 frame after the 0x53 trigger setup: 1 for Action, 2 for
            // Action_Success, 3 for Action_Fail. A null Action_Success skips slot 2, and a null
            // Action_Fail ends the call after the last upload it needs. The first nonzero status
            // anywhere returns false. Only Action has a length check, so the other two arrays must
            // stay at 248 bytes or less for their length byte to hold the true size.
            StatusCode = 255;
            if (Port <= 0 | Port > 8) return false;
            if (TriggerModel < 0 | TriggerModel > 3) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            if (Action == null) return false;
            if (Action.Length > 248) return false;
            // Starts true when there is no success slot to send; the slot 1 reply handling may
            // also set it.
            bool skipSuccess = Action_Success == null;
            #region
            {
                byte[] command = new byte[8];
                command[0] = 170;
                command[1] = 85;
                command[2] = 2;     //帧长度   
                command[3] = 0x53;  //命令码---配置Input Port1， 2， 3， 4的Action
                command[4] = (byte)Port;    //输出口号1，2，3，4
                command[5] = (byte)TriggerModel;        //触发方式0，1，2，3
                command[6] = 0;    //校验位
                for (int j = 2; j < command.Length - 2; j++) command[6] ^= command[j];
                command[7] = 0x0D;   //结束字符0x0D

                DataSend(command, 0, command.Length);  //数据发送
                FrameTimeOutClear(5000);
                Delay(10);
                int i = 100;    //等待执行的次数
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x53)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                Frame_buffer.RemoveAt(j);
                                i = 0;
                                break;
                            }
                            else
                            {
                                Frame_buffer.RemoveAt(j);
                                return false;
                            }
                        }
                    }
                    Delay(1);
                }
            }
            //--------------上传配置GPIO的输入动作
            int length = Action.Length + 2;
            // The frame size is Action.Length + 8; the same size rule applies to the success and
            // fail frames below.
            int count = length + 6;
            byte[] command1 = new byte[count];
            int cloum = 0;
            command1[cloum++] = 170;
            command1[cloum++] = 85;
            command1[cloum++] = (byte)length;     //帧长度
            command1[cloum++] = 0x54;  //命令码---上传配置GPIO的输入动作
            command1[cloum++] = (byte)Port;    //输出口号1，2，3，4
            // Slot 1 is the main action.
            command1[cloum++] = 0x01;
            for (int ii = 0; ii < Action.Length; ii++)
            {
                command1[cloum++] = Action[ii];
            }
            command1[cloum] = 0;   //校验位
            for (int ii = 2; ii < command1.Length - 2; ii++) command1[cloum] ^= command1[ii];
            cloum++;
            command1[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command1, 0, command1.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            {
                int i = 100;    //等待执行的次数
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x54)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                Frame_buffer.RemoveAt(j);
                                // With no success slot: if there is no fail slot either, the work
                                // is done; otherwise slot 2 is skipped and the fail upload
                                // follows.
                                if (Action_Success == null)
                                {
                                    if (Action_Fail == null) return true;
                                    skipSuccess = true;
                                }
                                // Ending the wait here moves on to the optional slots.
                                i = 0;
                                break;
                            }
                            else
                            {
                                Frame_buffer.RemoveAt(j);
                                return false;
                            }
                        }
                    }
                    Delay(1);
                }
            }

            #endregion

            #region
            // Skipped when Action_Success is null.
            if (!skipSuccess)
            {
                length = Action_Success.Length + 2;
                count = length + 6;
                byte[] command2 = new byte[count];
                cloum = 0;
                command2[cloum++] = 170;
                command2[cloum++] = 85;
                command2[cloum++] = (byte)length;     //帧长度
                command2[cloum++] = 0x54;  //命令码---上传配置GPIO的输入动作
                command2[cloum++] = (byte)Port;    //输出口号1，2，3，4
                // Slot 2 carries the success action.
                command2[cloum++] = 0x02;
                for (int ii = 0; ii < Action_Success.Length; ii++)
                {
                    command2[cloum++] = Action_Success[ii];
                }
                command2[cloum] = 0;   //校验位
                for (int ii = 2; ii < command2.Length - 2; ii++) command2[cloum] ^= command2[ii];
                cloum++;
                command2[cloum] = 0x0D;   //结束字符0x0D

                DataSend(command2, 0, command2.Length);  //数据发送
                FrameTimeOutClear(5000);
                Delay(10);
                {
                    int i = 100;    //等待执行的次数
                    while (i-- > 0)
                    {
                        FrameReceive();
                        for (int j = 0; j < Frame_buffer.Count; j++)
                        {
                            if (Frame_buffer[j].Data[3] == 0x54)
                            {
                                StatusCode = Frame_buffer[j].Data[4];
                                if (Frame_buffer[j].Data[4] == 0x00)
                                {
                                    Frame_buffer.RemoveAt(j);
                                    // The success slot is stored; with no fail slot there is
                                    // nothing more to send.
                                    if (Action_Fail == null) return true;
                                    i = 0;
                                    break;
                                }
                                else
                                {
                                    Frame_buffer.RemoveAt(j);
                                    return false;
                                }
                            }
                        }
                        Delay(1);
                    }
                }
            }
            #endregion

            #region
            // Reaching here with no fail array means an earlier upload wait ended with no reply,
            // so false is returned.
            if (Action_Fail == null) return false;
            length = Action_Fail.Length + 2;
            count = length + 6;
            byte[] command3 = new byte[count];
            cloum = 0;
            command3[cloum++] = 170;
            command3[cloum++] = 85;
            command3[cloum++] = (byte)length;     //帧长度
            command3[cloum++] = 0x54;  //命令码---上传配置GPIO的输入动作
            command3[cloum++] = (byte)Port;    //输出口号1，2，3，4
            // Slot 3 carries the fail action.
            command3[cloum++] = 0x03;
            for (int ii = 0; ii < Action_Fail.Length; ii++)
            {
                command3[cloum++] = Action_Fail[ii];
            }
            command3[cloum] = 0;   //校验位
            for (int ii = 2; ii < command3.Length - 2; ii++) command3[cloum] ^= command3[ii];
            cloum++;
            command3[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command3, 0, command3.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            {
                int i = 100;    //等待执行的次数
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x54)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                Frame_buffer.RemoveAt(j);
                                return true;
                            }
                            else
                            {
                                Frame_buffer.RemoveAt(j);
                                return false;
                            }
                        }
                    }
                    Delay(1);
                }
            }
            #endregion
            // Only reached if the slot 3 wait ends without a 0x54 reply.
            return false;
        }

        /// <summary>
        /// Sends 0x52: byte 4 enables a sound on tag reads, byte 5 switches the buzzer, and bytes 6
        /// and 7 carry the time big-endian. Negative time is rejected, and values above 65535 keep
        /// only their low 16 bits.
        /// </summary>
        public bool SetBuzzer(bool OnOff, bool TagSound, int time)
        {
            StatusCode = 255;
            if (time < 0) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[10];
            command[0] = 170; command[1] = 85;
            command[2] = 4;     //帧长度
            command[3] = 0x52;  //命令码---蜂鸣器控制命令
            // Both flags are sent as exactly 0x01 or 0x00.
            if (TagSound) command[4] = 0x01; else command[4] = 0x00;    //识别卡片时蜂鸣器声标志位
            if (OnOff) command[5] = 0x01; else command[5] = 0x00;       //设置蜂鸣器开启标志位
            // Example: time 300 = 0x012C, so byte 6 gets 0x01 and byte 7 gets 0x2C.
            command[6] = (byte)(time >> 8 & 0xff);    //以1为单位的时间（毫秒），需要关闭时置0
            command[7] = (byte)(time & 0xff);
            command[8] = 0;
            for (int j = 2; j < command.Length - 2; j++) command[8] ^= command[j];  //校验位
            command[9] = 0x0d;  //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x52)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Sends 0x5E with a fixed 8-byte payload whose last byte is 0x00. The same fixed bytes
        /// appear in RecoverSetting and SaveSetting; only the command code and that last byte tell
        /// the three requests apart.
        /// </summary>
        public bool Reset()        /*将指定参数还原到默认值*/
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[14];
            command[0] = 170; command[1] = 85;
            command[2] = 8;      //帧长度
            command[3] = 0x5E;   //命令码---设置/获取存储器参数
            // Bytes 4 to 10 are constant across all three settings requests.
            command[4] = 0x47;
            command[5] = 0x45;
            command[6] = 0x4E;
            command[7] = 0x52;
            command[8] = 0x41;
            command[9] = 0x43;
            command[10] = 0x45;
            command[11] = 0x00;
            command[12] = 0;     //校验位
            // The checksum covers indexes 2 to 11, from the length byte through the last payload
            // byte.
            for (int j = 2; j < 12; j++) command[12] ^= command[j];
            command[13] = 0x0D;  //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x5E)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Uses command 0x5F with the same fixed payload as SaveSetting; the two differ only in the
        /// final byte, 0x00 here and 0x01 there.
        /// </summary>
        public bool RecoverSetting()    /*从存储器中恢复指定区域配置参数*/
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[14];
            command[0] = 170; command[1] = 85;
            command[2] = 8;     //帧长度
            command[3] = 0x5F;  //命令码---设置/获取存储器参数
            command[4] = 0x47;
            command[5] = 0x45;
            command[6] = 0x4E;
            command[7] = 0x52;
            command[8] = 0x41;
            command[9] = 0x43;
            command[10] = 0x45;
            command[11] = 0x00;
            command[12] = 0;     //校验位
            for (int j = 2; j < 12; j++) command[12] ^= command[j];
            command[13] = 0x0D;  //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x5F)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Uses command 0x5F with final byte 0x01. A reply with code 0x5F looks the same as
        /// RecoverSetting's, so only the order of calls shows which request it answers.
        /// </summary>
        public bool SaveSetting()     /*配置参数存入设备存储器指定区域*/
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            #region
            byte[] command = new byte[14];
            command[0] = 170; command[1] = 85;
            command[2] = 8;     //帧长度
            command[3] = 0x5F;  //命令码---设置/获取存储器参数
            command[4] = 0x47;
            command[5] = 0x45;
            command[6] = 0x4E;
            command[7] = 0x52;
            command[8] = 0x41;
            command[9] = 0x43;
            command[10] = 0x45;
            // The final payload byte is the only difference from RecoverSetting.
            command[11] = 0x01;
            command[12] = 0;     //校验位
            for (int j = 2; j < 12; j++) command[12] ^= command[j];
            command[13] = 0x0D;  //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x5F)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Requests 0x90 and returns the one-byte reading as a signed value. 555 is the failure
        /// value for not connected, a nonzero status, or no reply, since a single signed byte only
        /// covers -128..127.
        /// </summary>
        public int GetTemperature()      //获得设备温度
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return 555;           //如果设备没有被连接返回555

            #region
            byte[] command = new byte[6];
            command[0] = 170; command[1] = 85;
            command[2] = 0;     //帧长度
            command[3] = 0x90;  //命令码---测试模组的温度
            command[4] = 0x90;  //打断符
            command[5] = 0x0D;  //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x90)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            // Data[5] is the single payload byte.
                            int temp1 = Frame_buffer[j].Data[5];
                            // Two's-complement conversion: 0xF6 = 246 becomes 246 - 256 = -10,
                            // while 0x1E stays 30.
                            if (temp1 > 0x7F) temp1 -= 0x100;
                            Frame_buffer.RemoveAt(j);
                            return temp1;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return 555;
                        }
                    }
                }
                Delay(1);
            }
            return 555;
            #endregion
        }

        /// <summary>
        /// Sends 0xBF with Mode in byte 4 and the low byte of Time in byte 5. Byte 6 is never
        /// assigned, so it goes out as 0 and enters the checksum as 0.
        /// </summary>
        public bool SetHeartbeat(byte Mode, int Time)
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回False

            #region
            byte[] command = new byte[9];
            command[0] = 170; command[1] = 85;
            command[2] = 3;     //帧长度
            command[3] = 0xBF;  //命令码---设置模组是否使用Heartbeat功能
            command[4] = Mode;
            // The (byte) cast keeps the low 8 bits, so Time 300 goes out as 44.
            command[5] = (byte)Time;
            command[7] = 0;     //校验位
            for (int j = 2; j < command.Length - 2; j++) command[7] ^= command[j];
            command[8] = 0x0D;  //结束字符0x0D
            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0xBF)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }
        //获取设备心跳包，成功返回true，失败返回false
        public bool GetHeartbeat()
        {
            // Sends nothing. It does one FrameReceive pass and looks for a queued 0xBF frame,
            // returning true for status 0. StatusCode is not preset here, so it keeps its previous
            // value when no heartbeat is found. Each call is a single pass; the Delay(1) before
            // returning false paces repeated calls.
            try
            {
                if (Connect_Lable == 0) return false;           //如果设备没有被连接返回False

                // Frames are aged out first, so only a heartbeat received within the last five
                // seconds counts.
                FrameTimeOutClear(5000);
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    // The first 0xBF frame found decides the result, and it is removed either way.
                    if (Frame_buffer[j].Data[3] == 0xBF)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads one tag with command 0x02 and a Select filter. Bytes 4 and 5 hold time big-endian,
        /// byte 6 the filter's memory bank, bytes 7 to 10 its bit address, byte 11 its bit count,
        /// and the mask bytes follow, so the frame is filter length + 14 bytes. The wait is time +
        /// 200 polls. Any 0x02 reply ends the call: a zero status is decoded, and any other status
        /// leaves value empty, although that frame is also removed.
        /// </summary>
        public TagInfo TagSingleInventory(SelectPlan select, int time)      //单标签询查
        {
            StatusCode = 255;
            TagInfo value = new TagInfo();
            // Negative time is rejected before the connection check.
            if (time < 0) return value;
            if (Connect_Lable == 0) return value;           //如果设备没有被连接返回空
            // select.Data and select.BitAddress are read without checks, so they must be non-null
            // and BitAddress must have at least four entries.
            int Selectlength = select.Data.Length;
            int arrlength = Selectlength + 14;
            byte[] command = new byte[arrlength];
            command[0] = 170; command[1] = 85;
            // arrlength - 6 equals filter length + 8: the eight fixed bytes from the time to the
            // bit count, plus the mask.
            command[2] = (byte)(arrlength - 6);     //帧长度
            command[3] = 0x02;                  //命令码---单个单标签模式询查，读取EPC和TID
            command[5] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[4] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            // The bit address bytes go out in the order they sit in BitAddress.
            command[6] = select.Bank;                 //存储区域
            command[7] = select.BitAddress[0];        //存储地址
            command[8] = select.BitAddress[1];
            command[9] = select.BitAddress[2];
            command[10] = select.BitAddress[3];
            command[11] = select.BitLength;           //比特数
            for (int j = 0; j < Selectlength; j++)
            {
                command[j + 12] = select.Data[j];
            }
            int jiaoyan_position = arrlength - 2;//校验位所在位置
            command[jiaoyan_position] = 0;   //校验位
            for (int j = 2; j < jiaoyan_position; j++) command[jiaoyan_position] ^= command[j];
            command[arrlength - 1] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            // time + 200 polls covers the device-side duration plus about 200 further passes of
            // roughly a millisecond each.
            int i = time + 200;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x02)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            // Data[5] is skipped, and only the record starting at Data[6] is
                            // decoded: read count, RSSI, antenna, two PC bytes, then the EPC. The
                            // time-window methods read Data[5] as the number of records.
                            value.Count = Frame_buffer[j].Data[6];      //循环次数
                            value.RSSI = Frame_buffer[j].Data[7];      //rssi的值
                            // Turns the unsigned RSSI byte into a signed value, so 0xC4 = 196
                            // becomes -60.
                            if (value.RSSI > 0x7f) value.RSSI -= 0x100;  //防止溢出
                            value.Antana = Frame_buffer[j].Data[8];     //天线号
                            value.PC[0] = Frame_buffer[j].Data[9];      //0x30
                            value.PC[1] = Frame_buffer[j].Data[10];     //0x00

                            // The EPC size comes from the top five bits of the first PC byte,
                            // which count 16-bit words. PC 0x30 gives 0x30 >> 3 = 6 words, so 12
                            // bytes are read from Data[11] onward.
                            int length = (value.PC[0] >> 3) * 2;
                            byte[] value1 = new byte[length];
                            for (int ii = 0; ii < length; ii++)         //epc值
                            {
                                value1[ii] = Frame_buffer[j].Data[ii + 11];
                                // EPCstring starts as null, and each byte appends two uppercase
                                // hex digits, so 12 bytes give a 24-character string.
                                value.EPCstring += value1[ii].ToString("X2");//epc的id号

                            }
                            value.EPC = value1;     //值
                            value.PCstring = value.PC[0].ToString("X2") + value.PC[1].ToString("X2");

                            // Time is when FrameReceive parsed the frame, not when the tag itself
                            // was read.
                            value.Time = Frame_buffer[j].Time;
                            Frame_buffer.RemoveAt(j);
                            return value;
                            #endregion
                        }
                        // A nonzero status ends the call with an empty TagInfo, and StatusCode
                        // says why.
                        Frame_buffer.RemoveAt(j);
                        return value;
                    }
                }
                Delay(1);
            }
            // Timeout: no 0x02 frame arrived and StatusCode is still 255.
            return value;
        }

        /// <summary>
        /// Unfiltered form of the single-tag read: the same 0x02 command carrying only the time, an
        /// 8-byte frame, and the same reply decoding. Example: time 1000 = 0x03E8 fills bytes 4 and
        /// 5 with 03 E8, and the checksum is 0x02 ^ 0x02 ^ 0x03 ^ 0xE8 = 0xEB.
        /// </summary>
        public TagInfo TagSingleInventory(int time)      //单标签询查
        {
            StatusCode = 255;
            TagInfo value = new TagInfo();
            if (time < 0) return value;
            if (Connect_Lable == 0) return value;           //如果设备没有被连接返回空
            #region
            byte[] command = new byte[8];
            command[0] = 170; command[1] = 85;
            command[2] = 2;     //帧长度
            command[3] = 2;  //命令码---单个单标签模式询查，读取EPC和TID
            command[4] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[5] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[6] = 0;   //校验位
            for (int j = 2; j < 6; j++) command[6] ^= command[j];
            command[7] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            // The same time + 200 poll limit as the filtered form.
            int i = time + 200;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 2)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            value.Count = Frame_buffer[j].Data[6];      //循环次数
                            value.RSSI = Frame_buffer[j].Data[7];      //rssi的值
                            if (value.RSSI > 0x7f) value.RSSI -= 0x100;  //防止溢出
                            value.Antana = Frame_buffer[j].Data[8];     //天线号
                            value.PC[0] = Frame_buffer[j].Data[9];      //0x30
                            value.PC[1] = Frame_buffer[j].Data[10];     //0x00

                            int length = (value.PC[0] >> 3) * 2;
                            byte[] value1 = new byte[length];
                            for (int ii = 0; ii < length; ii++)         //epc值
                            {
                                value1[ii] = Frame_buffer[j].Data[ii + 11];
                                value.EPCstring += value1[ii].ToString("X2");//epc的id号

                            }
                            value.EPC = value1;     //值
                            value.PCstring = value.PC[0].ToString("X2") + value.PC[1].ToString("X2");

                            value.Time = Frame_buffer[j].Time;
                            Frame_buffer.RemoveAt(j);
                            return value;
                            #endregion
                        }
                        Frame_buffer.RemoveAt(j);
                        return value;
                    }
                }
                Delay(1);
            }
            return value;
            #endregion
        }

        /// <summary>
        /// Collects every tag seen during a time window. It sends the filtered 0x02 command once,
        /// then keeps polling until more than time + 100 ms of wall-clock time have passed since
        /// sending. In every 0x02 frame, byte 5 is the number of tag records, each laid out as in
        /// the single-tag reply. Records are merged by EPCstring: read counts are added, the
        /// strongest RSSI is kept with its antenna, and the latest time is kept. Records with an
        /// empty EPC are dropped.
        /// </summary>
        public List<TagInfo> TagTimeSpanInventory(SelectPlan select, int time)      //时间片内的多标签询查-有POP
        {
            StatusCode = 255;
            // 1024 is only the starting capacity; the list has no cap here.
            List<TagInfo> value = new List<TagInfo>(1024);//申请标签的个数
            if (Connect_Lable == 0) return value;       //如果设备没有被连接返回空
            if (time < 0) return value;
            if (Connect_Lable == 0) return value;       //如果设备没有被连接返回空
            int Selectlength = select.Data.Length;
            int arrlength = Selectlength + 14;
            byte[] command = new byte[arrlength];
            command[0] = 170; command[1] = 85;
            command[2] = (byte)(arrlength - 6);     //帧长度
            // The multi-tag window uses the same 0x02 code as the single read; the two differ only
            // in how the replies are parsed.
            command[3] = 0x02;                  //命令码---单个单标签模式询查，读取EPC和TID
            command[5] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[4] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[6] = select.Bank;                 //存储区域
            command[7] = select.BitAddress[0];        //存储地址
            command[8] = select.BitAddress[1];
            command[9] = select.BitAddress[2];
            command[10] = select.BitAddress[3];
            command[11] = select.BitLength;           //比特数

            for (int j = 0; j < Selectlength; j++)
            {
                command[j + 12] = select.Data[j];
            }

            int jiaoyan_position = arrlength - 2;//校验位所在位置
            command[jiaoyan_position] = 0;   //校验位
            for (int j = 2; j < jiaoyan_position; j++) command[jiaoyan_position] ^= command[j];
            command[arrlength - 1] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            // Elapsed time is measured from just after sending, so the window includes the
            // FrameTimeOutClear call and the Delay(10) that follow.
            DateTime time1 = DateTime.Now;
            FrameTimeOutClear(5000);
            Delay(10);
            // Adds 100 ms to the window, so frames arriving shortly after the device-side time are
            // still collected.
            time = time + 100;
            int i = 0;
            while (i <= time)
            {
                FrameReceive();
                // Walking backwards keeps indexes valid while frames are removed inside the loop,
                // so within a pass the newest frames are handled first.
                for (int j = Frame_buffer.Count - 1; j >= 0; j--)
                {
                    if (Frame_buffer[j].Data[3] == 2)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            // num records follow, packed back to back. data_po advances 5 bytes
                            // plus the EPC length for each one, which is 17 bytes per record for a
                            // 12-byte EPC.
                            int num = Frame_buffer[j].Data[5];//一次发送参数返回标签个数
                            int data_po = 6;
                            for (int i1 = 0; i1 < num; i1++)
                            {
                                TagInfo temp = new TagInfo();
                                //循环次数
                                temp.Count = Frame_buffer[j].Data[data_po++];

                                //rssi的值
                                temp.RSSI = Frame_buffer[j].Data[data_po++];
                                if (temp.RSSI > 0x7f) temp.RSSI -= 0x100;  //防止溢出

                                //天线号
                                temp.Antana = Frame_buffer[j].Data[data_po++];

                                //0x30
                                temp.PC[0] = Frame_buffer[j].Data[data_po++];

                                //0x00
                                temp.PC[1] = Frame_buffer[j].Data[data_po++];

                                // The EPC size comes from PC as in the single read, so PC 0x30
                                // means 12 EPC bytes.
                                int length = (temp.PC[0] >> 3) * 2;
                                temp.EPC = new byte[length];
                                for (int ii = 0; ii < length; ii++)         //epc值
                                {
                                    temp.EPC[ii] = Frame_buffer[j].Data[data_po++];
                                    temp.EPCstring += temp.EPC[ii].ToString("X2");//epc的id号
                                }

                                //PCstring
                                temp.PCstring = temp.PC[0].ToString("X2") + temp.PC[1].ToString("X2");
                                temp.Time = Frame_buffer[j].Time;
                                int liststate = 0;
                                //listview
                                foreach (TagInfo listed in value)
                                {
                                    // This is a linear search for each record, so merging cost
                                    // grows with the number of distinct tags already in the list.
                                    if (listed.EPCstring == temp.EPCstring)
                                    {
                                        listed.Count += temp.Count;
                                        // RSSI is signed after conversion, so -50 beats -60, and
                                        // the antenna follows the stronger reading.
                                        if (listed.RSSI < temp.RSSI)
                                        {
                                            listed.RSSI = temp.RSSI;
                                            listed.Antana = temp.Antana;
                                        }
                                        listed.Time = temp.Time;
                                        liststate = 1;
                                    }
                                }

                                if (liststate == 0)
                                {
                                    // A record with a zero-length EPC, meaning PC[0] below 0x08,
                                    // leaves EPCstring null and is not added.
                                    if (string.IsNullOrEmpty(temp.EPCstring))
                                    {

                                    }
                                    else
                                    {
                                        value.Add(temp);
                                    }
                                }
                            }
                            #endregion
                        }
                        // Every 0x02 frame is removed once seen, including those with a nonzero
                        // status, whose only effect is the StatusCode update.
                        Frame_buffer.RemoveAt(j);
                    }
                }
                Delay(1);
                // i holds elapsed milliseconds, not a pass count; the loop exits on the first test
                // after the window closes.
                i = (int)DateTime.Now.Subtract(time1).TotalMilliseconds;
            }
            return value;
        }

        /// <summary>
        /// Unfiltered time-window inventory. It sends the same 8-byte 0x02 frame as the unfiltered
        /// single read and collects and merges in the same way, but it waits until time + 600 ms
        /// have passed.
        /// </summary>
        public List<TagInfo> TagTimeSpanInventory(int time)      //时间片内的多标签询查-有POP
        {
            StatusCode = 255;
            List<TagInfo> value = new List<TagInfo>(1024);  //申请标签的个数
            if (Connect_Lable == 0) return value;       //如果设备没有被连接返回空
            if (time < 0) return value;
            if (Connect_Lable == 0) return value;       //如果设备没有被连接返回空
            #region
            byte[] command = new byte[8]; //命令数组
            command[0] = 170; command[1] = 85;//第一位和第二位帧头
            command[2] = 2;     //帧长度
            command[3] = 2;  //命令码---单个单标签模式询查，读取EPC和TID
            command[4] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[5] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[6] = 0;   //校验位
            for (int j = 2; j < 6; j++) command[6] ^= command[j];
            command[7] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            DateTime time1 = DateTime.Now;
            FrameTimeOutClear(5000);
            Delay(10);
            // 600 ms of margin here, against 100 ms in the filtered overload.
            time = time + 600;
            int i = 0;
            while (i <= time)
            {
                FrameReceive();
                for (int j = Frame_buffer.Count - 1; j >= 0; j--)
                {
                    if (Frame_buffer[j].Data[3] == 2)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            int num = Frame_buffer[j].Data[5];
                            int data_po = 6;
                            for (int i1 = 0; i1 < num; i1++)
                            {
                                TagInfo temp = new TagInfo();
                                //循环次数
                                temp.Count = Frame_buffer[j].Data[data_po++];

                                //rssi的值
                                temp.RSSI = Frame_buffer[j].Data[data_po++];
                                if (temp.RSSI > 0x7f) temp.RSSI -= 0x100;  //防止溢出

                                //天线号
                                temp.Antana = Frame_buffer[j].Data[data_po++];

                                //0x30
                                temp.PC[0] = Frame_buffer[j].Data[data_po++];

                                //0x00
                                temp.PC[1] = Frame_buffer[j].Data[data_po++];

                                int length = (temp.PC[0] >> 3) * 2;
                                temp.EPC = new byte[length];
                                for (int ii = 0; ii < length; ii++)         //epc值
                                {
                                    temp.EPC[ii] = Frame_buffer[j].Data[data_po++];
                                    temp.EPCstring += temp.EPC[ii].ToString("X2");//epc的id号
                                }

                                //PCstring
                                temp.PCstring = temp.PC[0].ToString("X2") + temp.PC[1].ToString("X2");
                                temp.Time = Frame_buffer[j].Time;
                                int liststate = 0;
                                //listview
                                foreach (TagInfo listed in value)
                                {
                                    if (listed.EPCstring == temp.EPCstring)
                                    {
                                        listed.Count += temp.Count;
                                        if (listed.RSSI < temp.RSSI)
                                        {
                                            listed.RSSI = temp.RSSI;
                                            listed.Antana = temp.Antana;
                                        }
                                        listed.Time = temp.Time;
                                        liststate = 1;
                                    }
                                }

                                if (liststate == 0)
                                {
                                    if (string.IsNullOrEmpty(temp.EPCstring))
                                    {

                                    }
                                    else
                                    {
                                        value.Add(temp);
                                    }
                                }
                            }
                            #endregion
                        }
                        Frame_buffer.RemoveAt(j);
                    }
                }
                Delay(1);
                i = (int)DateTime.Now.Subtract(time1).TotalMilliseconds;
            }
            return value;
            #endregion
        }

        /// <summary>
        /// Writes tag memory with command 3. The frame is header, length, code, time (2), access
        /// password (4), filter bank, bit address (4), bit count, mask bytes, write bank, word
        /// address (4), word count, data bytes, checksum and end, so its size is 16 + filter + 6 +
        /// data + 2. A 12-byte filter and 4 data bytes give 40 bytes with length byte 34. The wait
        /// is time + 100 polls.
        /// </summary>
        public bool TagWrite(byte[] AccessPassword, SelectPlan select, WritePlan write, int time)        //标签写数据
        {
            StatusCode = 255;
            if (time < 0) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            int accesspasswordlength = AccessPassword.Length;//返回访问密码长度
            // The password must be exactly four bytes. A null password, filter or plan throws
            // rather than returning false.
            if (accesspasswordlength != 4) return false;

            #region
            int Selectlength = select.Data.Length;//筛选数据
            int Writelength = write.Data.Length;//带写入的数据

            int arrlength = 16 + Selectlength + 6 + Writelength + 2;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            // arrlength - 6 leaves out the header (2), the length byte, the command code, the
            // checksum and the end byte. It is a single byte, so filter and data together must
            // stay small enough to fit.
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 3;                  //命令码---标签数据写存储器
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff);   //延时时间，无延时为0
            // Password bytes go out in array order.
            command[cloum++] = AccessPassword[0];       //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---EPC
            command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---96

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            // The write bank and the four-byte word address come straight from the WritePlan, in
            // array order.
            command[cloum++] = write.Bank;    //写存储区域
            command[cloum++] = write.WordAddress[0];//字起始地址
            command[cloum++] = write.WordAddress[1];
            command[cloum++] = write.WordAddress[2];
            command[cloum++] = write.WordAddress[3];
            // WordLength is sent as given and is not derived from write.Data.Length, so the caller
            // must keep the two consistent.
            command[cloum++] = write.WordLength;    //写字长度

            for (int j = 0; j < Writelength; j++)
            {
                command[cloum++] = write.Data[j];
            }
            {
                command[cloum] = 0;   //校验位
                // The checksum covers everything from the length byte to the last data byte; cloum
                // already points at the checksum slot.
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            // time + 100 passes of about a millisecond each.
            int i = time + 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 3)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Reads tag memory with command 4. It uses TagWrite's header and filter layout followed by
        /// the read bank, a 4-byte word address and the word count, so the frame is 16 + filter + 8
        /// bytes. On success it returns the Data[2] payload bytes starting at Data[5]. An empty
        /// array means failure, and StatusCode tells a device refusal from a timeout (255).
        /// </summary>
        public byte[] TagRead(byte[] AccessPassword, SelectPlan select, ReadPlan read, int time)          //标签读数据
        {
            StatusCode = 255;
            if (time < 0) return new byte[0];
            if (Connect_Lable == 0) return new byte[0];           //如果设备没有被连接返回空
            int accesspasswordlength = AccessPassword.Length;
            if (accesspasswordlength != 4) return new byte[0];

            #region
            int Selectlength = select.Data.Length;
            // 16 fixed bytes, the filter, then 6 read fields plus checksum and end.
            int arrlength = 16 + Selectlength + 8;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 4;                  //命令码---标签数据块读存储器
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff); //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];   //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---EPC
            command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---96

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            command[cloum++] = read.Bank;  //读存储区域
            command[cloum++] = read.WordAddress[0];//字起始位置---0x00000000
            command[cloum++] = read.WordAddress[1];
            command[cloum++] = read.WordAddress[2];
            command[cloum++] = read.WordAddress[3];
            command[cloum++] = read.WordLength;    //读字长度---0X06

            {
                command[cloum] = 0;   //校验位
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = time + 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 4)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            // The size comes from the reply's length byte, so the result follows
                            // what the device sent, not read.WordLength.
                            int MsgLength = Frame_buffer[j].Data[2];
                            byte[] value = new byte[MsgLength];
                            for (int ii = 0; ii < MsgLength; ii++)
                            {
                                value[ii] = Frame_buffer[j].Data[ii + 5];
                            }
                            Frame_buffer.RemoveAt(j);
                            return value;
                            #endregion
                        }
                        else
                        {
                            // A refusal also returns an empty array; StatusCode carries the
                            // device's code.
                            Frame_buffer.RemoveAt(j);
                            return new byte[0];
                        }
                    }
                }
                Delay(1);
            }
            return new byte[0];
            #endregion
        }

        /// <summary>
        /// Locks tag memory with command 5: the common header and filter followed by exactly three
        /// lock bytes, 16 + filter + 5 bytes in all. The three bytes are passed through unchanged.
        /// </summary>
        public bool TagLock(byte[] AccessPassword, SelectPlan select, byte[] LockParameter, int time)     //标签锁数据
        {
            StatusCode = 255;
            if (time < 0) return false;
            // Exactly three lock bytes are required; a null array throws.
            if (LockParameter.Length != 3) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            int accesspasswordlength = AccessPassword.Length;//返回访问密码长度
            if (accesspasswordlength != 4) return false;

            #region
            int Selectlength = select.Data.Length;
            // 16 fixed bytes, the filter, three lock bytes, checksum and end.
            int arrlength = 16 + Selectlength + 5;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 5;                  //命令码---标签数据锁存储器
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff); //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];   //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---EPC
            command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---96

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            command[cloum++] = LockParameter[0];  //上锁属性值
            command[cloum++] = LockParameter[1];
            command[cloum++] = LockParameter[2];

            {
                command[cloum] = 0;   //校验位
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = time + 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 5)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Kills a tag with command 6. The four-byte password slot carries KillPassword and the
        /// filter follows, making 16 + filter + 2 bytes in all.
        /// </summary>
        public bool TagKill(byte[] KillPassword, SelectPlan select, int time)          //标签销毁数据
        {
            StatusCode = 255;
            if (time < 0) return false;
            // The kill password must be four bytes; this check runs before the connection test.
            if (KillPassword.Length != 4) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            int Selectlength = select.Data.Length;//筛选的字段
            // No plan fields follow the filter, so only the checksum and end byte are added.
            int arrlength = 16 + Selectlength + 2;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 6;                  //命令码---标签数据杀死
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff); //延时时间，无延时为0
            command[cloum++] = KillPassword[0];         //访问密码---0X00000000
            command[cloum++] = KillPassword[1];
            command[cloum++] = KillPassword[2];
            command[cloum++] = KillPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---TID
            command[cloum++] = select.BitAddress[0];    //筛选起始位置---0X00000000
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---64

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            {
                command[cloum] = 0;   //校验位
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = time + 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 6)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }

            return false;
            #endregion
        }

        /// <summary>
        /// Block write with command 7. The frame uses exactly the layout TagWrite builds, with only
        /// the command code changed, and the reply is matched on code 7.
        /// </summary>
        public bool TagBlockWrite(byte[] AccessPassword, SelectPlan select, WritePlan write, int time)     //标签数据块写入
        {
            StatusCode = 255;
            if (time < 0) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            int accesspasswordlength = AccessPassword.Length;//返回访问密码长度
            if (accesspasswordlength != 4) return false;

            #region
            {
                int Selectlength = select.Data.Length;
                int Writelength = write.Data.Length;

                int arrlength = 16 + Selectlength + 6 + Writelength + 2;
                byte[] command = new byte[arrlength];
                int cloum = 0;
                command[cloum++] = 170;
                command[cloum++] = 85;
                command[cloum++] = (byte)(arrlength - 6);     //帧长度
                // This byte is the only difference from TagWrite's frame.
                command[cloum++] = 7;                  //命令码---标签数据块写入
                command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
                command[cloum++] = (byte)(time & 0xff); //延时时间，无延时为0
                command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
                command[cloum++] = AccessPassword[1];
                command[cloum++] = AccessPassword[2];
                command[cloum++] = AccessPassword[3];
                command[cloum++] = select.Bank;           //筛选存储区域---EPC
                command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
                command[cloum++] = select.BitAddress[1];
                command[cloum++] = select.BitAddress[2];
                command[cloum++] = select.BitAddress[3];
                command[cloum++] = select.BitLength;        //筛选比特数---96
                for (int j = 0; j < Selectlength; j++)
                {
                    command[cloum++] = select.Data[j];
                }
                command[cloum++] = write.Bank;  //写存储区域
                command[cloum++] = write.WordAddress[0];//字起始地址
                command[cloum++] = write.WordAddress[1];
                command[cloum++] = write.WordAddress[2];
                command[cloum++] = write.WordAddress[3];
                command[cloum++] = write.WordLength;    //写字长度
                for (int j = 0; j < Writelength; j++)
                {
                    command[cloum++] = write.Data[j];
                }
                {
                    command[cloum] = 0;   //校验位
                    for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

                }
                cloum++;
                command[cloum] = 0x0D;   //结束字符0x0D

                DataSend(command, 0, command.Length);  //数据发送
                FrameTimeOutClear(5000);
                Delay(10);
                int i = time + 100;
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 7)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                Frame_buffer.RemoveAt(j);
                                return true;
                            }
                            else
                            {
                                Frame_buffer.RemoveAt(j);
                                return false;
                            }
                        }
                    }
                    Delay(1);
                }
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Block erase with command 8. The frame is the header and filter, then the erase bank, a
        /// 4-byte word address and the word count, with no data bytes, like TagRead's layout.
        /// </summary>
        public bool TagBlockErase(byte[] AccessPassword, SelectPlan select, ErasePlan erase, int time)      //标签块数据擦除
        {
            StatusCode = 255;
            if (time < 0) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            int accesspasswordlength = AccessPassword.Length;//返回访问密码长度
            if (accesspasswordlength != 4) return false;

            #region
            int Selectlength = select.Data.Length;//选择字段长度

            int arrlength = 16 + Selectlength + 8;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 8;                  //命令码---标签数据块擦除
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff); //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---EPC
            command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---96

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            // The erase fields mirror the read plan's bank, address and count.
            command[cloum++] = erase.Bank;  //擦除存储区域---EPC
            command[cloum++] = erase.WordAddress[0];//起始地址---0X00000001
            command[cloum++] = erase.WordAddress[1];
            command[cloum++] = erase.WordAddress[2];
            command[cloum++] = erase.WordAddress[3];
            command[cloum++] = erase.WordLength;    //比特数---0X03
            {
                command[cloum] = 0;   //校验位
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = time + 100;
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 8)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Starts continuous inventory with 0x11 and a filter, using the same frame layout as the
        /// filtered single read. True only means the device acknowledged the start; this method
        /// collects no tags. TagInfoReceive is the method here that decodes tag reports arriving
        /// without a request.
        /// </summary>
        public bool TagInventoryStart(SelectPlan select, int time)       //标签连续询查
        {
            StatusCode = 255;
            if (time < 0) return false;
            if (Connect_Lable == 0) return false;       //如果设备没有被连接返回空

            #region
            int Selectlength = select.Data.Length;
            // The same size rule as the filtered single read: filter length + 14.
            int arrlength = Selectlength + 14;
            byte[] command = new byte[arrlength];
            command[0] = 170; command[1] = 85;
            command[2] = (byte)(arrlength - 6);     //帧长度
            command[3] = 0x11;                  //命令码---连续标签模式询查
            command[5] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[4] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[6] = select.Bank;                 //存储区域
            command[7] = select.BitAddress[0];        //存储地址
            command[8] = select.BitAddress[1];
            command[9] = select.BitAddress[2];
            command[10] = select.BitAddress[3];
            command[11] = select.BitLength;           //比特数

            for (int j = 0; j < Selectlength; j++)
            {
                command[j + 12] = select.Data[j];
            }
            int jiaoyan_position = arrlength - 2;//校验位所在位置
            command[jiaoyan_position] = 0;   //校验位
            for (int j = 2; j < jiaoyan_position; j++) command[jiaoyan_position] ^= command[j];
            command[arrlength - 1] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            // The acknowledgement wait is a fixed 100 polls, whatever the value of time.
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x11)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Unfiltered start: an 8-byte 0x11 frame carrying only the time.
        /// </summary>
        public bool TagInventoryStart(int time)       //标签连续询查
        {
            StatusCode = 255;
            if (time < 0) return false;
            if (Connect_Lable == 0) return false;       //如果设备没有被连接返回空

            #region
            byte[] command = new byte[8];
            command[0] = 170; command[1] = 85;
            command[2] = 2;                     //帧长度
            command[3] = 0x11;                  //命令码---连续标签模式询查
            command[5] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[4] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[6] = 0;   //校验位
            for (int j = 2; j < 6; j++) command[6] ^= command[j];
            command[7] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x11)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return false;
            #endregion
        }

        public bool TagInventoryStart()       //标签连续询查
        {
            // Passes 0 as the device-side time.
            return TagInventoryStart(0);
        }

        /// <summary>
        /// Stops continuous inventory with 0x12 and a fixed time of zero. It sends up to four
        /// times, each send followed by a wait of about 1000 polls. On a zero-status reply it
        /// clears all of Frame_buffer, discarding any queued tag reports and other replies, and
        /// returns true.
        /// </summary>
        public bool TagInventoryStop()      //停止循环询查
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[8];
            command[0] = 170; command[1] = 85;
            command[2] = 2;     //帧长度
            command[3] = 0x12;  //命令码---停止标签询查
            // The time field is fixed at zero.
            command[4] = 0x00;  //时间
            command[5] = 0x00;
            // 0x10 is the precomputed checksum: 0x02 ^ 0x12 ^ 0x00 ^ 0x00.
            command[6] = 0x10;
            command[7] = 0x0D;  //结束字符0x0D

            int sleep_num = 3;
            int i = 1000;    //等待执行的次数
            // sleep_num-- >= 0 starting at 3 holds for 3, 2, 1 and 0, so the stop frame goes out
            // at most four times.
            while (sleep_num-- >= 0)
            {
                DataSend(command, 0, command.Length);  //数据发送
                FrameTimeOutClear(5000);
                Delay(10);
                i = 1000;    //等待执行的次数
                // About 1000 polls per attempt, so all four attempts together take roughly four
                // seconds at most.
                while (i-- > 0)
                {
                    FrameReceive();
                    for (int j = 0; j < Frame_buffer.Count; j++)
                    {
                        if (Frame_buffer[j].Data[3] == 0x12)
                        {
                            StatusCode = Frame_buffer[j].Data[4];
                            if (Frame_buffer[j].Data[4] == 0x00)
                            {
                                // Clearing the whole queue drops tag reports still waiting, so
                                // collect them with TagInfoReceive before stopping if they are
                                // needed.
                                Frame_buffer.Clear();
                                return true;
                            }
                            else
                            {
                                // A nonzero status also clears the queue, but the loop keeps
                                // waiting and later sends the stop frame again.
                                Frame_buffer.Clear();
                            }
                        }
                    }
                    Delay(1);
                }
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Turns the RF carrier on with 0x20: the time goes in bytes 4 and 5 and 1 goes in byte 6.
        /// Negative time is rejected.
        /// </summary>
        public bool RFsignalStart(int time)        //射频信号开启
        {
            StatusCode = 255;
            if (time < 0) return false;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[9];
            command[0] = 170; command[1] = 85;
            command[2] = 3;     //帧长度
            command[3] = 0x20;  //命令码---打开或关闭射频信号
            command[4] = (byte)((time >> 8) & 0xff); //时间参数高位字节---正数是定时关闭，负数是定时开启
            command[5] = (byte)(time & 0xff);  //时间参数低位字节
            // 1 selects on; RFsignalStop sends 0 in the same position.
            command[6] = 1;
            command[7] = 0;
            for (int j = 2; j < command.Length - 2; j++) command[7] ^= command[j];
            command[8] = 0x0D;  //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x20)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        public bool RFsignalStart()        //射频信号开启
        {
            return RFsignalStart(0);
        }

        /// <summary>
        /// The same 0x20 command with time 0 and byte 6 = 0.
        /// </summary>
        public bool RFsignalStop()         //射频信号关闭
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空

            #region
            byte[] command = new byte[9];
            command[0] = 170; command[1] = 85;
            command[2] = 3;     //帧长度
            command[3] = 0x20;  //命令码---打开或关闭射频信号
            command[4] = 0x00;  //时间参数高位字节---正数是定时关闭，负数是定时开启
            command[5] = 0x00;  //时间参数低位字节
            command[6] = 0;
            // 0x03 ^ 0x20 ^ 0 ^ 0 ^ 0 = 0x23.
            command[7] = (byte)(command[2] ^ command[3] ^ command[4] ^ command[5] ^ command[6]);
            command[8] = 0x0D;  //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            Delay(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0x20)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                Delay(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Starts continuous inventory that also reads memory, command 0xA1. It uses TagRead's
        /// layout with the time bytes fixed at zero. True only acknowledges the start;
        /// TagInfoReceive decodes the 0xA1 tag reports that carry data.
        /// </summary>
        public bool TagInventoryAndDataReadStart(byte[] AccessPassword, SelectPlan select, ReadPlan read)      //标签连续询查（并读取数据
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            if (AccessPassword.Length != 4) return false;

            #region
            int Selectlength = select.Data.Length;
            int arrlength = 16 + Selectlength + 8;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 0xA1;                  //命令码---单个单标签模式询查，读取EPC、TID、data
            // The time bytes are fixed at zero; this form has no time parameter.
            command[cloum++] = 0;         //延时时间，无延时为0
            command[cloum++] = 0;                     //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---EPC
            command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---96

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            command[cloum++] = read.Bank;  //读存储区域
            command[cloum++] = read.WordAddress[0];//字起始位置---0x00000000
            command[cloum++] = read.WordAddress[1];
            command[cloum++] = read.WordAddress[2];
            command[cloum++] = read.WordAddress[3];
            command[cloum++] = read.WordLength;    //读字长度---0X06

            {
                command[cloum] = 0;   //校验位
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0xA1)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Unfiltered form with no filter fields, so the frame is a fixed 18 bytes.
        /// </summary>
        public bool TagInventoryAndDataReadStart(byte[] AccessPassword, ReadPlan read)      //标签连续询查（并读取数据
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            if (AccessPassword.Length != 4) return false;

            #region
            byte[] command = new byte[18];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            // Length 12 covers time (2), password (4) and the six read fields.
            command[cloum++] = (byte)(18 - 6);     //帧长度
            command[cloum++] = 0xA1;                  //命令码---单个单标签模式询查，读取EPC、TID、data
            command[cloum++] = 0;         //延时时间，无延时为0
            command[cloum++] = 0;                     //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = read.Bank;  //读存储区域
            command[cloum++] = read.WordAddress[0];//字起始位置---0x00000000
            command[cloum++] = read.WordAddress[1];
            command[cloum++] = read.WordAddress[2];
            command[cloum++] = read.WordAddress[3];
            command[cloum++] = read.WordLength;    //读字长度---0X06

            command[cloum] = 0;   //校验位
            for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0xA1)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Time-window inventory that also returns memory, command 0xA2. It polls until time
        /// milliseconds have passed since sending, with no margin added. Each record in a 0xA2
        /// frame is the usual count, RSSI, antenna, PC and EPC, followed by a 16-bit big-endian
        /// data length in bits and then the data bytes. Records are merged by EPC as in
        /// TagTimeSpanInventory, and the merged entry keeps the Data of the first record seen for
        /// that EPC.
        /// </summary>
        public List<TagInfo> TagTimeSpanInventoryAndDataRead(byte[] AccessPassword, SelectPlan select, ReadPlan read, int time)        //时间片内的多标签询查并读数据
        {
            StatusCode = 255;
            List<TagInfo> value = new List<TagInfo>(1024);
            if (Connect_Lable == 0) return value;            //如果设备没有被连接返回空
            if (time < 0) return value;
            if (AccessPassword.Length != 4) return value;

            #region
            int Selectlength = select.Data.Length;
            int arrlength = 16 + Selectlength + 8;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 0xA2;                  //命令码---多标签模式询查，读取EPC、TID、data
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---EPC
            command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---96

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            command[cloum++] = read.Bank;  //读存储区域
            command[cloum++] = read.WordAddress[0];//字起始位置---0x00000000
            command[cloum++] = read.WordAddress[1];
            command[cloum++] = read.WordAddress[2];
            command[cloum++] = read.WordAddress[3];
            command[cloum++] = read.WordLength;    //读字长度---0X06

            {
                command[cloum] = 0;   //校验位
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            DateTime time1 = DateTime.Now;
            FrameTimeOutClear(5000);
            Delay(10);

            int i = 0;
            // Unlike TagTimeSpanInventory, no margin is added to time.
            while (i <= time)
            {
                FrameReceive();
                for (int j = Frame_buffer.Count - 1; j >= 0; j--)
                {
                    if (Frame_buffer[j].Data[3] == 0xA2)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            int num = Frame_buffer[j].Data[5];
                            cloum = 6;
                            for (int i1 = 0; i1 < num; i1++)
                            {
                                TagInfo temp = new TagInfo();

                                //循环次数
                                temp.Count = Frame_buffer[j].Data[cloum++];

                                //rssi的值
                                temp.RSSI = Frame_buffer[j].Data[cloum++];
                                if (temp.RSSI > 0x7f) temp.RSSI -= 0x100;  //防止溢出

                                //天线号
                                temp.Antana = Frame_buffer[j].Data[cloum++];

                                //0x30
                                temp.PC[0] = Frame_buffer[j].Data[cloum++];

                                //0x00
                                temp.PC[1] = Frame_buffer[j].Data[cloum++];

                                int length = (temp.PC[0] >> 3) * 2;
                                temp.EPC = new byte[length];
                                for (int ii = 0; ii < length; ii++)           //epc值
                                {
                                    temp.EPC[ii] = Frame_buffer[j].Data[cloum++];
                                    temp.EPCstring += temp.EPC[ii].ToString("X2");//epc的id号
                                }

                                //PCstring
                                temp.PCstring = temp.PC[0].ToString("X2") + temp.PC[1].ToString("X2");

                                // The data length is in bits, high byte first.
                                int length1 = Frame_buffer[j].Data[cloum++] << 8;
                                length1 += Frame_buffer[j].Data[cloum++];
                                // Bits become bytes: 0x0060 = 96 bits gives 96 >> 3 = 12 bytes,
                                // and any leftover bits are dropped.
                                length1 >>= 3;

                                temp.Data = new byte[length1];
                                for (int ii = 0; ii < length1; ii++)         //data值
                                {
                                    temp.Data[ii] = Frame_buffer[j].Data[cloum++];

                                }

                                temp.Time = Frame_buffer[j].Time;

                                int liststate = 0;
                                //listview
                                foreach (TagInfo listed in value)
                                {
                                    if (listed.EPCstring == temp.EPCstring)
                                    {
                                        listed.Count += temp.Count;
                                        if (listed.RSSI < temp.RSSI)
                                        {
                                            listed.RSSI = temp.RSSI;
                                            listed.Antana = temp.Antana;
                                        }
                                        listed.Time = temp.Time;
                                        liststate = 1;
                                    }
                                }

                                if (liststate == 0)
                                {
                                    if (string.IsNullOrEmpty(temp.EPCstring))
                                    {

                                    }
                                    else
                                    {
                                        value.Add(temp);
                                    }
                                }
                            }
                            // Removal happens in both branches, so every 0xA2 frame leaves the
                            // queue once seen.
                            Frame_buffer.RemoveAt(j);
                            #endregion
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                        }
                    }
                }
                Delay(1);
                i = (int)DateTime.Now.Subtract(time1).TotalMilliseconds;
            }
            return value;
            #endregion
        }

        /// <summary>
        /// Unfiltered 0xA2 form: the fixed 18-byte frame with the time in bytes 4 and 5, and the
        /// same collection loop.
        /// </summary>
        public List<TagInfo> TagTimeSpanInventoryAndDataRead(byte[] AccessPassword, ReadPlan read, int time)        //时间片内的多标签询查并读数据
        {
            StatusCode = 255;
            List<TagInfo> value = new List<TagInfo>(1024);
            if (Connect_Lable == 0) return value;            //如果设备没有被连接返回空
            if (time < 0) return value;
            if (AccessPassword.Length != 4) return value;

            #region
            byte[] command = new byte[18];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(18 - 6);     //帧长度
            command[cloum++] = 0xA2;                  //命令码---多标签模式询查，读取EPC、TID、data
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = read.Bank;  //读存储区域
            command[cloum++] = read.WordAddress[0];//字起始位置---0x00000000
            command[cloum++] = read.WordAddress[1];
            command[cloum++] = read.WordAddress[2];
            command[cloum++] = read.WordAddress[3];
            command[cloum++] = read.WordLength;    //读字长度---0X06

            command[cloum] = 0;   //校验位
            for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            DateTime time1 = DateTime.Now;
            FrameTimeOutClear(5000);
            Delay(10);

            // The same window rule: time milliseconds with no margin.
            int i = 0;
            while (i <= time)
            {
                FrameReceive();
                for (int j = Frame_buffer.Count - 1; j >= 0; j--)
                {
                    if (Frame_buffer[j].Data[3] == 0xA2)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            int num = Frame_buffer[j].Data[5];
                            cloum = 6;
                            for (int i1 = 0; i1 < num; i1++)
                            {
                                TagInfo temp = new TagInfo();

                                //循环次数
                                temp.Count = Frame_buffer[j].Data[cloum++];

                                //rssi的值
                                temp.RSSI = Frame_buffer[j].Data[cloum++];
                                if (temp.RSSI > 0x7f) temp.RSSI -= 0x100;  //防止溢出

                                //天线号
                                temp.Antana = Frame_buffer[j].Data[cloum++];

                                //0x30
                                temp.PC[0] = Frame_buffer[j].Data[cloum++];

                                //0x00
                                temp.PC[1] = Frame_buffer[j].Data[cloum++];

                                int length = (temp.PC[0] >> 3) * 2;
                                temp.EPC = new byte[length];
                                for (int ii = 0; ii < length; ii++)         //epc值
                                {
                                    temp.EPC[ii] = Frame_buffer[j].Data[cloum++];
                                    temp.EPCstring += temp.EPC[ii].ToString("X2");//epc的id号

                                }

                                //PCstring
                                temp.PCstring = temp.PC[0].ToString("X2") + temp.PC[1].ToString("X2");

                                int length1 = Frame_buffer[j].Data[cloum++] << 8;
                                length1 += Frame_buffer[j].Data[cloum++];
                                length1 >>= 3;

                                temp.Data = new byte[length1];
                                for (int ii = 0; ii < length1; ii++)         //data值
                                {
                                    temp.Data[ii] = Frame_buffer[j].Data[cloum++];

                                }

                                temp.Time = Frame_buffer[j].Time;

                                int liststate = 0;
                                //listview
                                foreach (TagInfo listed in value)
                                {
                                    if (listed.EPCstring == temp.EPCstring)
                                    {
                                        listed.Count += temp.Count;
                                        if (listed.RSSI < temp.RSSI)
                                        {
                                            listed.RSSI = temp.RSSI;
                                            listed.Antana = temp.Antana;
                                        }
                                        listed.Time = temp.Time;
                                        liststate = 1;
                                    }
                                }

                                if (liststate == 0)
                                {
                                    if (string.IsNullOrEmpty(temp.EPCstring))
                                    {

                                    }
                                    else
                                    {
                                        value.Add(temp);
                                    }
                                }
                            }
                            Frame_buffer.RemoveAt(j);
                            #endregion
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                        }
                    }
                }
                Delay(1);
                i = (int)DateTime.Now.Subtract(time1).TotalMilliseconds;
            }
            return value;
            #endregion
        }

        /// <summary>
        /// Starts continuous inventory that writes each tag, command 0xA3, using TagWrite's layout
        /// with zero time. TagInfoReceive also claims 0xA3 frames as single-tag reports, so
        /// whichever method polls first takes such a frame.
        /// </summary>
        public bool TagInventoryAndDataWriteStart(byte[] AccessPassword, SelectPlan select, WritePlan write)       //标签连续询查（并写数据
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            if (AccessPassword.Length != 4) return false;

            #region
            int Selectlength = select.Data.Length;
            int Writelength = write.Data.Length;

            // The same size as TagWrite's frame.
            int arrlength = 16 + Selectlength + 6 + Writelength + 2;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 0xA3;                  //命令码---单个单标签模式询查，写EPC、TID、data
            command[cloum++] = 0;         //延时时间，无延时为0
            command[cloum++] = 0;                     //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---EPC
            command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---96

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            command[cloum++] = write.Bank;    //写存储区域
            command[cloum++] = write.WordAddress[0];//字起始地址
            command[cloum++] = write.WordAddress[1];
            command[cloum++] = write.WordAddress[2];
            command[cloum++] = write.WordAddress[3];
            command[cloum++] = write.WordLength;    //写字长度

            for (int j = 0; j < Writelength; j++)
            {
                command[cloum++] = write.Data[j];
            }
            {
                command[cloum] = 0;   //校验位
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0xA3)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Unfiltered form: the write fields follow the password directly.
        /// </summary>
        public bool TagInventoryAndDataWriteStart(byte[] AccessPassword, WritePlan write)       //标签连续询查（并写数据
        {
            StatusCode = 255;
            if (Connect_Lable == 0) return false;           //如果设备没有被连接返回空
            if (AccessPassword.Length != 4) return false;

            #region
            int Writelength = write.Data.Length;

            // 16 fixed bytes, the data, checksum and end; no filter.
            int arrlength = 16 + Writelength + 2;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 0xA3;                  //命令码---单个单标签模式询查，写EPC、TID、data
            command[cloum++] = 0;         //延时时间，无延时为0
            command[cloum++] = 0;                     //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = write.Bank;    //写存储区域
            command[cloum++] = write.WordAddress[0];//字起始地址
            command[cloum++] = write.WordAddress[1];
            command[cloum++] = write.WordAddress[2];
            command[cloum++] = write.WordAddress[3];
            command[cloum++] = write.WordLength;    //写字长度
            for (int j = 0; j < Writelength; j++)
            {
                command[cloum++] = write.Data[j];
            }
            {
                command[cloum] = 0;   //校验位
                for (int j = 2; j < cloum; j++) command[cloum] ^= command[j];

            }
            cloum++;
            command[cloum] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            FrameTimeOutClear(5000);
            System.Threading.Thread.Sleep(10);
            int i = 100;    //等待执行的次数
            while (i-- > 0)
            {
                FrameReceive();
                for (int j = 0; j < Frame_buffer.Count; j++)
                {
                    if (Frame_buffer[j].Data[3] == 0xA3)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            Frame_buffer.RemoveAt(j);
                            return true;
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                            return false;
                        }
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Time-window inventory with writing, command 0xA4, with the filter and then the write
        /// fields. Reply records have the same shape as the plain inventory, with no data field,
        /// and are merged the same way. The loop runs until time milliseconds have passed.
        /// </summary>
        public List<TagInfo> TagTimeSpanInventoryAndDataWrite(byte[] AccessPassword, SelectPlan select, WritePlan write, int time)       //时间片内的多标签询查并写数据
        {
            StatusCode = 255;
            List<TagInfo> value = new List<TagInfo>(1024);
            if (Connect_Lable == 0) return value;            //如果设备没有被连接返回空
            if (time < 0) return value;
            if (AccessPassword.Length != 4) return value;

            #region
            int Selectlength = select.Data.Length;
            int Writelength = write.Data.Length;

            // TagWrite's layout, with code 0xA4 and the window time in bytes 4 and 5.
            int arrlength = 16 + Selectlength + 6 + Writelength + 2;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 0xA4;                  //命令码---多标签模式询查，读取EPC、TID、data
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = select.Bank;           //筛选存储区域---EPC
            command[cloum++] = select.BitAddress[0];    //筛选起始地址---0X00000020
            command[cloum++] = select.BitAddress[1];
            command[cloum++] = select.BitAddress[2];
            command[cloum++] = select.BitAddress[3];
            command[cloum++] = select.BitLength;        //筛选比特数---96

            for (int j = 0; j < Selectlength; j++)
            {
                command[cloum++] = select.Data[j];
            }
            command[cloum++] = write.Bank;    //写存储区域
            command[cloum++] = write.WordAddress[0];//字起始地址
            command[cloum++] = write.WordAddress[1];
            command[cloum++] = write.WordAddress[2];
            command[cloum++] = write.WordAddress[3];
            command[cloum++] = write.WordLength;    //写字长度

            for (int j = 0; j < Writelength; j++)
            {
                command[cloum++] = write.Data[j];
            }
            // The checksum slot is found from arrlength here rather than cloum; both point at the
            // same byte.
            int jiaoyan_position = arrlength - 2;//校验位所在位置
            command[jiaoyan_position] = 0;   //校验位
            for (int j = 2; j < jiaoyan_position; j++) command[jiaoyan_position] ^= command[j];
            command[arrlength - 1] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            DateTime time1 = DateTime.Now;
            FrameTimeOutClear(5000);
            Delay(10);

            int i = 0;
            while (i <= time)
            {
                FrameReceive();
                for (int j = Frame_buffer.Count - 1; j >= 0; j--)
                {
                    if (Frame_buffer[j].Data[3] == 0xA4)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            // 0xA4 records carry no data field, so they parse exactly like the
                            // plain inventory records.
                            int num = Frame_buffer[j].Data[5];
                            cloum = 6;
                            for (int i1 = 0; i1 < num; i1++)
                            {
                                TagInfo temp = new TagInfo();
                                //循环次数
                                temp.Count = Frame_buffer[j].Data[cloum++];

                                //rssi的值
                                temp.RSSI = Frame_buffer[j].Data[cloum++];
                                if (temp.RSSI > 0x7f) temp.RSSI -= 0x100;  //防止溢出

                                //天线号
                                temp.Antana = Frame_buffer[j].Data[cloum++];

                                //0x30
                                temp.PC[0] = Frame_buffer[j].Data[cloum++];

                                //0x00
                                temp.PC[1] = Frame_buffer[j].Data[cloum++];

                                int length = (temp.PC[0] >> 3) * 2;
                                temp.EPC = new byte[length];
                                for (int ii = 0; ii < length; ii++)         //epc值
                                {
                                    temp.EPC[ii] = Frame_buffer[j].Data[cloum++];
                                    temp.EPCstring += temp.EPC[ii].ToString("X2");//epc的id号

                                }

                                //PCstring
                                temp.PCstring = temp.PC[0].ToString("X2") + temp.PC[1].ToString("X2");
                                temp.Time = Frame_buffer[j].Time;
                                int liststate = 0;
                                //listview
                                foreach (TagInfo listed in value)
                                {
                                    if (listed.EPCstring == temp.EPCstring)
                                    {
                                        listed.Count += temp.Count;
                                        if (listed.RSSI < temp.RSSI)
                                        {
                                            listed.RSSI = temp.RSSI;
                                            listed.Antana = temp.Antana;
                                        }
                                        listed.Time = temp.Time;
                                        liststate = 1;
                                    }
                                }

                                if (liststate == 0)
                                {
                                    if (string.IsNullOrEmpty(temp.EPCstring))
                                    {

                                    }
                                    else
                                    {
                                        value.Add(temp);
                                    }
                                }
                            }
                            Frame_buffer.RemoveAt(j);
                            #endregion
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                        }
                    }
                }
                Delay(1);
                i = (int)DateTime.Now.Subtract(time1).TotalMilliseconds;
            }
            return value;
            #endregion
        }

        /// <summary>
        /// Unfiltered 0xA4 form with the same collection loop.
        /// </summary>
        public List<TagInfo> TagTimeSpanInventoryAndDataWrite(byte[] AccessPassword, WritePlan write, int time)       //时间片内的多标签询查并写数据
        {
            StatusCode = 255;
            List<TagInfo> value = new List<TagInfo>(1024);
            if (Connect_Lable == 0) return value;            //如果设备没有被连接返回空
            if (time < 0) return value;
            if (AccessPassword.Length != 4) return value;

            #region
            int Writelength = write.Data.Length;

            // No filter: 16 + data + 2 bytes.
            int arrlength = 16 + Writelength + 2;
            byte[] command = new byte[arrlength];
            int cloum = 0;
            command[cloum++] = 170;
            command[cloum++] = 85;
            command[cloum++] = (byte)(arrlength - 6);     //帧长度
            command[cloum++] = 0xA4;                  //命令码---多标签模式询查，读取EPC、TID、data
            command[cloum++] = (byte)((time >> 8) & 0xff); //延时时间，无延时为0
            command[cloum++] = (byte)(time & 0xff);   //延时时间，无延时为0
            command[cloum++] = AccessPassword[0];         //访问密码---0X00000000
            command[cloum++] = AccessPassword[1];
            command[cloum++] = AccessPassword[2];
            command[cloum++] = AccessPassword[3];
            command[cloum++] = write.Bank;    //写存储区域
            command[cloum++] = write.WordAddress[0];//字起始地址
            command[cloum++] = write.WordAddress[1];
            command[cloum++] = write.WordAddress[2];
            command[cloum++] = write.WordAddress[3];
            command[cloum++] = write.WordLength;    //写字长度

            for (int j = 0; j < Writelength; j++)
            {
                command[cloum++] = write.Data[j];
            }
            int jiaoyan_position = arrlength - 2;//校验位所在位置
            command[jiaoyan_position] = 0;   //校验位
            for (int j = 2; j < jiaoyan_position; j++) command[jiaoyan_position] ^= command[j];
            command[arrlength - 1] = 0x0D;   //结束字符0x0D

            DataSend(command, 0, command.Length);  //数据发送
            DateTime time1 = DateTime.Now;
            FrameTimeOutClear(5000);
            Delay(10);

            int i = 0;
            while (i <= time)
            {
                FrameReceive();
                for (int j = Frame_buffer.Count - 1; j >= 0; j--)
                {
                    if (Frame_buffer[j].Data[3] == 0xA4)
                    {
                        StatusCode = Frame_buffer[j].Data[4];
                        if (Frame_buffer[j].Data[4] == 0x00)
                        {
                            #region
                            int num = Frame_buffer[j].Data[5];
                            cloum = 6;
                            for (int i1 = 0; i1 < num; i1++)
                            {
                                TagInfo temp = new TagInfo();

                                //循环次数
                                temp.Count = Frame_buffer[j].Data[cloum++];

                                //rssi的值
                                temp.RSSI = Frame_buffer[j].Data[cloum++];
                                if (temp.RSSI > 0x7f) temp.RSSI -= 0x100;  //防止溢出

                                //天线号
                                temp.Antana = Frame_buffer[j].Data[cloum++];

                                //0x30
                                temp.PC[0] = Frame_buffer[j].Data[cloum++];

                                //0x00
                                temp.PC[1] = Frame_buffer[j].Data[cloum++];

                                int length = (temp.PC[0] >> 3) * 2;
                                temp.EPC = new byte[length];
                                for (int ii = 0; ii < length; ii++)         //epc值
                                {
                                    temp.EPC[ii] = Frame_buffer[j].Data[cloum++];
                                    temp.EPCstring += temp.EPC[ii].ToString("X2");//epc的id号

                                }

                                //PCstring
                                temp.PCstring = temp.PC[0].ToString("X2") + temp.PC[1].ToString("X2");
                                temp.Time = Frame_buffer[j].Time;
                                int liststate = 0;
                                //listview
                                foreach (TagInfo listed in value)
                                {
                                    if (listed.EPCstring == temp.EPCstring)
                                    {
                                        listed.Count += temp.Count;
                                        if (listed.RSSI < temp.RSSI)
                                        {
                                            listed.RSSI = temp.RSSI;
                                            listed.Antana = temp.Antana;
                                        }
                                        listed.Time = temp.Time;
                                        liststate = 1;
                                    }
                                }

                                if (liststate == 0)
                                {
                                    if (string.IsNullOrEmpty(temp.EPCstring))
                                    {

                                    }
                                    else
                                    {
                                        value.Add(temp);
                                    }
                                }
                            }
                            Frame_buffer.RemoveAt(j);
                            #endregion
                        }
                        else
                        {
                            Frame_buffer.RemoveAt(j);
                        }
                    }
                }
                Delay(1);
                i = (int)DateTime.Now.Subtract(time1).TotalMilliseconds;
            }
            return value;
            #endregion
        }

        /// <summary>
        /// The single output path for every framed command. Serial writes go straight to the port,
        /// and any exception propagates to the caller. Socket sends are wrapped, so their errors
        /// are swallowed. With Connect_Lable 0, a closed port or a disconnected socket, nothing is
        /// sent and nothing reports it, so the caller only sees a timeout.
        /// </summary>
        private void DataSend(byte[] buffer, int offset, int count)
        {
            // Serial: written only while the port is open.
            if (Connect_Lable == 1)
                if (COM.IsOpen)
                    COM.Write(buffer, offset, count);

            if (Connect_Lable == 2)
            {
                // Socket: skipped when there is no socket or it is not connected.
                if (ClientSocket != null && ClientSocket.Connected == true) 
                {
                    try
                    {
                        ClientSocket.Send(buffer, offset, count, SocketFlags.None); //对设备发送的信息
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Non-blocking collector for tag reports sent during continuous inventory. It does one
        /// FrameReceive pass, then walks the queued frames newest first. Codes 0x01 and 0xA3 are
        /// single-tag reports whose EPC size comes from the frame length; 0xA1 reports also carry
        /// data sized as in the time-window reads; 0x7F frames are discarded. Reports merge only
        /// when both EPC and antenna match, and other codes are left queued. At most 1024 entries
        /// are returned per call, and the rest wait for the next call.
        /// </summary>
        public List<TagInfo> TagInfoReceive()      //接收实时上传的数据
        {
            StatusCode = 255;
            List<TagInfo> value = new List<TagInfo>(1024);
            // Stale frames are dropped before the connection check, so this step runs even while
            // disconnected.
            FrameTimeOutClear(5000);
            if (Connect_Lable == 0) return value;           //如果设备没有被连接返回空
            FrameReceive();
            // Walking newest first keeps indexes valid as frames are removed.
            for (int j = Frame_buffer.Count - 1; j >= 0; j--)
            {
                // Checked before each frame, so once 1024 entries exist the remaining frames stay
                // queued for the next call.
                if (value.Count >= 1024) return value;

                if (Frame_buffer[j].Data[3] == 0x01 | Frame_buffer[j].Data[3] == 0xA3)
                {
                    StatusCode = Frame_buffer[j].Data[4];
                    if (Frame_buffer[j].Data[4] == 0x00)
                    {
                        #region
                        TagInfo temp = new TagInfo();
                        temp.Count = Frame_buffer[j].Data[5];      //循环次数
                        temp.RSSI = Frame_buffer[j].Data[6];      //rssi的值
                        if (temp.RSSI > 0x7f) temp.RSSI -= 0x100;  //防止溢出
                        temp.Antana = Frame_buffer[j].Data[7];     //天线号
                        temp.PC[0] = Frame_buffer[j].Data[8];      //0x30
                        temp.PC[1] = Frame_buffer[j].Data[9];     //0x00
                        // The payload after the status is count, RSSI, antenna and two PC bytes (5
                        // bytes), so the EPC is Data[2] - 5 bytes. A length byte of 17 gives a
                        // 12-byte EPC starting at Data[10].
                        byte[] tmps = new byte[Frame_buffer[j].Data[2] - 5];
                        for (int ii = 0; ii < Frame_buffer[j].Data[2] - 5; ii++)
                        {
                            tmps[ii] = Frame_buffer[j].Data[ii + 10];
                            temp.EPCstring += tmps[ii].ToString("X2");//epc的id号

                        }
                        temp.EPC = tmps;
                        temp.PCstring = temp.PC[0].ToString("X2") + temp.PC[1].ToString("X2");
                        temp.Time = Frame_buffer[j].Time;
                        int liststate = 0;
                        foreach (TagInfo listed in value)
                        {
                            // Keyed on EPC and antenna, so one tag seen on two antennas gives two
                            // entries. Only counts are summed; RSSI and time keep the first
                            // report's values.
                            if (listed.EPCstring == temp.EPCstring && listed.Antana == temp.Antana)
                            {
                                listed.Count += temp.Count;


                                liststate = 1;
                            }
                        }

                        if (liststate == 0)
                        {
                            if (string.IsNullOrEmpty(temp.EPCstring))
                            {

                            }
                            else
                            {
                                value.Add(temp);
                            }
                        }
                        #endregion
                    }
                    // Every 0x01 or 0xA3 frame is removed once seen, whatever its status.
                    Frame_buffer.RemoveAt(j);
                }
                else if (Frame_buffer[j].Data[3] == 0xA1)
                {
                    StatusCode = Frame_buffer[j].Data[4];
                    if (Frame_buffer[j].Data[4] == 0x00)
                    {
                        #region
                        TagInfo temp = new TagInfo();
                        // No record-count byte is read, so the record starts at Data[5].
                        int cloum = 5;
                        //循环次数
                        temp.Count = Frame_buffer[j].Data[cloum++];

                        //rssi的值
                        temp.RSSI = Frame_buffer[j].Data[cloum++];
                        if (temp.RSSI > 0x7f) temp.RSSI -= 0x100;  //防止溢出

                        //天线号
                        temp.Antana = Frame_buffer[j].Data[cloum++];

                        //0x30
                        temp.PC[0] = Frame_buffer[j].Data[cloum++];

                        //0x00
                        temp.PC[1] = Frame_buffer[j].Data[cloum++];

                        // 0xA1 reports size the EPC from the PC byte, not from the frame length.
                        int length = (temp.PC[0] >> 3) * 2;
                        byte[] tmps = new byte[length];
                        for (int ii = 0; ii < length; ii++)           //epc值
                        {
                            tmps[ii] = Frame_buffer[j].Data[cloum++];
                            temp.EPCstring += tmps[ii].ToString("X2");//epc的id号
                        }

                        temp.EPC = tmps;

                        //PCstring
                        temp.PCstring = temp.PC[0].ToString("X2") + temp.PC[1].ToString("X2");

                        // The bit count comes high byte first and is divided by 8 by the shift
                        // below.
                        int length1 = Frame_buffer[j].Data[cloum++] << 8;
                        length1 += Frame_buffer[j].Data[cloum++];
                        length1 >>= 3;

                        byte[] tmps1 = new byte[length1];
                        for (int ii = 0; ii < length1; ii++)         //data值
                        {
                            tmps1[ii] = Frame_buffer[j].Data[cloum++];

                        }

                        temp.Data = tmps1;

                        temp.Time = Frame_buffer[j].Time;
                        int liststate = 0;
                        foreach (TagInfo listed in value)
                        {
                            if (listed.EPCstring == temp.EPCstring && listed.Antana == temp.Antana)
                            {
                                listed.Count += temp.Count;


                                liststate = 1;
                            }
                        }

                        if (liststate == 0)
                        {
                            if (string.IsNullOrEmpty(temp.EPCstring))
                            {

                            }
                            else
                            {
                                value.Add(temp);
                            }
                        }
                        #endregion
                    }
                    Frame_buffer.RemoveAt(j);
                }
                else if (Frame_buffer[j].Data[3] == 0x7F)
                {
                    // 0x7F frames are dropped unread; frames with any other code stay for the
                    // command methods.
                    Frame_buffer.RemoveAt(j);
                }
            }
            return value;
        }

        /// <summary>
        /// Moves available bytes from the active transport into Receive_buffer and cuts out every
        /// complete, valid reply frame. A frame is 0xBB 0xDD and a length L, then L + 4 further
        /// bytes ending in 0x0D, with the byte at index L + 5 equal to the XOR of bytes 2 through L
        /// + 4, for L + 7 bytes in all. Example: BB DD 01 90 00 1E 8F 0D has L = 1 and totals 8
        /// bytes, with checksum 0x01 ^ 0x90 ^ 0x00 ^ 0x1E = 0x8F. Returns the number of frames cut
        /// in this call; any exception gives 0.
        /// </summary>
        public int FrameReceive()     //接收数据并解析出完整的数据帧
        {
            try
            {
                int value = 0;
                if (Connect_Lable == 0) return value;           //如果端口没有被连接返回0
                int buffer_length = 0;
                // Never reads more than the room left under 4096 bytes; the rest stays in the port
                // or socket buffer for a later call.
                int receive_length = 4096 - Receive_buffer.Count;//待接受内存区
                if (Connect_Lable == 1)
                {
                    // Serial: the bytes the driver has already buffered.
                    buffer_length = COM.BytesToRead;
                }
                if (Connect_Lable == 2)
                {
                    // Network: the bytes the socket can return without blocking.
                    buffer_length = ClientSocket.Available;
                }
                if (buffer_length > receive_length) buffer_length = receive_length;
                if (buffer_length == 0) return value;//缓存中没有数据返回0
                byte[] readBuffer = new byte[buffer_length];//新建缓冲区域
                if (Connect_Lable == 1)
                {
                    COM.Read(readBuffer, 0, buffer_length); //读取设备返回的数据
                }
                if (Connect_Lable == 2)
                {
                    ClientSocket.Receive(readBuffer, buffer_length, SocketFlags.None);
                }
                Receive_buffer.AddRange(readBuffer);             //将读入的数据放到缓冲区
                // Fewer than 6 bytes cannot be a frame, and the loop below needs at least 7.
                if (Receive_buffer.Count < 6) return value;                //接受到的数据小于6 返回值是0
                // Seven bytes is the shortest frame (L = 0): header (2), length, command, status,
                // checksum, end.
                while (Receive_buffer.Count >= 7)                       //如果接收到的类型大于等于7个字节
                {
                    // Resynchronisation: anything that does not start with the header, or that
                    // fails the end-byte or checksum test, loses one byte and the scan restarts. A
                    // header pattern inside a broken frame can therefore still be found.
                    if (Receive_buffer[0] == 0xBB && Receive_buffer[1] == 0xDD)
                    {
                        // L = 12 means a 19-byte frame.
                        int msglength = Receive_buffer[2] + 7;                          //数据帧的实际长度
                        // An incomplete frame stops parsing and keeps its bytes for the next call;
                        // frames already cut in this call are still counted.
                        if (msglength > Receive_buffer.Count) return value;             //如果信息字符大于缓冲区的字符数，就返回
                        if (Receive_buffer[msglength - 1] != 0x0D)                    //数据帧结尾不符
                        {
                            Receive_buffer.RemoveAt(0);
                        }
                        else
                        {
                            // XOR of bytes 2 through msglength - 3: the length, command, status
                            // and payload bytes.
                            byte jiaoyan = 0;
                            int jiaoyanwz = msglength - 2;                              //数据帧的校验位
                            for (int i = 2; i < jiaoyanwz; i++)
                            {
                                jiaoyan ^= Receive_buffer[i];
                            }
                            if (Receive_buffer[jiaoyanwz] != jiaoyan)             //数据帧的校验位出错
                            {
                                Receive_buffer.RemoveAt(0);
                            }
                            else
                            {
                                // The frame is copied out only now; its Time stamp is the parse
                                // moment, which FrameTimeOutClear measures against.
                                FrameMessage temp = new FrameMessage();
                                temp.Time = DateTime.Now;
                                for (int i = 0; i < msglength; i++)
                                {
                                    temp.Data.Add(Receive_buffer[i]);//用一个临时变量存储串口读入的帧信息，包括时间和控制码
                                }
                                // Beyond 4096 queued frames, new valid frames are consumed and
                                // counted but not kept.
                                if (Frame_buffer.Count < 4096) Frame_buffer.Add(temp);//帧信息小于4096返回到帧信息文件
                                // The whole frame leaves Receive_buffer, so parsing continues with
                                // the first byte after it.
                                Receive_buffer.RemoveRange(0, msglength);//返回缓冲区之后删除信息帧
                                value++;                                             //信息值加1
                            }
                        }
                    }
                    else
                    {
                        Receive_buffer.RemoveAt(0);//从缓冲区里删除从第1开始的字符
                    }
                }
                return value;
            }
            catch
            {
                // Any transport or parsing exception gives 0; bytes already moved into
                // Receive_buffer stay for the next call.
                return 0;
            }
        }

        /// <summary>
        /// Removes frames whose parse time is more than MilliSecond before now and returns how many
        /// went. Every command calls it with 5000 before polling, so replies left over from earlier
        /// calls expire after five seconds. The index advances only when nothing was removed,
        /// because RemoveAt shifts the next frame into the same slot.
        /// </summary>
        public int FrameTimeOutClear(int MilliSecond)      //获得帧数据中超时的清除数据
        {
            int value = 0;
            // One reference time for the whole pass, so every frame is judged against the same
            // moment.
            DateTime time1 = DateTime.Now;
            int j = Frame_buffer.Count;
            if (j < 1) return value;//没有帧数据时直接返回
            int i = 0;
            while (i < j)
            {
                // Frame age in whole milliseconds; the cast truncates.
                int temp = (int)time1.Subtract(Frame_buffer[i].Time).TotalMilliseconds;
                if (temp > MilliSecond)
                {
                    Frame_buffer.RemoveAt(i);
                    // j shrinks with the list, so the loop bound stays in step with the remaining
                    // count.
                    j--;
                    value++;
                }
                else
                    i++;
            }
            return value;
        }

        /// <summary>
        /// Sends a fixed plain-text command twice, one second apart, after a one-second pause. Over
        /// serial it waits another second and returns true if any byte at all came back, reading
        /// straight from the port so those bytes bypass Receive_buffer. Over the network it drops
        /// the connection, waits ten seconds and reconnects through NetConnect to ip and port,
        /// returning that result.
        /// </summary>
        public bool bootloader(string b, string ip, int port)   //发送bootloader命令使设备进入升级模式
        {
            // Twelve fixed bytes ending in carriage return and line feed, sent outside the 0xAA
            // 0x55 framing.
            byte[] command = new byte[12];
            command[0] = 0x62;
            command[1] = 0x6f;
            command[2] = 0x6f;
            command[3] = 0x74;
            command[4] = 0x6c;
            command[5] = 0x6f;
            command[6] = 0x61;
            command[7] = 0x64;
            command[8] = 0x65;
            command[9] = 0x72;
            command[10] = 0x0D;  //结束符
            command[11] = 0x0A; //换行符

            // One-second pauses before and between the two sends.
            System.Threading.Thread.Sleep(1000);
            DataSend(command, 0, command.Length);
            System.Threading.Thread.Sleep(1000);
            DataSend(command, 0, command.Length);

            if (Connect_Lable == 1)
            {
                System.Threading.Thread.Sleep(1000);
                int m = COM.BytesToRead;
                byte[] readBuffer = new byte[m];
                // Reads only what is already buffered. BytesToRead may be 0, which gives an empty
                // string and false.
                COM.Read(readBuffer, 0, m);
                string s = System.Text.Encoding.ASCII.GetString(readBuffer);
                if (s.Length > 0) return true;
            }
            if (Connect_Lable == 2)
            {
                // The socket is closed and cleared and the label reset, so NetConnect's checks
                // (label 0, socket null) pass and it builds a fresh socket.
                ClientSocket.Close();
                ClientSocket = null;
                Connect_Lable = 0;
                // Waits ten seconds before reconnecting.
                System.Threading.Thread.Sleep(10000);
                return NetConnect(ip, port);
            }
            // Callers without a connection get false after the sends, which DataSend skipped
            // without notice.
            return false;
        }

        /// <summary>
        /// Serial only: writes the given buffer slice twice, 100 ms apart, waits 500 ms, and
        /// returns true if any reply bytes arrived. The reply is read directly from the port. Over
        /// the network, or with no connection, it returns false without sending.
        /// </summary>
        public bool M_bootloader(byte[] buffer, int offset, int count)   //通过串口将bootloader程序下载到设备中
        {
            if (Connect_Lable == 1)
            {
                if (COM.IsOpen)
                    COM.Write(buffer, offset, count);
                // The second write happens only if the port is still open after the 100 ms pause.
                System.Threading.Thread.Sleep(100);
                if (COM.IsOpen)
                {
                    COM.Write(buffer, offset, count);
                    System.Threading.Thread.Sleep(500);
                    // Whatever arrived within the 500 ms is read directly, bypassing
                    // Receive_buffer.
                    int m = COM.BytesToRead;
                    byte[] readBuffer = new byte[m];
                    COM.Read(readBuffer, 0, m);
                    string s = System.Text.Encoding.ASCII.GetString(readBuffer);
                    if (s.Length > 0) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends a fixed plain-text command, waits five seconds, then reads everything buffered on
        /// the active transport and returns true if that text contains b. The reply bytes are taken
        /// straight from the port or socket, so they never reach Receive_buffer.
        /// </summary>
        public bool hexfile(string b)      //hexl文件发送命令以及hex文件
        {
            byte[] command = new byte[9];
            command[0] = 0x68;
            command[1] = 0x65;
            command[2] = 0x78;
            command[3] = 0x66;
            command[4] = 0x69;
            command[5] = 0x6C;
            command[6] = 0x65;
            command[7] = 0x0D;  //回车符
            command[8] = 0x0A;  //换行符

            DataSend(command, 0, command.Length);
            // A fixed five-second wait stands in for any reply polling.
            System.Threading.Thread.Sleep(5000);

            if (Connect_Lable == 1)
            {
                int m = COM.BytesToRead;
                byte[] readBuffer = new byte[m];
                COM.Read(readBuffer, 0, m);
                string s = System.Text.Encoding.ASCII.GetString(readBuffer);
                // A culture-sensitive substring search for b anywhere in the reply.
                if (s.IndexOf(b) >= 0)
                {
                    return true;
                }
                else return false;
            }
            else
            {

                if (Connect_Lable == 2)  //模块升级
                {
                    // Reads only what is already available on the socket at that moment.
                    int m = ClientSocket.Available;
                    byte[] readBuffer = new byte[m];
                    ClientSocket.Receive(readBuffer, m, SocketFlags.None);
                    string s = System.Text.Encoding.ASCII.GetString(readBuffer);
                    if (s.IndexOf(b) >= 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Sends raw bytes through DataSend with no framing, so nothing is sent while disconnected.
        /// </summary>
        public void HEX(byte[] hex_byte)
        {
            DataSend(hex_byte, 0, hex_byte.Length);
        }

        /// <summary>
        /// Non-blocking check for an acknowledgement text. It reads all bytes currently buffered on
        /// the active transport, decodes them as ASCII and looks for send_OK. The bytes read here
        /// are consumed: an acknowledgement arriving after this call must be caught by a later
        /// call, and any text around the match is lost.
        /// </summary>
        public bool HEX_send_OK(string send_OK)
        {
            if (Connect_Lable == 0) return false;
            {
                // m is the number of bytes ready on whichever transport is active.
                int m = 0;
                if (Connect_Lable == 1)
                {
                    m = COM.BytesToRead;
                }
                if (Connect_Lable == 2)
                {
                    m = ClientSocket.Available;
                }
                byte[] readBuffer = new byte[m];
                if (Connect_Lable == 1)
                {
                    COM.Read(readBuffer, 0, m);
                }
                if (Connect_Lable == 2)
                {
                    ClientSocket.Receive(readBuffer, m, SocketFlags.None);
                }
                // ASCII decoding turns any byte above 0x7F into '?', so send_OK must be plain
                // ASCII to match.
                string s = System.Text.Encoding.ASCII.GetString(readBuffer);
                if (s.IndexOf(send_OK, 0) >= 0)
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// Sends a fixed plain-text command and returns true without waiting for or reading any
        /// reply.
        /// </summary>
        public bool reboot()     //重加载代码
        {
            byte[] command = new byte[8];
            command[0] = 0x72;
            command[1] = 0x65;
            command[2] = 0x62;
            command[3] = 0x6f;
            command[4] = 0x6f;
            command[5] = 0x74;
            command[6] = 0x0D;  //回车符
            command[7] = 0x0A; //换行符

            DataSend(command, 0, command.Length);

            // Always true: the outcome is not checked, and with no connection nothing is sent at
            // all.
            return true;
        }

        /// <summary>
        /// Busy-waits by spinning on DateTime.Now until ms have passed, keeping the thread and a
        /// CPU core busy. DateTime.Now has coarse resolution, so the real wait can differ
        /// noticeably from ms. That is why the polling loops' limits are only approximate.
        /// </summary>
        public void Delay(int ms)   //执行指令延时
        {
            System.DateTime lesstime = System.DateTime.Now;
            // The loop body is empty; the condition is evaluated again until the target time
            // passes.
            while (lesstime.AddMilliseconds(ms) > System.DateTime.Now)
            {
            }
        }

        /// <summary>
        /// Decodes a Base64 string and decrypts it with DES, using the UTF-16 bytes of a fixed
        /// string as both key and IV, then reads the plaintext as UTF-16. Invalid Base64 or
        /// ciphertext throws, and nothing is caught here.
        /// </summary>
        public string Decrypt(string str)       //解码
        {
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();

            //获取字节流
            byte[] rgbKey = Encoding.Unicode.GetBytes("XXXX");
            byte[] inputByteArray = Convert.FromBase64String(str);

            MemoryStream ms = new MemoryStream();
            // The same byte array is passed to CreateDecryptor as key and IV.
            CryptoStream cs = new CryptoStream(ms, cryptoProvider.CreateDecryptor(rgbKey, rgbKey), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock processes the last block and strips padding; a wrong key or corrupt
            // input makes it throw.
            cs.FlushFinalBlock();
            // The decrypted bytes are read as UTF-16, the same encoding used for the key string.
            return Encoding.Unicode.GetString(ms.ToArray());
        }

        //返回错误代码
        public string StatusCodeTranslate(bool language, byte StatusCode)
        {
            // Maps a status byte to text: language true gives Chinese descriptions, false gives
            // English constant-style names, and unknown codes fall to a generic default. 0xFF is
            // the value every command presets in StatusCode, so its text covers both no reply and
            // arguments rejected before sending. The parameter hides the StatusCode field, so pass
            // the field in explicitly to translate the last result.
            if (language)
            {
                switch (StatusCode)
                {
                    case 0x00: return "成功";
                    case 0xff: return "通讯或参数异常";
                    case 0x10: return "消息中的数据长度小于或大于消息中的参数数量";
                    case 0x11: return "指令无效";
                    case 0x12: return "指令未执行";
                    case 0x13: return "功率过高";
                    case 0x14: return "频率设置在支持的范围之外";
                    case 0x15: return "参数值无校";
                    case 0x16: return "功率过低";
                    case 0x17: return "错误位数发送";
                    case 0x18: return "超时时间过长";
                    case 0x19: return "命令不支持";
                    case 0x1A: return "波特率无校";
                    case 0x40: return "没有标签返回";
                    case 0x41: return "写通过但锁定失败";
                    case 0x42: return "没有读到数据";
                    case 0x43: return "RF无法打开";
                    case 0x44: return "操作错误";
                    case 0x45: return "协议不支持的命令";
                    case 0x46: return "写数据无校";
                    case 0x47: return "访问地址无校";
                    case 0x48: return "M5e GEN2模块使用此错误";
                    case 0x49: return "数据过大";
                    case 0x4A: return "杀死密码无校";
                    case 0x4B: return "测试失败";
                    case 0x4C: return "杀死标记失败";
                    case 0x4D: return "EPC长度大于最大EPC长度";
                    case 0x4E: return "EPC值无效";
                    case 0x4F: return "无效数据";
                    case 0x51: return "M5e GEN2协议其他错误";
                    case 0x52: return "内存不足";
                    case 0x53: return "M5e GEN2协议存储被锁";
                    case 0x54: return "M5e GEN2协议功率不足";
                    case 0x55: return "M5e GEN2协议非正常错误";
                    case 0x56: return "M5e GEN2协议错误不明";
                    case 0x57: return "校验错误";
                    case 0x70: return "超出指定范围的频率";
                    case 0x71: return "将频率设置为占用通道";
                    case 0x72: return "在CW打开时检查天线状态";
                    case 0x73: return "天线没连接";
                    case 0x74: return "温度过高";
                    case 0x75: return "回波损耗过高";
                    case 0x76: return "锁相环未锁";
                    case 0x77: return "天线设置无效";
                    case 0x9f: return "系统未知错误";
                    // Any code not listed, such as 0x50 or values between the listed groups, ends
                    // up here.
                    default: return "错误不明";
                }
            }
            else
            {
                switch (StatusCode)
                {
                    case 0x00: return "SUCCESS_CODE";
                    case 0xff: return "FAULT_COMMUNICATION OR PARAMETER";
                    case 0x10: return "FAULT_MSG_WRONG_NUMBER_OF_DATA";
                    case 0x11: return "FAULT_INVALID_OPCODE";
                    case 0x12: return "FAULT_UNIMPLEMENTED_OPCODE";
                    case 0x13: return "FAULT_MSG_POWER_TOO_HIGH";
                    case 0x14: return "FAULT_MSG_INVALID_FREQ_RECEIVED";
                    case 0x15: return "FAULT_MSG_INVALID_PARAMETER_VALUE";
                    case 0x16: return "FAULT_MSG_POWER_TOO_LOW";
                    case 0x17: return "FAULT_MSG_WRONG_NUM_BITS_TO_TX";
                    case 0x18: return "FAULT_MSG_TIMEOUT_TOO_LONG";
                    case 0x19: return "FAULT_UNIMPLEMENTED_FEATURE";
                    case 0x1A: return "FAULT_INVALID_BAUD_RATE";
                    case 0x40: return "FAULT_NO_TAGS_FOUND";
                    case 0x41: return "FAULT_WRITE_PASSED_LOCK_FAILED";
                    case 0x42: return "FAULT_PROTOCOL_NO_DATA_READ";
                    case 0x43: return "FAULT_AFE_NOT_ON";
                    case 0x44: return "FAULT_PROTOCOL_WRITE_FAILED";
                    case 0x45: return "FAULT_NOT_IMPLEMENTED_FOR_THIS_PROTOCOL";
                    case 0x46: return "FAULT_PROTOCOL_INVALID_WRITE_DATA";
                    case 0x47: return "FAULT_PROTOCOL_INVALID_ADDRESS";
                    case 0x48: return "FAULT_GENERAL_TAG_ERROR";
                    case 0x49: return "FAULT_DATA_TOO_LARGE";
                    case 0x4A: return "FAULT_PROTOCOL_INVALID_KILL_PASSWORD";
                    case 0x4B: return "FAULT_TEST_FAILED";
                    case 0x4C: return "FAULT_PROTOCOL_KILL_FAILED";
                    case 0x4D: return "FAULT_PROTOCOL_BIT_DECODING_FAILED";
                    case 0x4E: return "FAULT_PROTOCOL_INVALID_EPC";
                    case 0x4F: return "FAULT_PROTOCOL_INVALID_NUM_DATA";
                    case 0x51: return "FAULT_GEN2_PROTOCOL_OTHER_ERROR";
                    case 0x52: return "FAULT_GEN2_PROTOCOL_MEMORY_OVERRUN_BAD_PC";
                    case 0x53: return "FAULT_GEN2_PROTOCOL_MEMORY_LOCKED";
                    case 0x54: return "FAULT_GEN2_PROTOCOL_INSUFFICIENT_POWER";
                    case 0x55: return "FAULT_GEN2_PROTOCOL_NON_SPECIFIC_ERROR";
                    case 0x56: return "FAULT_GEN2_PROTOCOL_UNKNOWN_ERROR";
                    case 0x57: return "FAULT_VERIFY_FAILED";
                    case 0x70: return "FAULT_AHAL_INVALID_FREQ";
                    case 0x71: return "FAULT_AHAL_CHANNEL_OCCUPIED";
                    case 0x72: return "FAULT_AHAL_TRANSMITTER_ON";
                    case 0x73: return "FAULT_AHAL_ANTENNA_NOT_CONNECTED";
                    case 0x74: return "FAULT_AHAL_TEMPERATURE_EXCEED_LIMITS";
                    case 0x75: return "FAULT_AHAL_HIGH_RETURN_LOSS";
                    case 0x76: return "FAULT_AHAL_PLL_NOT_LOCKED";
                    case 0x77: return "FAULT_AHAL_INVALID_ANTENNA_CONFIG";
                    case 0x9f: return "FAULT_SYSTEM_UNKNOWN_ERROR";
                    // The English table has the same set of codes and the same fallback as the
                    // Chinese one.
                    default: return "FAULT_UNIDENTIFIED";
                }
            }
        }
    }
}
