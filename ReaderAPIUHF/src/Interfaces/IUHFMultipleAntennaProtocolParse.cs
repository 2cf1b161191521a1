using System.Collections.Generic;

namespace ReaderAPI.UHF.Interfaces;

/// <summary>
/// Command builders and reply parsers for readers with several antennas: which antennas work, and
/// the power of each.
/// </summary>
internal interface IUHFMultipleAntennaProtocolParse
{
    byte[] SetANTSendData(List<Entity.AntennaState> list);

    bool ParseSetANTData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetANTSendData();

    List<Entity.AntennaState> ParseGetANTData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] SetPowerSendData(Enums.AntennaEnum ant, int power);

    bool ParseSetPowerData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);

    byte[] GetPowerSendData();

    List<Entity.AntennaPowerEntity> ParseGetPowerData(ParseData.UHFDataHandleBase.CMDInfo cmdinfo);
}
