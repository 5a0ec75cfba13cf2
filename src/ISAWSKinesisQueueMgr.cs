using System.Collections.Generic;
using System.IO;
using System.Text;
using Amazon.Kinesis.Model;
using UnityEngine;

/// <summary>
/// Queue of the records (feed events) to write to Kinesis streams, one stream per division.
/// Records leave the queue only once written, so nothing is lost while the network is down:
/// every SEND_DELAY seconds the oldest stream's pending records are sent as one batch, through
/// the backend function LAMBDA_FUNCTION_PUT when the app names one, else (or when it fails)
/// straight to the stream. While BE_OFFLINE is set nothing is sent and the queue grows. The
/// component creates itself on the first queued record; ISAWS.init hands it the AWS access.
/// </summary>
public class ISAWSKinesisQueueMgr : MonoBehaviour
{
    public const float SEND_DELAY = 1f;

    public static ISAWSKinesisQueueMgr Instance;

    /// <summary>
    /// Set by the head judge when scoring runs without the server.
    /// </summary>
    public static bool BE_OFFLINE = false;

    /// <summary>
    /// Backend function that stores a batch of the feed and writes it to its stream.
    /// </summary>
    public static string LAMBDA_FUNCTION_PUT = "";

    protected static ISAWS __aws;
    protected static List<KeyValuePair<string, string>> __queue = new List<KeyValuePair<string, string>>();

    protected bool __sending = false;
    protected float __nextSend = 0f;

    public static void Init(ISAWS _aws)
    {
        __aws = _aws;
    }

    public static void QueueEvent(string _stream, JSONObject _record)
    {
        __queue.Add(new KeyValuePair<string, string>(_stream, _record.ToString()));
        if (Instance == null)
        {
            GameObject go = new GameObject("ISAWSKinesisQueueMgr");
            DontDestroyOnLoad(go);
            go.AddComponent<ISAWSKinesisQueueMgr>();
        }
    }

    /// <summary>
    /// Records not yet written, for one stream or, with "", for all.
    /// </summary>
    public static int GetQueueSize(string _stream = "")
    {
        if (string.IsNullOrEmpty(_stream))
        {
            return __queue.Count;
        }
        return __queue.FindAll(r => r.Key == _stream).Count;
    }

    protected void Awake()
    {
        Instance = this;
    }

    protected void Update()
    {
        if (BE_OFFLINE || __sending || __queue.Count == 0 || Time.time < __nextSend)
        {
            return;
        }
        ISAWS aws = (__aws != null) ? __aws : ISAWS.Instance;
        if (aws == null)
        {
            return;
        }
        __nextSend = Time.time + SEND_DELAY;
        sendBatch(aws, __queue[0].Key);
    }

    protected void sendBatch(ISAWS _aws, string _stream)
    {
        List<KeyValuePair<string, string>> batch = __queue.FindAll(r => r.Key == _stream);
        __sending = true;

        if (string.IsNullOrEmpty(LAMBDA_FUNCTION_PUT))
        {
            putToStream(_aws, _stream, batch);
            return;
        }

        JSONObject records = new JSONObject(JSONObject.Type.ARRAY);
        foreach (KeyValuePair<string, string> record in batch)
        {
            records.Add(new JSONObject(record.Value));
        }
        JSONObject payload = new JSONObject();
        payload.AddField("stream", _stream);
        payload.AddField("records", records);
        _aws.lambdaCall(LAMBDA_FUNCTION_PUT, payload, (int _error, string _answer) =>
        {
            // The backend answers its own error code in the payload.
            if (_error == 0 && ISAWS.GetValueFromJSONToInt(JSONObject.Create(_answer), "error", 0) == 0)
            {
                done(batch, true);
            }
            else
            {
                putToStream(_aws, _stream, batch);
            }
        });
    }

    protected void putToStream(ISAWS _aws, string _stream, List<KeyValuePair<string, string>> _batch)
    {
        List<PutRecordsRequestEntry> entries = new List<PutRecordsRequestEntry>();
        foreach (KeyValuePair<string, string> record in _batch)
        {
            entries.Add(new PutRecordsRequestEntry { Data = new MemoryStream(Encoding.UTF8.GetBytes(record.Value)), PartitionKey = _stream });
        }
        _aws.kinesis_retryPutRecords(_stream, entries, (int _error) =>
        {
            done(_batch, _error == 0);
        });
    }

    /// <summary>
    /// A written batch leaves the queue; a failed one stays for the next try.
    /// </summary>
    protected void done(List<KeyValuePair<string, string>> _batch, bool _ok)
    {
        if (_ok)
        {
            foreach (KeyValuePair<string, string> record in _batch)
            {
                __queue.Remove(record);
            }
        }
        else
        {
            Debug.LogWarning("[ISAWSKinesisQueueMgr] " + _batch.Count + " records not written, retry in " + SEND_DELAY + "s");
        }
        __sending = false;
    }
}
