// Stand-in for the Mirror networking library (Mirror): the static NetworkClient. Connects over TCP on a
// background thread to the address given and the transport port; messages are handled on the main thread by
// NetworkLoop. Small working replacement, not Mirror.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace Mirror
{
    public static class NetworkClient
    {
        internal static readonly Dictionary<int, Action<NetworkConnection, NetworkReader>> handlers = new Dictionary<int, Action<NetworkConnection, NetworkReader>>();
        internal static volatile NetworkConnection connection;

        public static bool isConnected { get { NetworkConnection c = connection; return c != null && c.isOpen; } }

        public static void Connect(string address)
        {
            Disconnect();
            NetworkConnection conn = new NetworkConnection(0, address, false);
            connection = conn;
            NetworkLoop.EnsureRunning();
            int port = NetworkLoop.port;
            Thread t = new Thread(() =>
            {
                TcpClient c = new TcpClient();
                try { c.Connect(address, port); }
                catch (SocketException)
                {
                    // a failed connect is reported as a disconnect, as the transport does
                    NetworkLoop.Enqueue(conn, NetworkLoop.DisconnectId, new byte[0]);
                    return;
                }
                c.NoDelay = true;
                lock (conn) conn.tcp = c;
                if (connection != conn) { c.Close(); return; }
                NetworkLoop.Enqueue(conn, NetworkLoop.ConnectId, new byte[0]);
                conn.StartReading();
            });
            t.IsBackground = true;
            t.Start();
        }

        public static void RegisterHandler<T>(Action<NetworkConnection, T> handler) where T : IMessageBase, new()
        {
            handlers[MessageId.Of(typeof(T))] = NetworkLoop.Wrap(handler);
        }

        public static void UnregisterHandler<T>() where T : IMessageBase
        {
            handlers.Remove(MessageId.Of(typeof(T)));
        }

        public static void Send<T>(T msg, int channelId = 0) where T : IMessageBase
        {
            if (isConnected) connection.Send(msg, channelId);
        }

        // closes the link; no DisconnectMessage is raised for a disconnect asked for here
        public static void Disconnect()
        {
            NetworkConnection conn = connection;
            connection = null;
            if (conn != null) conn.Disconnect();
        }

        public static void Shutdown()
        {
            Disconnect();
        }
    }
}
