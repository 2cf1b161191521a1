namespace ReaderAPI.UHF.Interfaces;

/// <summary>
/// Hands the GPIO input-status replies to the GPIO poll, apart from the other replies.
/// </summary>
internal interface IGPIO
{
    /// <summary>
    /// The next GPIO input-status reply, or null when none has come.
    /// </summary>
    ParseData.UHFDataHandleBase.CMDInfo GetGPIOData();

    void CleanGPIOData();
}
