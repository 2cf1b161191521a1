/*
 * Public reader contract that adds output switching to IURAx and IUHF: six named outputs each take
 * a bool, and OutputOnAndOff takes a GPOEntity list.
 */
using System.Collections.Generic;
using ReaderAPI.UHF.Entity;

namespace ReaderAPI.UHF.Interfaces;

public interface IUHFURA4 : IURAx, IUHF
{
    bool Output1OnAndOff(bool on);

    bool Output2OnAndOff(bool on);

    bool Output3OnAndOff(bool on);

    bool Output4OnAndOff(bool on);

    bool OutputWgData0OnAndOff(bool on);

    bool OutputWgData1OnAndOff(bool on);

    bool OutputOnAndOff(List<GPOEntity> list);
}
