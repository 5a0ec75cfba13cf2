// Stand-in for the RenderHeads AVPro Video plug-in (RenderHeads.Media.AVProVideo): a media player device.
// Plain stand-in, no decoding: opening a file that exists raises ReadyToPlay, Started (with autoplay) and
// FirstFrameReady at the player's next Update, and FinishedPlaying at the Update after (length 0);
// a missing file raises Error.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    // no error codes are read
    public enum ErrorCode { }

    public class MediaPlayerEvent
    {
        public enum EventType { ReadyToPlay, Started, FirstFrameReady, FinishedPlaying, Error }

        Action<MediaPlayer, EventType, ErrorCode> listeners;
        public void AddListener(Action<MediaPlayer, EventType, ErrorCode> call) { listeners += call; }
        public void Invoke(MediaPlayer mp, EventType et) { listeners?.Invoke(mp, et, default); }
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation { AbsolutePathOrURL }

        readonly MediaPlayerEvent events = new MediaPlayerEvent();
        readonly Queue<MediaPlayerEvent.EventType> pending = new Queue<MediaPlayerEvent.EventType>();
        bool playing;
        float timeMs;

        public MediaPlayerEvent Events { get { return events; } }
        // the player is its own control and info
        public MediaPlayer Control { get { return this; } }
        public MediaPlayer Info { get { return this; } }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay)
        {
            return Open(File.Exists(path), autoPlay);
        }

        public bool OpenVideoFromBuffer(byte[] buffer, bool autoPlay)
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
            if (pending.Count == 0)
            {
                if (!playing) return;
                playing = false;
                pending.Enqueue(MediaPlayerEvent.EventType.FinishedPlaying);
            }
            while (pending.Count > 0) events.Invoke(this, pending.Dequeue());
        }
    }

    // shows a player's picture on the UI
    public class DisplayUGUI : MonoBehaviour
    {
        public MediaPlayer CurrentMediaPlayer { get; set; }
    }
}
