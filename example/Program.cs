// Connects to a reader (or the reader stand-in) and shows a few calls of each library:
//   dotnet run --project example -- talsaza 127.0.0.1 9000
//   dotnet run --project example -- a4 127.0.0.1 9001
using System;
using ReaderAPI.UHF;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Enums;
using TalsaZa;

public static class Program
{
    public static int Main(string[] args)
    {
        // Exactly three arguments are needed: library name, host and port. Anything else prints
        // the usage line and returns exit code 2, which is kept apart from the 1 that the runs
        // return when no reader answers.
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: Example talsaza|a4 HOST PORT");
            return 2;
        }
        string host = args[1];
        // int.Parse throws on a port that is not a number, so such input ends the program with an
        // exception instead of the usage line.
        int port = int.Parse(args[2]);
        // Only the exact word "a4" picks the A4 library; any other first argument, a typo
        // included, runs the TalsaZa path.
        return args[0] == "a4" ? RunA4(host, port) : RunTalsaZa(host, port);
    }

    private static int RunTalsaZa(string host, int port)
    {
        UHFreader reader = new UHFreader();
        // A failed connect returns 1 before any other call. After connecting, the results of the
        // calls below are only printed, not checked, and 0 is returned.
        if (!reader.NetConnect(host, port))
        {
            Console.Error.WriteLine("no reader at " + host + ":" + port);
            return 1;
        }
        Console.WriteLine("module: " + reader.getReaderMessage().ModuleName);
        Console.WriteLine("set power 25 dBm: " + reader.SetPower(25f));
        Console.WriteLine("antenna 1 read power: " + reader.GetPower().Ant1_ReadPower + " dBm");
        foreach (TagInfo tag in reader.TagTimeSpanInventory(200))
        {
            Console.WriteLine("tag " + tag.EPCstring + " antenna " + tag.Antana + " rssi " + tag.RSSI);
        }
        reader.Disconnect();
        return 0;
    }

    private static int RunA4(string host, int port)
    {
        UHFURA4Network reader = new UHFURA4Network();
        if (!reader.Connect(host, port))
        {
            Console.Error.WriteLine("no reader at " + host + ":" + port);
            return 1;
        }
        Console.WriteLine("firmware: " + reader.GetUHFFirmwareVersion());
        Console.WriteLine("set antenna 1 power 26 dBm: " + reader.SetAntennaPower(AntennaEnum.ANT1, 26));
        foreach (AntennaPowerEntity power in reader.GetAntennaPower())
        {
            Console.WriteLine(power.Antenna + ": " + power.Power + " dBm");
        }
        // A null result is printed as "no tag" instead of being dereferenced.
        UHFTAGInfo tag = reader.InventorySingle();
        Console.WriteLine(tag == null ? "no tag" : "tag " + tag.Epc + " antenna " + tag.Ant + " rssi " + tag.Rssi);
        reader.DisConnect();
        return 0;
    }
}
