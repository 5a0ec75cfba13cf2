/*
 * Wraps Firebase start-up, remote configuration and email/password authentication behind callback
 * methods. init waits for the dependency check, fetches remote config, then parses each active
 * key's string value as JSON and returns the resulting map. Every operation hands its result to
 * ISEventProcessor.QueueEvent instead of calling the callback inside the task continuation. Auth
 * methods report 0 on success, -1 when no auth instance exists, -2 when the task was canceled and
 * -3 when it faulted.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

using Firebase;
using Firebase.Auth;
using Firebase.RemoteConfig;


// Manager class for scene
public class BSFirebaseMgr
{
    public BSFirebaseMgr()
    {
    }

    public void init( Action<Dictionary<string, JSONObject>> _callback )
    {
        Debug.Log("Firebase: init");
        // The dependency task's outcome is not inspected; the remote config fetch starts in every
        // case.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            // A zero cache expiration asks for a fetch regardless of how recent the cached values
            // are.
            fetchFirebaseRemoteConfig( TimeSpan.Zero, () => {
                // Get remote config
                Dictionary<string, JSONObject> remoteConfig = new Dictionary<string, JSONObject>();

                Debug.Log("Firebase: loading remote configuration");
                foreach ( string key in FirebaseRemoteConfig.Keys )
                {
                    // Keys whose parsed result is null are skipped and never reach the callback.
                    JSONObject json = JSONObject.Create( FirebaseRemoteConfig.GetValue(key).StringValue, -2, false, false );
                    if ( !json.IsNull )
                    {
                        remoteConfig.Add(key, json);
                    }
                }
                ISEventProcessor.QueueEvent(_callback, remoteConfig);
            });
        });
    }

    public void fetchFirebaseRemoteConfig( TimeSpan _dt, Action _callback )
    {
        // The task status is only logged. What happens next depends on ConfigInfo.LastFetchStatus.
        FirebaseRemoteConfig.FetchAsync( _dt ).ContinueWith(fetchTask => {

            // Complete fetch attempt
            if (fetchTask.IsCanceled) {
                Debug.Log("Fetch canceled.");
            } else if (fetchTask.IsFaulted) {
                Debug.Log("Fetch encountered an error.");
            } else if (fetchTask.IsCompleted) {
                Debug.Log("Fetch completed successfully!");
            }

            ConfigInfo info = FirebaseRemoteConfig.Info;
            LastFetchStatus lastStatus = info.LastFetchStatus;
            switch ( lastStatus )
            {
                case LastFetchStatus.Success: {
                    // Fetched values become active only on success. After a failure or a pending
                    // fetch, the previously active values stay in use.
                    FirebaseRemoteConfig.ActivateFetched();
                    Debug.Log(String.Format("Remote data loaded and ready (last fetch time {0}).",
                            info.FetchTime));
                    break;
                }
                case LastFetchStatus.Failure: {
                    var reason = info.LastFetchFailureReason;
                    switch (reason)
                    {
                        case FetchFailureReason.Error:
                            Debug.Log("Fetch failed for unknown reason");
                            break;
                        case FetchFailureReason.Throttled:
                            Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
                            break;
                    }
                    break;
                }
                case LastFetchStatus.Pending: {
                    Debug.Log("Latest Fetch call still pending.");
                    break;
                }
            }

            // The callback is queued for every status, so init still delivers a map even when the
            // fetch failed.
            ISEventProcessor.QueueEvent(_callback);
        });
    }

    public void signIn( string _email, string _password, Action<int, string> _callback )
    {
        FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        if ( auth == null )
        {
            ISEventProcessor.QueueEvent( _callback, -1, "Firebase: auth is empty!!" );
            return;
        }

        auth.SignInWithEmailAndPasswordAsync( _email, _password ).ContinueWith(task => {
            int errCode = 0;
            string message = "";
            if ( task.IsCanceled ) {
                errCode = -2;
                message = "SignInWithEmailAndPasswordAsync was canceled.";
            } else if ( task.IsFaulted ) {
                errCode = -3;
                message = "SignInWithEmailAndPasswordAsync encountered an error: " + task.Exception;
            } else {
                FirebaseUser newUser = task.Result;
                Debug.LogFormat("User signed in successfully: {0} ({1})",
                    newUser.DisplayName, newUser.UserId);
                // On success the message carries the Firebase user id instead of an error text,
                // and callers tell the two apart by the error code.
                message = newUser.UserId;
            }

            ISEventProcessor.QueueEvent( _callback, errCode, message );
        });
    }

    public void signUp( string _email, string _password, Action<int, string> _callback )
    {
        FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        if ( auth == null )
        {
            ISEventProcessor.QueueEvent( _callback, -1, "Firebase: auth is empty!!" );
            return;
        }

        auth.CreateUserWithEmailAndPasswordAsync(_email, _password).ContinueWith(task => {
            int errCode = 0;
            string message = "";

            if ( task.Exception != null )
            {
                Debug.LogError("Task exception => " + task.Exception);
            }

            if (task.IsCanceled) {
                errCode = -2;
                message = "CreateUserWithEmailAndPasswordAsync was canceled.";
            } else if ( task.IsFaulted ) {
                errCode = -3;
                message = "CreateUserWithEmailAndPasswordAsync encountered an error: " + task.Exception;
            } else {

                FirebaseUser newUser = task.Result;
                Debug.LogFormat("User signed up successfully: {0} ({1})",
                    newUser.DisplayName, newUser.UserId);

                message = newUser.UserId;
            }

            ISEventProcessor.QueueEvent( _callback, errCode, message );
        });
    }

    public void signOut()
    {
        FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        if ( auth != null )
        {
            // Does nothing when no auth instance exists, and reports nothing back either way.
            auth.SignOut();
        }
    }

    /// <summary>
    /// Reports only a code, with the same meanings as sign-in: 0 sent, -1 no auth instance, -2
    /// canceled, -3 faulted.
    /// </summary>
    public void startPasswordRecovery( string _email, Action<int> _callback )
    {
        FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        if ( auth != null )
        {
            auth.SendPasswordResetEmailAsync(_email).ContinueWith(task => {
                int errCode=0;

                if ( task.IsCanceled ) {
                    errCode = -2;
                } else if ( task.IsFaulted ) {
                    errCode = -3;
                }

                ISEventProcessor.QueueEvent( _callback, errCode );
            });
        }
        else
        {
            ISEventProcessor.QueueEvent( _callback, -1 );
        }
    }
}
