// Stand-in for the reader device (not a rebuilt firmware): answers the A4 protocol that
// ReaderAPI.UHF speaks. Frames are A5 5A LENH LENL CMD data XOR 0D 0A both ways (LEN counts the
// whole frame, XOR covers LEN to data); a reply's command is the request's plus one, and a 0xA1
// request's first data byte is a subcommand that the 0xA2 reply echoes, then 0x01 for success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ReaderSim
{
    /// <summary>State that every connection shares.</summary>
    public class A4Device
    {
        public readonly object Lock = new object();
        public readonly List<Tag> Tags;
        public readonly int Temperature;
        public byte[] Mode = { 0, 0, 0 };               // 0 EPC, 1 EPC+TID, 2 EPC+TID+USER; user word address; user word count
        public int FilterBank, FilterPtr, FilterCnt;
        public byte[] FilterMask = new byte[0];
        public byte Protocol, Beep = 1, FrequencyMode = 1, RFLink = 0x01, FastId, TagFocus;
        public byte[] Gen2 = { 0x00, 0x44, 0xF0, 0x01 };
        public byte AntennaMask = 0x01;
        public int[] Power = { 30, 30, 30, 30 };        // dBm, antennas 1 to 4
        public byte[] Outputs = new byte[6];            // GPO1 to GPO4 (wired to GPI1 to GPI4), Wiegand data 0 and 1
        public byte[] Ethernet = { 192, 168, 1, 100, 192, 168, 1, 1, 255, 255, 255, 0, 192, 168, 1, 1, 0, 0, 0, 0 };
        public byte[] Wifi = new byte[0];               // the 0x19 payload as sent
        public bool WifiOn;
        public int TcpPort = 8888;
        public byte[] Mac = { 0xF0, 0xB5, 0xA1, 0x00, 0x00, 0x01 };
        public bool BootMode, Updating;
        public string HotspotsJson = "[{\"ssid\":\"sim-net\",\"bssid\":\"02:00:00:00:00:01\",\"rssi\":\"-49\",\"securityType\":\"wpa2 psk\",\"state\":2}]";
        private int round;

        public A4Device(List<Tag> tags, SimOptions options)
        {
            Tags = tags;
            Temperature = options.Temperature;
        }

        /// <summary>The enabled antennas take turns, one per inventory round.</summary>
        public byte NextAntenna()
        {
            List<byte> ants = Enumerable.Range(1, 8).Where(a => (AntennaMask & (1 << (a - 1))) != 0).Select(a => (byte)a).ToList();
            return ants.Count == 0 ? (byte)1 : ants[round++ % ants.Count];
        }
    }

    public class A4Session : Session
    {
        private const int UpgradeChunk = 10240;
        private readonly A4Device dev;
        private readonly List<byte> buf = new List<byte>();
        private long upgradeLength = -1;                 // while raw upgrade data is expected
        private byte[] upgradeMd5;
        private MemoryStream upgradeData;

        public A4Session(Link link, A4Device dev) : base(link)
        {
            this.dev = dev;
        }

        public override void OnData(byte[] data)
        {
            lock (dev.Lock)
            {
                if (upgradeLength >= 0)
                {
                    UpgradeData(data);
                    return;
                }
                buf.AddRange(data);
                while (buf.Count >= 8)
                {
                    int total = (buf[2] << 8) | buf[3];
                    if (buf[0] != 0xA5 || buf[1] != 0x5A || total < 8)
                    {
                        buf.RemoveAt(0);
                        continue;
                    }
                    if (buf.Count < total) break;
                    byte xor = 0;
                    for (int i = 2; i < total - 3; i++) xor ^= buf[i];
                    if (buf[total - 3] != xor || buf[total - 2] != 0x0D || buf[total - 1] != 0x0A)
                    {
                        buf.RemoveAt(0);
                        continue;
                    }
                    byte cmd = buf[4];
                    byte[] payload = buf.GetRange(5, total - 8).ToArray();
                    buf.RemoveRange(0, total);
                    if (cmd == 0xA1) HandleA1(payload);
                    else HandleFrame(cmd, payload);
                }
            }
        }

        private void Send(int cmd, params byte[] data)
        {
            int total = data.Length + 8;
            byte[] frame = new byte[total];
            frame[0] = 0xA5; frame[1] = 0x5A;
            frame[2] = (byte)(total >> 8); frame[3] = (byte)total;
            frame[4] = (byte)cmd;
            data.CopyTo(frame, 5);
            for (int i = 2; i < total - 3; i++) frame[total - 3] ^= frame[i];
            frame[total - 2] = 0x0D; frame[total - 1] = 0x0A;
            link.Write(frame);
        }

        private static byte[] Cat(params IEnumerable<byte>[] parts)
        {
            return parts.SelectMany(x => x).ToArray();
        }

        private static string Ip(byte[] b, int at)
        {
            return b[at] + "." + b[at + 1] + "." + b[at + 2] + "." + b[at + 3];
        }

        // ---------------------------------------------------------------- module commands

        private void HandleFrame(byte cmd, byte[] p)
        {
            int reply = cmd + 1;
            switch (cmd)
            {
                case 0x02: Send(reply, 1, 2, 3); break;
                case 0x06:
                    if (p[0] == 0) { dev.Protocol = p[1]; Send(reply, 0x00, 0x01); }
                    else Send(reply, 0x01, dev.Protocol);
                    break;
                case 0x08: Send(reply, 0x01, 0x0C, 0x80); break;
                case 0x10:
                    if (p[1] < 1 || p[1] > 4) { Send(reply, 0x00); break; }
                    dev.Power[p[1] - 1] = ((p[2] << 8) | p[3]) / 100;
                    Send(reply, 0x01);
                    break;
                case 0x12:
                    {
                        List<byte> d = new List<byte> { 0x00 };
                        for (int a = 0; a < 4; a++)
                        {
                            int v = dev.Power[a] * 100;
                            d.AddRange(new byte[] { (byte)(a + 1), (byte)(v >> 8), (byte)v, (byte)(v >> 8), (byte)v });
                        }
                        Send(reply, d.ToArray());
                    }
                    break;
                case 0x20: dev.Gen2 = p; Send(reply, 0x01); break;
                case 0x22: Send(reply, dev.Gen2); break;
                case 0x24: Send(reply, 0x01); break;
                case 0x28: dev.AntennaMask = p[2]; Send(reply, 0x01); break;
                case 0x2A: Send(reply, 0x01, dev.AntennaMask); break;
                case 0x2C: dev.FrequencyMode = p[1]; Send(reply, 0x01); break;
                case 0x2E: Send(reply, 0x01, dev.FrequencyMode); break;
                case 0x34:
                    // This stub reports the fixed temperature from its options (35 degrees unless
                    // --temperature is given) on every request, whereas a reader reports what its
                    // sensor measures.
                    int hundredths = dev.Temperature * 100 + (dev.Temperature < 0 ? 0xFFFF : 0);    // below zero: 0xFFFF less hundredths, as the RSSI
                    Send(reply, 0x01, (byte)(hundredths >> 8), (byte)hundredths);
                    break;
                case 0x52: dev.RFLink = p[2]; Send(reply, 0x01); break;
                case 0x54: Send(reply, 0x01, 0x01, dev.RFLink); break;
                case 0x5C: dev.FastId = p[0]; Send(reply, 0x01); break;
                case 0x5E: Send(reply, 0x01, dev.FastId); break;
                case 0x60: dev.TagFocus = p[0]; Send(reply, 0x01); break;
                case 0x62: Send(reply, 0x00, dev.TagFocus); break;
                case 0x6E:
                    dev.FilterBank = p[1];
                    dev.FilterPtr = (p[2] << 8) | p[3];
                    dev.FilterCnt = (p[4] << 8) | p[5];
                    dev.FilterMask = p.Skip(6).ToArray();
                    Send(reply, 0x01);
                    break;
                case 0x70: dev.Mode = p.Skip(1).Take(3).ToArray(); Send(reply, 0x01); break;
                case 0x72: Send(reply, Cat(new byte[] { 0x01 }, dev.Mode)); break;
                case 0x80:
                    {
                        Tag t = Inventoried().FirstOrDefault();
                        Send(reply, t == null ? new byte[0] : TagData(t, dev.NextAntenna()));
                    }
                    break;
                case 0x82: StartStream(); break;
                case 0x8C:
                    StopStream();
                    Send(reply, 0x01);
                    break;
                case 0x84:
                case 0x86:
                case 0x88:
                case 0x8A:
                    TagAccess(cmd, p);
                    break;
                case 0xC0: dev.BootMode = true; Send(reply, 0x01); break;
                case 0xC2: dev.Updating = dev.BootMode; Send(reply, (byte)(dev.Updating ? 1 : 0)); break;
                case 0xC4: Send(reply, (byte)(dev.Updating && p.Length == 64 ? 1 : 0)); break;
                case 0xC6:
                    Send(reply, (byte)(dev.Updating ? 1 : 0));
                    dev.Updating = dev.BootMode = false;
                    break;
                default: Send(reply, 0x00); break;
            }
        }

        /// <summary>The live tags that match the filter set by 0x6E.</summary>
        private List<Tag> Inventoried()
        {
            return dev.Tags.Where(t => t.Matches(dev.FilterBank, dev.FilterPtr, dev.FilterCnt, dev.FilterMask)).ToList();
        }

        /// <summary>PC, EPC, then TID and USER as the output mode asks, then RSSI (2 bytes, 0xFFFF less tenths of a dBm) and the antenna.</summary>
        private byte[] TagData(Tag t, byte ant)
        {
            List<byte> d = new List<byte>(t.PcAndEpc);
            if (dev.Mode[0] >= 1) d.AddRange(t.Tid.Take(12));
            if (dev.Mode[0] == 2) d.AddRange(t.Read(3, dev.Mode[1], dev.Mode[2]) ?? new byte[0]);
            // This stub sends the tag's stored RSSI on every read, so the value does not change
            // between rounds or antennas, unlike a reader, which measures the signal for each
            // reply.
            int rssi = 0xFFFF - Math.Abs(t.Rssi) * 10;
            d.AddRange(new[] { (byte)(rssi >> 8), (byte)rssi, ant });
            return d.ToArray();
        }

        /// <summary>Tag frames 0x83 every 50 ms until 0x8C.</summary>
        private void StartStream()
        {
            StartStream(dev.Lock, 50, () =>
            {
                byte ant = dev.NextAntenna();
                foreach (Tag t in Inventoried()) Send(0x83, TagData(t, ant));
            });
        }

        /// <summary>
        /// p is [password(4), filter bank, filter bit pointer(2), filter bit count(2), mask, then bank, word pointer(2),
        /// word count(2) and data for 0x84/0x86, or 3 lock bytes for 0x88]. Success is 01 00, failure 00 and a reason.
        /// </summary>
        private void TagAccess(byte cmd, byte[] p)
        {
            int reply = cmd + 1;
            byte[] pwd = p.Take(4).ToArray();
            int fCnt = (p[7] << 8) | p[8];
            int m = 9 + (fCnt + 7) / 8;
            byte[] mask = p.Skip(9).Take(m - 9).ToArray();
            Tag t = dev.Tags.FirstOrDefault(x => x.Matches(p[4], (p[5] << 8) | p[6], fCnt, mask));
            if (t == null) { Send(reply, 0x00, 0x09); return; }
            if (cmd == 0x8A)
            {
                if (!t.KillOk(pwd)) { Send(reply, 0x00, 0x16); return; }
                t.Killed = true;
                Send(reply, 0x01, 0x00);
                return;
            }
            if (!t.AccessOk(pwd)) { Send(reply, 0x00, 0x16); return; }
            // This stub ignores the three lock bytes and changes nothing on the tag: a matching
            // tag with the right access password simply gets success. A Gen2 Lock, by contrast,
            // changes the tag's lock state and so what later writes may do.
            if (cmd == 0x88) { Send(reply, 0x01, 0x00); return; }
            int bank = p[m];
            int ptr = (p[m + 1] << 8) | p[m + 2];
            int cnt = (p[m + 3] << 8) | p[m + 4];
            if (cmd == 0x84)
            {
                byte[] read = t.Read(bank, ptr, cnt);
                if (read == null) Send(reply, 0x00, 0x0A);
                else Send(reply, Cat(new byte[] { 0x01, 0x00, (byte)(cnt >> 8), (byte)cnt }, read));
                return;
            }
            bool ok = t.Write(bank, ptr, p.Skip(m + 5).Take(cnt * 2).ToArray());
            Send(reply, ok ? new byte[] { 0x01, 0x00 } : new byte[] { 0x00, 0x0A });
        }

        // ---------------------------------------------------------------- 0xA1 subcommands

        private void HandleA1(byte[] p)
        {
            byte sub = p[0];
            byte[] ok = { sub, 0x01 };
            switch (sub)
            {
                case 0x07: dev.Beep = p[1]; Send(0xA2, ok); break;
                case 0x08: Send(0xA2, sub, dev.Beep); break;
                case 0x0D: Send(0xA2, ok); break;
                case 0x0E:
                case 0x0F:
                case 0x10:
                case 0x11:
                case 0x12:
                case 0x13:
                    dev.Outputs[sub - 0x0E] = p[1];
                    Send(0xA2, ok);
                    break;
                case 0x17:
                    for (int i = 0; i < 6; i++)
                    {
                        if (p[i + 1] != 0xFF) dev.Outputs[i] = p[i + 1];
                    }
                    Send(0xA2, ok);
                    break;
                case 0x14:
                    {
                        int bits = 0x01;
                        for (int i = 0; i < 4; i++)
                        {
                            if (dev.Outputs[i] != 0) bits |= 2 << i;
                        }
                        Send(0xA2, sub, 0x00, (byte)bits);
                    }
                    break;
                case 0x15:
                    upgradeLength = 0;
                    for (int i = 1; i <= 8; i++) upgradeLength = (upgradeLength << 8) | p[i];
                    upgradeMd5 = p.Skip(9).ToArray();
                    upgradeData = new MemoryStream();
                    Send(0xA2, ok);
                    break;
                case 0x16: Send(0xA2, Cat(new[] { sub }, Encoding.ASCII.GetBytes("1.0.5"))); break;
                case 0x18: dev.Ethernet = p.Skip(1).Take(20).ToArray(); Send(0xA2, ok); break;
                case 0x19: dev.Wifi = p.Skip(1).ToArray(); Send(0xA2, ok); break;
                case 0x20: dev.TcpPort = (p[1] << 24) | (p[2] << 16) | (p[3] << 8) | p[4]; Send(0xA2, ok); break;
                case 0x22: link.Write(Encoding.UTF8.GetBytes(dev.HotspotsJson)); break;
                case 0x23: dev.WifiOn = p[1] == 1; Send(0xA2, ok); break;
                case 0x24: Send(0xA2, Cat(ok, Encoding.ASCII.GetBytes("A4-SIM-HW1.0"))); break;
                case 0x25:
                    {
                        byte[] e = dev.Ethernet;
                        string json = "{\"ip\":\"" + Ip(e, 0) + "\",\"subnetMask\":\"" + Ip(e, 8) + "\",\"gateway\":\"" + Ip(e, 4)
                            + "\",\"dns1\":\"" + Ip(e, 12) + "\",\"dns2\":\"" + Ip(e, 16) + "\"}";
                        Send(0xA2, Cat(ok, Encoding.ASCII.GetBytes(json)));
                    }
                    break;
                case 0x26: Send(0xA2, Cat(ok, Encoding.ASCII.GetBytes(WifiJson()))); break;
                case 0x27: Send(0xA2, ok); break;
                case 0x29: Send(0xA2, ok); break;
                case 0x30: dev.Mac = p.Skip(1).Take(6).ToArray(); Send(0xA2, ok); break;
                case 0x31: Send(0xA2, Cat(ok, dev.Mac)); break;
                case 0x36:
                    {
                        byte[] e = dev.Ethernet;
                        string json = "{\"ssid\":\"\",\"rssi\":\"\",\"ipv4\":\"" + Ip(e, 0) + "\",\"ipV61\":\"\",\"ipV62\":\"\",\"ipV63\":\"\",\"subnetMask\":\""
                            + Ip(e, 8) + "\",\"gateway\":\"" + Ip(e, 4) + "\",\"ipv4dns1\":\"" + Ip(e, 12) + "\",\"ipv4dns2\":\"" + Ip(e, 16)
                            + "\",\"ipv6dns1\":\"\",\"ipv6dns2\":\"\",\"networkType\":0}";
                        Send(0xA2, Cat(ok, Encoding.ASCII.GetBytes(json)));
                    }
                    break;
                case 0x40: Send(0xA2, ok); break;
                default: Send(0xA2, sub, 0x00); break;
            }
        }

        /// <summary>The Wi-Fi settings from the last 0x19: ssid length and text, password length and text, security, proxy, static flag, then 20 address bytes.</summary>
        private string WifiJson()
        {
            byte[] w = dev.Wifi;
            string ssid = "";
            byte[] addr = new byte[20];
            if (w.Length > 0)
            {
                ssid = Encoding.ASCII.GetString(w, 1, w[0]);
                int at = 1 + w[0];
                at += 1 + w[at] + 3;
                if (w[at - 1] == 1) Array.Copy(w, at, addr, 0, 20);
            }
            return "{\"ssid\":\"" + ssid + "\",\"rssi\":\"-49\",\"ip\":\"" + Ip(addr, 0) + "\",\"subnetMask\":\"" + Ip(addr, 8)
                + "\",\"gateway\":\"" + Ip(addr, 4) + "\",\"dns1\":\"" + Ip(addr, 12) + "\",\"dns2\":\"" + Ip(addr, 16) + "\"}";
        }

        /// <summary>Raw upgrade bytes after A1/0x15: each 10 KiB chunk is answered with JSON text, and the result follows the last one.</summary>
        private void UpgradeData(byte[] data)
        {
            long before = upgradeData.Length;
            upgradeData.Write(data, 0, (int)Math.Min(data.Length, upgradeLength - before));
            long now = upgradeData.Length;
            if (now / UpgradeChunk > before / UpgradeChunk || now == upgradeLength)
            {
                link.Write(Encoding.ASCII.GetBytes("{\"state\":\"success\",\"received\":" + now + "}"));
            }
            if (now < upgradeLength) return;
            // This stub only hashes the received image and compares it with the MD5 from A1/0x15.
            // Nothing is installed, and A1/0x16 keeps answering 1.0.5, whereas a real upgrade
            // replaces the firmware.
            bool match = MD5.HashData(upgradeData.ToArray()).SequenceEqual(upgradeMd5);
            upgradeLength = -1;
            Task.Delay(300).ContinueWith(_ => link.Write(Encoding.ASCII.GetBytes("{\"upgrade_result\":\"" + (match ? "success" : "fail") + "\"}")));
        }
    }
}
