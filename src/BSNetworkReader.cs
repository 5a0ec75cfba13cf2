/*
 * Connects to a TCP server on a background thread and passes each non-empty line of the incoming
 * text stream to processLine. connectToTCPServer stores the host and retry settings.
 * connection_start resets the retry counter and marks the status connecting, then
 * connection_startThread runs connection_createClient on a background thread. That thread
 * connects, marks the status online, raises the connect event and stays in connection_listenToData
 * until the status leaves online or a read fails. The status field inherited from BSReader is the
 * signal shared between this thread and callers: any value other than online ends the read loop
 * once the current ReadLine returns.
 */
using System;
using UnityEngine;

using System.IO;
using System.Net.Sockets;
using System.Threading;

//-----------------------------------------------------------------------
public class BSNetworkReader : BSReader
{
    /// <summary>
    /// Number of consecutive null or empty reads allowed before the socket is probed with
    /// testConnection; the fifth empty read in a row triggers the probe and resets the counter.
    /// </summary>
    protected const int EMPTY_COUNT_BEFORE_TEST = 5;

    protected TcpClient     __socketConnection;
    protected Thread        __clientReceiveThread;

    protected string        __ip = "";
    protected int           __port = 0;

    /// <summary>
    /// Consecutive null or empty lines since the last real one; reset on connect, on every
    /// non-empty line and in clearConnection.
    /// </summary>
    protected int           __emptyCount = 0;

    //---------------------------------------------
    // INIT
    //---------------------------------------------
    public void connectToTCPServer(string _ip, int _port, float _waitRetry = 0.5f, int _nbRetries = 5, bool _autoReconnect = true)
    {
        // Settings are stored before connecting because the retry path runs
        // connection_createClient again, and that method reads __ip and __port on each attempt.
        __ip = _ip;
        __port = _port;
        __connectionRetryAttemptsMax = _nbRetries;
        __connectionRetryDelay = _waitRetry;
        __autoReconnect = _autoReconnect;

        connection_start();
    }

    //---------------------------------------------
    protected override void connection_start()
    {
        // Start of first connection
        __connectionRetryAttempts = __connectionRetryAttemptsMax;   // reset retry count
        setConnectionStatus(ConnectionStatus.connecting);

        // Clears any empty-line streak left from an earlier session, so the first probe again
        // needs five empty reads.
        __emptyCount = 0;

        // Start connection in thread
        connection_startThread();
    }

    //---------------------------------------------
    protected void connection_startThread()
    {
        try
        {
            __clientReceiveThread = new Thread(new ThreadStart(connection_createClient));
            // A background thread lets the process exit while this thread is still blocked in
            // connect or ReadLine.
            __clientReceiveThread.IsBackground = true;
            __clientReceiveThread.Start();
        }
        catch (Exception e)
        {
            Debug.LogError("On client connect exception " + e);
            destroy(false);
        }
    }

    //---------------------------------------------
    // Create socket, and listen to incoming data
    protected void connection_createClient()
    {
        try
        {
            // The TcpClient(host, port) constructor connects synchronously, so this blocks the
            // background thread until it connects or fails. On failure the method passes itself to
            // tryReconnection and returns, leaving any retry to the base class.
            __socketConnection = new TcpClient(__ip, __port);
        }
        catch (Exception)
        {
            tryReconnection(connection_createClient);
            return;
        }

        // Connected
        setConnectionStatus(ConnectionStatus.online);
        callOnConnect();    // dispatch event for watchers

        // Actually start the listening
        connection_listenToData();
    }

    //---------------------------------------------
    protected void connection_listenToData()
    {
        try
        {
            bool error = false;

            while (__status == ConnectionStatus.online)
            {
                // Use NetworkStream
                using (StreamReader reader = new StreamReader(__socketConnection.GetStream()))
                {
                    while (__status == ConnectionStatus.online)
                    {
                        // Read line
                        string _line = reader.ReadLine();

                        // ReadLine returns null at end of stream and an empty string for a blank
                        // line; both count as empty reads and neither reaches processLine.
                        if (!string.IsNullOrEmpty(_line))
                        {
                            __emptyCount = 0;
                            processLine(_line);
                            continue;
                        }
                        else
                        {
                            __emptyCount++;
                            // After five empty reads in a row the socket is probed; if the peer
                            // has closed, the code disconnects and sets error so that destroy
                            // receives true once the loops exit.
                            if (__emptyCount >= EMPTY_COUNT_BEFORE_TEST)
                            {
                                __emptyCount = 0;
                                if (!testConnection())
                                {
                                    disconnect();
                                    error = true;
                                }

                            }
                        }
                    }
                }
            }
            // Reached only after the status has left online; error is true only when the probe
            // found the peer gone.
            destroy(error);
        }
        catch (SocketException e)
        {
            Debug.LogError("Socket exception: " + e);
            destroy(false);
        }
        catch (IOException e)
        {
            Debug.LogError("IO exception: " + e);
            // Passes whether the status was still online when the read failed, so the base class
            // can tell a failure while online from one after the status had already changed.
            destroy(__status == ConnectionStatus.online);
        }
    }

    //---------------------------------------------
    protected override void clearConnection()
    {
        if (__socketConnection != null)
        {
            // Closing the client also closes its network stream. The thread reference below is
            // only dropped; the thread is not joined or stopped here.
            __socketConnection.Close();
            __socketConnection = null;
        }

        if (__clientReceiveThread != null)
        {
            __clientReceiveThread = null;
        }

        __emptyCount = 0;
    }

    //---------------------------------------------
    protected override bool testConnection()
    {
        // Poll with a zero timeout returns at once and is true when data is readable or the
        // connection was closed. A one-byte Peek then tells the two cases apart: 0 means the peer
        // closed gracefully. Peek leaves any real byte in the buffer for the reader.
        if (__socketConnection.Client.Poll(0, SelectMode.SelectRead))
        {
            byte[] buff = new byte[1];
            if (__socketConnection.Client.Receive(buff, SocketFlags.Peek) == 0)
            {
                // Client disconnected
                return false;
            }
        }
        return true;
    }
}
