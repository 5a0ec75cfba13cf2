// Stand-in for the Mirror networking library (Mirror): the static NetworkServer. Listens for TCP clients on
// loopback at the port given, accepts them on a background thread; their messages are handled on the main
// thread by NetworkLoop. Small working replacement, not Mirror.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Mirror
{
    public static class NetworkServer
    {
        internal static readonly Dictionary<int, Action<NetworkConnection, NetworkReader>> handlers = new Dictionary<int, Action<NetworkConnection, NetworkReader>>();
        internal static readonly ConcurrentDictionary<int, NetworkConnection> connections = new ConcurrentDictionary<int, NetworkConnection>();
        static TcpListener listener;
        static int nextId = 1;

        public static bool active { get; private set; }

        /// <summary>
        /// This binds to loopback only, so clients on other machines cannot connect, unlike Mirror,
        /// whose transport listens on all interfaces.
        /// </summary>
        public static void Listen(int port)
        {
            Shutdown();
            TcpListener l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            listener = l;
            NetworkLoop.port = port;
            active = true;
            NetworkLoop.EnsureRunning();
            Thread t = new Thread(() => AcceptLoop(l));
            t.IsBackground = true;
            t.Start();
        }

        static void AcceptLoop(TcpListener l)
        {
            while (true)
            {
                TcpClient c;
                try { c = l.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                c.NoDelay = true;
                NetworkConnection conn = new NetworkConnection(Interlocked.Increment(ref nextId) - 1,
                    ((IPEndPoint)c.Client.RemoteEndPoint).Address.ToString(), true);
                conn.tcp = c;
                connections[conn.connectionId] = conn;
                NetworkLoop.Enqueue(conn, NetworkLoop.ConnectId, new byte[0]);
                conn.StartReading();
            }
        }

        public static void RegisterHandler<T>(Action<NetworkConnection, T> handler) where T : IMessageBase, new()
        {
            handlers[MessageId.Of(typeof(T))] = NetworkLoop.Wrap(handler);
        }

        public static void SendToClient<T>(int connectionId, T msg) where T : IMessageBase
        {
            if (connections.TryGetValue(connectionId, out NetworkConnection conn)) conn.Send(msg);
        }

        public static void Shutdown()
        {
            if (listener != null) listener.Stop();
            listener = null;
            foreach (NetworkConnection c in connections.Values) c.Disconnect();
            connections.Clear();
            active = false;
        }
    }
}
