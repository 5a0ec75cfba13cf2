// Stand-in for the Mirror networking library (Mirror): the main-thread message loop. Network threads queue what
// they receive; at each engine frame (Engine.onFrame, after Update) the registered handlers are called.
// Small working replacement, not Mirror.
using System;
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.Internal;

namespace Mirror
{
    public static class NetworkLoop
    {
        // the transport's port (set on the transport in the scene, as BSJudgingNetworkMgr.m_port); Listen sets it
        internal static int port = 4444;
        internal static readonly int ConnectId = MessageId.Of(typeof(ConnectMessage));
        internal static readonly int DisconnectId = MessageId.Of(typeof(DisconnectMessage));

        static readonly ConcurrentQueue<(NetworkConnection conn, int id, byte[] payload)> queue = new ConcurrentQueue<(NetworkConnection, int, byte[])>();
        static bool hooked;

        internal static void Enqueue(NetworkConnection conn, int id, byte[] payload) { queue.Enqueue((conn, id, payload)); }

        internal static Action<NetworkConnection, NetworkReader> Wrap<T>(Action<NetworkConnection, T> handler) where T : IMessageBase, new()
        {
            return (conn, reader) =>
            {
                T msg = new T();
                msg.Deserialize(reader);
                handler(conn, msg);
            };
        }

        internal static void EnsureRunning()
        {
            if (hooked) return;
            hooked = true;
            Engine.onFrame += Process;
        }

        // calls the handlers of everything received since the last call
        static void Process()
        {
            while (queue.TryDequeue(out var e))
            {
                var handlers = e.conn.isServerSide ? NetworkServer.handlers : NetworkClient.handlers;
                if (e.conn.isServerSide)
                {
                    if (!NetworkServer.active || !NetworkServer.connections.ContainsKey(e.conn.connectionId)) continue;
                    if (e.id == DisconnectId) NetworkServer.connections.TryRemove(e.conn.connectionId, out _);
                }
                else
                {
                    if (NetworkClient.connection != e.conn) continue; // a link closed or replaced since
                    if (e.id == DisconnectId) NetworkClient.Disconnect();
                }
                if (!handlers.TryGetValue(e.id, out var h))
                {
                    if (e.id != ConnectId && e.id != DisconnectId) Debug.LogWarning("[Mirror] no handler for message id " + e.id);
                    continue;
                }
                try { h(e.conn, new NetworkReader(e.payload)); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }
    }
}
