/*
 * Wraps System.IO.Ports.SerialPort to open, close and write to a port, and forwards each chunk of
 * received bytes to OnSerialDataReceived. Received data comes in through the DataReceived event,
 * which the library raises on a worker thread, so the forwarding callback runs off the caller's
 * thread.
 */
using System;
using System.IO.Ports;
using ReaderAPI.Utils;

namespace ReaderAPI.UHF.Serialport
{
    internal class SerialPortCSharp : AbsSerialPort
    {
        SerialPort serialPort = null;
        string TAG = "SerialPortCSharp";
        /// <summary>
        /// Closes any previous port first. The new port uses library defaults for everything except
        /// name and baud rate, and on failure the error is logged and false is returned.
        /// </summary>
        public override bool Open(string PortName, int BaudRate)
        {
            Close();
            try
            {
                serialPort = new SerialPort(PortName, BaudRate);
                serialPort.Open();
                //接收DataReceived事件
                serialPort.DataReceived += new SerialDataReceivedEventHandler(SerialDataReceivedEvent);
                return true;
            }
            catch (Exception throwE)
            {
                LogUtils.e(TAG, "open serialport ex:" + throwE.ToString());
            }
            return false;
        }

        /// <summary>
        /// Returns true only when an open port was closed. The field is cleared in every case and
        /// errors are swallowed.
        /// </summary>
        public override bool Close()
        {
            try
            {
                if (serialPort != null)
                {
                    if (serialPort.IsOpen)
                    {
                        serialPort.Close();
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                serialPort = null;
            }
            return false;
        }

        /// <summary>
        /// Returns false when sending is disabled, when no port is open, or when the write throws.
        /// </summary>
        public override bool Send(byte[] sendData)
        {
            if (IsDisableSend)
                return false;
            try
            {
                if (serialPort != null)
                {
                    if (serialPort.IsOpen)
                    {
                        serialPort.Write(sendData, 0, sendData.Length);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public void SerialDataReceivedEvent(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort com = sender as SerialPort;

            if (com != null)
            {
                int bytesToRead = com.BytesToRead;
                if (bytesToRead > 0)
                {
                    byte[] readBuffer = new byte[bytesToRead];
                    // Read may return fewer bytes than BytesToRead reported; the buffer is then
                    // trimmed so the callback gets only the bytes actually read.
                    bytesToRead = com.Read(readBuffer, 0, bytesToRead);

                    if (bytesToRead>0)
                    {
                        if (bytesToRead == readBuffer.Length)
                        {
                            OnSerialDataReceived(null,readBuffer);
                        }
                        else
                        {
                            byte[] recByte = new byte[bytesToRead];
                            Array.Copy(readBuffer, 0, recByte, 0, bytesToRead);
                            OnSerialDataReceived(null, recByte);
                        }
                    }
                }
            }
        }
    }
}
