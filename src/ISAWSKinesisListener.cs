using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads a division's feed back from its Kinesis stream while the app shows it live. Listening
/// starts at the index the app expects next: the events from that index already stored are
/// asked from the event repository, then the stream is read from its tip every POLL_DELAY
/// seconds. Events reach the callback in index order, each once. One division is listened to
/// at a time. The component creates itself when listening starts.
/// </summary>
public class ISAWSKinesisListener : MonoBehaviour
{
    public const float POLL_DELAY = 1f;

    protected static ISAWSKinesisListener Instance;
    protected static BSEventsRepository __repository;

    protected string __divisionId = "";
    protected int __nextIndex = 0;
    protected Action<string, List<BSEventMgtFeedEvent>> __callback;
    protected bool __reading = false;
    protected bool __waiting = false;
    protected float __nextPoll = 0f;
    protected int __session = 0;

    public static void InitRepository(BSEventsRepository _repository)
    {
        __repository = _repository;
    }

    public static void StartListening(string _divisionId, int _index, Action<string, List<BSEventMgtFeedEvent>> _callback)
    {
        if (Instance == null)
        {
            GameObject go = new GameObject("ISAWSKinesisListener");
            DontDestroyOnLoad(go);
            Instance = go.AddComponent<ISAWSKinesisListener>();
        }
        Instance.startListening(_divisionId, _index, _callback);
    }

    public static void StopListening()
    {
        if (Instance != null)
        {
            Instance.stopListening();
        }
    }

    protected void startListening(string _divisionId, int _index, Action<string, List<BSEventMgtFeedEvent>> _callback)
    {
        stopListening();
        if (ISAWS.Instance == null)
        {
            Debug.LogError("[ISAWSKinesisListener] AWS is not initialized");
            return;
        }
        int session = __session;
        __divisionId = _divisionId;
        __nextIndex = _index;
        __callback = _callback;
        __waiting = true;

        // The stream is opened at its tip first, so nothing written during the catch-up is missed;
        // what both return is delivered once, by index.
        ISAWS.Instance.kinesis_initRead(BSEventsRepository.GetEventStreamId(_divisionId), "", (int _error) =>
        {
            if (session != __session)
            {
                return;
            }
            if (_error != 0 || __repository == null)
            {
                startReading();
                return;
            }
            __repository.getLastFeedEvents(_divisionId, __nextIndex - 1, (List<BSEventMgtFeedEvent> _events) =>
            {
                if (session != __session)
                {
                    return;
                }
                deliver(_events);
                startReading();
            });
        });
    }

    protected void stopListening()
    {
        __session++;
        __reading = false;
        __waiting = false;
        __callback = null;
    }

    protected void startReading()
    {
        __reading = true;
        __waiting = false;
        __nextPoll = Time.time + POLL_DELAY;
    }

    protected void Update()
    {
        if (!__reading || __waiting || Time.time < __nextPoll)
        {
            return;
        }
        int session = __session;
        __waiting = true;
        ISAWS.Instance.kinesis_getNextRecords((int _error, List<string> _records) =>
        {
            if (session != __session)
            {
                return;
            }
            if (_error == 0)
            {
                List<BSEventMgtFeedEvent> events = new List<BSEventMgtFeedEvent>();
                foreach (string record in _records)
                {
                    events.Add(new BSEventMgtFeedEvent(JSONObject.Create(record)));
                }
                deliver(events);
            }
            __waiting = false;
            __nextPoll = Time.time + POLL_DELAY;
        });
    }

    /// <summary>
    /// Hands the events of the division from the expected index on to the callback, in index
    /// order, and moves the expected index past them.
    /// </summary>
    protected void deliver(List<BSEventMgtFeedEvent> _events)
    {
        List<BSEventMgtFeedEvent> news = _events.FindAll(e => e.getIdDivision() == __divisionId && e.getIndex() >= __nextIndex);
        if (news.Count == 0 || __callback == null)
        {
            return;
        }
        news.Sort((a, b) => a.getIndex().CompareTo(b.getIndex()));
        // A record read twice in one read is delivered once: sorted, its repeats follow it.
        for (int i = news.Count - 1; i > 0; i--) if (news[i].getIndex() == news[i - 1].getIndex()) news.RemoveAt(i);
        __nextIndex = news[news.Count - 1].getIndex() + 1;
        __callback(__divisionId, news);
    }
}
