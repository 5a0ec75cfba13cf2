// Stand-in for the Mirror networking library (Mirror): NetworkConnection, one TCP link (loopback by default).
// Frames are [int32 payload length][int32 message type id][payload]; a background thread reads them into
// NetworkLoop's queue. Small working replacement, not Mirror.
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Mirror
{
    public class NetworkConnection
    {
        public int connectionId;
        public string address;

        internal readonly bool isServerSide;
        internal volatile TcpClient tcp;
        volatile bool closed;

        internal bool isOpen { get { return tcp != null && !closed; } }

        internal NetworkConnection(int id, string address, bool serverSide)
        {
            connectionId = id;
            this.address = address;
            isServerSide = serverSide;
        }

        public void Send<T>(T msg, int channelId = 0) where T : IMessageBase
        {
            NetworkWriter w = new NetworkWriter();
            msg.Serialize(w);
            byte[] payload = w.ToArray();
            byte[] frame = new byte[8 + payload.Length];
            System.BitConverter.GetBytes(payload.Length).CopyTo(frame, 0);
            System.BitConverter.GetBytes(MessageId.Of(msg.GetType())).CopyTo(frame, 4);
            payload.CopyTo(frame, 8);
            lock (this)
            {
                if (closed || tcp == null || !tcp.Connected) return;
                try { tcp.GetStream().Write(frame, 0, frame.Length); }
                catch (IOException) { } // the reading thread reports the drop
            }
        }

        // closes the link without raising DisconnectMessage on this side
        public void Disconnect()
        {
            closed = true;
            lock (this) { tcp?.Close(); }
        }

        internal void StartReading()
        {
            Thread t = new Thread(ReadLoop);
            t.IsBackground = true;
            t.Start();
        }

        void ReadLoop()
        {
            try
            {
                BinaryReader r = new BinaryReader(tcp.GetStream());
                while (!closed)
                {
                    int length = r.ReadInt32();
                    int id = r.ReadInt32();
                    byte[] payload = r.ReadBytes(length);
                    if (payload.Length < length) break;
                    NetworkLoop.Enqueue(this, id, payload);
                }
            }
            catch (IOException) { }
            catch (System.ObjectDisposedException) { }
            if (!closed)
            {
                closed = true;
                tcp.Close();
                NetworkLoop.Enqueue(this, NetworkLoop.DisconnectId, new byte[0]);
            }
        }
    }
}
