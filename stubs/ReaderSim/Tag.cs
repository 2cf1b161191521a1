// Stand-in for the reader device (not a rebuilt firmware): one tag of the simulated tag field,
// with the four Gen2 memory banks.
using System;

namespace ReaderSim
{
    public class Tag
    {
        public const int EpcBankBytes = 4 + 32; // CRC, PC, then room for an EPC of up to 16 words

        public byte[] Reserved = new byte[8];   // kill password (4), access password (4)
        public byte[] EpcBank = new byte[EpcBankBytes];
        public byte[] Tid = new byte[12];
        public byte[] User = new byte[32];
        public bool Killed;
        public int Rssi = -60;                  // dBm

        /// <summary>EPC[:TID[:USER[:ACCESS[:KILL]]]], each part hex, empty parts keep the default.</summary>
        public static Tag Parse(string spec, int rssi)
        {
            string[] parts = spec.Split(':');
            Tag tag = new Tag { Rssi = rssi };
            byte[] epc = Convert.FromHexString(parts[0]);
            if (epc.Length % 2 != 0 || epc.Length > 32) throw new ArgumentException("EPC must be 1 to 16 words: " + spec);
            Array.Copy(epc, 0, tag.EpcBank, 4, epc.Length);
            tag.EpcBank[2] = (byte)((epc.Length / 2) << 3);
            if (parts.Length > 1 && parts[1] != "") tag.Tid = Convert.FromHexString(parts[1]);
            if (parts.Length > 2 && parts[2] != "") tag.User = Convert.FromHexString(parts[2]);
            if (parts.Length > 3 && parts[3] != "") Array.Copy(Convert.FromHexString(parts[3]), 0, tag.Reserved, 4, 4);
            if (parts.Length > 4 && parts[4] != "") Array.Copy(Convert.FromHexString(parts[4]), 0, tag.Reserved, 0, 4);
            return tag;
        }

        public byte[] Pc => new[] { EpcBank[2], EpcBank[3] };

        public byte[] Epc => EpcBank.AsSpan(4, Math.Min((EpcBank[2] >> 3) * 2, EpcBankBytes - 4)).ToArray();

        public byte[] PcAndEpc => EpcBank.AsSpan(2, 2 + Epc.Length).ToArray();

        public byte[] Bank(int bank)
        {
            switch (bank)
            {
                case 0: return Reserved;
                case 1: return EpcBank;
                case 2: return Tid;
                case 3: return User;
                default: return null;
            }
        }

        /// <summary>An empty mask matches every tag; otherwise the bank's bits from bitPtr must equal the mask.</summary>
        public bool Matches(int bank, int bitPtr, int bitCnt, byte[] mask)
        {
            if (Killed) return false;
            if (bitCnt == 0) return true;
            byte[] mem = Bank(bank);
            if (mem == null || bitPtr + bitCnt > mem.Length * 8 || mask.Length * 8 < bitCnt) return false;
            for (int i = 0; i < bitCnt; i++)
            {
                int a = (mem[(bitPtr + i) / 8] >> (7 - (bitPtr + i) % 8)) & 1;
                int b = (mask[i / 8] >> (7 - i % 8)) & 1;
                if (a != b) return false;
            }
            return true;
        }

        /// <summary>Null when the words lie outside the bank.</summary>
        public byte[] Read(int bank, int wordPtr, int wordCnt)
        {
            byte[] mem = Bank(bank);
            if (mem == null || (wordPtr + wordCnt) * 2 > mem.Length) return null;
            return mem.AsSpan(wordPtr * 2, wordCnt * 2).ToArray();
        }

        /// <summary>False when the words lie outside the bank or the bank is the read-only TID.</summary>
        public bool Write(int bank, int wordPtr, byte[] data)
        {
            byte[] mem = Bank(bank);
            if (mem == null || bank == 2 || wordPtr * 2 + data.Length > mem.Length) return false;
            Array.Copy(data, 0, mem, wordPtr * 2, data.Length);
            return true;
        }

        /// <summary>Gen2: a tag whose access password is zero is open to any password.</summary>
        public bool AccessOk(byte[] pwd)
        {
            bool open = Reserved[4] == 0 && Reserved[5] == 0 && Reserved[6] == 0 && Reserved[7] == 0;
            return open || pwd.AsSpan().SequenceEqual(Reserved.AsSpan(4, 4));
        }

        /// <summary>Gen2: a zero kill password never kills.</summary>
        public bool KillOk(byte[] pwd)
        {
            bool zero = Reserved[0] == 0 && Reserved[1] == 0 && Reserved[2] == 0 && Reserved[3] == 0;
            return !zero && pwd.AsSpan().SequenceEqual(Reserved.AsSpan(0, 4));
        }
    }
}
