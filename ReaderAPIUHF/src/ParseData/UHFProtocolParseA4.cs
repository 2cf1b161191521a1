/*
 * Builds the outgoing frames that switch the reader's GPIO and Wiegand data outputs, and checks
 * the replies to them. Every request goes through makeSendData with command 0xA1 and a payload
 * whose first byte names the output: 0x0E to 0x13 for single outputs, 0x17 for all six at once.
 * Each Parse method accepts a reply only if its payload echoes that same first byte followed by
 * 0x01.
 */
using ReaderAPI.UHF.Abstracts;
using ReaderAPI.UHF.Entity;
using ReaderAPI.UHF.Enums;
using ReaderAPI.UHF.Interfaces;
using ReaderAPI.Utils;
using Newtonsoft.Json.Linq;
using static ReaderAPI.UHF.ParseData.UHFDataHandleBase;

namespace ReaderAPI.UHF.ParseData
{
    internal class UHFProtocolParseA4 : UHFProtocolParseAxBase, IUHFProtocolParseA4
    {
        /// <summary>
        /// The payload is output code 0x0E followed by the requested state; on is cast to byte, so
        /// only its low eight bits are sent.
        /// </summary>
        public byte[] SetGPIO1SendData(int on) //开关 1开 0关
        {
            byte[] data = new byte[2];
            data[0] = 0x0E;
            data[1] = (byte)on;
            return makeSendData(0xA1, data);
        }

        /// <summary>
        /// Returns false for a null reply or a payload shorter than two bytes. It returns true only
        /// when the payload starts 0E 01, so a matching code with any other second byte counts as
        /// failure.
        /// </summary>
        public bool ParseSetGPIO1Data(CMDInfo cmdinfo)
        {
            if (cmdinfo == null) return false;
            byte[] cmdData = cmdinfo.data;
            if (cmdData != null && cmdData.Length >= 2)
            {
                if (cmdData[0] == 0x0E && cmdData[1] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same two-byte layout as the GPIO1 request, with output code 0x0F; GPIO3 and GPIO4 below
        /// use 0x10 and 0x11.
        /// </summary>
        public byte[] SetGPIO2SendData(int on) //开关 1开 0关
        {
            byte[] data = new byte[2];
            data[0] = 0x0F;
            data[1] = (byte)on;
            return makeSendData(0xA1, data);
        }

        public bool ParseSetGPIO2Data(CMDInfo cmdinfo)
        {
            if (cmdinfo == null) return false;
            byte[] cmdData = cmdinfo.data;
            if (cmdData != null && cmdData.Length >= 2)
            {
                if (cmdData[0] == 0x0F && cmdData[1] == 0x01)
                    return true;
            }
            return false;
        }

        public byte[] SetGPIO3SendData(int on) //开关 1开 0关
        {
            byte[] data = new byte[2];
            data[0] = 0x10;
            data[1] = (byte)on;
            return makeSendData(0xA1, data);
        }

        public bool ParseSetGPIO3Data(CMDInfo cmdinfo)
        {
            if (cmdinfo == null) return false;
            byte[] cmdData = cmdinfo.data;
            if (cmdData != null && cmdData.Length >= 2)
            {
                if (cmdData[0] == 0x10 && cmdData[1] == 0x01)
                    return true;
            }
            return false;
        }

        public byte[] SetGPIO4SendData(int on) //开关 1开 0关
        {
            byte[] data = new byte[2];
            data[0] = 0x11;
            data[1] = (byte)on;
            return makeSendData(0xA1, data);
        }

        public bool ParseSetGPIO4Data(CMDInfo cmdinfo)
        {
            if (cmdinfo == null) return false;
            byte[] cmdData = cmdinfo.data;
            if (cmdData != null && cmdData.Length >= 2)
            {
                if (cmdData[0] == 0x11 && cmdData[1] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The Wiegand data lines use codes 0x12 and 0x13 in the same layout as the GPIO outputs.
        /// </summary>
        public byte[] SetGPIOWgData0SendData(int on) //开关 1开 0关
        {
            byte[] data = new byte[2];
            data[0] = 0x12;
            data[1] = (byte)on;
            return makeSendData(0xA1, data);
        }

        public bool ParseSetGPIOWgData0Data(CMDInfo cmdinfo)
        {
            if (cmdinfo == null) return false;
            byte[] cmdData = cmdinfo.data;
            if (cmdData != null && cmdData.Length >= 2)
            {
                if (cmdData[0] == 0x12 && cmdData[1] == 0x01)
                    return true;
            }
            return false;
        }

        public byte[] SetGPIOWgData1SendData(int on) //开关 1开 0关
        {
            byte[] data = new byte[2];
            data[0] = 0x13;
            data[1] = (byte)on;
            return makeSendData(0xA1, data);
        }

        public bool ParseSetGPIOWgData1Data(CMDInfo cmdinfo)
        {
            if (cmdinfo == null) return false;
            byte[] cmdData = cmdinfo.data;
            if (cmdData != null && cmdData.Length >= 2)
            {
                if (cmdData[0] == 0x13 && cmdData[1] == 0x01)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Copies exactly the first six bytes of inData after code 0x17, one byte per output. A
        /// shorter inData throws IndexOutOfRangeException, and longer input is cut to six bytes.
        /// </summary>
        public byte[] SetGPIOOutputOnAndOffSendData(byte[] inData) //开关 1开 0关
        {
            byte[] data = new byte[7];
            data[0] = 0x17;
            data[1] = inData[0];
            data[2] = inData[1];
            data[3] = inData[2];
            data[4] = inData[3];
            data[5] = inData[4];
            data[6] = inData[5];
            return makeSendData(0xA1, data);
        }

        /// <summary>
        /// Accepts the combined reply only when it starts 17 01, the same rule as the single-output
        /// checks.
        /// </summary>
        public bool ParseGPIOOutputOnAndOffData(CMDInfo cmdinfo)
        {
            if (cmdinfo == null) return false;
            byte[] cmdData = cmdinfo.data;
            if (cmdData != null && cmdData.Length >= 2)
            {
                if (cmdData[0] == 0x17 && cmdData[1] == 0x01)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
