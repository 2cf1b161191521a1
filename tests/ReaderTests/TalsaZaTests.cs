/*
 * Drives the UHFreader client against a simulated reader and checks what each command sends back,
 * over TCP and over a pseudo-terminal serial link. Each test builds its own simulator and reader
 * through the field initializers, and Dispose tears both down afterwards. Tag tests rely on two
 * simulated tags: tag 1 answers without a password, while tag 2 needs its access or kill password.
 * The last tests swap the simulator for FixedReplyReader, which serves a prepared byte stream, and
 * build replies with Frame so the receive path can be checked byte by byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ReaderSim;
using TalsaZa;
using Xunit;
using static ReaderTests.Helpers;

namespace ReaderTests
{
    public class TalsaZaTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets its own simulator on
        /// its own port.
        /// </summary>
        private readonly Simulator sim = StartSim("talsaza");
        /// <summary>
        /// Unconnected until a test calls Connected or connects it directly. Some tests rely on
        /// that, such as reading 555 from GetTemperature before any link exists.
        /// </summary>
        private readonly UHFreader reader = new UHFreader();
        /// <summary>
        /// Four-byte password used where tag 2 must refuse access and tag 1 must still answer, as
        /// the tag tests show.
        /// </summary>
        private static readonly byte[] NoPwd = new byte[4];

        /// <summary>
        /// Disconnects before disposing the simulator so the client closes its own end first.
        /// Disconnect returning false when nothing is connected does no harm here.
        /// </summary>
        public void Dispose()
        {
            reader.Disconnect();
            sim.Dispose();
        }

        /// <summary>
        /// Asserts that the TCP connect succeeded, so a test fails at this point rather than on its
        /// first command. It returns the same shared reader so calls can be chained.
        /// </summary>
        private UHFreader Connected()
        {
            Assert.True(reader.NetConnect("127.0.0.1", sim.Port));
            return reader;
        }

        private static SelectPlan SelectEpc(string epc)
        {
            // Bank 1 is the Gen2 EPC bank, where the EPC starts at bit 0x20 (32), after the CRC
            // and PC words. A length of 96 bits covers the 12-byte, 24-hex-digit EPCs the tests
            // use.
            return new SelectPlan { Bank = 1, BitAddress = new byte[] { 0, 0, 0, 0x20 }, BitLength = 96, Data = Hex(epc) };
        }

        private static byte[] Address(int word)
        {
            // Only the low byte carries the word, so Address(3) gives {0,0,0,3}. Any word above
            // 255 is truncated by the byte cast.
            return new byte[] { 0, 0, 0, (byte)word };
        }

        /// <summary>
        /// Connect_Lable reads 2 for TCP and falls back to 0 after Disconnect. A second NetConnect
        /// on a live link is refused rather than replacing it.
        /// </summary>
        [Fact]
        public void ConnectsAndDisconnectsOverTcp()
        {
            Assert.False(reader.Disconnect());
            Assert.False(reader.NetConnect("no address", sim.Port));
            Assert.True(reader.NetConnect("127.0.0.1", sim.Port));
            Assert.Equal(2, reader.Connect_Lable);
            Assert.False(reader.NetConnect("127.0.0.1", sim.Port));
            Assert.True(reader.Disconnect());
            Assert.Equal(0, reader.Connect_Lable);
            // The reader drops the link: Disconnect still frees the reader for the next connect.
            Simulator dropping = StartSim("talsaza");
            Assert.True(reader.NetConnect("127.0.0.1", dropping.Port));
            dropping.Dispose();
            // Once the simulator is gone, GetTemperature reports 555 and the socket shows as
            // closed. The poll waits for both, because noticing the drop is not instant.
            Assert.True(WaitUntil(() => reader.GetTemperature() == 555 && !reader.ClientSocket.Connected));
            reader.Disconnect();
            Assert.True(reader.NetConnect("127.0.0.1", sim.Port));
        }

        /// <summary>
        /// The same commands work over the serial end of a pseudo-terminal, and Connect_Lable reads
        /// 1 for a serial link.
        /// </summary>
        [Fact]
        public void ConnectsOverASerialPort()
        {
            using (PtyPair pty = new PtyPair())
            using (Simulator serialSim = StartSim("talsaza", pty.SimEnd))
            {
                UHFreader com = new UHFreader();
                Assert.True(com.ComConnect(pty.LibEnd));
                Assert.Equal(1, com.Connect_Lable);
                Assert.Equal(41, com.GetTemperature());
                Assert.True(com.Disconnect());
            }
        }

        /// <summary>
        /// NetConnect_up returns at once and reports the result only through getConnectHandler, so
        /// the test polls until the callback has set result. It then makes sure the link is usable.
        /// </summary>
        [Fact]
        public void ConnectsWithoutBlockingThenUsesTheReader()
        {
            bool? result = null;
            reader.getConnectHandler = ok => result = ok;
            reader.NetConnect_up("127.0.0.1", sim.Port);
            Assert.True(WaitUntil(() => result != null));
            Assert.True(result);
            Assert.True(reader.GetRegion().IsBelievable);
        }

        [Fact]
        public void ReadsReaderInformation()
        {
            ReaderMessage m = Connected().getReaderMessage();
            Assert.True(m.IsBelievable);
            Assert.Equal("TZ-UHF-M1", m.ModuleName);
            Assert.Equal("HW1.0", m.ModuleHardwareVersion);
            Assert.Equal("FW2.3", m.ModuleFirmwareVersion);
            Assert.Equal("MB-HW1.1", m.MainboardHardwareVersion);
            Assert.Equal("MB-FW1.4", m.MainboardFirmwareVersion);
            Assert.Equal("CN-2026-08", m.ReaderVersion);
            Assert.Equal("SN0000001", m.ModuleSN);
        }

        /// <summary>
        /// Antenna 5 is refused in single mode while 3 is accepted. Multi mode stores the given
        /// list and returns it in the same order.
        /// </summary>
        [Fact]
        public void SetsAndReadsTheAntennaWorkMode()
        {
            Connected();
            Assert.False(reader.SetAntenna_SingleOpration(5));
            Assert.True(reader.SetAntenna_SingleOpration(3));
            Assert.Equal(3, reader.GetAntenna_SingleOpration());
            Assert.True(reader.SetAntenna_MultOpration(new byte[] { 1, 2, 4 }));
            Assert.Equal(new byte[] { 1, 2, 4 }, reader.GetAntenna_MultOpration());
        }

        /// <summary>
        /// Eight values are set, one per entry of Power. The last value, 40, comes back as 33.
        /// SetPower(18, 19) shows up as Ant3_ReadPower and Ant4_WritePower, and the one-argument
        /// form sets every entry.
        /// </summary>
        [Fact]
        public void SetsAndReadsPower()
        {
            Connected();
            float[] power = { 20, 21, 22, 23, 24, 25, 26, 40 };
            Assert.True(reader.SetPower(power));
            ReaderPower p = reader.GetPower();
            Assert.True(p.IsBelievable);
            Assert.Equal(new float[] { 20, 21, 22, 23, 24, 25, 26, 33 }, p.Power);
            Assert.True(reader.SetPower(18, 19));
            Assert.Equal(18, reader.GetPower().Ant3_ReadPower);
            Assert.Equal(19, reader.GetPower().Ant4_WritePower);
            Assert.True(reader.SetPower(12.5f));
            Assert.All(reader.GetPower().Power, x => Assert.Equal(12.5f, x));
        }

        [Fact]
        public void SetsAndReadsTheFrequencyTable()
        {
            Connected();
            // A single frequency of 1000 is refused. The tables that follow are accepted and read
            // back exactly, including the fractional steps.
            Assert.False(reader.SetFrequency(new float[] { 1000f }));
            Assert.True(reader.SetFrequency(new float[] { 920.125f, 921.375f, 924.5f }));
            Assert.Equal(new float[] { 920.125f, 921.375f, 924.5f }, reader.GetFrequency());
            Assert.True(reader.SetFrequency(new float[] { 866.3f, 867.9f }));
            Assert.Equal(new float[] { 866.3f, 867.9f }, reader.GetFrequency());
        }

        [Fact]
        public void SetsAndReadsTheRegion()
        {
            Connected();
            // Region 13 is refused. Numbers map to names, so 3 is Europe and 10 is Japan.
            Assert.False(reader.SetRegion(13));
            Assert.True(reader.SetRegion(3));
            Region r = reader.GetRegion();
            Assert.Equal(3, r.Num);
            Assert.Equal("Europe", r.Str);
            Assert.True(reader.SetRegion(10));
            Assert.Equal("Japan", reader.GetRegion().Str);
        }

        [Fact]
        public void SetsAndReadsGen2Parameters()
        {
            Connected();
            Assert.True(reader.SetGen2(new Gen2 { Q = 4, Va = 1, Se = 2, T = 1, M = 3, BL = 2, Ta = 1 }));
            Gen2 g = reader.GetGen2();
            Assert.True(g.IsBelievable);
            // The seven fields are compared in order Q, Va, Se, T, M, BL, Ta, matching the values
            // set on the line above.
            Assert.Equal(new byte[] { 4, 1, 2, 1, 3, 2, 1 }, new[] { g.Q, g.Va, g.Se, g.T, g.M, g.BL, g.Ta });
        }

        /// <summary>
        /// Output 9 is refused. OutputValue sets bit n-1 for output n, so outputs 2 and 4 give
        /// 0b1010, which is 0x0A. The simulator feeds each output back to the same-numbered input,
        /// so inputs 2 and 4 read high, input 1 stays low, and clearing output 2 drops input 2.
        /// </summary>
        [Fact]
        public void SetsOutputsAndSeesThemOnTheInputs()
        {
            Connected();
            Assert.False(reader.SetGPO(9, 1, 0));
            Assert.True(reader.SetGPO(2, 1, 0));
            Assert.True(reader.SetGPO(4, 1, 0, 10, 10));
            GPIO g = reader.GetGPIO();
            Assert.True(g.IsBelievable);
            Assert.Equal(0x0A, g.OutputValue);
            Assert.True(g.OutputGPIO2Value && g.InputGPIO2Value && g.InputGPIO4Value);
            Assert.False(g.InputGPIO1Value);
            Assert.True(reader.SetGPO(2, 0, 0, 0, 0));
            Assert.False(reader.GetGPIO().InputGPIO2Value);
        }

        [Fact]
        public void SetsAndReadsInputTriggerActions()
        {
            Connected();
            // Trigger model 4 is refused. With one action array the success and fail actions are
            // left out, while the five-argument form stores all three arrays separately.
            Assert.False(reader.SetInputGPIOaction(1, 4, new byte[] { 1 }));
            Assert.True(reader.SetInputGPIOaction(1, 2, new byte[] { 0x11, 0x22 }));
            GPIOaction a = reader.GetInputGPIOaction(1);
            Assert.Equal(2, a.TriggerModel);
            Assert.Equal(new byte[] { 0x11, 0x22 }, a.Action);
            Assert.True(reader.SetInputGPIOaction(3, 1, new byte[] { 1 }, new byte[] { 2, 2 }, new byte[] { 3, 3, 3 }));
            a = reader.GetInputGPIOaction(3);
            Assert.True(a.IsBelievable);
            Assert.Equal(1, a.TriggerModel);
            Assert.Equal(new byte[] { 1 }, a.Action);
            Assert.Equal(new byte[] { 2, 2 }, a.Action_Success);
            Assert.Equal(new byte[] { 3, 3, 3 }, a.Action_Fail);
            // A reader that never answers: the call fails, whichever action is left out.
            using (FixedReplyReader silent = new FixedReplyReader(new byte[0]))
            {
                UHFreader r = new UHFreader();
                Assert.True(r.NetConnect("127.0.0.1", silent.Port));
                // With no reply ever arriving, the call returns false whether the success action
                // or the fail action is null.
                Assert.False(r.SetInputGPIOaction(3, 1, new byte[] { 1 }, null, new byte[] { 3 }));
                Assert.False(r.SetInputGPIOaction(3, 1, new byte[] { 1 }, new byte[] { 2 }, null));
                r.Disconnect();
            }
        }

        [Fact]
        public void DrivesTheBuzzer()
        {
            Connected();
            // A negative duration is refused before anything is sent. After a good call StatusCode
            // reads 0.
            Assert.False(reader.SetBuzzer(true, true, -1));
            Assert.True(reader.SetBuzzer(true, true, 100));
            Assert.Equal(0, reader.StatusCode);
        }

        [Fact]
        public void SavesRecoversAndResetsSettings()
        {
            Connected();
            Assert.True(reader.SetPower(20));
            Assert.True(reader.SaveSetting());
            Assert.True(reader.SetPower(10));
            Assert.True(reader.RecoverSetting());
            Assert.Equal(20, reader.GetPower().Ant1_ReadPower);
            Assert.True(reader.Reset());
            Assert.Equal(30, reader.GetPower().Ant1_ReadPower);
        }

        [Fact]
        public void ReadsTheTemperature()
        {
            // With no link, GetTemperature gives 555. The simulator reports 41 by default, and a
            // negative setting comes through as a signed value.
            Assert.Equal(555, reader.GetTemperature());
            Assert.Equal(41, Connected().GetTemperature());
            using (Simulator cold = StartSim("talsaza", temperature: -12))
            {
                UHFreader other = new UHFreader();
                Assert.True(other.NetConnect("127.0.0.1", cold.Port));
                Assert.Equal(-12, other.GetTemperature());
                other.Disconnect();
            }
        }

        /// <summary>
        /// No heartbeat has arrived right after enabling it, so the first check is false. The
        /// second waits up to 3000 ms for one, and 0, 0 turns heartbeats off again.
        /// </summary>
        [Fact]
        public void SendsHeartbeats()
        {
            Connected();
            Assert.True(reader.SetHeartbeat(1, 1));
            Assert.False(reader.GetHeartbeat());
            Assert.True(WaitUntil(reader.GetHeartbeat, 3000));
            Assert.True(reader.SetHeartbeat(0, 0));
        }

        /// <summary>
        /// Without a filter the single inventory returns tag 1. The PC word is 3000, the RSSI -55
        /// and the antenna 1. Filtering on tag 2's EPC returns tag 2 instead.
        /// </summary>
        [Fact]
        public void InventoriesASingleTag()
        {
            Connected();
            TagInfo t = reader.TagSingleInventory(50);
            Assert.Equal(Epc1, t.EPCstring);
            Assert.Equal("3000", t.PCstring);
            Assert.Equal(-55, t.RSSI);
            Assert.Equal(1, t.Antana);
            Assert.Equal(Epc2, reader.TagSingleInventory(SelectEpc(Epc2), 50).EPCstring);
        }

        [Fact]
        public void InventoriesTagsForATimeSpan()
        {
            Connected();
            // The reply order is not fixed, so EPCs are sorted before comparing.
            Assert.Equal(new[] { Epc1, Epc2 }, reader.TagTimeSpanInventory(100).Select(t => t.EPCstring).OrderBy(x => x));
            List<TagInfo> selected = reader.TagTimeSpanInventory(SelectEpc(Epc2), 100);
            Assert.Equal(Epc2, Assert.Single(selected).EPCstring);
        }

        /// <summary>
        /// A 3-byte password gives an empty read, and tag 2 refuses a write with NoPwd. Words 1-2
        /// get ABCD1234 and word 3 gets 5678, while word 0 stays 0000. Erasing word 2 then gives
        /// 0000 ABCD 0000 5678.
        /// </summary>
        [Fact]
        public void ReadsWritesBlockWritesAndErasesTagMemory()
        {
            Connected();
            SelectPlan sel = SelectEpc(Epc2);
            byte[] pwd = Hex(Access2);
            Assert.Empty(reader.TagRead(new byte[3], sel, new ReadPlan { Bank = 3, WordLength = 1 }, 50));
            Assert.False(reader.TagWrite(NoPwd, sel, new WritePlan { Bank = 3, WordLength = 1, Data = Hex("ABCD") }, 50));
            Assert.True(reader.TagWrite(pwd, sel, new WritePlan { Bank = 3, WordAddress = Address(1), WordLength = 2, Data = Hex("ABCD1234") }, 50));
            Assert.True(reader.TagBlockWrite(pwd, sel, new WritePlan { Bank = 3, WordAddress = Address(3), WordLength = 1, Data = Hex("5678") }, 50));
            Assert.Equal(Hex("0000ABCD12345678"), reader.TagRead(pwd, sel, new ReadPlan { Bank = 3, WordLength = 4 }, 50));
            Assert.True(reader.TagBlockErase(pwd, sel, new ErasePlan { Bank = 3, WordAddress = Address(2), WordLength = 1 }, 50));
            Assert.Equal(Hex("0000ABCD00005678"), reader.TagRead(pwd, sel, new ReadPlan { Bank = 3, WordLength = 4 }, 50));
        }

        /// <summary>
        /// Lock and kill both need the right password: tag 2 refuses NoPwd for lock and its access
        /// password for kill. After the kill, only tag 1 answers an inventory.
        /// </summary>
        [Fact]
        public void LocksAndKillsATag()
        {
            Connected();
            SelectPlan sel = SelectEpc(Epc2);
            byte[] lockBits = { 0x00, 0x0C, 0x08 };
            Assert.False(reader.TagLock(NoPwd, sel, lockBits, 50));
            Assert.True(reader.TagLock(Hex(Access2), sel, lockBits, 50));
            Assert.False(reader.TagKill(Hex(Access2), sel, 50));
            Assert.True(reader.TagKill(Hex(Kill2), sel, 50));
            Assert.Equal(Epc1, Assert.Single(reader.TagTimeSpanInventory(100)).EPCstring);
        }

        /// <summary>
        /// Tags pile up while the inventory runs, and TagInfoReceive collects them before the stop.
        /// Both tags are seen on both enabled antennas, so EPCs and antennas are each compared as
        /// distinct sorted sets.
        /// </summary>
        [Fact]
        public void RunsAContinuousInventory()
        {
            Connected();
            Assert.True(reader.SetAntenna_MultOpration(new byte[] { 1, 2 }));
            Assert.True(reader.TagInventoryStart());
            Thread.Sleep(200);
            List<TagInfo> tags = reader.TagInfoReceive();
            Assert.True(reader.TagInventoryStop());
            Assert.Equal(new[] { Epc1, Epc2 }, tags.Select(t => t.EPCstring).Distinct().OrderBy(x => x));
            Assert.Equal(new byte[] { 1, 2 }, tags.Select(t => t.Antana).Distinct().OrderBy(x => x));

            // With the select plan, only tag 1 is reported during the whole run.
            Assert.True(reader.TagInventoryStart(SelectEpc(Epc1), 0));
            Thread.Sleep(200);
            tags = reader.TagInfoReceive();
            Assert.True(reader.TagInventoryStop());
            Assert.Equal(new[] { Epc1 }, tags.Select(t => t.EPCstring).Distinct());
        }

        [Fact]
        public void SwitchesTheCarrier()
        {
            Connected();
            Assert.True(reader.RFsignalStart());
            Assert.True(reader.RFsignalStart(500));
            Assert.True(reader.RFsignalStop());
        }

        [Fact]
        public void InventoriesAndReadsData()
        {
            Connected();
            ReadPlan user = new ReadPlan { Bank = 3, WordLength = 2 };
            Assert.True(reader.TagInventoryAndDataReadStart(NoPwd, user));
            Thread.Sleep(200);
            List<TagInfo> tags = reader.TagInfoReceive();
            Assert.True(reader.TagInventoryStop());
            TagInfo t = Assert.Single(tags);   // tag 2's access password keeps it out
            Assert.Equal(Epc1, t.EPCstring);
            Assert.Equal(Hex("11112222"), t.Data);

            // With tag 2's access password and filter, tag 2 is reported in place of tag 1.
            Assert.True(reader.TagInventoryAndDataReadStart(Hex(Access2), SelectEpc(Epc2), user));
            Thread.Sleep(200);
            t = Assert.Single(reader.TagInfoReceive());
            Assert.True(reader.TagInventoryStop());
            Assert.Equal(Epc2, t.EPCstring);

            // Bank 2 with 6 words reads 12 bytes, matching tag 1's TID. Tag 2's user words read
            // back as four zero bytes.
            t = Assert.Single(reader.TagTimeSpanInventoryAndDataRead(NoPwd, new ReadPlan { Bank = 2, WordLength = 6 }, 100));
            Assert.Equal(Hex(Tid1), t.Data);
            t = Assert.Single(reader.TagTimeSpanInventoryAndDataRead(Hex(Access2), SelectEpc(Epc2), user, 100));
            Assert.Equal(new byte[4], t.Data);
        }

        /// <summary>
        /// Each write during inventory is checked afterwards with a direct TagRead of user word 0.
        /// This shows that the reported tag really holds the new data, while the other tag is not
        /// reported.
        /// </summary>
        [Fact]
        public void InventoriesAndWritesData()
        {
            Connected();
            byte[] pwd = Hex(Access2);
            ReadPlan user = new ReadPlan { Bank = 3, WordLength = 1 };
            Assert.True(reader.TagInventoryAndDataWriteStart(NoPwd, new WritePlan { Bank = 3, WordLength = 1, Data = Hex("0A0A") }));
            Thread.Sleep(200);
            Assert.Equal(Epc1, Assert.Single(reader.TagInfoReceive()).EPCstring);
            Assert.True(reader.TagInventoryStop());
            Assert.Equal(Hex("0A0A"), reader.TagRead(NoPwd, SelectEpc(Epc1), user, 50));

            Assert.True(reader.TagInventoryAndDataWriteStart(pwd, SelectEpc(Epc2), new WritePlan { Bank = 3, WordLength = 1, Data = Hex("0B0B") }));
            Thread.Sleep(200);
            Assert.Equal(Epc2, Assert.Single(reader.TagInfoReceive()).EPCstring);
            Assert.True(reader.TagInventoryStop());
            Assert.Equal(Hex("0B0B"), reader.TagRead(pwd, SelectEpc(Epc2), user, 50));

            Assert.Equal(Epc1, Assert.Single(reader.TagTimeSpanInventoryAndDataWrite(NoPwd, new WritePlan { Bank = 3, WordLength = 1, Data = Hex("0C0C") }, 100)).EPCstring);
            Assert.Equal(Hex("0C0C"), reader.TagRead(NoPwd, SelectEpc(Epc1), user, 50));
            Assert.Equal(Epc2, Assert.Single(reader.TagTimeSpanInventoryAndDataWrite(pwd, SelectEpc(Epc2), new WritePlan { Bank = 3, WordLength = 1, Data = Hex("0D0D") }, 100)).EPCstring);
            Assert.Equal(Hex("0D0D"), reader.TagRead(pwd, SelectEpc(Epc2), user, 50));
        }

        [Fact]
        public void SendsTheFirmwareUpgradeCommands()
        {
            // The upgrade sequence runs over the serial link: bootloader, M_bootloader, hexfile,
            // then one HEX record at a time. HEX_send_OK reports whether the simulator accepted
            // the last record.
            using (PtyPair pty = new PtyPair())
            using (Simulator serialSim = StartSim("talsaza", pty.SimEnd))
            {
                UHFreader com = new UHFreader();
                Assert.True(com.ComConnect(pty.LibEnd));
                Assert.True(com.bootloader("bootloader", null, 0));
                Assert.True(com.M_bootloader(new byte[] { 1, 2, 3, 4 }, 0, 4));
                Assert.True(com.hexfile("hexfile"));
                com.HEX(Encoding.ASCII.GetBytes(":0300300002337A1E\r\n"));
                Thread.Sleep(200);
                Assert.True(com.HEX_send_OK("OK"));
                // This record differs from the first only in its final hex digit, and the
                // simulator does not accept it.
                com.HEX(Encoding.ASCII.GetBytes(":0300300002337A1F\r\n"));
                Thread.Sleep(200);
                Assert.False(com.HEX_send_OK("OK"));
                Assert.True(com.reboot());
                Thread.Sleep(100);
                // After reboot the reader answers normal commands again on the same link.
                Assert.Equal(41, com.GetTemperature());
                com.Disconnect();
            }
            Connected();
            // Over TCP, bootloader takes an address and port and leaves the reader on a TCP link.
            Assert.True(reader.bootloader("bootloader", "127.0.0.1", sim.Port));
            Assert.Equal(2, reader.Connect_Lable);
        }

        [Fact]
        public void DecodesAString()
        {
            // Encoding.Unicode gives two bytes per character, so the four-character key yields the
            // eight bytes DES needs. The same bytes serve as key and IV.
            byte[] key = Encoding.Unicode.GetBytes("XXXX");
            using (DES des = DES.Create())
            {
                byte[] plain = Encoding.Unicode.GetBytes("UHF reader");
                // DES.Create defaults to CBC with PKCS7 padding. Decrypt must take the Base64 text
                // and return the same UTF-16 string.
                byte[] cipher = des.CreateEncryptor(key, key).TransformFinalBlock(plain, 0, plain.Length);
                Assert.Equal("UHF reader", reader.Decrypt(Convert.ToBase64String(cipher)));
            }
        }

        [Fact]
        public void TranslatesStatusCodes()
        {
            // With true the text comes back in Chinese, and with false as constant names. An
            // unknown code such as 0x20 maps to a fallback entry in each form.
            Assert.Equal("成功", reader.StatusCodeTranslate(true, 0x00));
            Assert.Equal("没有标签返回", reader.StatusCodeTranslate(true, 0x40));
            Assert.Equal("错误不明", reader.StatusCodeTranslate(true, 0x20));
            Assert.Equal("FAULT_NO_TAGS_FOUND", reader.StatusCodeTranslate(false, 0x40));
            Assert.Equal("FAULT_UNIDENTIFIED", reader.StatusCodeTranslate(false, 0x20));
        }

        /// <summary>A reply frame BB DD LEN CMD STATUS payload XOR 0D.</summary>
        private static byte[] Frame(byte cmd, params byte[] payload)
        {
            // Seven bytes of overhead: two header bytes, LEN, CMD, STATUS, checksum and the end
            // byte. The STATUS byte at index 4 is never set, so it is always 0.
            byte[] f = new byte[payload.Length + 7];
            f[0] = 0xBB; f[1] = 0xDD; f[2] = (byte)payload.Length; f[3] = cmd;
            payload.CopyTo(f, 5);
            // XOR runs from LEN through the last payload byte. For Frame(0x90, 37) that is
            // 01^90^00^25 = B4, giving BB DD 01 90 00 25 B4 0D.
            for (int i = 2; i < f.Length - 2; i++) f[f.Length - 2] ^= f[i];
            f[f.Length - 1] = 0x0D;
            return f;
        }

        /// <summary>
        /// The stream starts with loose bytes, including a lone BB, then a frame whose checksum is
        /// flipped, then a good frame. Only the good frame's 37 may be returned.
        /// </summary>
        [Fact]
        public void FrameReceiveSkipsGarbageAndABadChecksum()
        {
            byte[] bad = Frame(0x90, 99);
            bad[bad.Length - 2] ^= 0xFF;
            byte[] replies = new byte[] { 0x01, 0xBB, 0x02 }.Concat(bad).Concat(Frame(0x90, 37)).ToArray();
            using (FixedReplyReader fixedReader = new FixedReplyReader(replies))
            {
                Assert.True(reader.NetConnect("127.0.0.1", fixedReader.Port));
                Assert.Equal(37, reader.GetTemperature());
            }
        }

        [Fact]
        public void TagInfoReceiveSumsCountsOfTheSameEpcAndAntenna()
        {
            byte[] epc = Hex(Epc1);
            // Payload order is count, RSSI, antenna, PC, EPC. 0xC9 is 201, which as a signed byte
            // is -55.
            byte[] Tag(byte count, byte ant) => Frame(0x01, new byte[] { count, 0xC9, ant, 0x30, 0x00 }.Concat(epc).ToArray());
            using (FixedReplyReader fixedReader = new FixedReplyReader(Tag(2, 1).Concat(Tag(3, 1)).Concat(Tag(4, 2)).ToArray()))
            {
                Assert.True(reader.NetConnect("127.0.0.1", fixedReader.Port));
                Thread.Sleep(200);
                List<TagInfo> tags = reader.TagInfoReceive().OrderBy(t => t.Antana).ToList();
                // Counts add up per EPC and antenna: 2+3 gives 5 on antenna 1, and 4 stays
                // separate on antenna 2. Sorting by antenna gives {5, 4}.
                Assert.Equal(new[] { 5, 4 }, tags.Select(t => t.Count));
                Assert.Equal(-55, tags[0].RSSI);
            }
        }
    }
}
