/*
 * Sets up what the reader tests run against: a simulator with a fixed two-tag field, a socat
 * pseudo-terminal pair for serial links, and a loopback TCP listener that sends one fixed reply. A
 * polling wait is shared by the others. The assembly attribute makes xUnit run every test
 * collection one after another rather than in parallel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ReaderSim;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReaderTests
{
    /// <summary>Tag field and helpers shared by the tests.</summary>
    public static class Helpers
    {
        public const string Epc1 = "E20000000000000000000001";
        public const string Tid1 = "E2801160200000000000ABCD";
        public const string User1 = "1111222233334444";
        public const string Epc2 = "E20000000000000000000002";
        public const string Access2 = "12345678";
        public const string Kill2 = "87654321";

        /// <summary>Tag 1 has a TID and USER words; tag 2 has access and kill passwords.</summary>
        public static Simulator StartSim(string protocol, string serialPath = null, int temperature = 41)
        {
            SimOptions options = new SimOptions { Protocol = protocol, SerialPath = serialPath, Rssi = -55, Temperature = temperature };
            // Tag specs read EPC:TID:USER:ACCESS:KILL, so tag 1 gets its own TID and USER banks
            // and keeps zero passwords.
            options.Tags.Add(Epc1 + ":" + Tid1 + ":" + User1);
            // The two empty parts keep tag 2's default TID and USER, then its access and kill
            // passwords follow.
            options.Tags.Add(Epc2 + ":::" + Access2 + ":" + Kill2);
            return Simulator.Start(options);
        }

        public static byte[] Hex(string hex)
        {
            return Convert.FromHexString(hex);
        }

        /// <summary>
        /// Polls every 20 ms. A timeout of zero or less skips the loop and checks the condition
        /// just once.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < timeoutMs)
            {
                if (condition()) return true;
                Thread.Sleep(20);
            }
            // One last check after the deadline, so a condition that became true during the final
            // sleep still counts.
            return condition();
        }
    }

    /// <summary>A socat pty pair: the stand-in opens SimEnd, the library opens LibEnd.</summary>
    public sealed class PtyPair : IDisposable
    {
        private readonly Process socat;
        private readonly string dir;
        public readonly string SimEnd, LibEnd;

        public PtyPair()
        {
            dir = Path.Combine(Path.GetTempPath(), "uhf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            SimEnd = Path.Combine(dir, "sim");
            LibEnd = Path.Combine(dir, "lib");
            // socat joins two raw pseudo-terminals with echo off and makes the two named symlinks
            // to them. Bytes written at one end come out at the other.
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + SimEnd + " pty,raw,echo=0,link=" + LibEnd);
            // The links exist only once socat has made the ptys, so the constructor waits up to 5
            // s before either path is handed out.
            Assert.True(Helpers.WaitUntil(() => File.Exists(SimEnd) && File.Exists(LibEnd)), "socat made no pty pair");
        }

        public void Dispose()
        {
            // Kill throws if socat has already exited. That error is swallowed so the wait and the
            // removal of the temp directory, links included, still run.
            try { socat.Kill(); } catch (Exception) { }
            socat.WaitForExit();
            Directory.Delete(dir, true);
        }
    }

    /// <summary>A reader that sends fixed bytes once the library connects, for the framing rules.</summary>
    public sealed class FixedReplyReader : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port. Port reads back the bound one, which is known
        /// once Start has run in the constructor.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public FixedReplyReader(byte[] reply)
        {
            listener.Start();
            new Thread(() =>
            {
                // Only the first connection is accepted. Its socket is held open 2 s after the
                // reply is sent, then closed.
                using (Socket s = listener.AcceptSocket())
                {
                    s.Send(reply);
                    Thread.Sleep(2000);
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
