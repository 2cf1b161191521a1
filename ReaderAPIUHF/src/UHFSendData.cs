namespace ReaderAPI.UHF
{
    /// <summary>
    /// 向读写器发送数据的通道(网口或串口)
    /// </summary>
    internal interface UHFSendData
    {
        /// <summary>
        /// 发送一帧数据
        /// </summary>
        /// <returns>发送成功返回true, 否则返回false</returns>
        bool Send(byte[] sendData);
    }
}
