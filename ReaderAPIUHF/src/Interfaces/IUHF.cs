namespace ReaderAPI.UHF.Interfaces;

/// <summary>
/// Public operations shared by all UHF readers: output mode, filter, inventory, tag memory and the
/// module's own settings.
/// </summary>
public interface IUHF
{
    bool SetEPCMode();

    bool SetEPCAndTIDMode();

    bool SetEPCAndTidUserMode(int userAddress, int userLenth);

    /// <summary>
    /// Returns the mode (0 EPC, 1 EPC+TID, 2 EPC+TID+USER) or -1; for mode 2 it also fills the
    /// user area's address and length.
    /// </summary>
    int GetEPCAndTidUserMode(ref int userAddress, ref int userLenth);

    bool SetFilter(Entity.FilterEntity filter);

    Entity.UHFTAGInfo InventorySingle();

    bool StartInventory();

    bool StopInventory();

    bool SetProtocol(int type);

    int GetProtocol();

    bool SetBeep(bool IsOpen);

    int GetBeep();

    string GetUHFFirmwareVersion();

    bool SetCW(int flag);

    bool SetFrequencyMode(int region);

    int GetFrequencyMode();

    int GetTemperature();

    bool SetRFLink(int mode);

    int GetRFLink();

    bool SetFastID(int flag);

    int GetFastID();

    bool SetTagfocus(int flag);

    int GetTagfocus();

    string ReadData(string hexAccessPwd, Entity.FilterEntity filter, Entity.MemoryEntity memorybank);

    bool WriteData(string hexAccessPwd, Entity.FilterEntity filter, Entity.MemoryEntity memorybank);

    bool LockTag(string hexAccessPwd, Entity.FilterEntity filter, string hexlock);

    bool KillTag(string hexAccessPwd, Entity.FilterEntity filter);

    bool SetGen2(Entity.Gen2Entity entity);

    Entity.Gen2Entity GetGen2();

    bool Jump2Boot(int flag);

    bool StartUpdate();

    bool Updating(byte[] buf, int len);

    bool StopUpdate();

    byte[] CalibrationVoltage();
}
