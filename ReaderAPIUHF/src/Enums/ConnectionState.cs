/*
 * Link states; a TCP session passes through CONNECTING, CONNECTED, DISCONNECTING, DISCONNECTED in
 * that order.
 */
namespace ReaderAPI.UHF.Enums
{
    /// <summary>
    /// 连接状态
    /// </summary>
    public enum ConnectionState
    {
        CONNECTED,
        CONNECTING,
        DISCONNECTING,
        DISCONNECTED
    }
}
