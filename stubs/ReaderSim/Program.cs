// Stand-in for the reader device: starts the simulated reader from the command line.
//   dotnet run --project stubs/ReaderSim -- --protocol talsaza|a4 --port 9000
//       [--serial /tmp/uhf/sim] [--tag EPC[:TID[:USER[:ACCESS[:KILL]]]]]... [--rssi -60] [--temperature 35]
using System;
using System.Threading;

namespace ReaderSim
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            SimOptions options = new SimOptions();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--protocol": options.Protocol = value; break;
                    case "--port": options.Port = int.Parse(value); break;
                    case "--serial": options.SerialPath = value; break;
                    case "--tag": options.Tags.Add(value); break;
                    case "--rssi": options.Rssi = int.Parse(value); break;
                    case "--temperature": options.Temperature = int.Parse(value); break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            using (Simulator sim = Simulator.Start(options))
            {
                Console.WriteLine("reader stand-in (" + options.Protocol + ") on 127.0.0.1:" + sim.Port
                    + (options.SerialPath != null ? " and " + options.SerialPath : "") + ", " + options.Tags.Count + " tag(s)");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
