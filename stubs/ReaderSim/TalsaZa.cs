// Stand-in for the reader device (not a rebuilt firmware): answers the TalsaZa protocol that
// TalsaZa.UHFreader speaks. Host frames are AA 55 LEN CMD payload XOR 0D, replies are
// BB DD LEN CMD STATUS payload XOR 0D (LEN counts the payload, XOR covers LEN to payload).
// The firmware upgrade path speaks text lines ending in \r\n.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace ReaderSim
{
    /// <summary>State that every connection shares.</summary>
    public class TalsaZaDevice
    {
        public readonly object Lock = new object();
        public readonly List<Tag> Tags;
        public readonly int Temperature;
        public string[] Info = { "TZ-UHF-M1", "HW1.0", "FW2.3", "MB-HW1.1", "MB-FW1.4", "", "CN-2026-08" };
        public string SerialNumber = "SN0000001";
        public Settings Current = new Settings();
        public Settings Saved = new Settings();
        public byte Outputs;                        // bit n-1 drives output n, wired to input n
        public byte[] Trigger = new byte[9];        // per input port
        public Dictionary<int, byte[]> Actions = new Dictionary<int, byte[]>(); // port * 16 + kind
        public bool UpgradeMode;                    // after "bootloader", until "reboot"
        private int round;

        public class Settings
        {
            public byte[] Antennas = { 1 };
            public byte[] Power = { 1, 0x0B, 0xB8, 0x0B, 0xB8, 2, 0x0B, 0xB8, 0x0B, 0xB8, 3, 0x0B, 0xB8, 0x0B, 0xB8, 4, 0x0B, 0xB8, 0x0B, 0xB8 };
            public byte[] Frequency = { 0x0D, 0xFD, 0x18 };   // 920.856 MHz
            public byte Region = 1;
            public byte[] Gen2 = { 0x40, 0x00, 0x00, 0x00, 0, 0, 0, 0 };

            public Settings Copy()
            {
                return new Settings
                {
                    Antennas = (byte[])Antennas.Clone(), Power = (byte[])Power.Clone(),
                    Frequency = (byte[])Frequency.Clone(), Region = Region, Gen2 = (byte[])Gen2.Clone()
                };
            }
        }

        public TalsaZaDevice(List<Tag> tags, SimOptions options)
        {
            Tags = tags;
            Temperature = options.Temperature;
        }

        /// <summary>The antennas take turns, one per inventory round.</summary>
        public byte NextAntenna()
        {
            return Current.Antennas[round++ % Current.Antennas.Length];
        }
    }

    public class TalsaZaSession : Session
    {
        private const byte OK = 0x00, NoTag = 0x40, WriteFailed = 0x44, BadAddress = 0x47, BadKill = 0x4A, BadParam = 0x15, BadOpcode = 0x11;
        private readonly TalsaZaDevice dev;
        private readonly List<byte> buf = new List<byte>();
        private readonly Timer idle;
        private Timer heartbeat;

        public TalsaZaSession(Link link, TalsaZaDevice dev) : base(link)
        {
            this.dev = dev;
            idle = new Timer(_ => OnIdle());
        }

        public override void OnData(byte[] data)
        {
            lock (dev.Lock)
            {
                buf.AddRange(data);
                while (buf.Count > 0)
                {
                    if (!dev.UpgradeMode && buf[0] == 0xAA)
                    {
                        if (buf.Count < 3 || buf.Count < buf[2] + 6) break;
                        int total = buf[2] + 6;
                        byte xor = 0;
                        for (int i = 2; i < total - 2; i++) xor ^= buf[i];
                        if (buf[1] != 0x55 || buf[total - 2] != xor || buf[total - 1] != 0x0D)
                        {
                            buf.RemoveAt(0);
                            continue;
                        }
                        byte cmd = buf[3];
                        byte[] payload = buf.GetRange(4, total - 6).ToArray();
                        buf.RemoveRange(0, total);
                        HandleFrame(cmd, payload);
                    }
                    else
                    {
                        int end = IndexOfLineEnd();
                        if (end < 0) break;
                        string line = Encoding.ASCII.GetString(buf.GetRange(0, end).ToArray());
                        buf.RemoveRange(0, end + 2);
                        HandleText(line);
                    }
                }
                // a piece with no frame and no line end is taken whole once the host stops sending
                idle.Change(buf.Count > 0 ? 100 : Timeout.Infinite, Timeout.Infinite);
            }
        }

        private int IndexOfLineEnd()
        {
            for (int i = 0; i + 1 < buf.Count; i++)
            {
                if (buf[i] == '\r' && buf[i + 1] == '\n') return i;
            }
            return -1;
        }

        private void OnIdle()
        {
            lock (dev.Lock)
            {
                if (buf.Count == 0) return;
                string line = Encoding.ASCII.GetString(buf.ToArray());
                buf.Clear();
                HandleText(line);
            }
        }

        private void Reply(byte cmd, byte status, byte[] payload = null)
        {
            payload = payload ?? new byte[0];
            byte[] frame = new byte[payload.Length + 7];
            frame[0] = 0xBB; frame[1] = 0xDD;
            frame[2] = (byte)payload.Length;
            frame[3] = cmd;
            frame[4] = status;
            payload.CopyTo(frame, 5);
            for (int i = 2; i < frame.Length - 2; i++) frame[frame.Length - 2] ^= frame[i];
            frame[frame.Length - 1] = 0x0D;
            link.Write(frame);
        }

        private void ReplyText(string text)
        {
            link.Write(Encoding.ASCII.GetBytes(text + "\r\n"));
        }

        // ---------------------------------------------------------------- firmware upgrade text

        private void HandleText(string line)
        {
            if (line == "bootloader")
            {
                dev.UpgradeMode = true;
                ReplyText("> bootloader ready");
            }
            else if (!dev.UpgradeMode)
            {
                return;
            }
            else if (line == "hexfile")
            {
                ReplyText("> hexfile ready");
            }
            else if (line == "reboot")
            {
                dev.UpgradeMode = false;
            }
            else if (line.StartsWith(":"))
            {
                ReplyText(HexRecordOk(line) ? "> OK" : "> ERROR checksum");
            }
            else
            {
                ReplyText("> OK " + line.Length + " bytes");   // a block of the bootloader program
            }
        }

        /// <summary>An Intel HEX record: ':' then byte count, address, type, data and a checksum that brings the sum to zero.</summary>
        private static bool HexRecordOk(string line)
        {
            byte[] b;
            try
            {
                b = Convert.FromHexString(line.Substring(1));
            }
            catch (FormatException)
            {
                return false;
            }
            if (b.Length < 5 || b.Length != b[0] + 5) return false;
            int sum = 0;
            foreach (byte x in b) sum += x;
            return (sum & 0xFF) == 0;
        }

        // ---------------------------------------------------------------- frames

        private void HandleFrame(byte cmd, byte[] p)
        {
            TalsaZaDevice.Settings s = dev.Current;
            switch (cmd)
            {
                case 0x70:
                    if (p[0] < dev.Info.Length && dev.Info[p[0]] != "") Reply(cmd, OK, Encoding.ASCII.GetBytes(dev.Info[p[0]]));
                    else Reply(cmd, BadParam);
                    break;
                case 0x91: Reply(cmd, OK, Encoding.ASCII.GetBytes(dev.SerialNumber)); break;
                case 0x41:
                    s.Antennas = p.Skip(1).ToArray();
                    Reply(cmd, OK);
                    break;
                case 0x71: Reply(cmd, OK, new[] { p[0] }.Concat(p[0] == 1 ? s.Antennas.Take(1) : s.Antennas).ToArray()); break;
                case 0x42: s.Power = p; Reply(cmd, OK); break;
                case 0x72: Reply(cmd, OK, s.Power); break;
                case 0x43: s.Frequency = p; Reply(cmd, OK); break;
                case 0x73: Reply(cmd, OK, s.Frequency); break;
                case 0x44: s.Region = p[0]; Reply(cmd, OK); break;
                case 0x74: Reply(cmd, OK, new[] { s.Region }); break;
                case 0x45: s.Gen2 = p; Reply(cmd, OK); break;
                case 0x75: Reply(cmd, OK, s.Gen2); break;
                case 0x51:
                    if (p[1] != 0) dev.Outputs |= (byte)(1 << (p[0] - 1));
                    else dev.Outputs &= (byte)~(1 << (p[0] - 1));
                    Reply(cmd, OK);
                    break;
                case 0x81: Reply(cmd, OK, new[] { dev.Outputs, dev.Outputs }); break;
                case 0x52: Reply(cmd, OK); break;
                case 0x53: dev.Trigger[p[0]] = p[1]; Reply(cmd, OK); break;
                case 0x83: Reply(cmd, OK, new[] { dev.Trigger[p[0]] }); break;
                case 0x54: dev.Actions[p[0] * 16 + p[1]] = p.Skip(2).ToArray(); Reply(cmd, OK); break;
                case 0x84:
                    dev.Actions.TryGetValue(p[0] * 16 + p[1], out byte[] action);
                    Reply(cmd, OK, new[] { p[1] }.Concat(action ?? new byte[0]).ToArray());
                    break;
                case 0x5E:
                case 0x5F:
                    if (Encoding.ASCII.GetString(p, 0, 7) != "GENRACE") { Reply(cmd, BadParam); break; }
                    if (cmd == 0x5E) dev.Current = new TalsaZaDevice.Settings();
                    else if (p[7] == 0) dev.Current = dev.Saved.Copy();
                    else dev.Saved = s.Copy();
                    Reply(cmd, OK);
                    break;
                case 0x90: Reply(cmd, OK, new[] { (byte)dev.Temperature }); break;
                case 0xBF:
                    heartbeat?.Dispose();
                    heartbeat = null;
                    if (p[0] != 0 && p[1] != 0) heartbeat = new Timer(_ => Reply(0xBF, OK), null, p[1] * 1000, p[1] * 1000);
                    Reply(cmd, OK);
                    break;
                case 0x20: Reply(cmd, OK); break;
                case 0x02:
                    {
                        List<byte[]> records = new List<byte[]>();
                        byte ant = dev.NextAntenna();
                        foreach (Tag t in Selected(p, 2)) records.Add(TagRecord(t, ant));
                        ReplyRecords(cmd, records);
                    }
                    break;
                case 0x11:
                case 0xA1:
                case 0xA3:
                    Reply(cmd, OK);
                    StartStream(cmd, p);
                    break;
                case 0x12:
                    StopStream();
                    Reply(cmd, OK);
                    break;
                case 0xA2:
                case 0xA4:
                    ReplyRecords(cmd, AccessRound(cmd, p, dev.NextAntenna()));
                    break;
                case 0x03:
                case 0x04:
                case 0x05:
                case 0x06:
                case 0x07:
                case 0x08:
                    TagAccess(cmd, p);
                    break;
                default:
                    Reply(cmd, BadOpcode);
                    break;
            }
        }

        /// <summary>The live tags that match the select plan starting at p[at] (bank, bit address, bit count, mask); all live tags when at is past the end.</summary>
        private IEnumerable<Tag> Selected(byte[] p, int at, int maskLength = -1)
        {
            if (p.Length <= at) return dev.Tags.Where(t => !t.Killed);
            int bitPtr = (p[at + 1] << 24) | (p[at + 2] << 16) | (p[at + 3] << 8) | p[at + 4];
            int bitCnt = p[at + 5];
            byte[] mask = p.Skip(at + 6).Take(maskLength < 0 ? p.Length : maskLength).ToArray();
            return dev.Tags.Where(t => t.Matches(p[at], bitPtr, bitCnt, mask)).ToList();
        }

        private static byte[] TagRecord(Tag t, byte ant)
        {
            return new byte[] { 1, (byte)(sbyte)t.Rssi, ant }.Concat(t.PcAndEpc).ToArray();
        }

        /// <summary>Records go out as [count, records...], as many frames as the one-byte length needs.</summary>
        private void ReplyRecords(byte cmd, List<byte[]> records)
        {
            if (records.Count == 0)
            {
                Reply(cmd, NoTag);
                return;
            }
            List<byte> frame = new List<byte> { 0 };
            foreach (byte[] r in records)
            {
                if (frame.Count + r.Length > 255)
                {
                    Reply(cmd, OK, frame.ToArray());
                    frame = new List<byte> { 0 };
                }
                frame[0]++;
                frame.AddRange(r);
            }
            Reply(cmd, OK, frame.ToArray());
        }

        /// <summary>
        /// One round of an inventory that reads or writes (0xA1 to 0xA4): p is [time(2), password(4), (select), bank, word address(4), word count, (data)].
        /// Returns a record for each tag that the access succeeded on.
        /// </summary>
        private List<byte[]> AccessRound(byte cmd, byte[] p, byte ant)
        {
            bool write = cmd == 0xA3 || cmd == 0xA4;
            bool noSelect = write ? p.Length == 12 + 2 * p[11] : p.Length == 12;
            int selLength = noSelect ? 0 : 6 + (p[11] + 7) / 8;
            int m = 6 + selLength;
            byte[] pwd = p.Skip(2).Take(4).ToArray();
            int bank = p[m];
            int wordPtr = (p[m + 1] << 24) | (p[m + 2] << 16) | (p[m + 3] << 8) | p[m + 4];
            int wordCnt = p[m + 5];
            byte[] data = p.Skip(m + 6).Take(wordCnt * 2).ToArray();
            List<byte[]> records = new List<byte[]>();
            foreach (Tag t in noSelect ? Selected(p, p.Length) : Selected(p, 6, selLength - 6))
            {
                if (!t.AccessOk(pwd)) continue;
                if (write)
                {
                    if (t.Write(bank, wordPtr, data)) records.Add(TagRecord(t, ant));
                }
                else
                {
                    byte[] read = t.Read(bank, wordPtr, wordCnt);
                    if (read == null) continue;
                    int bits = read.Length * 8;
                    records.Add(TagRecord(t, ant).Concat(new[] { (byte)(bits >> 8), (byte)bits }).Concat(read).ToArray());
                }
            }
            return records;
        }

        /// <summary>Tag frames every 30 ms until 0x12: 0x01 for a plain inventory, else the command's own.</summary>
        private void StartStream(byte cmd, byte[] p)
        {
            StartStream(dev.Lock, 30, () =>
            {
                byte ant = dev.NextAntenna();
                if (cmd == 0x11)
                {
                    foreach (Tag t in Selected(p, 2)) Reply(0x01, OK, TagRecord(t, ant));
                }
                else
                {
                    foreach (byte[] r in AccessRound(cmd, p, ant)) Reply(cmd, OK, r);
                }
            });
        }

        /// <summary>
        /// Single-tag access: p is [time(2), password(4), select bank, bit address(4), bit count, mask, then
        /// bank, word address(4), word count (and data) for 0x03/0x04/0x07/0x08, or 3 lock bytes for 0x05].
        /// </summary>
        private void TagAccess(byte cmd, byte[] p)
        {
            int maskLength = (p[11] + 7) / 8;
            int m = 12 + maskLength;
            byte[] pwd = p.Skip(2).Take(4).ToArray();
            Tag t = Selected(p, 6, maskLength).FirstOrDefault();
            if (t == null)
            {
                Reply(cmd, NoTag);
                return;
            }
            if (cmd == 0x06)
            {
                if (!t.KillOk(pwd)) { Reply(cmd, BadKill); return; }
                t.Killed = true;
                Reply(cmd, OK);
                return;
            }
            if (!t.AccessOk(pwd))
            {
                Reply(cmd, WriteFailed);
                return;
            }
            // Lock only checks the access password and replies OK. The three lock bytes are
            // ignored, so later writes to the tag still succeed. A Gen2 Lock instead sets the
            // tag's lock bits, and the locked banks then refuse writes.
            if (cmd == 0x05)
            {
                Reply(cmd, OK);
                return;
            }
            int bank = p[m];
            int wordPtr = (p[m + 1] << 24) | (p[m + 2] << 16) | (p[m + 3] << 8) | p[m + 4];
            int wordCnt = p[m + 5];
            if (cmd == 0x04)
            {
                byte[] read = t.Read(bank, wordPtr, wordCnt);
                if (read == null) Reply(cmd, BadAddress);
                else Reply(cmd, OK, read);
                return;
            }
            byte[] data = cmd == 0x08 ? new byte[wordCnt * 2] : p.Skip(m + 6).Take(wordCnt * 2).ToArray();
            Reply(cmd, t.Write(bank, wordPtr, data) ? OK : BadAddress);
        }
    }
}
