/*
 * Polls a file on disk: it reads a fresh snapshot of the whole file every few tenths of a second
 * and hands the text to processContent, which subclasses override. connectToFile stores the path
 * and the retry settings, then calls connection_start, which sets the status to connecting and
 * runs connection_createClient on a background thread. While the file is missing, tryReconnection
 * retries a limited number of times. Once the file exists, the status goes online and
 * connection_listenToData reschedules itself through ISUtils.DelayCall. It stops when the status
 * leaves online or the file disappears, and destroy then closes the reader.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/**
 * Reader that polls a file and hands its content for processing.
 */
public class BSFileReader : BSReader
{
    protected string __path = "";
    protected float __readDelay = 0.5f;
    protected Thread __clientReceiveThread;

    /// <summary>
    /// Must be called before any reading. The retry values feed BSReader's reconnection logic, and
    /// _readDelay is the pause in seconds between two reads.
    /// </summary>
    public void connectToFile(string _path, float _readDelay=0.5f, float _waitRetry = 0.5f, int _nbRetries = 5, bool _autoReconnect = true) {
        // Init
        __path = _path;
        __readDelay = _readDelay;
        __connectionRetryAttemptsMax = _nbRetries;
        __connectionRetryDelay = _waitRetry;
        __autoReconnect = _autoReconnect;

        // Start the connection
        connection_start();  
    }

    //---------------------------------------------------------
    // Creation of the client
    //---------------------------------------------------------
    protected override void connection_start() {
        // Refills the retry budget, so each start, including an automatic restart from destroy,
        // gets the full number of attempts again.
        __connectionRetryAttempts = __connectionRetryAttemptsMax;
        // The status must be connecting before the thread runs, because tryReconnection only
        // retries while it is connecting.
        setConnectionStatus(ConnectionStatus.connecting);
        connection_startThread();
    }

    protected void connection_startThread() {
        try {
            __clientReceiveThread = new Thread(new ThreadStart(connection_createClient));
            __clientReceiveThread.IsBackground = true;
            __clientReceiveThread.Start();
        }
        catch (Exception e) {
            Debug.LogError("On client connect exception " + e);
            // A thread that cannot be started closes the reader without asking for a restart.
            destroy(false);
        }
    }

    protected void connection_createClient() {
        // If the file does not exit > connection failed, try reconnect
        if (ISUtils.FileExists(__path) == false) {
            // Schedules this same method again after the retry delay. When the budget is spent,
            // tryReconnection calls destroy with no restart.
            tryReconnection(connection_createClient);
        }
        else { // Other we try to open the file
            setConnectionStatus (ConnectionStatus.online);
            callOnConnect();
            connection_listenToData();
        }
    }

    //--------------------------------------------------------
    // Reading data from file
    //--------------------------------------------------------
    protected void connection_listenToData() {
        bool tryToReconnect = false;
        // Any status other than online, such as disconnecting after disconnect(), ends the loop
        // with destroy(false), so no restart follows.
        if (__status == ConnectionStatus.online) {
            if (ISUtils.FileExists(__path)) {
                try {
                    // Make a local copy
                    string localCopyPath = "./file_reader_copy.tmp";
                    // The content is read from a copy in the working directory, overwritten on
                    // each pass, rather than from the source file directly.
                    File.Copy(__path, localCopyPath, true);

                    // Read it
                    string content = "";
                    if (ISUtils.FileExists(localCopyPath)) {
                        content = File.ReadAllText(localCopyPath);
                    }

                    // Parse content file 
                    processContent(content);

                    // Delete the local copy
                    File.Delete(localCopyPath);
                }
                catch(Exception socketException) {
                    // A failed read is only logged; the loop still schedules the next poll.
                    Debug.LogError("Error while reading the file at path: " + __path);
                    Debug.LogError("File exception: " + socketException);
                    Debug.LogError(socketException.ToString());
                }

                // Recurcife call after delat
                ISUtils.DelayCall(connection_listenToData, __readDelay);
                // Returning here skips destroy, so a poll that found the file keeps the reader
                // online.
                return;
            }
            else {
                // The file vanished while online, so the reader closes and asks destroy to restart
                // the connection if auto-reconnect is enabled.
                tryToReconnect = true;
            }
        }

        // Close connection
        destroy (tryToReconnect);
    }

    //---------------------------------------------------------
    // Content processing
    //---------------------------------------------------------
    protected virtual void processContent(string _content) {}

    //---------------------------------------------------------
    // Connexion
    //---------------------------------------------------------
    protected override void clearConnection() {
        if (__clientReceiveThread != null) {
            __clientReceiveThread = null;
        }
    }

    protected override bool testConnection() {
        // Counts as connected simply when the file exists.
        return ISUtils.FileExists(__path);
    }
}
