/*
 * Logs timing traffic to disk under the app's persistent data folder. A shared main log gets
 * timestamped lifecycle entries, and each connection opens its own timestamped file that gets
 * every raw line and every parsed message, serialized back into protocol form. The line and
 * message counters reset on connect and are written to the main log on disconnect.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// A class extending this pattern can suscribe to onNewMessage event of a timing client 
/// and do special stuff with the messag
/// </summary>
public class BSTimingProcessor_log : BSTimingProcessor {
	#region OBJECT API
	protected const string MAIN_LOG = "timing_log";

	protected string __folder = "";
	protected string __filepath = "";
    protected int __nbLines = 0;
    protected int __nbMessages = 0;

	public BSTimingProcessor_log(BSReader _client, string _folder = "") : base(_client) {
		__folder = _folder;
		// The folder must exist before the first append, and the banner below writes to the main
		// log straight away.
		ISUtils.CreateDirectory(getRootPath());
        appendMsgToMain("------------------------------------------------------------------");
        appendMsgToMain("------------------------- LOGGER CREATED -------------------------");
	}

	protected string getRootPath() {
 		return Application.persistentDataPath + "/" + __folder + "/";
	}

	protected void appendMsgToMain(string _msg) {
		_msg = getNow() + ": " + _msg;
		appendMsg(_msg, true);
	}

	protected void appendMsg(string _msg, bool _mainLog = false) {
		// Before the first connect __filepath is empty, so per-connection writes are dropped; main
		// log writes always have a path.
		string path = _mainLog ? getRootPath() + MAIN_LOG + ".txt" : __filepath;
		if(!string.IsNullOrEmpty(path)) {
			ISUtils.AppendText(path, _msg + "\n");
		}
	}

	protected string getNow() {
		// Spaces and colons become dashes so the stamp can go inside a file name.
		return ISString.UtcNowToString(true, true, false).Replace(' ', '-').Replace(':', '-');
	}

	protected override void onConnect() {
		// Each connection starts a new file; files from earlier connections are left as they are.
		__filepath = getRootPath() + "timing_log_" + getNow() + ".txt";
        __nbLines = 0;
        __nbMessages = 0;
        Debug.Log("Log path => " + __filepath);
		appendMsgToMain("Connection made to server");
		appendMsgToMain("Log located at: " + __filepath);
	}

	protected override void onNewLine(string _line) {
        __nbLines++;
		appendMsg(_line);
	}

	protected override void onNewMessage(BSTimingMessage _msg) {
        __nbMessages++;
		appendMsg(_msg.toStactProtocolString());
	}

	protected override void onDisconnect() {
		appendMsgToMain("xxxxxxxxxxxxxxxxxxxxxxxxx  DISCONNECTED  xxxxxxxxxxxxxxxxxxxxxxxxx");
        appendMsgToMain("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
		appendMsgToMain("Nb Lines processed: " + __nbLines.ToString());
        appendMsgToMain("Nb messages processed: " + __nbMessages.ToString());
        appendMsgToMain("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
	}
	#endregion // OBJECT API
}
