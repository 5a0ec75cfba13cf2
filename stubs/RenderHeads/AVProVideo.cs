// Stand-in for the RenderHeads AVPro Video plug-in (RenderHeads.Media.AVProVideo): a media player device.
// Plain stand-in, no decoding: opening a file that exists raises MetaDataReady, ReadyToPlay, Started (with
// autoplay) and FirstFrameReady at the player's next Update, and FinishedPlaying at the Update after (length 0);
// a missing file raises Error.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public enum ErrorCode { None, LoadFailed }

    public interface IMediaControl
    {
        void Play();
        void Pause();
        void Rewind();
        void Seek(float timeMs);
        float GetCurrentTimeMs();
        bool IsPlaying();
    }

    public interface IMediaInfo
    {
        float GetDurationMs();
    }

    public class MediaPlayerEvent
    {
        public enum EventType { MetaDataReady, ReadyToPlay, Started, FirstFrameReady, FinishedPlaying, Error }

        readonly List<Action<MediaPlayer, EventType, ErrorCode>> listeners = new List<Action<MediaPlayer, EventType, ErrorCode>>();
        public void AddListener(Action<MediaPlayer, EventType, ErrorCode> call) { listeners.Add(call); }
        public void RemoveListener(Action<MediaPlayer, EventType, ErrorCode> call) { listeners.Remove(call); }
        public void Invoke(MediaPlayer mp, EventType et, ErrorCode error)
        {
            foreach (var a in listeners.ToArray()) a(mp, et, error);
        }
    }

    public class MediaPlayer : MonoBehaviour, IMediaControl, IMediaInfo
    {
        public enum FileLocation { AbsolutePathOrURL }

        readonly MediaPlayerEvent events = new MediaPlayerEvent();
        readonly Queue<MediaPlayerEvent.EventType> pending = new Queue<MediaPlayerEvent.EventType>();
        bool playing;
        float timeMs;

        public MediaPlayerEvent Events { get { return events; } }
        public IMediaControl Control { get { return this; } }
        public IMediaInfo Info { get { return this; } }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            return Open(File.Exists(path), autoPlay);
        }

        public bool OpenVideoFromBuffer(byte[] buffer, bool autoPlay = true)
        {
            return Open(buffer != null, autoPlay);
        }

        bool Open(bool found, bool autoPlay)
        {
            pending.Clear();
            playing = false;
            timeMs = 0;
            if (!found)
            {
                pending.Enqueue(MediaPlayerEvent.EventType.Error);
                return false;
            }
            pending.Enqueue(MediaPlayerEvent.EventType.MetaDataReady);
            pending.Enqueue(MediaPlayerEvent.EventType.ReadyToPlay);
            if (autoPlay) Play();
            pending.Enqueue(MediaPlayerEvent.EventType.FirstFrameReady);
            return true;
        }

        public void Play()
        {
            if (playing) return;
            playing = true;
            pending.Enqueue(MediaPlayerEvent.EventType.Started);
        }
        public void Pause() { playing = false; }
        public void Rewind() { timeMs = 0; }
        public void Seek(float ms) { timeMs = ms; }
        public float GetCurrentTimeMs() { return timeMs; }
        public bool IsPlaying() { return playing; }
        public float GetDurationMs() { return 0f; }

        void Update()
        {
            if (pending.Count > 0)
            {
                while (pending.Count > 0)
                {
                    MediaPlayerEvent.EventType et = pending.Dequeue();
                    events.Invoke(this, et, et == MediaPlayerEvent.EventType.Error ? ErrorCode.LoadFailed : ErrorCode.None);
                }
            }
            else if (playing)
            {
                playing = false;
                events.Invoke(this, MediaPlayerEvent.EventType.FinishedPlaying, ErrorCode.None);
            }
        }
    }

    // shows a player's picture on the UI
    public class DisplayUGUI : MonoBehaviour
    {
        public MediaPlayer CurrentMediaPlayer { get; set; }
    }
}
