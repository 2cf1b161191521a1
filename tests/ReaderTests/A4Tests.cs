/*
 * Drives the A4 reader end to end against a simulator, over TCP by default and over a
 * pseudo-terminal pair where serial behaviour is under test. xUnit builds a new instance for each
 * test, so every test gets its own simulator and reader, and Dispose disconnects before the
 * simulator stops. Most tests call one public reader method and compare the result with values the
 * simulator is set up with, taken from the statically imported helpers. The last group builds raw
 * A4 frames by hand to check the data handler's reassembly, checksum and routing, and feeds bytes
 * straight to the power parser.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ReaderAPI.UHF;
using ReaderAPI.UHF.Abstracts;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Enums;
using ReaderAPI.UHF.Interfaces;
using ReaderAPI.UHF.ParseData;
using ReaderAPI.UHF.ReaderEventArgs;
using ReaderSim;
using Xunit;
using static ReaderTests.Helpers;

namespace ReaderTests
{
    public class A4Tests : IDisposable
    {
        /// <summary>
        /// Eight hex digits; the memory test shows four digits are rejected, so this password is
        /// written at full length.
        /// </summary>
        private const string NoPwd = "00000000";
        private readonly Simulator sim = StartSim("a4");
        private readonly UHFURA4Network reader = new UHFURA4Network();

        /// <summary>
        /// Runs after every test, failed ones included; disconnecting first lets the reader close
        /// its side before the simulator goes away.
        /// </summary>
        public void Dispose()
        {
            reader.DisConnect();
            sim.Dispose();
        }

        /// <summary>
        /// Asserts the TCP connection and returns the reader, so a test can chain a call onto it.
        /// </summary>
        private UHFURA4Network Connected()
        {
            Assert.True(reader.Connect("127.0.0.1", sim.Port));
            return reader;
        }

        /// <summary>A short continuous inventory: the reader acknowledges each antenna blink with a 0xA2 frame that nobody reads.</summary>
        private void InventoryBriefly()
        {
            int seen = 0;
            // Tag events may arrive on another thread, hence the atomic increment.
            reader.InventoryTagEvent += (d, e) => Interlocked.Increment(ref seen);
            Assert.True(reader.StartInventory());
            // 600 ms is the window for tags to be reported; seen > 0 afterwards proves the
            // inventory really ran before the commands that follow are checked.
            Thread.Sleep(600);
            Assert.True(reader.StopInventory());
            Assert.True(seen > 0);
        }

        private static FilterEntity EpcFilter(string epc)
        {
            // The bit length is four bits per hex digit, so a 24-digit EPC gives 96.
            return new FilterEntity(1, 32, epc.Length * 4, epc);
        }

        /// <summary>Collects the GPI states that the GPIO poll reports.</summary>
        private sealed class GpiLog
        {
            /// <summary>
            /// Concurrent because states are added from event callbacks while the test thread reads
            /// them.
            /// </summary>
            public readonly ConcurrentQueue<string> States = new ConcurrentQueue<string>();

            public GpiLog(UHFURA4 reader)
            {
                // Each report becomes one string such as GPI1=0,GPI2=0,GPI3=0,GPI4=0, in the
                // list's order.
                reader.GPIStateChangedEvent += (device, e) =>
                    States.Enqueue(string.Join(",", e.GPIStateList.Select(s => s.GpiName + "=" + s.GpiState)));
            }

            public bool Saw(string states)
            {
                // Matches any report seen so far, not only the latest, and waits through WaitUntil
                // so a slow poll still counts.
                return WaitUntil(() => States.Contains(states));
            }
        }

        private sealed class ProgressLog : IUpgradeProgress
        {
            /// <summary>
            /// Records upgrade callbacks in arrival order, so a test can compare the whole progress
            /// sequence and the final message.
            /// </summary>
            public readonly List<int> Values = new List<int>();
            public readonly List<string> Messages = new List<string>();
            public void Progress(int value) { Values.Add(value); }
            public void Mesage(string msg) { Messages.Add(msg); }
        }

        [Fact]
        public void ConnectsAndDisconnectsWithStateEvents()
        {
            List<ConnectionState> states = new List<ConnectionState>();
            reader.ConnectionStateEvent += (d, e) => states.Add(e.ConnectionState);
            Assert.True(reader.Connect("127.0.0.1", sim.Port));
            Assert.True(reader.DisConnect());
            // The TCP manager reports all four states, in this order.
            Assert.Equal(new[] { ConnectionState.CONNECTING, ConnectionState.CONNECTED, ConnectionState.DISCONNECTING, ConnectionState.DISCONNECTED }, states);
            states.Clear();
            Assert.True(reader.Connect("127.0.0.1", sim.Port));
            // Stopping the simulator ends the connection from the far side; the receive thread
            // notices later, hence the wait instead of an immediate check.
            sim.Dispose();
            Assert.True(WaitUntil(() => states.Contains(ConnectionState.DISCONNECTED)));

            // The simulator listens on SimEnd of a pseudo-terminal pair and the library opens
            // LibEnd as its serial port.
            using (PtyPair pty = new PtyPair())
            using (Simulator serialSim = StartSim("a4", pty.SimEnd))
            {
                UHFURA4SerialPort serial = new UHFURA4SerialPort();
                List<ConnectionState> serialStates = new List<ConnectionState>();
                serial.ConnectionStateEvent += (d, e) => serialStates.Add(e.ConnectionState);
                Assert.True(serial.Connect(pty.LibEnd));
                // A firmware query proves commands work over the serial link, not just that the
                // port opened.
                Assert.Equal("V1.2.3", serial.GetUHFFirmwareVersion());
                Assert.True(serial.DisConnect());
                // Serial links report only CONNECTED and DISCONNECTED.
                Assert.Equal(new[] { ConnectionState.CONNECTED, ConnectionState.DISCONNECTED }, serialStates);
            }
        }

        [Fact]
        public void SetsAndReadsTheOutputMode()
        {
            Connected();
            // Both start at -1 so the asserts below show the call filled them in.
            int address = -1, length = -1;
            Assert.True(reader.SetEPCMode());
            // Mode numbers read back as 0 for EPC, 1 for EPC and TID, and 2 for EPC, TID and user;
            // the user offset and length come back through the ref arguments.
            Assert.Equal(0, reader.GetEPCAndTidUserMode(ref address, ref length));
            Assert.True(reader.SetEPCAndTIDMode());
            Assert.Equal(1, reader.GetEPCAndTidUserMode(ref address, ref length));
            Assert.True(reader.SetEPCAndTidUserMode(1, 2));
            Assert.Equal(2, reader.GetEPCAndTidUserMode(ref address, ref length));
            Assert.Equal(1, address);
            Assert.Equal(2, length);
        }

        [Fact]
        public void FiltersTheInventory()
        {
            Connected();
            // With the filter on Epc2, only that tag answers a single inventory.
            Assert.True(reader.SetFilter(EpcFilter(Epc2)));
            Assert.Equal(Epc2, reader.InventorySingle().Epc);
            // A zero-length filter with empty data clears the filter, and the first tag answers
            // again.
            Assert.True(reader.SetFilter(new FilterEntity(1, 32, 0, "")));
            Assert.Equal(Epc1, reader.InventorySingle().Epc);
        }

        [Fact]
        public void InventoriesASingleTag()
        {
            UHFTAGInfo tag = Connected().InventorySingle();
            Assert.Equal(Epc1, tag.Epc);
            Assert.Equal("3000", tag.Pc);
            // RSSI is text with two decimals, and the antenna is its number as text.
            Assert.Equal("-55.00", tag.Rssi);
            Assert.Equal("1", tag.Ant);
            // Plain EPC mode leaves Tid null.
            Assert.Null(tag.Tid);
        }

        [Fact]
        public void RunsAContinuousInventory()
        {
            Connected();
            ConcurrentQueue<UHFTAGInfo> tags = new ConcurrentQueue<UHFTAGInfo>();
            reader.InventoryTagEvent += (d, e) => tags.Enqueue(e.TagInfo);
            // Stopping when nothing runs fails, and a second start while running fails too.
            Assert.False(reader.StopInventory());
            Assert.True(reader.StartInventory());
            Assert.False(reader.StartInventory());
            // Waits until both simulated tags have been reported at least once.
            Assert.True(WaitUntil(() => tags.Select(t => t.Epc).Distinct().Count() == 2));
            Assert.True(reader.StopInventory());
        }

        [Fact]
        public void SetsAndReadsTheAirProtocol()
        {
            Connected();
            Assert.True(reader.SetProtocol(1));
            Assert.Equal(1, reader.GetProtocol());
            // A reader that never answers: the get gives up after the stated 2000 ms.
            using (FixedReplyReader silent = new FixedReplyReader(new byte[0]))
            {
                UHFURA4Network mute = new UHFURA4Network();
                Assert.True(mute.Connect("127.0.0.1", silent.Port));
                Stopwatch sw = Stopwatch.StartNew();
                // With an empty reply nothing ever comes back, so GetProtocol returns -1 once its
                // wait runs out.
                Assert.Equal(-1, mute.GetProtocol());
                // The 1900 to 2100 ms window checks the wait is about 2000 ms, neither cut short
                // nor much longer.
                Assert.InRange(sw.ElapsedMilliseconds, 1900, 2100);
                mute.DisConnect();
            }
        }

        [Fact]
        public void SetsTheBeeperAndDrivesTheBuzzer()
        {
            Connected();
            InventoryBriefly();
            // Run after a continuous inventory, the beep commands must still get their own
            // replies.
            Assert.True(reader.SetBeep(false));
            Assert.Equal(0, reader.GetBeep());
            Assert.True(reader.SetBeep(true));
            Assert.Equal(1, reader.GetBeep());
            // Only BuzzerOff's result is asserted.
            reader.BuzzerOn(3);
            Assert.True(reader.BuzzerOff());
        }

        [Fact]
        public void ReadsVersions()
        {
            Connected();
            Assert.Equal("V1.2.3", reader.GetUHFFirmwareVersion());
            Assert.Equal("A4-SIM-HW1.0", reader.GetDeviceHardwareVersion());
            Assert.Equal("1.0.5", reader.GetTCPServiceVersion());
        }

        [Fact]
        public void SwitchesTheCarrierWave()
        {
            Assert.True(Connected().SetCW(1));
            Assert.True(reader.SetCW(0));
        }

        [Fact]
        public void SetsAndReadsTheFrequencyRegion()
        {
            Connected();
            Assert.True(reader.SetFrequencyMode(4));
            Assert.Equal(4, reader.GetFrequencyMode());
        }

        [Fact]
        public void ReadsTheTemperature()
        {
            Assert.Equal(41, Connected().GetTemperature());
            // A second simulator set to -12 checks that below-zero temperatures come through
            // signed.
            using (Simulator cold = StartSim("a4", temperature: -12))
            {
                UHFURA4Network other = new UHFURA4Network();
                Assert.True(other.Connect("127.0.0.1", cold.Port));
                Assert.Equal(-12, other.GetTemperature());
                other.DisConnect();
            }
        }

        [Fact]
        public void SetsAndReadsTheRFLink()
        {
            Connected();
            Assert.True(reader.SetRFLink(3));
            Assert.Equal(3, reader.GetRFLink());
        }

        [Fact]
        public void SetsAndReadsFastID()
        {
            Connected();
            Assert.True(reader.SetFastID(1));
            Assert.Equal(1, reader.GetFastID());
        }

        [Fact]
        public void SetsAndReadsTagFocus()
        {
            Connected();
            Assert.True(reader.SetTagfocus(1));
            Assert.Equal(1, reader.GetTagfocus());
        }

        [Fact]
        public void ReadsAndWritesTagMemory()
        {
            Connected();
            // A four-digit password throws ArgumentException instead of failing quietly.
            Assert.Throws<ArgumentException>(() => reader.ReadData("0000", null, new MemoryEntity(3, 0, 1)));
            Assert.Equal(User1, reader.ReadData(NoPwd, null, new MemoryEntity(3, 0, 4)));
            // Writes one word, ABCD, at word 1 of bank 3.
            Assert.True(reader.WriteData(NoPwd, null, new MemoryEntity(3, 1, 1, "ABCD")));
            // Reading two words from word 0 gives the untouched first word 1111 followed by ABCD.
            Assert.Equal("1111ABCD", reader.ReadData(NoPwd, null, new MemoryEntity(3, 0, 2)));
            FilterEntity tag2 = EpcFilter(Epc2);
            // Epc2 needs Access2, so the wrong password makes the write return false.
            Assert.False(reader.WriteData(NoPwd, tag2, new MemoryEntity(3, 0, 2, "01020304")));
            Assert.True(reader.WriteData(Access2, tag2, new MemoryEntity(3, 0, 2, "01020304")));
            Assert.Equal("01020304", reader.ReadData(Access2, tag2, new MemoryEntity(3, 0, 2)));
            // The simulator refuses this read, and ReadData reports that as null instead of
            // throwing.
            Assert.Null(reader.ReadData(Access2, tag2, new MemoryEntity(2, 10, 4)));
        }

        [Fact]
        public void LocksAndKillsATag()
        {
            Connected();
            FilterEntity tag2 = EpcFilter(Epc2);
            // Locking Epc2 needs its access password.
            Assert.False(reader.LockTag(NoPwd, tag2, "000C08"));
            Assert.True(reader.LockTag(Access2, tag2, "000C08"));
            // Killing needs the kill password; the access password is refused.
            Assert.False(reader.KillTag(Access2, tag2));
            Assert.True(reader.KillTag(Kill2, tag2));
            Assert.True(reader.SetFilter(tag2));
            // Once killed the tag no longer answers, so a single inventory filtered to it returns
            // null.
            Assert.Null(reader.InventorySingle());
        }

        [Fact]
        public void SetsAndReadsGen2Parameters()
        {
            Connected();
            Gen2Entity g = new Gen2Entity
            {
                SelectTarget = 4, SelectAction = 2, SelectTruncate = 0, Q = 1, StartQ = 4, MinQ = 0, MaxQ = 15,
                QueryDR = 1, QueryM = 2, QueryTRext = 1, QuerySel = 3, QuerySession = 1, QueryTarget = 0, LinkFrequency = 5
            };
            Assert.True(reader.SetGen2(g));
            Gen2Entity r = reader.GetGen2();
            // All fourteen values come back in the order they were set.
            Assert.Equal(new[] { 4, 2, 0, 1, 4, 0, 15, 1, 2, 1, 3, 1, 0, 5 },
                new[] { r.SelectTarget, r.SelectAction, r.SelectTruncate, r.Q, r.StartQ, r.MinQ, r.MaxQ, r.QueryDR, r.QueryM, r.QueryTRext, r.QuerySel, r.QuerySession, r.QueryTarget, r.LinkFrequency });
            g.MaxQ = -1;
            // SetGen2 needs every field set; a single -1 makes it throw ArgumentException.
            Assert.Throws<ArgumentException>(() => reader.SetGen2(g));
        }

        [Fact]
        public void UpdatesTheModuleFirmware()
        {
            Connected();
            // Data sent before Jump2Boot and StartUpdate is refused.
            Assert.False(reader.Updating(new byte[64], 64));
            Assert.True(reader.Jump2Boot(1));
            Assert.True(reader.StartUpdate());
            // The length argument, 64, is smaller than the 100-byte buffer, and the chunk is still
            // accepted.
            Assert.True(reader.Updating(new byte[100], 64));
            Assert.True(reader.StopUpdate());
        }

        [Fact]
        public void ReadsTheCalibrationVoltage()
        {
            Assert.Equal(new byte[] { 0x0C, 0x80 }, Connected().CalibrationVoltage());
        }

        [Fact]
        public void Reboots()
        {
            Connected();
            // The reboot must still be acknowledged after a continuous inventory has left unread
            // frames behind.
            InventoryBriefly();
            Assert.True(reader.DeviceReboot());
        }

        [Fact]
        public void SetsAndReadsTheWiredNetwork()
        {
            Connected();
            // An empty IP makes the call return false, while an out-of-range one throws
            // ArgumentException.
            Assert.False(reader.SetEthernetConfigInfo(new ReaderIPConfig("")));
            Assert.Throws<ArgumentException>(() => reader.SetEthernetConfigInfo(new ReaderIPConfig("300.1.1.1")));
            ReaderIPConfig config = new ReaderIPConfig("10.1.2.3") { Gateway = "10.1.2.1", SubnetMask = "255.255.0.0", Dns1 = "10.1.2.2" };
            Assert.True(reader.SetEthernetConfigInfo(config));
            ReaderIPConfig got = reader.GetEthernetIpConfig();
            // Dns2 was never set and reads back as 0.0.0.0.
            Assert.Equal(new[] { "10.1.2.3", "10.1.2.1", "255.255.0.0", "10.1.2.2", "0.0.0.0" }, new[] { got.Ip, got.Gateway, got.SubnetMask, got.Dns1, got.Dns2 });
            ReaderIPConfig current = reader.GetReaderCurrentIpConfig();
            Assert.Equal("10.1.2.3", current.Ip);
            Assert.Equal(0, current.NetworkType);
            Assert.True(reader.SetTCPServicePort(9999));
        }

        [Fact]
        public void SetsAndReadsWifi()
        {
            Connected();
            WifiConfig wifi = new WifiConfig
            {
                Ssid = "lab", Password = "secret", SecurityType = 3, IsStaticIp = true,
                StaticIpConfig = new ReaderIPConfig("10.9.8.7") { Gateway = "10.9.8.1", SubnetMask = "255.255.255.0", Dns1 = "10.9.8.1" }
            };
            Assert.True(reader.SetWifiConfigInfo(wifi));
            WifiConfig got = reader.GetWifiIpConfig();
            Assert.Equal("lab", got.Ssid);
            Assert.Equal("10.9.8.7", got.StaticIpConfig.Ip);
            Assert.True(reader.OpenWifi());
            Assert.True(reader.CloseWifi());
            // The simulator offers exactly one hotspot.
            WifiHotspotInfo spot = Assert.Single(reader.GetWifiHotspotInfo());
            Assert.Equal("sim-net", spot.Ssid);
            Assert.Equal(2, spot.State);
            // After the Wi-Fi commands the UHF module still answers correctly.
            Assert.Equal("V1.2.3", reader.GetUHFFirmwareVersion());
        }

        [Fact]
        public void ReadsAndWritesTheMacAddress()
        {
            // The MAC comes back as twelve hex digits without separators.
            Assert.Equal("F0B5A1000001", Connected().ReadEthernetMac());
            // Writing the MAC over TCP is refused, while the same call over the serial link below
            // succeeds.
            Assert.False(((UHFURA4)reader).WriteEthernetMac("F0:B5:A1:2A:F1:19"));
            using (PtyPair pty = new PtyPair())
            using (Simulator serialSim = StartSim("a4", pty.SimEnd))
            {
                UHFURA4SerialPort serial = new UHFURA4SerialPort();
                Assert.True(serial.Connect(pty.LibEnd));
                Assert.True(serial.WriteEthernetMac("F0:B5:A1:2A:F1:19"));
                // The colon-separated input reads back with the colons removed.
                Assert.Equal("F0B5A12AF119", serial.ReadEthernetMac());
                serial.DisConnect();
            }
        }

        [Fact]
        public void SetsAntennasAndTheirPower()
        {
            Connected();
            Assert.True(reader.SetANT(new List<AntennaState> { new AntennaState(AntennaEnum.ANT1, true), new AntennaState(AntennaEnum.ANT3, true), new AntennaState(AntennaEnum.ANT4, false) }));
            // ANT4 is listed but disabled, so only ANT1 and ANT3 read back as enabled.
            Assert.Equal(new[] { AntennaEnum.ANT1, AntennaEnum.ANT3 }, reader.GetANT().Where(a => a.IsEnable).Select(a => a.AntennaEnum));
            Assert.True(reader.SetAntennaPower(AntennaEnum.ANT2, 25));
            List<AntennaPowerEntity> power = reader.GetAntennaPower();
            // Sorting by antenna is needed because the parser can list antennas out of order, as
            // the last test shows; only ANT2 moved from the simulator's 30 to 25.
            Assert.Equal(new[] { 30, 25, 30, 30 }, power.OrderBy(p => p.Antenna).Select(p => p.Power));
        }

        [Fact]
        public void ReportsInputChanges()
        {
            // The log subscribes before connecting so the first poll after the connect is
            // captured.
            GpiLog log = new GpiLog(reader);
            Connected();
            // All inputs start low.
            Assert.True(log.Saw("GPI1=0,GPI2=0,GPI3=0,GPI4=0"));
            // The expected strings treat each output n as driving input n: switching output 1 on
            // raises GPI1.
            Assert.True(reader.Output1OnAndOff(true));
            Assert.True(log.Saw("GPI1=1,GPI2=0,GPI3=0,GPI4=0"));
            // With reversal on, reported states are inverted: outputs 1 and 3 on give raw 1,0,1,0,
            // reported as 0,1,0,1.
            reader.SetGPIStateReverse(true);
            Assert.True(reader.Output3OnAndOff(true));
            Assert.True(log.Saw("GPI1=0,GPI2=1,GPI3=0,GPI4=1"));
        }

        [Fact]
        public void DrivesTheOutputs()
        {
            GpiLog log = new GpiLog(reader);
            Connected();
            Assert.True(reader.Output2OnAndOff(true));
            Assert.True(reader.Output4OnAndOff(true));
            // OutputWgData0 and OutputWgData1 leave the four inputs unchanged, as the next
            // expected string shows.
            Assert.True(reader.OutputWgData0OnAndOff(true));
            Assert.True(reader.OutputWgData1OnAndOff(false));
            Assert.True(log.Saw("GPI1=0,GPI2=1,GPI3=0,GPI4=1"));
            // One call sets several outputs, GPO3 on and GPO4 off, while GPO2 keeps its earlier
            // state.
            Assert.True(reader.OutputOnAndOff(new List<GPOEntity> { new GPOEntity { GpoName = "GPO3", GpoState = 1 }, new GPOEntity { GpoName = "GPO4", GpoState = 0 } }));
            Assert.True(log.Saw("GPI1=0,GPI2=1,GPI3=1,GPI4=0"));
        }

        [Fact]
        public void UpgradesTheTcpService()
        {
            Connected();
            ProgressLog progress = new ProgressLog();
            reader.SetUpgradeProgress(progress);
            reader.ReadyUpgradeTcpService();
            // Starting right after ReadyUpgradeTcpService, with no data added yet, fails with the
            // message no data!.
            Assert.False(reader.StartUpgradeTcpService());
            Assert.Equal("no data!", progress.Messages.Last());
            // An empty chunk is refused.
            Assert.False(reader.SetUpgradeTcpServiceData(new byte[0]));
            byte[] image = Enumerable.Range(0, 25000).Select(i => (byte)i).ToArray();
            // The 25,000-byte image goes in as two chunks of 12,000 and 13,000 bytes.
            Assert.True(reader.SetUpgradeTcpServiceData(image.Take(12000).ToArray()));
            Assert.True(reader.SetUpgradeTcpServiceData(image.Skip(12000).ToArray()));
            Assert.True(reader.StartUpgradeTcpService());
            // Progress is reported in exactly this order, ending at 100 with the message success!.
            Assert.Equal(new[] { 0, 33, 66, 99, 100 }, progress.Values);
            Assert.Equal("success!", progress.Messages.Last());
            // The module still answers after the upgrade.
            Assert.Equal("V1.2.3", reader.GetUHFFirmwareVersion());
        }

        // ------------------------------------------------------------ framing and parsing rules

        private static byte[] A4Frame(int cmd, params byte[] data)
        {
            // An A4 frame is A5 5A, a two-byte big-endian total length, the command, the data, an
            // XOR checksum, then 0D 0A, so it is eight bytes longer than its data: three data
            // bytes make an 11-byte frame with length bytes 00 0B.
            byte[] f = new byte[data.Length + 8];
            f[0] = 0xA5; f[1] = 0x5A; f[2] = (byte)(f.Length >> 8); f[3] = (byte)f.Length; f[4] = (byte)cmd;
            data.CopyTo(f, 5);
            // The checksum starts at zero and XORs every byte from the length field through the
            // last data byte, leaving out the two leading bytes and the tail.
            for (int i = 2; i < f.Length - 3; i++) f[f.Length - 3] ^= f[i];
            f[f.Length - 2] = 0x0D; f[f.Length - 1] = 0x0A;
            return f;
        }

        [Fact]
        public void ParseDataJoinsASplitFrameAndDropsABadChecksum()
        {
            UHFDataHandleA4 handler = new UHFDataHandleA4();
            byte[] frame = A4Frame(0x03, 1, 2, 3);
            // The first six bytes stop inside the data, so nothing is queued yet.
            handler.parseData(frame.Take(6).ToArray());
            Assert.Null(handler.GetCmdList(0x03));
            // The rest completes the frame, which is queued once with data 1,2,3.
            handler.parseData(frame.Skip(6).ToArray());
            Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(handler.GetCmdList(0x03)).data);

            // Its data includes 0D, the first tail byte; flipping the lowest checksum bit then
            // makes the frame fail its check, so nothing is queued under 0x35.
            byte[] bad = A4Frame(0x35, 1, 0x0D, 0xAC);
            bad[bad.Length - 3] ^= 0x01;
            handler.parseData(bad);
            Assert.Null(handler.GetCmdList(0x35));
        }

        [Fact]
        public void DataHandlerRoutesTagAndGpioFramesApart()
        {
            UHFDataHandleA4 handler = new UHFDataHandleA4();
            // Three frames arrive in one chunk: a tag frame, a GPIO input reply, and a 0xA2 reply
            // with a different first data byte.
            handler.parseData(A4Frame(0x83, 0x30, 0x00).Concat(A4Frame(0xA2, 0x14, 0x00, 0x03)).Concat(A4Frame(0xA2, 0x27, 0x01)).ToArray());
            Assert.Equal(0x83, handler.GetTagCmd().cmd);
            UHFDataHandleBase.CMDInfo gpio = handler.GetGPIOData();
            // The GPIO entry keeps the whole frame in fullData.
            Assert.Equal(A4Frame(0xA2, 0x14, 0x00, 0x03), gpio.fullData);
            // Only one GPIO frame was sent, so the queue is now empty and returns null.
            Assert.Null(handler.GetGPIOData());
            // The other 0xA2 reply lands in the command list with its first data byte, 0x27, as
            // controlWord.
            Assert.Equal(0x27, Assert.Single(handler.GetCmdList(0xA2)).controlWord);
        }

        [Fact]
        public void InventorySingleFollowsTheOutputMode()
        {
            Connected();
            // In EPC and TID mode the TID is filled and User stays null.
            Assert.True(reader.SetEPCAndTIDMode());
            UHFTAGInfo tag = reader.InventorySingle();
            Assert.Equal(Tid1, tag.Tid);
            Assert.Null(tag.User);
            Assert.Equal("-55.00", tag.Rssi);
            // Offset 1 and length 3 bring three user words, twelve hex digits.
            Assert.True(reader.SetEPCAndTidUserMode(1, 3));
            tag = reader.InventorySingle();
            Assert.Equal(Epc1, tag.Epc);
            Assert.Equal(Tid1, tag.Tid);
            Assert.Equal("222233334444", tag.User);
            Assert.Equal("1", tag.Ant);
        }

        [Fact]
        public void GetPowerFillsMissingAntennasFromAntennaOne()
        {
            // Feeds the parser directly, with no reader or simulator.
            UHFProtocolParseA4 parse = new UHFProtocolParseA4();
            List<AntennaPowerEntity> power = parse.ParseGetPowerData(new UHFDataHandleBase.CMDInfo { data = new byte[] { 0x00, 0x01, 0x07, 0xD0, 0x07, 0xD0, 0x03, 0x00, 0x00, 0x00, 0x00 } });
            // The expected order is ANT1, ANT3, ANT2, ANT4, and every entry's power equals antenna
            // 1's.
            Assert.Equal(new[] { AntennaEnum.ANT1, AntennaEnum.ANT3, AntennaEnum.ANT2, AntennaEnum.ANT4 }, power.Select(p => p.Antenna));
            Assert.All(power, p => Assert.Equal(20, p.Power));
            // A reply whose first byte is 01 yields null rather than a list.
            Assert.Null(parse.ParseGetPowerData(new UHFDataHandleBase.CMDInfo { data = new byte[] { 0x01, 0x01, 0x07, 0xD0 } }));
        }
    }
}
