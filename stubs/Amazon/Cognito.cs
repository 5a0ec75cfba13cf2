// Stand-in for the AWS SDK for Unity, Cognito identity and sync (Amazon.CognitoIdentity, Amazon.CognitoSync,
// Amazon.CognitoSync.SyncManager). Plain stand-in for a sign-in service: the identity id is a local one, made once
// and kept in <LocalData.Folder>/cognito/identity_id; a dataset is kept in cognito/<identity>/<name>.json and
// synchronizing it saves the file and answers success. Answers at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Amazon.CognitoIdentity;
using Newtonsoft.Json;

namespace Amazon.CognitoIdentity
{
	public class AmazonCognitoIdentityResult<T>
	{
		public T Response { get; set; }
	}

	public class CognitoAWSCredentials
	{
		public class IdentityChangedArgs : EventArgs
		{
			public string OldIdentityId { get; }
			public string NewIdentityId { get; }
			public IdentityChangedArgs(string _old, string _new) { OldIdentityId = _old; NewIdentityId = _new; }
		}

		public event EventHandler<IdentityChangedArgs> IdentityChangedEvent;

		readonly RegionEndpoint __region;
		readonly Dictionary<string, string> __logins = new Dictionary<string, string>();

		/// <summary>
		/// The identity pool id and the logins are not used in this stub, unlike the SDK, which
		/// sends them to Cognito to get an identity.
		/// </summary>
		public CognitoAWSCredentials(string _identityPoolId, RegionEndpoint _region) { __region = _region; }

		static string IdFile { get { return Path.Combine(LocalData.Folder, "cognito", "identity_id"); } }

		public void AddLogin(string _provider, string _token) { __logins[_provider] = _token; }

		public string GetCachedIdentityId()
		{
			return File.Exists(IdFile) ? File.ReadAllText(IdFile).Trim() : null;
		}

		public void CacheIdentityId(string _identityId)
		{
			string old = GetCachedIdentityId() ?? "";
			Directory.CreateDirectory(Path.GetDirectoryName(IdFile));
			File.WriteAllText(IdFile, _identityId);
			if (old != _identityId) IdentityChangedEvent?.Invoke(this, new IdentityChangedArgs(old, _identityId));
		}

		public void GetIdentityIdAsync(Action<AmazonCognitoIdentityResult<string>> _callback)
		{
			string id = GetCachedIdentityId();
			if (string.IsNullOrEmpty(id))
			{
				// When nothing is cached, this stub makes a local id from the region's system name
				// and a new Guid instead of asking the Cognito service.
				id = __region.SystemName + ":" + Guid.NewGuid().ToString();
				CacheIdentityId(id);
			}
			_callback?.Invoke(new AmazonCognitoIdentityResult<string> { Response = id });
		}

		public void Clear() { __logins.Clear(); }
		/// <summary>
		/// Does nothing in this stub, whereas the SDK clears its cached AWS credentials.
		/// </summary>
		public void ClearCredentials() { }
		public void ClearIdentityCache() { if (File.Exists(IdFile)) File.Delete(IdFile); }
	}
}

namespace Amazon.CognitoSync
{
	public class AmazonCognitoSyncConfig
	{
		public RegionEndpoint RegionEndpoint { get; set; }
	}
}

namespace Amazon.CognitoSync.SyncManager
{
	public class Record
	{
		public string Key { get; }
		public string Value { get; }
		public Record(string _key, string _value) { Key = _key; Value = _value; }
	}

	public class SyncConflict
	{
		public string Key { get { return RemoteRecord.Key; } }
		public Record RemoteRecord { get; }
		public Record ResolveWithValue(string _value) { return new Record(Key, _value); }
	}

	public class SyncSuccessEventArgs : EventArgs { }

	public class SyncFailureEventArgs : EventArgs
	{
		public Exception Exception { get; }
		public SyncFailureEventArgs(Exception _exception) { Exception = _exception; }
	}

	public class DatasetMetadata
	{
		public string DatasetName { get; set; }
	}

	public class Dataset : IDisposable
	{
		public event EventHandler<SyncSuccessEventArgs> OnSyncSuccess;
		public event EventHandler<SyncFailureEventArgs> OnSyncFailure;
		public Func<Dataset, List<SyncConflict>, bool> OnSyncConflict;
		public Func<Dataset, List<string>, bool> OnDatasetMerged;
		public Func<Dataset, bool> OnDatasetDeleted;

		public DatasetMetadata Metadata { get; }
		readonly string __file;
		Dictionary<string, string> __records;

		internal Dataset(string _name, string _file)
		{
			Metadata = new DatasetMetadata { DatasetName = _name };
			__file = _file;
			__records = File.Exists(_file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_file)) : new Dictionary<string, string>();
		}

		public Dictionary<string, string> ActiveRecords { get { return new Dictionary<string, string>(__records); } }

		public long TotalSizeInBytes { get { return __records.Sum(r => (long)Encoding.UTF8.GetByteCount(r.Key) + Encoding.UTF8.GetByteCount(r.Value ?? "")); } }

		public void PutAll(IDictionary<string, string> _values)
		{
			foreach (var pair in _values) __records[pair.Key] = pair.Value;
		}

		public void Resolve(List<Record> _records)
		{
			foreach (Record r in _records) __records[r.Key] = r.Value;
		}

		public void Delete() { __records.Clear(); }

		/// <summary>
		/// This stub only saves the records to the local file, or deletes it when empty, and never
		/// raises OnSyncConflict, OnDatasetMerged or OnDatasetDeleted, unlike the SDK, which
		/// exchanges changes with Cognito Sync.
		/// </summary>
		public void SynchronizeAsync()
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(__file));
				if (__records.Count == 0) File.Delete(__file);
				else File.WriteAllText(__file, JsonConvert.SerializeObject(__records, Formatting.Indented));
			}
			catch (Exception e)
			{
				OnSyncFailure?.Invoke(this, new SyncFailureEventArgs(e));
				return;
			}
			OnSyncSuccess?.Invoke(this, new SyncSuccessEventArgs());
		}

		public void Dispose() { }
	}

	public class CognitoSyncManager
	{
		readonly CognitoAWSCredentials __credentials;

		public CognitoSyncManager(CognitoAWSCredentials _credentials, AmazonCognitoSyncConfig _config) { __credentials = _credentials; }

		public Dataset OpenOrCreateDataset(string _name)
		{
			string identity = (__credentials.GetCachedIdentityId() ?? "unknown").Replace(':', '_');
			return new Dataset(_name, Path.Combine(LocalData.Folder, "cognito", identity, _name + ".json"));
		}

		// Local copies are not kept apart from the dataset files here, so there is nothing to wipe.
		public void WipeData(bool _wipeCredentialsAndID) { }
	}
}
