/*
 * Base for serial transports: subclasses implement Open, Close and Send, and pass each received
 * chunk to OnSerialDataReceived, which forwards it unchanged to SerialDataReceived subscribers and
 * does nothing when none are attached.
 */
namespace ReaderAPI.UHF.Serialport
{
    /// <summary>
    /// 串口基类, 收到的数据通过 SerialDataReceived 交给监听者
    /// </summary>
    internal abstract class AbsSerialPort
    {
        public delegate void SerialDataReceivedHandler(object sender, byte[] data);

        public event SerialDataReceivedHandler SerialDataReceived;

        /// <summary>
        /// 为 true 时不发送数据
        /// </summary>
        public bool IsDisableSend { get; set; }

        public abstract bool Open(string PortName, int BaudRate);

        public abstract bool Close();

        public abstract bool Send(byte[] sendData);

        protected void OnSerialDataReceived(object sender, byte[] data)
        {
            if (SerialDataReceived != null)
            {
                SerialDataReceived(sender, data);
            }
        }
    }
}
