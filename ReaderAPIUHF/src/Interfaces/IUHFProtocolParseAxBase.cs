/*
 * Declares the internal contract built on IUHFProtocolParse and IUHFMultipleAntennaProtocolParse,
 * where most commands come as a pair of methods matched by name. A ...SendData method turns the
 * call's arguments, or none, into a byte array. The matching Parse... method takes a
 * ParseData.UHFDataHandleBase.CMDInfo and returns the typed result. Most setters return a bool,
 * version and IP queries return a string, and replies with structure return entity types or lists.
 */
using System.Collections.Generic;

namespace ReaderAPI.UHF.Interfaces;

internal interface IUHFProtocolParseAxBase : IUHFProtocolParse, IUHFMultipleAntennaProtocolParse
{
    byte[] GetGPIOInputStatusSendData();

    byte[] GetDeviceHardwareVersionSendData();

    string ParseGetDeviceHardwareVersionData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetBuzzerOnSendData(int time);

    bool ParseSetBuzzerOnData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetBuzzerOffSendData();

    bool ParseSetBuzzerOffData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    /// <summary>
    /// Takes the file length as a long plus a byte array. UpgradeFileSizeAndMd5SendData below has
    /// the same parameter list, so the two are told apart only by name.
    /// </summary>
    byte[] StartUpgradeTcpServiceSendData(long fileLen, byte[] md5);

    bool ParseStartUpgradeTcpServiceData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetTcpServiceVersionSendData();

    string ParseGetTcpServiceVersionData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetEthernetConfigInfoSendData(Entity.ReaderIPConfig inData);

    bool ParseSetEthernetConfigInfoData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetWifiConfigInfoSendData(Entity.WifiConfig inData);

    bool ParseSetWifiConfigInfoData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetPortSendData(int port);

    bool ParseSetPortData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetWifiInfoSendData();

    /// <summary>
    /// Returns a list of WifiHotspotInfo rather than a single value, so one CMDInfo can describe
    /// several hotspots.
    /// </summary>
    List<Entity.WifiHotspotInfo> ParseWifiInfoData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] OpenWifiSendData(bool open);

    bool ParseOpenWifiData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetAndroidDeviceHardwareVersionSendData();

    string ParseAndroidDeviceHardwareVersionData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetEthernetIpConfigSendData();

    string ParseGetEthernetIpConfigData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetWifiIpConfigSendData();

    string ParseGetWifiIpConfigData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetAntBlinkSendData(byte[] ant);

    bool ParseSetAntBlinkData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    /// <summary>
    /// Returns an int rather than a bool, so callers get a numeric code from the CMDInfo instead of
    /// a pass or fail flag.
    /// </summary>
    int ParseErrorCodeData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetAndroidDeviceRebootSendData();

    bool ParseAndroidDeviceRebootData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] WriteMacSendData(byte[] data);

    bool ParseWriteMacData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] ReadMacSendData();

    /// <summary>
    /// Returns raw bytes rather than a string, so any text form of the address is built by the
    /// caller.
    /// </summary>
    byte[] ParseReadMacData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetEthernetDynamicSendData();

    bool ParseSetEthernetDynamicResultData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetUHFCurrentIpConfigSendData();

    /// <summary>
    /// Unlike ParseGetEthernetIpConfigData, which returns a string, this returns a ReaderIPConfig
    /// entity.
    /// </summary>
    Entity.ReaderIPConfig ParseUHFCurrentIpConfigResultData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] UpgradeFileSizeAndMd5SendData(long fileLen, byte[] md5);

    bool ParseUpgradeFileSizeAndMd5ResultData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    /// <summary>
    /// Takes the same int time parameter as SetBuzzerOnSendData, but it is declared as its own
    /// command pair.
    /// </summary>
    byte[] SetBuzzerOnOfAndroidSendData(int time);

    bool ParseSetBuzzerOnOfAndroidData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetReaderInfoSendData();

    Entity.ReaderInfo ParseGetReaderInfoResultData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] ActivateRS232SendData();

    bool ParseActivateRS232ResultData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);
}
