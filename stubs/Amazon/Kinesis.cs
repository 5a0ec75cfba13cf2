// Stand-in for the AWS SDK for Unity, Kinesis client (Amazon.Kinesis, Amazon.Kinesis.Model). Small working
// replacement: one shard per stream; records are kept in memory per stream, in order, with rising sequence
// numbers, and appended to <LocalData.Folder>/kinesis/<stream>.jsonl so they outlive the process.
// A shard iterator is "<stream>|<position>". Answers at once.
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.CognitoIdentity;
using Amazon.Kinesis.Model;
using Amazon.Runtime;
using Newtonsoft.Json.Linq;

namespace Amazon.Kinesis
{
	public class AmazonKinesisClient
	{
		static readonly Dictionary<string, List<StreamRecord>> __streams = new Dictionary<string, List<StreamRecord>>();

		public AmazonKinesisClient(CognitoAWSCredentials _credentials, RegionEndpoint _region) { }

		public static void ClearMemory()
		{
			lock (__streams) __streams.Clear();
		}

		static string FileOf(string _stream) { return Path.Combine(LocalData.Folder, "kinesis", _stream + ".jsonl"); }

		// The records of a stream, loaded from its file on first use (keyed by file, so a new data folder starts empty).
		static List<StreamRecord> Records(string _stream)
		{
			string file = FileOf(_stream);
			if (!__streams.TryGetValue(file, out List<StreamRecord> list))
			{
				list = new List<StreamRecord>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						if (line.Trim() == "") continue;
						JObject o = JObject.Parse(line);
						list.Add(new StreamRecord { SequenceNumber = (string)o["seq"], PartitionKey = (string)o["key"], Data = new MemoryStream(Convert.FromBase64String((string)o["data"])) });
					}
				}
				__streams[file] = list;
			}
			return list;
		}

		// Appends one record and answers its sequence number; also used by the backend stand-in for the event feed.
		public static string Append(string _stream, byte[] _data, string _partitionKey)
		{
			lock (__streams)
			{
				List<StreamRecord> list = Records(_stream);
				string seq = (list.Count + 1).ToString("D20");
				list.Add(new StreamRecord { SequenceNumber = seq, PartitionKey = _partitionKey, Data = new MemoryStream(_data) });
				string file = FileOf(_stream);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.AppendAllText(file, new JObject { { "seq", seq }, { "key", _partitionKey }, { "data", Convert.ToBase64String(_data) } }.ToString(Newtonsoft.Json.Formatting.None) + "\n");
				return seq;
			}
		}

		// The data of every record of a stream, in order.
		public static List<byte[]> ReadAll(string _stream)
		{
			lock (__streams) return Records(_stream).ConvertAll(r => r.Data.ToArray());
		}

		public void PutRecordsAsync(PutRecordsRequest _request, Action<AmazonServiceResult<PutRecordsRequest, PutRecordsResponse>> _callback)
		{
			foreach (PutRecordsRequestEntry entry in _request.Records) Append(_request.StreamName, entry.Data.ToArray(), entry.PartitionKey);
			_callback?.Invoke(new AmazonServiceResult<PutRecordsRequest, PutRecordsResponse> { Request = _request, Response = new PutRecordsResponse() });
		}

		public void GetShardIteratorAsync(GetShardIteratorRequest _request, Action<AmazonServiceResult<GetShardIteratorRequest, GetShardIteratorResponse>> _callback)
		{
			int position = 0;
			lock (__streams)
			{
				List<StreamRecord> list = Records(_request.StreamName);
				switch (_request.ShardIteratorType)
				{
					case ShardIteratorType.LATEST: position = list.Count; break;
					case ShardIteratorType.AT_SEQUENCE_NUMBER:
					case ShardIteratorType.AFTER_SEQUENCE_NUMBER:
						// Sequence numbers are fixed-width, so string order is numeric order.
						while (position < list.Count && string.CompareOrdinal(list[position].SequenceNumber, _request.StartingSequenceNumber.PadLeft(20, '0')) < 0) position++;
						if (_request.ShardIteratorType == ShardIteratorType.AFTER_SEQUENCE_NUMBER && position < list.Count
							&& list[position].SequenceNumber == _request.StartingSequenceNumber.PadLeft(20, '0')) position++;
						break;
				}
			}
			var response = new GetShardIteratorResponse { ShardIterator = _request.StreamName + "|" + position };
			_callback?.Invoke(new AmazonServiceResult<GetShardIteratorRequest, GetShardIteratorResponse> { Request = _request, Response = response });
		}

		public void GetRecordsAsync(GetRecordsRequest _request, Action<AmazonServiceResult<GetRecordsRequest, GetRecordsResponse>> _callback)
		{
			var result = new AmazonServiceResult<GetRecordsRequest, GetRecordsResponse> { Request = _request };
			int bar = (_request.ShardIterator ?? "").LastIndexOf('|');
			if (bar < 0)
			{
				result.Exception = new ArgumentException("Invalid ShardIterator");
			}
			else
			{
				string stream = _request.ShardIterator.Substring(0, bar);
				int position = int.Parse(_request.ShardIterator.Substring(bar + 1));
				var response = new GetRecordsResponse();
				lock (__streams)
				{
					List<StreamRecord> list = Records(stream);
					for (; position < list.Count; position++)
					{
						StreamRecord r = list[position];
						response.Records.Add(new StreamRecord { SequenceNumber = r.SequenceNumber, PartitionKey = r.PartitionKey, Data = new MemoryStream(r.Data.ToArray()) });
					}
				}
				response.NextShardIterator = stream + "|" + position;
				result.Response = response;
			}
			_callback?.Invoke(result);
		}
	}
}

namespace Amazon.Kinesis.Model
{
	public enum ShardIteratorType { AT_SEQUENCE_NUMBER, AFTER_SEQUENCE_NUMBER, LATEST }

	public class PutRecordsRequestEntry
	{
		public MemoryStream Data { get; set; }
		public string PartitionKey { get; set; }
	}

	public class PutRecordsRequest
	{
		public string StreamName { get; set; }
		public List<PutRecordsRequestEntry> Records { get; set; } = new List<PutRecordsRequestEntry>();
	}

	public class PutRecordsResponse { }

	public class GetShardIteratorRequest
	{
		public string StreamName { get; set; }
		public string ShardId { get; set; }
		public ShardIteratorType ShardIteratorType { get; set; }
		public string StartingSequenceNumber { get; set; }
	}

	public class GetShardIteratorResponse
	{
		public string ShardIterator { get; set; }
	}

	public class GetRecordsRequest
	{
		public string ShardIterator { get; set; }
	}

	// The SDK's Kinesis record ("Record"); named apart here because ISAWS also imports the sync manager's Record.
	public class StreamRecord
	{
		public MemoryStream Data { get; set; }
		public string PartitionKey { get; set; }
		public string SequenceNumber { get; set; }
	}

	public class GetRecordsResponse
	{
		public List<StreamRecord> Records { get; } = new List<StreamRecord>();
		public string NextShardIterator { get; set; }
	}
}
