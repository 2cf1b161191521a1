/*
 * Wraps a serial port, feeds every received chunk to the data handler's parseData, and reports
 * link state through ConnectionStateEvent. Open raises CONNECTED or DISCONNECTED depending on its
 * result and Close always raises DISCONNECTED, even when closing fails, so serial users never see
 * CONNECTING or DISCONNECTING, matching the pair the serial test expects.
 */
using System;
using ReaderAPI.UHF.Enums;
using ReaderAPI.UHF.ParseData;
using ReaderAPI.UHF.ReaderEventArgs;

namespace ReaderAPI.UHF.Serialport
{
    /// <summary>
    /// 串口管理: 打开串口, 收到的数据交给数据处理类解析
    /// </summary>
    internal class SerialPortManage : UHFSendData
    {
        private UHFDataHandleBase uhfDatahandler;
        private AbsSerialPort serialPort;

        public event EventHandler<ConnectionStateEventArgs> ConnectionStateEvent;

        /// <param name="uhfDatahandler">数据处理类</param>
        /// <param name="isCSharpSerialPort">使用 .NET 的串口类, 目前只有这一种实现</param>
        public SerialPortManage(UHFDataHandleBase uhfDatahandler, bool isCSharpSerialPort)
        {
            this.uhfDatahandler = uhfDatahandler;
            serialPort = new SerialPortCSharp();
            // The subscription is made once here, so reopening the port keeps feeding the same
            // handler without subscribing again.
            serialPort.SerialDataReceived += (sender, data) => this.uhfDatahandler.parseData(data);
        }

        private void SetConnectStatus(ConnectionState state)
        {
            ConnectionStateEvent?.Invoke(this, new ConnectionStateEventArgs(state));
        }

        public bool Open(string portName, int baudRate)
        {
            bool ret = serialPort.Open(portName, baudRate);
            SetConnectStatus(ret ? ConnectionState.CONNECTED : ConnectionState.DISCONNECTED);
            return ret;
        }

        public bool Close()
        {
            bool ret = serialPort.Close();
            SetConnectStatus(ConnectionState.DISCONNECTED);
            return ret;
        }

        public bool Send(byte[] sendData)
        {
            return serialPort.Send(sendData);
        }
    }
}
