// Stand-in for the engine's LAN discovery component used beside Mirror (UnityEngine.Networking.NetworkDiscovery).
// Answered on loopback: a server listens on UDP 127.0.0.1:47777 and answers each query with its broadcastData;
// a client queries that port once a second from its Update and gets OnReceivedBroadcast(serverAddress, data).
// Small working replacement, not the engine.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        const int Port = 47777;

        public string broadcastData = "HELLO";
        public bool running { get; private set; }
        public bool isClient { get; private set; }

        UdpClient udp;
        long nextQuery;

        public bool Initialize() { return true; }

        public bool StartAsServer()
        {
            try { udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port)); }
            catch (SocketException e)
            {
                Debug.LogError("NetworkDiscovery: cannot listen on port " + Port + ": " + e.Message);
                return false;
            }
            running = true;
            return true;
        }

        public bool StartAsClient()
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            nextQuery = 0;
            running = isClient = true;
            return true;
        }

        public void StopBroadcast()
        {
            if (udp != null) udp.Close();
            udp = null;
            running = isClient = false;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

        protected void Update()
        {
            if (udp == null) return;
            try
            {
                if (isClient && Environment.TickCount64 >= nextQuery)
                {
                    nextQuery = Environment.TickCount64 + 1000;
                    udp.Send(new byte[] { 0 }, 1, new IPEndPoint(IPAddress.Loopback, Port));
                }
                while (udp != null && udp.Available > 0)
                {
                    IPEndPoint from = null;
                    byte[] b = udp.Receive(ref from);
                    if (isClient) OnReceivedBroadcast(from.Address.ToString(), Encoding.UTF8.GetString(b));
                    else
                    {
                        byte[] answer = Encoding.UTF8.GetBytes(broadcastData ?? "");
                        udp.Send(answer, answer.Length, from);
                    }
                }
            }
            catch (SocketException) { } // no server answering yet
        }
    }
}
