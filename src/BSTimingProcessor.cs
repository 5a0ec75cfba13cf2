using UnityEngine;

/// <summary>
/// A class extending this pattern can suscribe to onNewMessage event of a timing client 
/// and do special stuff with the messag
/// </summary>
public class BSTimingProcessor {
	#region OBJECT API

	/// <summary>
	/// Base class for handlers of one reader's events. Subclasses override only the callbacks they
	/// need.
	/// </summary>
	protected BSReader __client;

	public BSTimingProcessor(BSReader _client) {
		__client = _client;

		// Subscribes in the base constructor, before subclass constructors run, so fields set
		// there can still be unset when the first event arrives.
		initListeners();
	}

	/// <summary>
	/// Unsubscribes before dropping the client; in the other order initListeners would return early
	/// and the handlers would stay attached.
	/// </summary>
	public void destroy() {
		initListeners(false);
		__client = null;
	}


	protected virtual void initListeners(bool _init = true) {
		if(__client == null) return;
		if(_init) {
			__client.OnNewLine += onNewLine;
			__client.OnNewMessage += onNewMessage;
			__client.OnDisconnect += onDisconnect;
			__client.OnConnect += onConnect;
			__client.OnConnectionChanged += onConnectionChanged;
		} else {
			__client.OnNewLine -= onNewLine;
			__client.OnNewMessage -= onNewMessage;
			__client.OnDisconnect -= onDisconnect;
			__client.OnConnect -= onConnect;
			__client.OnConnectionChanged -= onConnectionChanged;
		}
	}

    protected virtual void onConnectionChanged() { }

	protected virtual void onConnect() {
		
	}

	protected virtual void onDisconnect() {
		
	}

	protected virtual void onNewLine(string _line) {

	}

	protected virtual void onNewMessage(BSTimingMessage _msg) {

	}
	#endregion // OBJECT API
}
