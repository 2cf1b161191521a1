// Stand-in for the reader device (not a rebuilt firmware): serves one protocol over TCP on
// 127.0.0.1 and, when given a path, over one end of a socat pty pair. All connections share one
// device state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ReaderSim
{
    public class SimOptions
    {
        public string Protocol = "talsaza";     // talsaza or a4
        public int Port;                        // 0 picks a free port
        public string SerialPath;               // one end of a socat pty pair, or null
        public List<string> Tags = new List<string>();
        public int Rssi = -60;                  // dBm, for every tag
        public int Temperature = 35;            // degrees Celsius
    }

    /// <summary>One connection to the library: a TCP socket or the pty.</summary>
    public class Link
    {
        private readonly Stream stream;
        private readonly object writeLock = new object();
        public volatile bool Closed;

        public Link(Stream stream)
        {
            this.stream = stream;
        }

        public void Write(byte[] data)
        {
            lock (writeLock)
            {
                if (Closed) return;
                try
                {
                    stream.Write(data, 0, data.Length);
                    stream.Flush();
                }
                catch (Exception)
                {
                    Closed = true;
                }
            }
        }
    }

    /// <summary>The protocol handler of one link.</summary>
    public abstract class Session
    {
        protected readonly Link link;

        protected Session(Link link)
        {
            this.link = link;
        }

        public abstract void OnData(byte[] data);

        private volatile object stream;             // the running continuous inventory, or null

        /// <summary>Runs a round under the device lock every intervalMs until StopStream or a newer StartStream.</summary>
        protected void StartStream(object deviceLock, int intervalMs, Action round)
        {
            object me = new object();
            stream = me;
            new Thread(() =>
            {
                while (stream == me && !link.Closed)
                {
                    lock (deviceLock)
                    {
                        if (stream != me) break;
                        round();
                    }
                    Thread.Sleep(intervalMs);
                }
            }) { IsBackground = true }.Start();
        }

        protected void StopStream()
        {
            stream = null;
        }
    }

    public class Simulator : IDisposable
    {
        private readonly TcpListener listener;
        private readonly Func<Link, Session> newSession;
        private readonly List<Stream> streams = new List<Stream>();
        private volatile bool stopped;

        public int Port { get; }

        public static Simulator Start(SimOptions options)
        {
            List<Tag> tags = new List<Tag>();
            foreach (string spec in options.Tags) tags.Add(Tag.Parse(spec, options.Rssi));
            Func<Link, Session> factory;
            if (options.Protocol == "a4")
            {
                A4Device device = new A4Device(tags, options);
                factory = link => new A4Session(link, device);
            }
            else
            {
                TalsaZaDevice device = new TalsaZaDevice(tags, options);
                factory = link => new TalsaZaSession(link, device);
            }
            return new Simulator(options, factory);
        }

        private Simulator(SimOptions options, Func<Link, Session> factory)
        {
            newSession = factory;
            // This stub listens on the loopback address only, so only programs on the same machine
            // can connect, unlike a networked reader, which is reached at its own network address.
            listener = new TcpListener(IPAddress.Loopback, options.Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Spawn(AcceptLoop);
            if (options.SerialPath != null)
            {
                FileStream pty = new FileStream(options.SerialPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                Serve(pty);
            }
        }

        private static void Spawn(ThreadStart start)
        {
            new Thread(start) { IsBackground = true }.Start();
        }

        private void AcceptLoop()
        {
            while (!stopped)
            {
                try
                {
                    TcpClient client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    Serve(client.GetStream());
                }
                catch (Exception)
                {
                }
            }
        }

        private void Serve(Stream stream)
        {
            lock (streams) streams.Add(stream);
            Link link = new Link(stream);
            Session session = newSession(link);
            Spawn(() =>
            {
                byte[] buffer = new byte[65536];
                while (!stopped)
                {
                    int n;
                    try
                    {
                        n = stream.Read(buffer, 0, buffer.Length);
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    if (n <= 0) break;
                    session.OnData(buffer.AsSpan(0, n).ToArray());
                }
                link.Closed = true;
                stream.Dispose();
            });
        }

        public void Dispose()
        {
            stopped = true;
            listener.Stop();
            lock (streams)
            {
                foreach (Stream s in streams) s.Dispose();
            }
        }
    }
}
