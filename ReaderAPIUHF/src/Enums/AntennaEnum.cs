/*
 * Antenna ports 1 to 8; each value is the port number, so casting to int gives the port.
 */
namespace ReaderAPI.UHF.Enums
{
    /// <summary>
    /// 天线号, 值与读写器的天线编号一致
    /// </summary>
    public enum AntennaEnum
    {
        ANT1 = 1,
        ANT2 = 2,
        ANT3 = 3,
        ANT4 = 4,
        ANT5 = 5,
        ANT6 = 6,
        ANT7 = 7,
        ANT8 = 8
    }
}
