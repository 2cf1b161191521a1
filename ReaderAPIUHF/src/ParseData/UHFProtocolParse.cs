/*
 * Builds command frames for a UHF reader module and decodes the payloads of its replies. Most
 * builders pack a command-specific payload and pass it, with a one-byte command code, to
 * makeSendData, which adds a header, a length, an XOR checksum and a trailer. The stop-inventory
 * frame is the exception: it is returned as a fixed literal. Parsers take a CMDInfo whose data
 * field holds only the reply payload; most check a leading status byte and turn the rest into a
 * bool, int, string, byte array or entity. Tag reports from both inventory modes go through
 * ParserUhfTagBuff. No mutable state is kept, so the methods can be called in any order.
 */
using ReaderAPI.Utils;
using ReaderAPI.UHF.Entity;
using System;
using System.Text;

namespace ReaderAPI.UHF.ParseData
{
    /// <summary>
    /// Holds no fields except constants and the log tag. The beep methods are virtual and return
    /// neutral values here; a derived class can override them.
    /// </summary>
    class UHFProtocolParse : UHF.Interfaces.IUHFProtocolParse
    {
        /// <summary>
        /// Log tag passed to LogUtils by this class.
        /// </summary>
        private string TAG = "UHFProtocolParse";
        /// <summary>
        /// The first two bytes of every frame built by makeSendData.
        /// </summary>
        private const int Head1 = 0xA5;
        private const int Head2 = 0x5A;
        /// <summary>
        /// The last two bytes of every frame built by makeSendData; they follow the checksum.
        /// </summary>
        private const int Tail1 = 0x0D;
        private const int Tail2 = 0x0A;

        /// <summary>
        /// Frame layout: A5 5A, a 2-byte total length, the command byte, the payload, a 1-byte
        /// checksum, then 0D 0A. The frame is always 8 bytes longer than the payload. Example with
        /// an empty payload and command 0x02: the length is 00 08, the checksum is 0x00^0x08^0x02 =
        /// 0x0A, and the frame is A5 5A 00 08 02 0A 0D 0A.
        /// </summary>
        protected byte[] makeSendData(int cmd, byte[] databuf)
        {
            // A null payload gives null after logging. An empty array is valid and yields the bare
            // 8-byte frame.
            if (databuf == null)
            {
                LogUtils.d(TAG, "makeSendData的data为空");
                return null;
            }
            byte[] sendbuf = new byte[databuf.Length + 8];
            int i = 0;
            int checkSum = 0;
            sendbuf[i++] = Head1; // 帧头
            sendbuf[i++] = Head2;
            // The length counts the whole frame, header and trailer included, with the high byte
            // first. For example, a 2-byte payload gives 10, sent as 00 0A.
            sendbuf[i++] = (byte)((8 + databuf.Length) / 256);//len
            sendbuf[i++] = (byte)((8 + databuf.Length) % 256);
            sendbuf[i++] = (byte)cmd;//命令
            //复制数据
            for (int j = 0; j < databuf.Length; j++)
            {
                sendbuf[i++] = databuf[j];//要发送的数据
            }
            // 校验C
            for (int j = 2; j < i; j++)
                checkSum ^= sendbuf[j];
            // The checksum XORs every byte from index 2 (the length high byte) through the last
            // payload byte. The A5 5A header and the trailer are not included.
            sendbuf[i++] = (byte)checkSum;

            sendbuf[i++] = Tail1;//帧尾
            sendbuf[i++] = Tail2;

            // The hex dump is built only when debug logging is on, which avoids the string
            // conversion on every send.
            if (LogUtils.isDebug())
            {
                LogUtils.d(TAG, "makeSendData的数据:" + DataConvert.ByteArrayToHexString(sendbuf, sendbuf.Length));
            }
            return sendbuf;

        }
        /// <summary>
        /// Command 0x06 with the payload [0, protocol]. A first byte of 0 marks a set;
        /// GetProtocolSendData uses the same command with a first byte of 1. Only the low 8 bits of
        /// protocol are sent.
        /// </summary>
        public byte[] SetProtocolSendData(int protocol)
        {
            byte[] databuf = new byte[2];
            databuf[0] = 0;
            databuf[1] = (byte)protocol;
            return makeSendData(0x06, databuf);
        }

        /// <summary>
        /// Succeeds only when the reply begins 00 01. A null reply, a short reply or any other
        /// bytes give false.
        /// </summary>
        public bool ParseSetProtocolData(UHFDataHandleBase.CMDInfo cmdinfo)
        {

            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null)
                {
                    if (buf.Length > 1)
                    {
                        if (buf[0] == 0x00 && buf[1] == 0x01)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// databuf[1] stays 0 because new arrays are zero-filled, so the payload is 01 00.
        /// </summary>
        public byte[] GetProtocolSendData()
        {
            byte[] databuf = new byte[2];
            databuf[0] = 0x01;
            return makeSendData(0x06, databuf);
        }

        /// <summary>
        /// Returns the second byte (0–255) when the first byte echoes 01. -1 means there was no
        /// usable reply, so callers must treat a negative result as failure.
        /// </summary>
        public int ParseGetProtocolData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null)
                {
                    if (buf.Length > 1)
                    {
                        if (buf[0] == 0x01)
                            return buf[1] & 0xff;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Payload for command 0x86: 4-byte password, filter bank (1 byte), filter pointer (2
        /// bytes), filter bit count (2 bytes), the mask bytes, then target bank, pointer and word
        /// count (1+2+2 bytes), then the data words. Bad input throws ArgumentException rather than
        /// returning null.
        /// </summary>
        public byte[] GetWriteSendData(string accessPwd, FilterEntity filter, MemoryEntity memory)
        {
            // The password hex must decode to exactly 4 bytes, that is, 8 hex characters.
            byte[] _accessPwd = DataConvert.HexStringToByteArray(accessPwd);
            if (_accessPwd == null || _accessPwd.Length != 4)
            {
                throw new ArgumentException("accessPwd illegal !");
            }
            if (memory == null)
            {
                throw new ArgumentException("memory illegal !");
            }
            int disBank = memory.Bank;
            int disPtr = memory.Offset;
            int disCnt = memory.Length;
            String disData = memory.HexData;

            // Only negative values are rejected here. Bank, pointer and count are later cast into
            // 1- or 2-byte fields.
            if (disBank < 0 || disPtr < 0 || disCnt < 0)
            {
                throw new ArgumentException("bank or ptr or cnt error !");
            }
            if (disData == null || disData.Length == 0)
            {
                throw new ArgumentException("writeData is Empty!");
            }
            // The hex text must be a whole number of 16-bit words, 4 hex characters each. For
            // example, "1234ABCD" is two words.
            if (disData.Length % 4 != 0)
            {
                throw new ArgumentException("writeData length err!");
            }

            byte[] bufWriteData = DataConvert.HexStringToByteArray(disData);

            // disCnt counts 16-bit words, so a count of 2 needs at least 4 data bytes, which is 8
            // hex characters.
            int bufWriteDataLen = disCnt * 2;

            if (bufWriteData.Length < bufWriteDataLen)
            {
                throw new ArgumentException("writeData cnt error!");
            }

            // Defaults used when there is no filter: bank 1, pointer 0, bit count 0. With a bit
            // count of 0 no mask bytes are emitted. A filter whose Length is 0 is treated the same
            // as a null filter.
            string filterData = "00";
            int filterBank = 0x01;
            int filterPtr = 0;
            int filterCnt = 0;
            byte[] buffilterData = new byte[1];
            if (filter != null)
            {
                if (filter.Length == 0)
                {
                    filter = null;
                }
            }
            if (filter != null)
            {
                filterData = filter.HexData;
                filterBank = filter.Bank;
                filterPtr = filter.Offset;
                filterCnt = filter.Length;
                if (filterBank < 0 || filterPtr < 0 || filterCnt < 0)
                {
                    throw new ArgumentException("filterBank or filterPtr or filterCnt error!");
                }
                buffilterData = DataConvert.HexStringToByteArray(filterData);
                if (buffilterData == null || buffilterData.Length == 0)
                {
                    throw new ArgumentException("filterCnt error !");
                }
                // The filter bit count is rounded up to whole bytes, and the mask must supply at
                // least that many. For example, 12 bits give 12/8 = 1, plus 1 for the remainder,
                // so 2 bytes are needed.
                int filterDataLen = filterCnt / 8 + (filterCnt % 8 == 0 ? 0 : 1);
                if (buffilterData.Length < filterDataLen)
                {
                    throw new ArgumentException("filterCnt error 2!");
                }
            }
            int m = 0, n = 0;
            // A 1024-byte scratch buffer. m tracks how many bytes have been written, and only that
            // many are passed on at the end.
            byte[] datas = new byte[1024];
            datas[m++] = _accessPwd[0];
            datas[m++] = _accessPwd[1];
            datas[m++] = _accessPwd[2];
            datas[m++] = _accessPwd[3];
            // Pointer and count fields are 16-bit values written high byte first, so a pointer of
            // 32 becomes 00 20.
            datas[m++] = (byte)filterBank;
            datas[m++] = (byte)(filterPtr / 256);
            datas[m++] = (byte)(filterPtr % 256);
            datas[m++] = (byte)(filterCnt / 256);
            datas[m++] = (byte)(filterCnt % 256);
            n = 0;
            //filterData后暂不填充0
            for (; n < filterCnt / 8; n++)
                datas[m++] = buffilterData[n];
            // A partial last mask byte is copied whole. Bits beyond filterCnt are sent exactly as
            // they appear in HexData.
            if (filterCnt % 8 > 0)
                datas[m++] = buffilterData[n];

            datas[m++] = (byte)disBank;
            datas[m++] = (byte)(disPtr / 256);
            datas[m++] = (byte)(disPtr % 256);
            datas[m++] = (byte)(disCnt / 256);
            datas[m++] = (byte)(disCnt % 256);
            n = 0;
            // Copies exactly disCnt*2 bytes. Any extra bytes decoded from HexData are not sent.
            for (; n < disCnt * 2; n++)
            {
                datas[m++] = bufWriteData[n];
            }
            // m, the number of bytes actually filled, is handed to CopyArray so the unused tail of
            // the scratch buffer is not sent.
            datas = ArrayUtils.CopyArray(datas, m);
            return makeSendData(0x86, datas);
        }

        /// <summary>
        /// A write succeeds when the reply begins 01 00. Only a null cmdinfo is checked before
        /// indexing into the data.
        /// </summary>
        public bool ParseWriteData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] datas = cmdinfo.data;
                if (datas[0] == 0x01 && datas[1] == 0x00)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the same password-and-filter prefix as the write builder for command 0x84.
        /// memory.HexData is not used; memory.Length is the number of words to read.
        /// </summary>
        public byte[] GetReadSendData(string accessPwd, FilterEntity filter, MemoryEntity memory)
        {
            byte[] _accessPwd = DataConvert.HexStringToByteArray(accessPwd);
            if (_accessPwd == null || _accessPwd.Length != 4)
            {
                throw new ArgumentException("accessPwd illegal !");
            }
            if (memory == null)
            {
                throw new ArgumentException("memory illegal !");
            }
            int disBank = memory.Bank;
            int disPtr = memory.Offset;
            int disCnt = memory.Length;

            if (disBank < 0 || disPtr < 0 || disCnt < 0)
            {
                throw new ArgumentException("bank or ptr or cnt error !");
            }

            string filterData = "00";
            int filterBank = 0x01;
            int filterPtr = 0;
            int filterCnt = 0;
            byte[] buffilterData = new byte[1];
            if (filter != null)
            {
                if (filter.Length == 0)
                {
                    filter = null;
                }
            }
            if (filter != null)
            {
                filterData = filter.HexData;
                filterBank = filter.Bank;
                filterPtr = filter.Offset;
                filterCnt = filter.Length;
                if (filterBank < 0 || filterPtr < 0 || filterCnt < 0)
                {
                    throw new ArgumentException("filterBank or filterPtr or filterCnt error!");
                }
                buffilterData = DataConvert.HexStringToByteArray(filterData);
                if (buffilterData == null || buffilterData.Length == 0)
                {
                    throw new ArgumentException("filterData cannot be empty!");
                }
                int filterDataLen = filterCnt / 8 + (filterCnt % 8 == 0 ? 0 : 1);
                if (buffilterData.Length < filterDataLen)
                {
                    throw new ArgumentException("filterCnt error !");
                }
            }
            // The layout matches the write payload up to the word count, and nothing follows it.
            byte[] bufRead = new byte[1024];
            int x = 0;
            int y = 0;
            bufRead[x++] = _accessPwd[0];
            bufRead[x++] = _accessPwd[1];
            bufRead[x++] = _accessPwd[2];
            bufRead[x++] = _accessPwd[3];
            bufRead[x++] = (byte)filterBank;
            bufRead[x++] = (byte)(filterPtr / 256);
            bufRead[x++] = (byte)(filterPtr % 256);
            bufRead[x++] = (byte)(filterCnt / 256);
            bufRead[x++] = (byte)(filterCnt % 256);
            y = 0;
            //filterData后暂不填充0
            for (; y < filterCnt / 8; y++)
                bufRead[x++] = buffilterData[y];
            if (filterCnt % 8 > 0)
                bufRead[x++] = buffilterData[y];

            bufRead[x++] = (byte)disBank;
            bufRead[x++] = (byte)(disPtr / 256);
            bufRead[x++] = (byte)(disPtr % 256);
            bufRead[x++] = (byte)(disCnt / 256);
            bufRead[x++] = (byte)(disCnt % 256);
            bufRead = ArrayUtils.CopyArray(bufRead, x);
            return makeSendData(0x84, bufRead);
        }

        /// <summary>
        /// The reply is 01 00, a 2-byte word count, then the words. For example, 01 00 00 02
        /// followed by 4 bytes returns those 4 bytes as 8 hex characters.
        /// </summary>
        public string ParseReadData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] datas = cmdinfo.data;
                // Requires at least the four header bytes before the word count can be read.
                if (datas != null && datas.Length >= 4 && datas[0] == 0x01 && datas[1] == 0x00)
                {
                    int disDataLen = (datas[2] * 256 + datas[3]) * 2;
                    LogUtils.d(TAG, "parseReadData! len=" + disDataLen);
                    // If the reply holds fewer bytes than the count announces, null is returned
                    // rather than partial data.
                    if (disDataLen > datas.Length - 4)
                    {
                        return null;
                    }
                    byte[] disData = new byte[disDataLen];
                    for (int x = 0; x < disDataLen; x++)
                        disData[x] = datas[4 + x];
                    return DataConvert.ByteArrayToHexString(disData, disData.Length);
                }
            }
            return null;
        }

        /// <summary>
        /// Command 0x88 sends the password, the filter, then a lock code that must decode to
        /// exactly 3 bytes (6 hex characters). Both strings are decoded before either one is
        /// checked.
        /// </summary>
        public byte[] GetLockSendData(string accessPwd, FilterEntity filter, string hexLockCode)
        {
            byte[] _accessPwd = DataConvert.HexStringToByteArray(accessPwd);
            byte[] _lockCode = DataConvert.HexStringToByteArray(hexLockCode);
            if (_accessPwd == null || _accessPwd.Length != 4)
            {
                throw new ArgumentException("accessPwd illegal !");
            }
            if (_lockCode == null || _lockCode.Length != 3)
            {
                throw new ArgumentException("lockCode error !");
            }

            string filterData = "00";
            int filterBank = 0x01;
            int filterPtr = 0;
            int filterCnt = 0;
            byte[] buffilterData = new byte[1];
            if (filter != null)
            {
                if (filter.Length == 0)
                {
                    filter = null;
                }
            }
            if (filter != null)
            {
                filterData = filter.HexData;
                filterBank = filter.Bank;
                filterPtr = filter.Offset;
                filterCnt = filter.Length;
                if (filterBank < 0 || filterPtr < 0 || filterCnt < 0)
                {
                    throw new ArgumentException("filterBank or filterPtr or filterCnt error!");
                }
                buffilterData = DataConvert.HexStringToByteArray(filterData);
                if (buffilterData == null || buffilterData.Length == 0)
                {
                    throw new ArgumentException("ufilterData cannot be empty!");
                }
                int filterDataLen = filterCnt / 8 + (filterCnt % 8 == 0 ? 0 : 1);
                if (buffilterData.Length < filterDataLen)
                {
                    throw new ArgumentException("filterCnt error !");
                }
            }
            byte[] bufRead = new byte[1024];
            int x = 0,
                y = 0;
            bufRead[x++] = _accessPwd[0];
            bufRead[x++] = _accessPwd[1];
            bufRead[x++] = _accessPwd[2];
            bufRead[x++] = _accessPwd[3];
            bufRead[x++] = (byte)filterBank;
            bufRead[x++] = (byte)(filterPtr / 256);
            bufRead[x++] = (byte)(filterPtr % 256);
            bufRead[x++] = (byte)(filterCnt / 256);
            bufRead[x++] = (byte)(filterCnt % 256);
            y = 0;
            //filterData后暂不填充0
            for (; y < filterCnt / 8; y++)
                bufRead[x++] = buffilterData[y];
            if (filterCnt % 8 > 0)
                bufRead[x++] = buffilterData[y];

            // The three lock-code bytes come directly after the filter mask, in the order given.
            bufRead[x++] = _lockCode[0];
            bufRead[x++] = _lockCode[1];
            bufRead[x++] = _lockCode[2];
            bufRead = ArrayUtils.CopyArray(bufRead, x);
            return makeSendData(0x88, bufRead);
        }

        /// <summary>
        /// A lock succeeds when the reply begins 01 00. The data array is indexed without a length
        /// check.
        /// </summary>
        public bool ParseLockData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] datas = cmdinfo.data;
                if (datas[0] == 0x01 && datas[1] == 0x00)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0x8a sends the password and filter only; no field follows the mask.
        /// </summary>
        public byte[] GetKillSendData(string accessPwd, FilterEntity filter)
        {
            byte[] _accessPwd = DataConvert.HexStringToByteArray(accessPwd);
            if (_accessPwd == null || _accessPwd.Length != 4)
            {
                throw new ArgumentException("accessPwd illegal !");
            }

            string filterData = "00";
            int filterBank = 0x01;
            int filterPtr = 0;
            int filterCnt = 0;
            byte[] buffilterData = new byte[1];
            if (filter != null)
            {
                if (filter.Length == 0)
                {
                    filter = null;
                }
            }
            if (filter != null)
            {
                filterData = filter.HexData;
                filterBank = filter.Bank;
                filterPtr = filter.Offset;
                filterCnt = filter.Length;
                if (filterBank < 0 || filterPtr < 0 || filterCnt < 0)
                {
                    throw new ArgumentException("filterBank or filterPtr or filterCnt error!");
                }
                buffilterData = DataConvert.HexStringToByteArray(filterData);
                if (buffilterData == null || buffilterData.Length == 0)
                {
                    throw new ArgumentException("filterData cannot be empty!");
                }
                int filterDataLen = filterCnt / 8 + (filterCnt % 8 == 0 ? 0 : 1);
                if (buffilterData.Length < filterDataLen)
                {
                    throw new ArgumentException("filterCnt error !");
                }
            }
            byte[] bufKill = new byte[1024];
            int x = 0,
                y = 0;
            bufKill[x++] = _accessPwd[0];
            bufKill[x++] = _accessPwd[1];
            bufKill[x++] = _accessPwd[2];
            bufKill[x++] = _accessPwd[3];
            bufKill[x++] = (byte)filterBank;
            bufKill[x++] = (byte)(filterPtr / 256);
            bufKill[x++] = (byte)(filterPtr % 256);
            bufKill[x++] = (byte)(filterCnt / 256);
            bufKill[x++] = (byte)(filterCnt % 256);
            y = 0;
            //filterData后暂不填充0
            for (; y < filterCnt / 8; y++)
                bufKill[x++] = buffilterData[y];
            if (filterCnt % 8 > 0)
                bufKill[x++] = buffilterData[y];
            bufKill = ArrayUtils.CopyArray(bufKill, x);
            return makeSendData(0x8a, bufKill);
        }

        /// <summary>
        /// A kill succeeds when the reply begins 01 00, using the same rule as write and lock.
        /// </summary>
        public bool ParseKillData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] datas = cmdinfo.data;
                if (datas[0] == 0x01 && datas[1] == 0x00)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Single inventory uses command 0x80 with the payload [0, 100]. The reply is decoded by
        /// ParserUhfTagBuff with an antenna byte expected at the end.
        /// </summary>
        public byte[] GetInventorySingleTagSendData()
        {
            byte[] databuf = new byte[2];
            databuf[0] = 0;
            databuf[1] = 100;
            return makeSendData(0x80, databuf);
        }

        /// <summary>
        /// Null or empty data returns null here, instead of reaching the ArgumentException in
        /// ParserUhfTagBuff.
        /// </summary>
        public UHFTAGInfo ParseInventorySingleTagData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] datas = cmdinfo.data;
                if (datas != null && datas.Length > 0)
                {
                    return ParserUhfTagBuff(datas, true);
                }
            }
            return null;
        }

        /// <summary>
        /// Continuous inventory uses command 0x82 with the payload [0, 0]. Tag reports that follow
        /// go to ParseContinuousInventoryTagData.
        /// </summary>
        public byte[] GetStartInventoryTagSendData()
        {
            byte[] databuf = new byte[2];
            databuf[0] = 0;
            databuf[1] = 0;
            return makeSendData(0x82, databuf);
        }

        /// <summary>
        /// Returns true without reading the reply.
        /// </summary>
        public bool ParseStartInventoryTagData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            return true;
        }

        /// <summary>
        /// A complete prebuilt frame, not passed through makeSendData. Changes to the header,
        /// trailer or checksum rules there do not reach this literal.
        /// </summary>
        public byte[] GetStopInventorySendData()
        {
            string hex = "A55A00088C840D0A";
            return DataConvert.HexStringToByteArray(hex);
        }

        /// <summary>
        /// Success means the first reply byte is 01.
        /// </summary>
        public bool ParseStopInventoryData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length > 0)
                {
                    if (buf[0] == 0x01)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0x6E sets a persistent filter. The payload is a 0 byte, bank, pointer (2 bytes),
        /// bit count (2 bytes), then the mask bytes. Unlike the tag-operation builders, invalid
        /// input returns null instead of throwing.
        /// </summary>
        public byte[] SetFilterSendData(FilterEntity filterEntity)
        {
            int filterCnt = 0;
            string filterData = "00";
            int filterBank = 0,
                filterPtr = 0;
            if (filterEntity != null)
            {
                filterCnt = filterEntity.Length;
                filterData = filterEntity.HexData;
                filterBank = filterEntity.Bank;
                filterPtr = filterEntity.Offset;
            }

            // A negative bit count gives null.
            if (filterCnt < 0)
            {
                return null;
            }

            if (filterCnt > 0)
            {
                if (string.IsNullOrEmpty(filterData))
                {
                    return null;
                }
                // Each hex character carries 4 bits, so the bit count cannot exceed four times the
                // text length. For example, "3000" allows at most 16 bits.
                if (filterCnt > filterData.Length * 4)
                {
                    LogUtils.d(TAG, "filterCnt > filterData.Length*4！");
                    return null;
                }
                // Odd-length hex is padded so it decodes to whole bytes. For example, "ABC"
                // becomes "ABC0".
                if (filterData.Length % 2 != 0)
                {
                    filterData = filterData + "0";
                }
            }
            else
            {
                // A zero bit count forces "00". It is decoded, but no mask byte is written because
                // both copy steps are skipped.
                filterData = "00";
            }

            byte[] filterBuf = DataConvert.HexStringToByteArray(filterData);
            // The first payload byte is always 0 in this builder.
            byte nFilter = 0x00;
            byte[] bufFilter = new byte[1024];
            int x = 0,
                y = 0;

            bufFilter[x++] = nFilter; //是否使用过滤

            // The default bank here is 0, unlike the default of 1 used when a tag operation has no
            // filter.
            bufFilter[x++] = (byte)filterBank;
            bufFilter[x++] = (byte)(filterPtr / 256);
            bufFilter[x++] = (byte)(filterPtr % 256);
            bufFilter[x++] = (byte)(filterCnt / 256);
            bufFilter[x++] = (byte)(filterCnt % 256);
            y = 0;
            //filterData后暂不填充0
            for (; y < filterCnt / 8; y++)
            {
                bufFilter[x++] = filterBuf[y];
            }
            if (filterCnt % 8 > 0)
                bufFilter[x++] =filterBuf[y];
            return makeSendData(0x6E, ArrayUtils.CopyArray(bufFilter, x));
        }

        /// <summary>
        /// The filter was accepted when the first reply byte is 01.
        /// </summary>
        public bool ParseSetFilterData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length > 0)
                {
                    if (buf[0] == 0x01)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Continuous-inventory reports use the same decoding as a single inventory, with an
        /// antenna byte expected.
        /// </summary>
        public UHFTAGInfo ParseContinuousInventoryTagData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] datas = cmdinfo.data;
                if (datas != null && datas.Length > 0)
                {
                    return ParserUhfTagBuff(datas, true);
                }
            }
            return null;
        }

        /// <summary>
        /// Command 0x70 with [1, 0, 0, 0]. The three output-mode builders differ only in byte 1 (0,
        /// 1 or 2) and, for the user variant, in the last two bytes.
        /// </summary>
        public byte[] SetEPCModeSendData()
        {
            byte index = 0x01;
            byte custom_param = 0x00;
            byte[] buf = new byte[4];
            buf[0] = index;
            buf[1] = custom_param;
            buf[2] = 0;
            buf[3] = 0;
            return makeSendData(0x70, buf);
        }

        /// <summary>
        /// Success means the first reply byte is 01. The buffer is indexed without a null or length
        /// check.
        /// </summary>
        public bool ParseSetEPCModeData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf[0] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The same frame as SetEPCModeSendData, except byte 1 is 1.
        /// </summary>
        public byte[] SetEPCAndTIDModeSendData()
        {
            byte index = 0x01;
            byte custom_param = 0x01;
            byte[] buf = new byte[4];
            buf[0] = index;
            buf[1] = custom_param;
            buf[2] = 0;
            buf[3] = 0;
            return makeSendData(0x70, buf);
        }

        /// <summary>
        /// Success means the first reply byte is 01.
        /// </summary>
        public bool ParseSetEPCAndTIDModeData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf[0] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置输出EPC+用户区
        /// </summary>
        /// <param name="user_offset">EPC+TID基础上的偏移出，一般为TID=12，Impinj=4，从它们结束开始</param>
        /// <param name="user_len"></param>
        /// <returns></returns>
        public byte[] SetEPCAndTIDUserModeSendData(int user_offset, int user_len)
        {
            byte index = 0x01; //自定义参数索引号
            byte custom_param = 0x02; //自定义参数
            byte[] buf = new byte[4];
            buf[0] = index;
            buf[1] = custom_param;
            // Only the low 8 bits of the offset and length are sent. For example, an offset of 300
            // goes out as 44.
            buf[2] = (byte)(user_offset);
            buf[3] = (byte)user_len;
            return makeSendData(0x70, buf);
        }

        /// <summary>
        /// Success means the first reply byte is 01.
        /// </summary>
        public bool ParseSetEPCAndTIDUserModeData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf[0] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the output mode back with command 0x72 and a [0, 0] payload.
        /// </summary>
        public byte[] GetEPCTIDModeSendData()
        {
            byte[] databuf = new byte[2];
            databuf[0] = 0x00;
            databuf[1] = 0x00;
            return makeSendData(0x72, databuf);
        }

        /// <summary>
        /// After a 01 status, returns the three bytes that follow. Null means the reply is too
        /// short or failed.
        /// </summary>
        public byte[] ParseGetEPCTIDModeData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 4)
                {
                    if (buf[0] == 0x01)
                    {
                        byte[] customParams = new byte[3];
                        customParams[0] = buf[1];
                        customParams[1] = buf[2];
                        customParams[2] = buf[3];
                        return customParams;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Command 0x2e with no payload gives an 8-byte frame.
        /// </summary>
        public byte[] GetFrequencyModeSendData()
        {
            byte[] databuf = new byte[0];
            return makeSendData(0x2e, databuf);
        }

        /// <summary>
        /// Returns the mode byte (0–255) after a 01 status. -1 means failure.
        /// </summary>
        public int ParseGetFrequencyModeData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length > 1)
                {
                    if (buf[0] == 0x01)
                        return buf[1];
                }
            }
            return -1;
        }

        /// <summary>
        /// Command 0x2c with [1, mode]. Only the low 8 bits of freMode are sent.
        /// </summary>
        public byte[] SetFrequencyModeSendData(int freMode)
        {
            byte index = 0x01;
            byte[] buf = new byte[2];
            buf[0] = index;
            buf[1] = (byte)freMode;
            return makeSendData(0x2c, buf);
        }

        /// <summary>
        /// Success means the first reply byte is 01.
        /// </summary>
        public bool ParseSetFrequencyModeData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length > 0)
                {
                    if (buf[0] == 0x01)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Packs fourteen Gen2 fields into four bytes for command 0x20, masking each field to its
        /// width before shifting. For example, StartQ 4 and MinQ 0 give byte 1 = 0x40. Out-of-range
        /// values lose their high bits silently.
        /// </summary>
        public byte[] SetGen2SendData(Gen2Entity gen2Entity)
        {
            byte[] databuf = new byte[4];
            // Byte 0 layout: SelectTarget in bits 7–5, SelectAction in bits 4–2, SelectTruncate in
            // bit 1, Q in bit 0.
            databuf[0] = (byte)((gen2Entity.SelectTarget & 0x07) << 5 | (gen2Entity.SelectAction & 0x07) << 2 | (gen2Entity.SelectTruncate & 0x01) << 1 | gen2Entity.Q & 0x01);
            databuf[1] = (byte)((gen2Entity.StartQ & 0x0f) << 4 | gen2Entity.MinQ & 0x0f);
            // Byte 2 layout: MaxQ in the high nibble, QueryDR in bit 3, QueryM in bits 2–1,
            // QueryTRext in bit 0.
            databuf[2] = (byte)((gen2Entity.MaxQ & 0x0f) << 4 | (gen2Entity.QueryDR & 0x01) << 3 | (gen2Entity.QueryM & 0x03) << 1 | gen2Entity.QueryTRext & 0x01);
            // Byte 3 layout: QuerySel in bits 7–6, QuerySession in bits 5–4, QueryTarget in bit 3,
            // LinkFrequency in bits 2–0.
            databuf[3] = (byte)((gen2Entity.QuerySel & 0x03) << 6 | (gen2Entity.QuerySession & 0x03) << 4 | (gen2Entity.QueryTarget & 0x01) << 3 | gen2Entity.LinkFrequency & 0x07);
            return makeSendData(0x20, databuf);
        }

        /// <summary>
        /// Success means the first reply byte is 01.
        /// </summary>
        public bool ParseSetGen2Data(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length > 0)
                {
                    if (buf[0] == 0x01)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0x22 with no payload requests the current Gen2 settings.
        /// </summary>
        public byte[] GetGen2SendData()
        {
            byte[] databuf = new byte[0];
            return makeSendData(0x22, databuf);
        }

        /// <summary>
        /// No status byte is checked here. The first four reply bytes are taken as the packed
        /// fields and unpacked with the masks and shifts that SetGen2SendData uses, so a value that
        /// was set comes back unchanged. For example, byte 1 = 0x40 gives StartQ 4 and MinQ 0.
        /// </summary>
        public Gen2Entity ParseGetGen2Data(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 4)
                {
                    Gen2Entity gen2Entity = new Gen2Entity();
                    // Scratch array holding the fields in the order they are assigned below,
                    // indices 0–13.
                    byte[] databuf = new byte[14];
                    databuf[0] = (byte)((buf[0] & 0xe0) >> 5);
                    databuf[1] = (byte)((buf[0] & 0x1c) >> 2);
                    databuf[2] = (byte)((buf[0] & 0x02) >> 1);
                    databuf[3] = (byte)(buf[0] & 0x01);
                    databuf[4] = (byte)((buf[1] & 0xf0) >> 4);
                    databuf[5] = (byte)(buf[1] & 0x0f);
                    databuf[6] = (byte)((buf[2] & 0xf0) >> 4);
                    databuf[7] = (byte)((buf[2] & 0x08) >> 3);
                    databuf[8] = (byte)((buf[2] & 0x06) >> 1);
                    databuf[9] = (byte)(buf[2] & 0x01);
                    databuf[10] = (byte)((buf[3] & 0xc0) >> 6);
                    databuf[11] = (byte)((buf[3] & 0x30) >> 4);
                    databuf[12] = (byte)((buf[3] & 0x08) >> 3);
                    databuf[13] = (byte)(buf[3] & 0x07);
                    gen2Entity.SelectTarget = databuf[0];
                    gen2Entity.SelectAction = databuf[1];
                    gen2Entity.SelectTruncate = databuf[2];
                    gen2Entity.Q = databuf[3];
                    gen2Entity.StartQ = databuf[4];
                    gen2Entity.MinQ = databuf[5];
                    gen2Entity.MaxQ = databuf[6];
                    gen2Entity.QueryDR = databuf[7];
                    gen2Entity.QueryM = databuf[8];
                    gen2Entity.QueryTRext = databuf[9];
                    gen2Entity.QuerySel = databuf[10];
                    gen2Entity.QuerySession = databuf[11];
                    gen2Entity.QueryTarget = databuf[12];
                    gen2Entity.LinkFrequency = databuf[13];
                    return gen2Entity;
                }
            }
            return null;
        }

        /// <summary>
        /// Command 0x02 with no payload requests the firmware version.
        /// </summary>
        public byte[] GetUHFFirmwareVersionSendData()
        {
            byte[] datas = new byte[0];
            return makeSendData(0x02, datas);
        }

        /// <summary>
        /// Formats the first three reply bytes as "V" followed by dotted decimal numbers. For
        /// example, 01 02 0C gives "V1.2.12". Each byte is written as one or two digits.
        /// </summary>
        public string ParseGetUHFFirmwareVersionData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                // 10 bytes are enough, because the longest form, "V" plus three two-digit parts
                // and two dots, is 9 characters.
                byte[] result = new byte[10];
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 3)
                {
                    int x = 0;
                    result[x++] = System.Text.Encoding.ASCII.GetBytes("V")[0];
                    if (buf[0] > 9)
                    {
                        // Adding 48 turns a digit 0–9 into its ASCII character.
                        result[x++] = (byte)((buf[0] / 10) + 48);
                        result[x++] = (byte)(48 + buf[0] % 10);

                    }
                    else
                        result[x++] = (byte)(48 + buf[0] % 10);

                    result[x++] = System.Text.Encoding.ASCII.GetBytes(".")[0];

                    if (buf[1] > 9)
                    {
                        result[x++] = (byte)((buf[1] / 10) + 48);
                        result[x++] = (byte)(48 + buf[1] % 10);

                    }
                    else
                        result[x++] = (byte)(48 + buf[1] % 10);

                    result[x++] = System.Text.Encoding.ASCII.GetBytes(".")[0];
                    if (buf[2] > 9)
                    {
                        result[x++] = (byte)((buf[2] / 10) + 48);
                        result[x++] = (byte)(48 + buf[2] % 10);

                    }
                    else
                        result[x++] = (byte)(48 + buf[2] % 10);

                    return System.Text.Encoding.ASCII.GetString(result, 0, x);
                }
            }
            return null;
        }

        /// <summary>
        /// Command 0x34 with no payload requests the temperature.
        /// </summary>
        public byte[] GetTemperatureSendData()
        {
            byte[] datas = new byte[0];
            return makeSendData(0x34, datas);
        }

        /// <summary>
        /// After a 01 status, the next two bytes are read as a big-endian count of hundredths of a
        /// degree. The result is truncated to whole degrees by integer division. -1 is returned on
        /// failure, which is also a valid temperature.
        /// </summary>
        public int ParseGetTemperatureData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length > 0)
                {
                    if (buf[0] == 0x01)
                    {
                        byte[] temp = new byte[2];
                        if (buf.Length > 2)
                        {
                            temp[0] = buf[1];
                            temp[1] = buf[2];
                        }
                        else
                        {
                            // With only one data byte, it becomes the high byte and the low byte
                            // stays 0. For example, 0x1A gives 0x1A00 = 6656, which returns 66.
                            temp[0] = buf[1];
                        }
                        string hex = DataConvert.ByteArrayToHexString(temp);
                        // A high byte below 240 (0xF0) is taken as positive. For example, 0A 28 =
                        // 2600 returns 26.
                        if((temp[0] & 0xff) < 240)
                        {
                            return int.Parse(hex,System.Globalization.NumberStyles.HexNumber) / 100;
                        }
                        else
                        {
                            int int_temp = int.Parse(hex, System.Globalization.NumberStyles.HexNumber);
                            // At 240 or above the value is negative, measured down from 0xFFFF.
                            // For example, FF 38 = 65336 gives 65535 - 65336 = 199, and 199/100 =
                            // 1, so -1 is returned.
                            return -((0xffff - int_temp)/100);
                        }
                    }
                }
            }
            return -1;
        }

        public byte[] UHFJump2BootSendData(int flag)
        {
            //flag = 0xee --> Only jumps. Not erase app bin from flash; flag = 0xcc --> Jumps and erases the old app bin from the flash area.
            byte[] datas = new byte[1];
            // Only a flag of 1 selects 0xCC. Every other value sends 0xEE.
            if (flag == 0x01)
                datas[0] = 0xcc;
            else
                datas[0] = 0xee;
            return makeSendData(0xc0, datas);
        }

        /// <summary>
        /// Success means the first reply byte is 1.
        /// </summary>
        public bool ParseUHFJump2BootData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 1)
                {
                    if ((buf[0] == 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0xc2 with no payload.
        /// </summary>
        public byte[] UHFStartUpdateSendData()
        {
            byte[] datas = new byte[0];
            return makeSendData(0xc2, datas);
        }

        /// <summary>
        /// Success means the first reply byte is 1.
        /// </summary>
        public bool ParseUHFStartUpdateData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 1)
                {
                    if ((buf[0] == 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0xc4 always carries exactly 64 bytes. A shorter chunk is zero-padded, so 40
        /// input bytes get 24 trailing zeros. Bytes beyond 64 are not sent. A null chunk gives
        /// null.
        /// </summary>
        public byte[] UHFUpdatingSendData(byte[] buf)
        {
            if (buf == null)
                return null;
            byte[] datas = new byte[64];
            for (int i = 0; i < 64; i++)
            {
                if (buf.Length > i)
                {
                    datas[i] = buf[i];
                }
            }
            return makeSendData(0xc4, datas);
        }

        /// <summary>
        /// Success means the first reply byte is 1.
        /// </summary>
        public bool ParseUHFUpdatingData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 1)
                {
                    if ((buf[0] == 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0xc6 with no payload.
        /// </summary>
        public byte[] UHFStopUpdateSendData()
        {
            byte[] datas = new byte[0];
            return makeSendData(0xc6, datas);
        }

        /// <summary>
        /// Success means the first reply byte is 1.
        /// </summary>
        public bool ParseUHFStopUpdateData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 1)
                {
                    if ((buf[0] == 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0x5E with [0, 0] reads the state; SetFastIdSendData writes it with 0x5C.
        /// </summary>
        public byte[] GetFastIDSendData()
        {
            byte[] databuf = new byte[2];
            databuf[0] = 0x00;
            databuf[1] = 0x00;
            return makeSendData(0x5E, databuf);
        }

        /// <summary>
        /// Returns the second byte after a status of 1, or -1 on failure.
        /// </summary>
        public int ParseGetFastIdData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 2)
                {
                    if ((buf[0] == 1))
                    {
                        return buf[1];
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Only the low 8 bits of flag are sent, followed by a zero byte.
        /// </summary>
        public byte[] SetFastIdSendData(int flag)
        {
            byte[] datas = new byte[2];
            datas[0] = (byte)flag;
            datas[1] = 0x00;
            return makeSendData(0x5c, datas);
        }

        /// <summary>
        /// Success means the first reply byte is 01.
        /// </summary>
        public bool ParseSetFastIdData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length > 0)
                {
                    if (buf[0] == 0x01)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0x52 with [0, 1, mode].
        /// </summary>
        public byte[] SetRFLinkSendData(int mode)
        {
            byte index = 0x01;
            byte[] datas = new byte[3];
            datas[0] = 0x00;
            datas[1] = index;
            datas[2] = (byte)mode;
            return makeSendData(0x52, datas);
        }

        /// <summary>
        /// Success means the first reply byte is 01.
        /// </summary>
        public bool ParseSetRFLinkData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length > 0)
                {
                    if (buf[0] == 0x01)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0x54 with two zero bytes.
        /// </summary>
        public byte[] GetRFLinkSendData()
        {
            byte[] databuf = new byte[2];
            databuf[0] = 0x00;// 操作类型
            databuf[1] = 0x00; // 索引值，编号
            return makeSendData(0x54, databuf);
        }

        /// <summary>
        /// After a status of 1, returns the third byte. The second byte is skipped.
        /// </summary>
        public int ParseGetRFLinkData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 3)
                {
                    if ((buf[0] == 1))
                        return buf[2] & 0xff;
                }
            }
            return -1;
        }

        /// <summary>
        /// Command 0x24 with a single flag byte.
        /// </summary>
        public byte[] SetCWSendData(int flag)
        {
            byte[] datas = new byte[1];
            datas[0] = (byte)flag;
            return makeSendData(0x24, datas);
        }

        /// <summary>
        /// Success means the first reply byte is 1.
        /// </summary>
        public bool ParseSetCWData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 1)
                {
                    if ((buf[0] == 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0x26 with no payload.
        /// </summary>
        public byte[] GetCWSendData()
        {
            byte[] datas = new byte[0];
            return makeSendData(0x26, datas);
        }

        /// <summary>
        /// Returns the constant 1 when the status is 1 and -1 otherwise. No later reply byte is
        /// read.
        /// </summary>
        public int ParseGetCWData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 1)
                {
                    if ((buf[0] == 1))
                    {
                        return 1;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Command 0x60 with [flag, 0].
        /// </summary>
        public byte[] SetTagfocusSendData(int flag)
        {
            byte[] datas = new byte[2];
            datas[0] = (byte)flag;
            datas[1] = 0x00;
            return makeSendData(0x60, datas);
        }

        /// <summary>
        /// Success means the first reply byte is 1.
        /// </summary>
        public bool ParseSetTagfocusData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 1)
                {
                    if ((buf[0] == 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Command 0x62 with two zero bytes, relying on array zero-fill.
        /// </summary>
        public byte[] GetTagfocusSendData()
        {
            byte[] datas = new byte[2];
            return makeSendData(0x62, datas);
        }

        /// <summary>
        /// Unlike the other getters, this one requires a status of 0. It then maps a second byte of
        /// 1 to 1 and 0 to 0; any other value, or any other status, gives -1.
        /// </summary>
        public int ParseGetTagfocusData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 2)
                {
                    if ((buf[0] == 0))
                    {
                        if ((buf[1] == 1))
                        {
                            return 1;
                        }
                        else if ((buf[1] == 0))
                        {
                            return 0;
                        }
                    }
                }
            }
            return -1;
        }

        //扩展TAGINFO
        public UHFTAGInfo ParserUhfTagBuff(byte[] tagsBuff, bool isContainAnt)
        {
            // Tag layout: a 2-byte PC, then the EPC, optionally 12 TID bytes and user bytes, then
            // 2 RSSI bytes and an optional antenna byte. Null or empty input throws; fewer than 3
            // bytes returns null.
            if (tagsBuff == null || tagsBuff.Length == 0)
            {
                throw new ArgumentException("tagsBuff is null");
            }
            if (tagsBuff.Length < 3)
            {
                return null;
            }
            LogUtils.d(TAG, "标签数据:" + DataConvert.ByteArrayToHexString(tagsBuff, tagsBuff.Length));
            UHFTAGInfo tag = new UHFTAGInfo();
            int nIndexTemp = tagsBuff.Length;
            byte[] epcLenBytes = ArrayUtils.CopyArray<byte>(tagsBuff, 0, 2);
            tag.Pc = DataConvert.ByteArrayToHexString(epcLenBytes, epcLenBytes.Length);
            // The top five bits of the first PC byte give the EPC length in words, doubled here to
            // bytes. For example, PC 30 00 gives 0x30>>3 = 6 words, which is 12 EPC bytes.
            int epcLen = ((epcLenBytes[0] & 0xff) >> 3) * 2;

            byte[] epcBytes = ArrayUtils.CopyArray<byte>(tagsBuff, 2, epcLen);
            string epcString = DataConvert.ByteArrayToHexString(epcBytes, epcBytes.Length);
            tag.Epc = epcString;
            tag.EpcBytes = epcBytes;
            // A zero-length EPC (PC high bits all 0) yields null.
            if (string.IsNullOrEmpty(epcString))
            {
                return null;
            }
            int offsetBefore = epcLen + 2;
            byte[] rssiBytes = null;
            byte[] antIndexBytes = null;
            // If at least 12 bytes follow the EPC, they are taken as TID. For example, with a
            // 12-byte EPC, 2 RSSI bytes and 1 antenna byte (17 bytes in all), 17 < 26, so the
            // no-TID branch reads RSSI at 14 and the antenna at 16.
            if (nIndexTemp >= offsetBefore + 12)
            {
                int tidEnd = offsetBefore + 12;
                byte[] tidData = ArrayUtils.CopyArray(tagsBuff, offsetBefore, 12);
                tag.Tid = DataConvert.ByteArrayToHexString(tidData, tidData.Length);
                // User data exists only when more than 3 bytes follow the TID. For example, 33
                // bytes with a 12-byte EPC give tidEnd 26 and userEnd 30, so user is bytes 26–29,
                // RSSI is 30–31 and the antenna is byte 32.
                if (nIndexTemp - 3 > tidEnd)
                {
                    // Without an antenna byte only RSSI trails the data. antStart then equals the
                    // buffer length, so no antenna is read.
                    int offsetAfter = isContainAnt ? 3 : 2;
                    int userEnd = nIndexTemp - offsetAfter;
                    byte[] userData = ArrayUtils.CopyArray(tagsBuff, tidEnd, userEnd - tidEnd);
                    tag.User = DataConvert.ByteArrayToHexString(userData, userData.Length);
                    if (nIndexTemp >= userEnd + offsetAfter)
                    {
                        int antStart = userEnd + 2;
                        rssiBytes = ArrayUtils.CopyArray(tagsBuff, userEnd, 2);
                        if (tagsBuff.Length >= antStart + 1)
                            antIndexBytes = ArrayUtils.CopyArray(tagsBuff, antStart, 1);
                    }

                }
                else
                {
                    // Exactly TID plus trailer: for example, 29 bytes put RSSI at 26 and the
                    // antenna at 28.
                    if (nIndexTemp >= tidEnd + 2)
                    {
                        int antStart = tidEnd + 2;
                        rssiBytes = ArrayUtils.CopyArray(tagsBuff, tidEnd, 2);
                        if (tagsBuff.Length >= antStart + 1)
                            antIndexBytes = ArrayUtils.CopyArray(tagsBuff, antStart, 1);
                    }
                }

            }
            else
            {
                // No TID: RSSI directly follows the EPC.
                if (nIndexTemp >= offsetBefore + 2)
                {
                    int antStart = 2 + offsetBefore;
                    rssiBytes = ArrayUtils.CopyArray(tagsBuff, offsetBefore, 2);
                    if (tagsBuff.Length >= antStart + 1)
                        antIndexBytes = ArrayUtils.CopyArray(tagsBuff, antStart, 1);
                }
            }
            if (rssiBytes != null)
            {
                string sTemp = DataConvert.ByteArrayToHexString(rssiBytes, rssiBytes.Length);
                // RSSI is the distance of the 16-bit value below 0xFFFF, in tenths. For example,
                // FC 18 = 64536 gives (65535 - 64536)/10 = 99.9, shown as "-99.90".
                float rssi = (0xffff - int.Parse(sTemp, System.Globalization.NumberStyles.HexNumber)) / 10f;
                var _strRssi = "N/A";
                // Results outside the open range 0 to 200 are reported as "N/A".
                if (rssi < 200 && rssi > 0) _strRssi = "-" + rssi.ToString("0.00");
                tag.Rssi = _strRssi;
            }
            if (antIndexBytes != null)
            {
                // The antenna number is stored as decimal text, so 0x02 becomes "2".
                tag.Ant = (antIndexBytes[0] & 0xff) + "";
            }
            // tag is non-null at this point, so this keeps the empty-EPC rule as a final check.
            if (tag != null && string.IsNullOrEmpty(tag.Epc))
                tag = null;
            return tag;
        }

        /// <summary>
        /// Placeholder returning null. The beep methods here all return neutral values (null, false
        /// or -1) and are virtual so a derived class can override them.
        /// </summary>
        public virtual byte[] SetBeepSendData(bool IsOpen)
        {
            return null;
        }

        public virtual bool ParseSetBeepData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            return false;
        }

        public virtual byte[] GetBeepSendData()
        {
            return null;
        }

        public virtual int ParseGetBeepData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            return -1;
        }

        /// <summary>
        /// Command 0x08 with the single byte 1.
        /// </summary>
        public byte[] CalibrationVoltageSendData()
        {
            byte[] datas = new byte[1];
            datas[0] = 0x01;
            return makeSendData(0x08, datas);
        }

        /// <summary>
        /// After a status of 1, returns the two bytes that follow. Null means the reply is short or
        /// failed.
        /// </summary>
        public byte[] ParseCalibrationVoltageData(UHFDataHandleBase.CMDInfo cmdinfo)
        {
            if (cmdinfo != null)
            {
                byte[] buf = cmdinfo.data;
                if (buf != null && buf.Length >= 3)
                {
                    if ((buf[0] == 1))
                    {
                        return ArrayUtils.CopyArray(buf, 1, 2);
                    }
                }
            }
            return null;
        }

    }
}
