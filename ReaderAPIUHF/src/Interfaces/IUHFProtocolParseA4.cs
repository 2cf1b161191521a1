/*
 * Declares an internal contract that extends IUHFProtocolParseAxBase with paired members for six
 * separately named outputs and one combined setting: each Set...SendData returns a byte array from
 * its argument, and each Parse... member reduces a CMDInfo to a bool.
 */
namespace ReaderAPI.UHF.Interfaces;

internal interface IUHFProtocolParseA4 : IUHFProtocolParseAxBase, IUHFProtocolParse, IUHFMultipleAntennaProtocolParse
{
    byte[] SetGPIO1SendData(int on);

    bool ParseSetGPIO1Data(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetGPIO2SendData(int on);

    bool ParseSetGPIO2Data(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetGPIO3SendData(int on);

    bool ParseSetGPIO3Data(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetGPIO4SendData(int on);

    bool ParseSetGPIO4Data(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetGPIOWgData0SendData(int on);

    bool ParseSetGPIOWgData0Data(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetGPIOWgData1SendData(int on);

    bool ParseSetGPIOWgData1Data(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    /// <summary>
    /// Unlike the single-output setters above, which take an int, this one takes a byte array, so
    /// the caller supplies the bytes directly.
    /// </summary>
    byte[] SetGPIOOutputOnAndOffSendData(byte[] gpioData);

    bool ParseGPIOOutputOnAndOffData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);
}
