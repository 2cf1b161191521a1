/*
 * Event data holding one ConnectionState value, passed to handlers when a reader's connection
 * state changes; the value can also be replaced after construction.
 */
using System;
using ReaderAPI.UHF.Enums;

namespace ReaderAPI.UHF.ReaderEventArgs
{
    public class ConnectionStateEventArgs : EventArgs
    {
        private ConnectionState connectionState;

        public ConnectionStateEventArgs(ConnectionState connectionState)
        {
            this.connectionState = connectionState;
        }

        public ConnectionState ConnectionState
        {
            get { return connectionState; }
            set { connectionState = value; }
        }
    }
}
