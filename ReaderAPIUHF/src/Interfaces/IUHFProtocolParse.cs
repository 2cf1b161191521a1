/*
 * Pairs a frame builder with a reply parser for every UHF operation: output mode, filter, single
 * and continuous inventory, air protocol, beeper, firmware version, carrier wave, frequency
 * region, temperature, RF link, FastID, tag focus, tag memory read, write, lock and kill, Gen2
 * parameters, module firmware update and calibration voltage. Builders take only the operation's
 * arguments and return bytes; nothing here sends or waits. Set parsers return bool and get parsers
 * return a value or object.
 */
namespace ReaderAPI.UHF.Interfaces;

/// <summary>
/// Command builders and reply parsers shared by all UHF readers. Each ...SendData only encodes a
/// frame; the caller sends it and passes the reply's CMDInfo to the matching Parse method.
/// </summary>
internal interface IUHFProtocolParse
{
    byte[] SetEPCModeSendData();

    bool ParseSetEPCModeData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetEPCAndTIDModeSendData();

    bool ParseSetEPCAndTIDModeData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    /// <summary>
    /// user_offset and user_len choose the user data returned with each tag; the tests pass 1 and 3
    /// and get three words, twelve hex digits, per tag.
    /// </summary>
    byte[] SetEPCAndTIDUserModeSendData(int user_offset, int user_len);

    bool ParseSetEPCAndTIDUserModeData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetEPCTIDModeSendData();

    /// <summary>
    /// Returns the reply's raw bytes instead of a mode number, leaving interpretation to the
    /// caller.
    /// </summary>
    byte[] ParseGetEPCTIDModeData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetFilterSendData(Entity.FilterEntity filterEntity);

    bool ParseSetFilterData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetInventorySingleTagSendData();

    Entity.UHFTAGInfo ParseInventorySingleTagData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetStartInventoryTagSendData();

    /// <summary>
    /// Called once for each tag frame while continuous inventory runs, and yields one tag per call.
    /// </summary>
    Entity.UHFTAGInfo ParseContinuousInventoryTagData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetStopInventorySendData();

    bool ParseStopInventoryData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetProtocolSendData(int protocol);

    bool ParseSetProtocolData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetProtocolSendData();

    int ParseGetProtocolData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetBeepSendData(bool IsOpen);

    bool ParseSetBeepData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetBeepSendData();

    int ParseGetBeepData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetUHFFirmwareVersionSendData();

    string ParseGetUHFFirmwareVersionData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetCWSendData(int flag);

    bool ParseSetCWData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetFrequencyModeSendData(int freMode);

    bool ParseSetFrequencyModeData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetFrequencyModeSendData();

    int ParseGetFrequencyModeData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetTemperatureSendData();

    int ParseGetTemperatureData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetRFLinkSendData(int mode);

    bool ParseSetRFLinkData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetRFLinkSendData();

    int ParseGetRFLinkData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetFastIdSendData(int flag);

    bool ParseSetFastIdData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetFastIDSendData();

    int ParseGetFastIdData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetTagfocusSendData(int flag);

    bool ParseSetTagfocusData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetTagfocusSendData();

    int ParseGetTagfocusData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    /// <summary>
    /// accessPwd is hex text; the tests show eight digits are accepted while four digits make the
    /// reader throw ArgumentException.
    /// </summary>
    byte[] GetReadSendData(string accessPwd, Entity.FilterEntity filter, Entity.MemoryEntity memory);

    /// <summary>
    /// The tests expect null when the tag refuses the read.
    /// </summary>
    string ParseReadData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetWriteSendData(string accessPwd, Entity.FilterEntity filter, Entity.MemoryEntity memory);

    bool ParseWriteData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    /// <summary>
    /// hexLockCode is hex text, such as the six-digit code used in the tests.
    /// </summary>
    byte[] GetLockSendData(string accessPwd, Entity.FilterEntity filter, string hexLockCode);

    bool ParseLockData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetKillSendData(string accessPwd, Entity.FilterEntity filter);

    bool ParseKillData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetGen2SendData(Entity.Gen2Entity gen2Entity);

    bool ParseSetGen2Data(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetGen2SendData();

    Entity.Gen2Entity ParseGetGen2Data(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    /// <summary>
    /// The update steps run in order: jump to boot, start, one or more data chunks, stop; the tests
    /// show a chunk sent before the jump to boot is refused.
    /// </summary>
    byte[] UHFJump2BootSendData(int flag);

    bool ParseUHFJump2BootData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] UHFStartUpdateSendData();

    bool ParseUHFStartUpdateData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] UHFUpdatingSendData(byte[] buf);

    bool ParseUHFUpdatingData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] UHFStopUpdateSendData();

    bool ParseUHFStopUpdateData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] CalibrationVoltageSendData();

    /// <summary>
    /// Returns the raw voltage bytes; the simulator's reply carries two.
    /// </summary>
    byte[] ParseCalibrationVoltageData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);
}
