/*
 * Video panel that alternates between two AVPro MediaPlayers, so a new clip loads in the
 * background while the current one stays on screen. A file is always opened in the loading player.
 * When a FirstFrameReady event arrives, swapPlayers pauses the playing one, flips the roles,
 * points the display at the new playing player and hides the loading indicator. playingPlayer is
 * derived, not stored: it is whichever player is not loadingPlayer. Update drives the seek slider
 * from the playback position, and the slider callbacks seek, pausing during a drag and resuming
 * afterwards only if the clip was playing.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;



using RenderHeads.Media.AVProVideo;

public class BSVideoPlayer : MonoBehaviour
{
    public MediaPlayer m_mediaPlayer;
    public MediaPlayer m_mediaPlayerB;

    public DisplayUGUI m_mediaDisplay;

    public GameObject m_loading;
    public GameObject m_loadingTxt;

    public Slider m_videoSeekSlider;

    /// <summary>
    /// Last value Update wrote to the slider. onVideoSeekSlider compares against it to tell its own
    /// updates from user drags.
    /// </summary>
    protected float __setVideoSeekSliderValue = 0;
    protected bool __wasPlayingOnScrub = false;

    /// <summary>
    /// Used when load-first is on, to read the whole file into memory before opening it.
    /// </summary>
    protected ISBufferLoader __bufferLoader = new ISBufferLoader(1);

    /// <summary>
    /// Set to m_mediaPlayerB in Awake, so m_mediaPlayer is the first playing player.
    /// </summary>
    protected MediaPlayer __loadingPlayer = null;

    public MediaPlayer playingPlayer
    {
        // Derived from loadingPlayer. While __loadingPlayer is null, before Awake, this returns
        // m_mediaPlayer.
        get
        {
            if(loadingPlayer == m_mediaPlayer)
            {
                return m_mediaPlayerB;
            }

            return m_mediaPlayer;
        }
    }

    public MediaPlayer loadingPlayer
    {
        get
        {
            return __loadingPlayer;
        }
    }

    protected void swapPlayers()
    {
        // Paused before the roles flip, because after the flip playingPlayer names the other
        // player.
        playingPlayer.Control.Pause();

        if (loadingPlayer == m_mediaPlayer)
        {
            __loadingPlayer = m_mediaPlayerB;
        }
        else
        {
            __loadingPlayer = m_mediaPlayer;
        }

        // After the flip, playingPlayer is the former loading player, and the display is pointed
        // at it.
        m_mediaDisplay.CurrentMediaPlayer = playingPlayer;

        showLoading(false);
    }

    /// <summary>
    /// Hiding touches only m_loading; m_loadingTxt is only ever switched on here.
    /// </summary>
    protected void showLoading(bool _show)
    {
        if (m_loading != null)
        {
            m_loading.SetActive(_show);
        }
        if (m_loadingTxt != null)
        {
            if (_show)
            {
                m_loadingTxt.SetActive(true);
            }
        }
    }

    public void openVideoFile(string _path, bool _loadFirst=false)
    {
        // Load-first is honored only on Windows; elsewhere the file is opened by path.
        if (!ISUnityUtils.IsWindows())
        {
            _loadFirst = false;
        }

        if (_loadFirst)
        {
            // The buffer loader is given a file URL rather than a plain path.
            _path = "file:///" + _path;

            showLoading(true);

            StartCoroutine(__bufferLoader.loadFileAsync(_path, (_fileContent) =>
            {
                // On a null buffer the indicator is hidden and nothing is opened, so the current
                // clip stays on screen.
                if(_fileContent != null)
                {
                    loadingPlayer.OpenVideoFromBuffer(_fileContent, true);
                }
                else
                {
                    showLoading(false);
                }
                
            }
                                                        )
                          );
        }
        else
        {
            // Opens by absolute path in the loading player with autoplay on; the swap waits for
            // its FirstFrameReady event.
            loadingPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, _path, true);
        }
    }

    public void onPlayButton()
    {
        // Unity's object truth test treats a missing or destroyed player as false.
        if (playingPlayer)
        {
            playingPlayer.Control.Play();
        }
    }

    public void onPauseButton()
    {
        if (playingPlayer)
        {
            playingPlayer.Control.Pause();
        }
    }

    public void onVideoSeekSlider()
    {
        if (playingPlayer && m_videoSeekSlider)
        {
            if (m_videoSeekSlider.value != __setVideoSeekSliderValue)
            {
                // Seek position in ms is the slider fraction times the duration: 0.25 of an 80000
                // ms clip seeks to 20000 ms.
                playingPlayer.Control.Seek(m_videoSeekSlider.value * playingPlayer.Info.GetDurationMs());
            }
        }
    }

    public void onVideoSliderDown()
    {
        if (playingPlayer)
        {
            // Remembered so that onVideoSliderUp resumes only a clip that was playing when the
            // drag began.
            __wasPlayingOnScrub = playingPlayer.Control.IsPlaying();

            if (__wasPlayingOnScrub)
            {
                playingPlayer.Control.Pause();
            }

            onVideoSeekSlider();
        }
    }

    public void onVideoSliderUp()
    {
        if (playingPlayer && __wasPlayingOnScrub)
        {
            playingPlayer.Control.Play();
            __wasPlayingOnScrub = false;
        }

    }

    public void onRewindButton()
    {
        if (playingPlayer)
        {
            playingPlayer.Control.Rewind();
        }
    }

    private void Awake()
    {
        __loadingPlayer = m_mediaPlayerB;
    }

    void Start()
    {
        if (playingPlayer)
        {
            // Both players share one handler; the loading player is subscribed only when a playing
            // player exists.
            playingPlayer.Events.AddListener(onVideoEvent);

            if (loadingPlayer)
            {
                loadingPlayer.Events.AddListener(onVideoEvent);
            }
        }
    }

    private void Update()
    {
        // Requires a known positive duration, which also keeps the division below from dividing by
        // zero.
        if (playingPlayer && playingPlayer.Info != null && playingPlayer.Info.GetDurationMs() > 0)
        {
            float _time = playingPlayer.Control.GetCurrentTimeMs();
            float _duration = playingPlayer.Info.GetDurationMs();

            float _value = Mathf.Clamp(_time / _duration, 0, 1);

            // Recorded before the slider is set, so if this assignment raises onVideoSeekSlider,
            // it sees an equal value and does not seek.
            __setVideoSeekSliderValue = _value;
            m_videoSeekSlider.value = _value;
        }
    }

    public void onVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        switch (et)
        {
            // A first-frame event from either player triggers the swap; the other listed events
            // only reach the log below.
            case MediaPlayerEvent.EventType.FirstFrameReady:
                swapPlayers();
                break;
            case MediaPlayerEvent.EventType.ReadyToPlay:
                break;
            case MediaPlayerEvent.EventType.Started:
                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                break;
        }
        Debug.Log("Event: " + et.ToString());
    }

}
