/*
 * Wraps the AWS SDK for a Unity client: Cognito credentials and identity, one Cognito Sync user
 * dataset, Lambda calls, Kinesis writes and reads, and S3 downloads and uploads. init must run
 * first, because it builds the shared credentials and every client that the other methods use. A
 * sync session runs in this order: authentificate, then openUserDataset, then
 * synchronizeUserDataset. The result of a sync reaches the caller as a parameterless callback, and
 * the caller then reads getSyncStatus. Most results reach the caller through
 * ISEventProcessor.QueueEvent rather than being invoked inside the SDK callback; the S3 download
 * callbacks are called directly.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Lambda;
using Amazon.Lambda.Model;

using Amazon.Kinesis;
using Amazon.Kinesis.Model;

using Amazon.CognitoSync;
using Amazon.CognitoSync.SyncManager;

using Amazon.S3;
using Amazon.S3.Model;

using Amazon.Runtime;


/// <summary>
/// A single class holding all AWS state; the static Instance points to the object most recently
/// constructed.
/// </summary>
public class ISAWS
{
////////////////////////////////////////////////////////////	constants

	public const int SYNC_STATUS_SUCCESS = 0;
	/// <summary>
	/// Negative sync outcomes that callSyncCallback stores in __syncStatus; zero means success.
	/// </summary>
	public const int SYNC_STATUS_ERROR_NO_USER = -1;
	public const int SYNC_STATUS_ERROR_DIFFERENT = -2;
	public const int SYNC_STATUS_ERROR_FAILURE_UNKNOWN = -3;
	public const int SYNC_STATUS_ERROR_FAILURE_NOT_AUTHORIZED = -4;
	public const int SYNC_STATUS_ERROR_FAILURE_NETWORK = -5;
	public const int SYNC_STATUS_ERROR_NOT_FOUND = -6;
	public const int SYNC_STATUS_ERROR_SYNC_COUNT = -7;
	public const int SYNC_STATUS_ERROR_FAILURE_BACKEND = -8;
	

	/// <summary>
	/// Error codes passed as the first callback argument of lambdaCall; 0 means the payload was
	/// returned.
	/// </summary>
	public const int LAMBDA_ERROR_EXCEPTION = -1000;
	public const int LAMBDA_ERROR_FUNCTION = -1001;


	
	//	static instance
	public static ISAWS Instance;


////////////////////////////////////////////////////////////	INIT



	//	constructor ()
	public ISAWS ()
	{
		// Each construction replaces the global instance, so the last ISAWS built is the one other
		// code reaches through Instance.
		Instance = this;
	}



	//	init ()
	public void init (string _identityPoolId, RegionEndpoint _endPoint) 
	{ 
		// One credentials object is shared by every client below, so a login added later by
		// authentificate applies to Sync, Lambda, Kinesis and S3 alike.
		__credentials = new CognitoAWSCredentials (_identityPoolId, _endPoint);


		__syncManager = new CognitoSyncManager (
			__credentials,
			new AmazonCognitoSyncConfig { RegionEndpoint = _endPoint }
		);
		__lambdaClient = new AmazonLambdaClient (__credentials, _endPoint);
		__kinesisClient = new AmazonKinesisClient (__credentials, _endPoint);
		__s3 = new AmazonS3Client (__credentials, _endPoint);

		__credentials.IdentityChangedEvent += authentificate_changed;

		//	try to setup Kinesis, if it is setup
		if (ISAWSKinesisQueueMgr.Instance != null)
		{
			// The Kinesis queue manager is initialised only when its singleton exists, and only
			// after the Kinesis client above has been created.
			ISAWSKinesisQueueMgr.Init (this);
		}

	}


////////////////////////////////////////////////////////////	authentification



	//	authentificate ()
	public void authentificate (string _authProvider, string _accessToken, Action _callback) 
	{
		// Only one auth callback is kept, so a second call before the first answer replaces the
		// pending callback.
		__authCB = _callback;
		// Clears the change flags so that a change recorded afterwards belongs to this
		// authentication.
		resetChangedIdentity();

		// With a null token no login is added, and the identity is requested with whatever logins
		// the credentials already hold.
		if (_accessToken != null) {
			__credentials.AddLogin(_authProvider, _accessToken);
		}
			
		__credentials.GetIdentityIdAsync (authentificate_back);
	}

	public void resetChangedIdentity ()
	{
		__oldIdentity = "";
		__identityHasChanged = false;
		__stoppedBecauseNewIdentity = false;
	}

	/// <summary>
	/// Raised by the credentials when the identity id changes; a change is recorded only when an
	/// old id existed, so obtaining the first identity does not count as a change.
	/// </summary>
	protected void authentificate_changed (object _sender, CognitoAWSCredentials.IdentityChangedArgs _e)
	{
		Debug.Log ("[ISAWS] Identity Changed (old: '" + _e.OldIdentityId + "', new: '" + _e.NewIdentityId + "')");

		if (_e.OldIdentityId != "")
		{
			__oldIdentity = _e.OldIdentityId;
			__identityHasChanged = true;
		}

		__identity = _e.NewIdentityId;
	}

	public bool isIdentityChanged ()
	{
		return __identityHasChanged;
	}


	public bool isStoppedBecauseNewIdentity ()
	{
		return __stoppedBecauseNewIdentity;
	}


	//	authentificate_back ()
	protected void authentificate_back (AmazonCognitoIdentityResult<string> _result)
	{
		// The response string becomes the identity; isIdentityKnown reports false when it is null
		// or empty.
		__authDone = true;
		__identity = _result.Response;


		Debug.Log ("[ISAWS] Our identity: " + __identity);

		if (__authCB != null)
		{
			// The callback is copied and cleared before it is queued, so it fires once and a new
			// authentificate call can install another.
			Action cb = __authCB;
			__authCB = null;

			ISEventProcessor.QueueEvent (cb);
		}
	}

	public void openUserDataset (string _dataSetName)
	{
		// Success and failure use +=, so each dataset keeps its handlers. Conflict, merge and
		// delete are plain assignments that replace any earlier handler on that dataset.
		__userDataset = __syncManager.OpenOrCreateDataset (_dataSetName);
		__userDataset.OnSyncSuccess += HandleSyncSuccess;
		__userDataset.OnSyncFailure += HandleSyncFailure;
		__userDataset.OnSyncConflict = HandleSyncConflict;
		__userDataset.OnDatasetMerged = HandleDatasetMerged;
		__userDataset.OnDatasetDeleted = HandleDatasetDeleted;
	}

	public void synchronizeUserDataset (Action _callback, Func<string, string, string> _conflictCB = null)
	{
		Debug.Log ("[ISAWS] START SYNC");

		// Both callbacks are replaced on every call, so a callback still waiting from an earlier
		// sync is dropped.
		__syncCB = _callback;
		__syncConflictCB = _conflictCB;

		if (__userDataset != null)
		{
			__userDataset.SynchronizeAsync();
		}
		else
		{
			// Without an open dataset the caller still gets a queued callback, and getSyncStatus
			// returns -1.
			callSyncCallback (SYNC_STATUS_ERROR_NO_USER);
		}
	}

	/// <summary>
	/// Reports a sync outcome once. The status is stored before the callback is queued, so
	/// getSyncStatus inside the callback sees it. If no callback is pending, the status is not
	/// recorded.
	/// </summary>
	protected void callSyncCallback (int _status)
	{
		if (__syncCB != null)
		{
			Action cb = __syncCB;
			__syncStatus = _status;

			__syncCB = null;
			ISEventProcessor.QueueEvent (cb);
		}
	}

	public void updateUserDataSet (Dictionary<string, string> _data)
	{
		if (__userDataset != null)
		{
			// Writes only to the local dataset; the values reach the server on the next
			// synchronizeUserDataset.
			__userDataset.PutAll (_data);
		}
		else
		{
			Debug.LogError ("[ISAWS] The user dataset is empty!!!");
		}
	}

	public Dictionary<string, string> getUserDataSet ()
	{
		if (__userDataset != null)
		{
			// The as cast yields null when ActiveRecords is not a Dictionary<string, string>
			// instance, as well as when no dataset is open.
			return __userDataset.ActiveRecords as Dictionary<string, string>;
		}

		return null;
	}

	public bool isUserDataSetEmpty ()
	{
		// A missing dataset and a dataset of zero bytes both count as empty.
		return ((__userDataset == null) || (__userDataset.TotalSizeInBytes == 0));
	}


	//	isAuthDone ()
	public bool isAuthDone ()
	{
		return __authDone;
	}


	public bool isIdentityKnown ()
	{
		if ((__identity == null) || (__identity == ""))
		{
			Debug.Log ("[ISAWS] Identity is null");
			return false;
		}

		return true;
	}


	public void wipeData (bool _clearCredentials = true)
	{
		if (__syncManager != null)
		{
			// The dataset is disposed and cleared after the wipe, so a later sync reports
			// SYNC_STATUS_ERROR_NO_USER until openUserDataset runs again.
			__syncManager.WipeData (_clearCredentials);
		}

		if (__userDataset != null)
		{
			__userDataset.Dispose();
			__userDataset = null;
		}
	}

	/// <summary>
	/// Wipes local data, drops logins, credentials and the cached identity id, and resets the local
	/// identity and auth flag, so authentificate and openUserDataset are needed again.
	/// </summary>
	public void signOut ()
	{
		//	clear data
		wipeData (true);

		//	clear credentials
		__credentials.Clear();
		__credentials.ClearCredentials();

		__credentials.ClearIdentityCache();

		//	clear local infos
		__identity = "";
		__authDone = false;
	}

	public string getIdentity ()
	{
		return __identity;
	}

	/// <summary>
	/// Only logs and returns true.
	/// </summary>
	protected bool HandleDatasetDeleted (Dataset _dataset)
	{
		Debug.Log ("[ISAWS] " + _dataset.Metadata.DatasetName + " Dataset has been deleted");
		return true;
	}

	/// <summary>
	/// For each dataset name to merge, the dataset is opened and deleted. Empty ones are disposed
	/// at once; non-empty ones are synced, and their success re-syncs the local dataset. IsMerging
	/// blocks nested merges and makes HandleSyncSuccess wait. Example: names A (0 bytes) and B (120
	/// bytes) make A deleted and disposed, while B is deleted and synced, and IsMerging stays true
	/// until B's sync reports back.
	/// </summary>
	protected bool HandleDatasetMerged (Dataset _localDataset, List<string> _datasetNames)
	{
		Debug.Log ("[ISAWS] " + _localDataset + " Dataset needs merge");


		if (IsMerging == true)
		{
			Debug.Log ("[ISAWS] ALREADY MERGING...");
			return false;
		}

		IsMerging = true;

		bool hasMergedData = false;


		foreach (string datasetName in _datasetNames)
		{
			Dataset remoteDataSet = __syncManager.OpenOrCreateDataset(datasetName);

			Debug.Log ("[ISAWS] MERGING dataset: name=" + datasetName + ", totalSize=" + remoteDataSet.TotalSizeInBytes);


			if (remoteDataSet.TotalSizeInBytes > 0)
			{
				// The deletion is local until the SynchronizeAsync below pushes it; the handlers
				// are attached before that call so its outcome is caught.
				remoteDataSet.Delete();

				remoteDataSet.OnSyncFailure += (object _sender, SyncFailureEventArgs _e) => {
					Debug.LogError ("[ISAWS] Error while syncing the merged data");
					IsMerging = false;
				};

				remoteDataSet.OnSyncSuccess += (object s2, SyncSuccessEventArgs e2) => {

					Debug.Log ("[ISAWS] merge comleted (dataset merged and deleted)");
					IsMerging = false;

					//	re-sync the original dataset
					_localDataset.SynchronizeAsync();
				};

				hasMergedData = true;
				remoteDataSet.SynchronizeAsync ();
			}
			else
			{
				Debug.Log ("[ISAWS] Sam the bourrin");
				remoteDataSet.Delete();
				remoteDataSet.Dispose();
			}
		}

		// Nothing was synced, so no handler will clear the flag; it is cleared here instead.
		if (!hasMergedData)
		{
			IsMerging = false;
		}

		return true;
	}

	/// <summary>
	/// If the identity changed since authentificate, the sync is aborted by returning false and the
	/// stop is flagged. Otherwise each conflict is resolved with the remote value, passed first
	/// through __syncConflictCB(key, remoteValue) when one is set. Example: key "coins" with remote
	/// "12", and a callback returning "15", resolves that record with "15".
	/// </summary>
	protected bool HandleSyncConflict (Dataset _dataset, List<SyncConflict> _conflicts)
	{
		Debug.Log ("[ISAWS] OnSyncConflict");

		if (__identityHasChanged == true)
		{
			__stoppedBecauseNewIdentity = true;

			Debug.Log ("[ISAWS] User has changed, we stop the sync");
			return false;
		}


		// Metadata can be null here; that case is logged as a conflict after delete.
		if (_dataset.Metadata != null)
		{
			Debug.Log ("[ISAWS] Sync conflict " + _dataset.Metadata.DatasetName);
		}
		else
		{
			Debug.Log ("[ISAWS] Sync conflict after delete");
		}

		List<Record> resolvedRecords = new List<Record>();
		foreach (SyncConflict conflict in _conflicts)
		{
			//	get remote value
			string remoteValue = conflict.RemoteRecord.Value;
			Debug.Log ("[ISAWS] CONFLICT: " + conflict.Key + ", remote = " + remoteValue);

			//	ask for conflict helper
			if (__syncConflictCB != null)
			{
				remoteValue = __syncConflictCB (conflict.Key, remoteValue);
			}

			Debug.Log ("[ISAWS] After value =" + remoteValue);

			resolvedRecords.Add (conflict.ResolveWithValue (remoteValue));
		}

		_dataset.Resolve (resolvedRecords);

		return true;
	}

	/// <summary>
	/// Success is ignored while a merge is in progress; the merge re-syncs the local dataset later.
	/// A success raised by any dataset other than the currently open one reports
	/// SYNC_STATUS_ERROR_DIFFERENT.
	/// </summary>
	protected void HandleSyncSuccess (object _sender, SyncSuccessEventArgs _e)
	{
		//	IsMerging == true => do nothing, wait for the merge to happen
		if (IsMerging == true)
		{
			Debug.Log ("[ISAWS] Currently merging, we wait...");
			return;
		}


		int status = SYNC_STATUS_SUCCESS;
		if ((_sender as Dataset) != __userDataset)
			status = SYNC_STATUS_ERROR_DIFFERENT;

		callSyncCallback (status);
	}

	/// <summary>
	/// Maps the failure to a status by comparing the exception's short type name. Names that are
	/// not recognised stay UNKNOWN (-3). AmazonCognitoIdentityException counts as NETWORK only when
	/// its inner exception is UnityHttpErrorResponseException.
	/// </summary>
	protected void HandleSyncFailure (object _sender, SyncFailureEventArgs _e)
	{
		Debug.LogError ("[ISAWS] SYNC FAILURE: " + _e.ToString() + ", error name=" + _e.Exception.GetType().Name);

		if (_e.Exception.InnerException != null)
		{
			Debug.LogError ("[ISAWS] SYNC FAILURE InnerException: " + _e.Exception.InnerException.GetType().Name);
		}

		int status = SYNC_STATUS_ERROR_FAILURE_UNKNOWN;
		string exceptionName = _e.Exception.GetType().Name;

		if (exceptionName == "NotAuthorizedException")
		{
			status = SYNC_STATUS_ERROR_FAILURE_NOT_AUTHORIZED;
		}
		else if (exceptionName == "NetworkException")
		{
			status = SYNC_STATUS_ERROR_FAILURE_NETWORK;
		}
		else if (exceptionName == "AmazonCognitoIdentityException")
		{
			if ((_e.Exception.InnerException != null) && (_e.Exception.InnerException.GetType().Name == "UnityHttpErrorResponseException"))
			{
				status = SYNC_STATUS_ERROR_FAILURE_NETWORK;
			}
		}
		else if (exceptionName == "ResourceNotFoundException")
		{
			status = SYNC_STATUS_ERROR_NOT_FOUND;
		}
		else
		{
			Debug.LogError ("################# ERROR TO CHECK - START ####################");

			Debug.LogError ("- Exception.TypeName = " + _e.Exception.GetType().Name);
			Debug.LogError ("- Exception.ToString = " + _e.Exception.ToString());
			Debug.LogError ("- Exception.HelpLink = " + _e.Exception.HelpLink);
			Debug.LogError ("- Exception.Message = " + _e.Exception.Message);
			Debug.LogError ("- Exception.Source = " + _e.Exception.Source);
			Debug.LogError ("- Exception.StackTrace = " + _e.Exception.StackTrace);
		

			if (_e.Exception.InnerException != null)
			{
				Debug.LogError ("-- InnerException.TypeName = " + _e.Exception.InnerException.GetType().Name);
				Debug.LogError ("-- InnerException.ToString = " + _e.Exception.InnerException.ToString());
				Debug.LogError ("-- InnerException.HelpLink = " + _e.Exception.InnerException.HelpLink);
				Debug.LogError ("-- InnerException.Message = " + _e.Exception.InnerException.Message);
				Debug.LogError ("-- InnerException.Source = " + _e.Exception.InnerException.Source);
				Debug.LogError ("-- InnerException.StackTrace = " + _e.Exception.InnerException.StackTrace);
			}

			Debug.LogError ("################# ERROR TO CHECK - END ####################");

			// Example: a DataStorageException from source "AWSSDK.CognitoSync" whose text contains
			// "throttled" gives BACKEND (-8). The same type with other text, or from another
			// source, gives SYNC_COUNT (-7).
			if (exceptionName == "DataStorageException")
			{
				string exceptionStr = _e.Exception.ToString();
				if (_e.Exception.Source == "AWSSDK.CognitoSync")
				{
					if (exceptionStr.Contains ("Socket timeout") || exceptionStr.Contains ("throttled") || exceptionStr.Contains ("not authorized to perform"))
					{
						status = SYNC_STATUS_ERROR_FAILURE_BACKEND;
					}
					else
					{
						status = SYNC_STATUS_ERROR_SYNC_COUNT;
					}
				}
				else
				{
					status = SYNC_STATUS_ERROR_SYNC_COUNT;
				}
			}
		}
	
		callSyncCallback (status);
	}

	public int getSyncStatus ()
	{
		return __syncStatus;
	}


	/// <summary>
	/// By default this wipes data and credentials before caching the given id, so the next identity
	/// request can start from that id.
	/// </summary>
	public void forceIdentity (string _awsId, bool _wipeData = true)
	{
		if (_wipeData)
		{
			wipeData();
		}

		__credentials.CacheIdentityId (_awsId);
	}



	/// <summary>
	/// Queries the cache twice, once for the log and once for the return value.
	/// </summary>
	public string getCachedIdentityId ()
	{
		Debug.Log ("[ISAWS] Identity in Cache = " + __credentials.GetCachedIdentityId());
		return __credentials.GetCachedIdentityId();
	}


	public bool isIdentityInCache ()
	{
		Debug.Log ("[ISAWS] identity in cache to test = " + getCachedIdentityId());
		return (string.IsNullOrEmpty(getCachedIdentityId()) == false);
	}




////////////////////////////////////////////////////////////	LAMBDA



	public void lambdaCall (string _function, Dictionary<string, string> _params, Action<int, string> _callback) 
	{
		// The dictionary is serialised with ISString and sent through the string overload.
		string JSON = ISString.SerializeToJSON (_params);
		lambdaCall (_function, JSON, _callback);
	}


	public void lambdaCall (string _function, JSONObject _json, Action<int, string> _callback) 
	{
		string JSON = _json.ToString();
		lambdaCall (_function, JSON, _callback);
	}


	/// <summary>
	/// RequestResponse waits for the function's result. The callback receives (error, payload); the
	/// payload stays "" whenever error is non-zero.
	/// </summary>
	public void lambdaCall (string _function, string _paramsJSON, Action<int, string> _callback) 
	{
		InvokeRequest request = new InvokeRequest() { FunctionName = _function, Payload = _paramsJSON, InvocationType = InvocationType.RequestResponse };

		Debug.Log ("[ISAWS] Invoke Lambda function '" + _function + "' with params='" + _paramsJSON + "'");

		__lambdaClient.InvokeAsync (request, (AmazonServiceResult<InvokeRequest, InvokeResponse> responseObject) =>
		{
			int error = 0;
			string data = "";

			if (responseObject.Exception != null)
			{
				Debug.LogError (responseObject.Exception.Message);
				error = LAMBDA_ERROR_EXCEPTION;
			}
			else if (string.IsNullOrEmpty (responseObject.Response.FunctionError) == false)
			{
				Debug.LogError (responseObject.Response.FunctionError);
				error = LAMBDA_ERROR_FUNCTION;
			}
			else
			{
				// The response payload is a memory stream, turned into a string here.
				data = ISString.FromMemoryStream (responseObject.Response.Payload);
			}

			ISEventProcessor.QueueEvent (_callback, error, data);
		}); 
	}


	/// <summary>
	/// Returns a field as a string. A number goes through n.ToString and a bool gives "True" or
	/// "False"; other kinds fall back to str. A non-empty result has its backslash escapes turned
	/// into characters by Regex.Unescape, so a stored backslash-n becomes a newline. A missing
	/// field or empty text returns _default.
	/// </summary>
	public static string GetValueFromJSON (JSONObject _json, string _field, string _default = "")
	{
		string rValue = _default;

		if (_json.HasField (_field))
		{
			JSONObject field = _json.GetField (_field);

			if (field.IsNumber)
			{
				rValue = field.n.ToString();
			}
			else if (field.IsString)
			{
				rValue = field.str;
			}
			else if (field.IsBool)
			{
				rValue = field.b.ToString();
			}
			else
			{
				rValue = field.str;
			}
		}

		if (string.IsNullOrEmpty (rValue) == false)
		{
			rValue = System.Text.RegularExpressions.Regex.Unescape (rValue);
		}
		else
		{
			rValue = _default;
		}

		return rValue;
	}


	/// <summary>
	/// Reads the object found at _field into a dictionary, keeping number and string members only.
	/// Bools, arrays, nested objects and nulls are skipped. A missing field yields an empty
	/// dictionary.
	/// </summary>
	public static Dictionary<string, object> GetValueFromJSONToDictionnary (JSONObject _json, string _field)
	{
		Dictionary<string, object> rDict = new Dictionary<string, object>();

		JSONObject json = _json.GetField (_field);

		if (json != null)
		{
			List<string> keys = json.keys;

			for (int index = 0; (index < keys.Count); index++)
			{
				JSONObject field = json.GetField (keys[index]);

				if (field.IsNumber)
				{
					rDict.Add (keys[index], field.n);
				}
				else if (field.IsString)
				{
					rDict.Add (keys[index], field.str);
				}
			}
		}

		return rDict;
	}


	/// <summary>
	/// A null object or a JSON null both give an empty dictionary. Numbers are stored as their
	/// ToString text.
	/// </summary>
	public static Dictionary<string, string> GetValueFromJSONToStringDictionnary (JSONObject _json)
	{
		Dictionary<string, string> rDict = new Dictionary<string, string>();
		if (_json == null)
		{
			return rDict;
		}
		if (_json.IsNull)
		{
			return rDict;
		}

		List<string> keys = _json.keys;
		for (int index = 0; (index < keys.Count); index++)
		{
			JSONObject field = _json.GetField (keys[index]);

			if (field.IsNumber)
			{
				rDict.Add (keys[index], field.n.ToString());
			}
			else if (field.IsString)
			{
				rDict.Add (keys[index], field.str);
			}
		}

		return rDict;
	}
	
	
	/// <summary>
	/// Number values are truncated by the int cast, so 3.9 becomes 3; string values go through
	/// ISString.ParseInt. Unlike the string variant, there is no null check on _json.
	/// </summary>
	public static Dictionary<string, int> GetValueFromJSONToIntDictionnary (JSONObject _json)
	{
		Dictionary<string, int> rDict = new Dictionary<string, int>();

		List<string> keys = _json.keys;
		for (int index = 0; (index < keys.Count); index++)
		{
			JSONObject field = _json.GetField (keys[index]);

			if (field.IsNumber)
			{
				rDict.Add (keys[index], (int)field.n);
			}
			else if (field.IsString)
			{
				rDict.Add (keys[index], ISString.ParseInt (field.str, 0, false));
			}
		}

		return rDict;
	}
	
	
	/// <summary>
	/// The field is read as a string and parsed first. -10000000 is the parse fallback, and getting
	/// it back triggers a direct numeric read. A field that really holds -10000000 therefore also
	/// ends up on the numeric read.
	/// </summary>
	public static int GetValueFromJSONToInt (JSONObject _json, string _field, int _default = 0)
	{
		int rValue = _default;

		if (_json.HasField (_field))
		{
			string strValue = "";
			_json.GetField (ref strValue, _field);

			rValue = ISString.ParseInt (strValue, -10000000, false);
			if (rValue == -10000000)
			{
				_json.GetField (ref rValue, _field);
			}
		}

		return rValue;
	}


	/// <summary>
	/// Same two-step read as the int version, using -1e+07f as the fallback that triggers the
	/// direct numeric read.
	/// </summary>
	public static float GetValueFromJSONToFloat (JSONObject _json, string _field, float _default = 0f)
	{
		float rValue = _default;

		if (_json.HasField (_field))
		{
			string strValue = "";
			_json.GetField (ref strValue, _field);

			rValue = ISString.ParseFloat (strValue, -1e+07f, false);
			if (rValue == -1e+07f)
			{
				_json.GetField (ref rValue, _field);
			}
		}

		return rValue;
	}


	/// <summary>
	/// Returns default(DateTime) when the field is missing; _utc chooses between the UTC and local
	/// parsers of ISString.
	/// </summary>
	public static DateTime GetValueFromJSONToDate (JSONObject _json, string _field, bool _utc = false)
	{
		DateTime rValue = new DateTime();

		if (_json.HasField (_field))
		{
			string strValue = "";
			_json.GetField (ref strValue, _field);

			if (_utc == true)
			{
				rValue = ISString.ParseUtcDate (strValue, 0, default(DateTime));
			}
			else
			{
				rValue = ISString.ParseDate (strValue, default(DateTime));
			}
		}

		return rValue;
	}




////////////////////////////////////////////////////////////	KINESIS


	//	query to write events
	public void kinesis_retryPutRecords (string _stream, List<PutRecordsRequestEntry> _events, Action<int> _callback = null)
	{
		// Sends the entries as one batch. The callback, if given, gets 0, or -1 only when the
		// request threw; a response is not checked further.
		PutRecordsRequest request = new PutRecordsRequest();
		request.StreamName = _stream;
		request.Records = _events;

		__kinesisClient.PutRecordsAsync (request, (AmazonServiceResult<PutRecordsRequest, PutRecordsResponse> responseObject) =>
		{
			int ret = 0;

			if (responseObject.Exception != null)
			{
				ret = -1;
				Debug.LogError ("Error retry batch: " + responseObject.Exception.Message);
			}

			if (_callback != null)
			{
				ISEventProcessor.QueueEvent (_callback, ret);
			}
		});
	}




	//	query to read events
	public void kinesis_initRead (string _stream, string _sequenceNumber = "", Action<int> _callback = null)
	{
		// The iterator is cleared first, so kinesis_getNextRecords called before this answer
		// arrives uses an empty iterator.
		__shardIterator = "";
		
		var getIteratorReq = new GetShardIteratorRequest
		{
			StreamName = _stream,
			ShardId = "shardId-000000000000"			
		};

		// With a sequence number, reading resumes just after that record; without one, LATEST
		// returns only records added from now on.
		if (string.IsNullOrEmpty (_sequenceNumber) == false)
		{
			getIteratorReq.ShardIteratorType = ShardIteratorType.AFTER_SEQUENCE_NUMBER;
			getIteratorReq.StartingSequenceNumber = _sequenceNumber;
		}
		else
		{
			getIteratorReq.ShardIteratorType = ShardIteratorType.LATEST;
		}
		
		__kinesisClient.GetShardIteratorAsync (getIteratorReq, (AmazonServiceResult<GetShardIteratorRequest, GetShardIteratorResponse> responseObject) =>
		{
			int ret = 0;


			if (responseObject.Exception != null)
			{
				ret = -1;
				Debug.LogError ("Error getting the shard iterator: " + responseObject.Exception.Message);
			}
			else
			{
				__shardIterator = responseObject.Response.ShardIterator;
			}

			if (_callback != null)
			{
				ISEventProcessor.QueueEvent (_callback, ret);
			}
		});
	}
	
	
	/// <summary>
	/// Requires a successful kinesis_initRead. Each successful call moves __shardIterator to
	/// NextShardIterator, so repeated calls page forward. On error the iterator is kept and the
	/// list is empty.
	/// </summary>
	public void kinesis_getNextRecords (Action<int, List<string>> _callback)
	{	
		var getRequest = new GetRecordsRequest ();
		getRequest.ShardIterator = __shardIterator;


		__kinesisClient.GetRecordsAsync (getRequest, (AmazonServiceResult<GetRecordsRequest, GetRecordsResponse> responseObject) =>
		{
			int ret = 0;
			List<string> data = new List<string>();

			if (responseObject.Exception != null)
			{
				ret = -1;
				Debug.LogError ("Error getting the shard iterator: " + responseObject.Exception.Message);
			}
			else
			{
				__shardIterator = responseObject.Response.NextShardIterator;

				for (int index = 0; (index < responseObject.Response.Records.Count); index++)
				{
					string datum = ISString.FromMemoryStream (responseObject.Response.Records[index].Data);

					data.Add (datum);
				}
			}

			if (_callback != null)
			{
				ISEventProcessor.QueueEvent (_callback, ret, data);
			}
		});
	}



////////////////////////////////////////////////////////////	S3


	public void s3_downloadObjectToString (string _bucket, string _filename, Action<int, string> _callback)
	{
		// Reads the whole stream as text; the using block disposes the reader and, with it, the
		// response stream. On error the callback gets "" and the error code from
		// s3_downloadStream.
		s3_downloadStream (_bucket, _filename, (int _error, Stream _stream) => {
			string rStr = "";

			if (_error == 0)
			{
				if (_stream != null)
				{
					using (StreamReader reader = new StreamReader (_stream))
					{
						rStr = reader.ReadToEnd();
					}
				}
			}

			_callback (_error, rStr);
		});
	}


	public void s3_downloadStream (string _bucket, string _filename, Action<int, Stream> _callback)
	{
		// The callback runs directly in the SDK callback, not through ISEventProcessor. Errors are
		// -1 for an exception and -2 when no response stream is present. The caller receives the
		// open response stream.
		__s3.GetObjectAsync (_bucket, _filename, (AmazonServiceResult<GetObjectRequest, GetObjectResponse> _response) => {
		
			int error = 0;
			Stream stream = null;
		
			if (_response.Exception != null)
			{
				error = -1;
				Debug.LogError ("Ret: exception=" + _response.Exception.ToString ());
			}
			else
			{
				GetObjectResponse response = _response.Response;
				if (response.ResponseStream != null)
				{
					stream = response.ResponseStream;
				}
				else
				{
					error = -2;
				}
			}
			
			_callback (error, stream);
		});
	}


	public void s3_uploadObject (string _bucket, Texture2D _src, string _dest, Action<int> _callback, bool _isJpeg = true)
	{
		// Encodes the texture as JPG by default, or as PNG when _isJpeg is false, then uploads the
		// bytes.
		byte[] imageBytes = (_isJpeg) ? _src.EncodeToJPG() : _src.EncodeToPNG();
		s3_uploadObject (_bucket, imageBytes, _dest, _callback);
	}


	public void s3_uploadObject (string _bucket, byte[] _src, string _dest, Action<int> _callback)
	{
		// The byte array is wrapped in a memory stream and uploaded as is.
		MemoryStream stream = new MemoryStream (_src);
		s3_uploadStream (_bucket, stream, _dest, _callback);
	}


	public void s3_uploadObject (string _bucket, string _src, string _dest, Action<int> _callback)
	{
		// Opens the local file at _src read-only, letting others read it too; FileStream throws
		// here if the file cannot be opened.
		FileStream stream = new FileStream (_src, FileMode.Open, FileAccess.Read, FileShare.Read);
		s3_uploadStream (_bucket, stream, _dest, _callback);
	}


	public void s3_uploadStream (string _bucket, Stream _stream, string _dest, Action<int> _callback)
	{
		// Posts the stream under key _dest with a private ACL. The queued callback gets 0 on
		// success or -1 on any exception.
		PostObjectRequest request = new PostObjectRequest()
		{
			Bucket = _bucket,
			Key = _dest,
			InputStream = _stream,
			CannedACL = S3CannedACL.Private
			
		};

		Debug.Log ("Posting object to " + _bucket + "/" + _dest);

		__s3.PostObjectAsync (request, (AmazonServiceResult<PostObjectRequest, PostObjectResponse> responseObj) =>
		{
			if (responseObj.Exception == null)
			{
				Debug.LogError (string.Format ("object {0} posted to bucket {1}", responseObj.Request.Key, responseObj.Request.Bucket));

				ISEventProcessor.QueueEvent (_callback, 0);
			}
			else
			{
				Debug.LogError ("Exception while posting the result object");
				if (responseObj != null)
				{
					if (responseObj.Response != null)
					{
						Debug.LogError ("Error => " + responseObj.Response.HttpStatusCode.ToString());
					}
					else
					{
						Debug.LogError ("No response.Response");
					}
				}
				else
				{
					Debug.LogError ("No response obj");
				}

				ISEventProcessor.QueueEvent (_callback, -1);
			}
		});
	}




	/// <summary>
	/// True from the start of a merge that has data until the merged dataset's sync reports back.
	/// </summary>
	private bool IsMerging;

	//	AWS
	protected CognitoAWSCredentials __credentials;

	protected bool __authDone;
	protected string __identity = "";

	/// <summary>
	/// Set only by a change from a non-empty old id, and cleared by authentificate; while set,
	/// HandleSyncConflict aborts syncs.
	/// </summary>
	protected bool __identityHasChanged;		//identity check to avoid sync
	/// <summary>
	/// The previous identity id recorded on change; only written, never read, in this class.
	/// </summary>
	protected string __oldIdentity = "";
	protected bool __stoppedBecauseNewIdentity;

	protected CognitoSyncManager __syncManager;
	protected Dataset __userDataset;
	/// <summary>
	/// Last status stored by callSyncCallback; it keeps its value until the next reported sync.
	/// </summary>
	protected int __syncStatus;
	protected Action __syncCB;
	protected Func<string, string, string> __syncConflictCB;

	protected Action __authCB;

	protected AmazonLambdaClient __lambdaClient;

	protected AmazonKinesisClient __kinesisClient;
	/// <summary>
	/// Current Kinesis read position, set by kinesis_initRead and advanced by
	/// kinesis_getNextRecords.
	/// </summary>
	protected string __shardIterator = "";

	protected AmazonS3Client __s3;
}
