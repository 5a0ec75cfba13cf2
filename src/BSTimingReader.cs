/*
 * Network reader that also parses each line into a timing message and raises it only when parsing
 * succeeds.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BSTimingReader : BSNetworkReader {

    #region PROTECTED

    protected override void processLine(string _line) {
        base.processLine(_line);
        BSTimingMessage msg = BSTimingMessage.Create(_line);
        if (msg != null) {
			callOnNewMessage(msg);
        }
    }
    #endregion // PROTECTED


}
