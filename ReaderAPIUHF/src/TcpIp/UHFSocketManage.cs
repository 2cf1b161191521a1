/*
 * Connects to the reader over TCP with a bounded wait, pumps received bytes into the data handler
 * on a background thread, and raises ConnectionStateEvent on every state change. DisConnect clears
 * the socket field before closing, and the receive thread raises DISCONNECTED only if the field
 * still holds its own socket, so a requested close is reported once while a drop by the reader is
 * still reported.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ReaderAPI.UHF.Enums;
using ReaderAPI.UHF.ParseData;
using ReaderAPI.UHF.ReaderEventArgs;
using ReaderAPI.Utils;

namespace ReaderAPI.UHF.TcpIp
{
    /// <summary>
    /// TCP 连接管理: 连接读写器, 收到的数据交给数据处理类解析
    /// </summary>
    internal class UHFSocketManage : UHFSendData
    {
        private string TAG = "UHFSocketManage";
        private const int ConnectTimeOut = 3000;//连接超时时间 单位 毫秒
        private UHFDataHandleBase uhfDatahandler;
        private Socket socket = null;
        private Thread receiveThread = null;
        private ConnectionState connectionState = ConnectionState.DISCONNECTED;

        public event EventHandler<ConnectionStateEventArgs> ConnectionStateEvent;

        public UHFSocketManage(UHFDataHandleBase uhfDatahandler)
        {
            this.uhfDatahandler = uhfDatahandler;
        }

        public ConnectionState GetConnectStatus()
        {
            return connectionState;
        }

        private void SetConnectStatus(ConnectionState state)
        {
            connectionState = state;
            ConnectionStateEvent?.Invoke(this, new ConnectionStateEventArgs(state));
        }

        /// <summary>
        /// 连接读写器, 成功后开始接收数据
        /// </summary>
        public bool Connect(string ip, int port)
        {
            SetConnectStatus(ConnectionState.CONNECTING);
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                // An invalid ip makes IPAddress.Parse throw; that is caught below, logged, and
                // ends as DISCONNECTED.
                IAsyncResult ar = s.BeginConnect(new IPEndPoint(IPAddress.Parse(ip), port), null, null);
                // The wait also ends when the connection is refused, so Connected is checked
                // before EndConnect.
                if (ar.AsyncWaitHandle.WaitOne(ConnectTimeOut) && s.Connected)
                {
                    s.EndConnect(ar);
                    socket = s;
                    receiveThread = new Thread(() => ReceiveThread(s));
                    receiveThread.IsBackground = true;
                    // CONNECTED is raised before the thread starts, so a reader that drops at once
                    // still yields CONNECTED before DISCONNECTED.
                    SetConnectStatus(ConnectionState.CONNECTED);
                    receiveThread.Start();
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogUtils.e(TAG, "connect ex:" + ex.Message);
            }
            s.Close();
            SetConnectStatus(ConnectionState.DISCONNECTED);
            return false;
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        public bool DisConnect()
        {
            // Returns false without raising any event when no connection is open.
            Socket s = socket;
            if (s == null)
            {
                return false;
            }
            SetConnectStatus(ConnectionState.DISCONNECTING);
            socket = null;
            try
            {
                // Shutdown throws if the peer has already gone; that is ignored because Close
                // follows either way.
                s.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            s.Close();
            SetConnectStatus(ConnectionState.DISCONNECTED);
            return true;
        }

        public bool Send(byte[] sendData)
        {
            // The local copy keeps a concurrent DisConnect from nulling the field between the
            // check and the send; a closed socket then throws, and the call returns false.
            Socket s = socket;
            if (s == null || sendData == null)
            {
                return false;
            }
            try
            {
                s.Send(sendData);
                return true;
            }
            catch (Exception ex)
            {
                LogUtils.e(TAG, "send ex:" + ex.Message);
            }
            return false;
        }

        private void ReceiveThread(Socket s)
        {
            byte[] buffer = new byte[4096];
            while (true)
            {
                int len = 0;
                try
                {
                    // A closed or reset socket throws here; swallowing it leaves len at 0, which
                    // ends the loop just as an orderly close returning 0 does.
                    len = s.Receive(buffer);
                }
                catch (Exception)
                {
                }
                if (len <= 0)
                {
                    break;
                }
                uhfDatahandler.parseData(ArrayUtils.CopyArray(buffer, len));
            }
            //读写器断开了连接
            if (socket == s)
            {
                socket = null;
                s.Close();
                SetConnectStatus(ConnectionState.DISCONNECTED);
            }
        }
    }
}
