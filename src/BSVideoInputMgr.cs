/*
 * Switches a video input between DeckLink devices and live-camera devices, shows the active
 * picture, and records that picture to a file. Both kinds of device share one dropdown: ids below
 * 1000 are DeckLink indices, and ids of 1000 and above are live-camera indices offset by 1000.
 * getDevices, getDevicesFromLive and chooseDevice all rely on that split. init fills the dropdown,
 * connects the viewer to both inputs, picks a default source and selects it, and later dropdown
 * changes arrive through onDeviceListChanged. startCapture gives the recorder the viewer's current
 * texture and output path, then starts it, while Update shows recorder stats as long as capture
 * runs. Every recorder and device-list call is skipped unless CanUsePlugin reports a Windows
 * player or editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenderHeads.Media.AVProDeckLink;
using RenderHeads.Media.AVProLiveCamera;
using CielaSpike;

public class BSVideoInputMgr : MonoBehaviour {

    [Header("Plugins")]
    public AVProLiveCameraManager m_inputLive;
    public AVProLiveCamera m_inputLiveCtrl;
    public RenderHeads.Media.AVProDeckLink.DeckLinkInput m_input;

    [Header("UI")]
    public BSVideoInputViewer m_viewer;
    public ISDropdown m_deviceList;

    [Header("Recording")]
    public BSVideoRecorder m_recorder;

    [Header("Status")]
    public BSText m_statusLbl;
    public BSImgStatus m_statusImg;

    /// <summary>
    /// Output path kept on the instance so prepareCaptureAsyncTask can read it after startCapture
    /// has returned.
    /// </summary>
    protected string __outputPath = "";

    //  UPDATE

    public void Update()
    {
        // Stats appear only while the recorder reports capturing; stopCapture empties the label
        // again.
        if( m_recorder.IsCapturing() )
        {
            string statsStr = m_recorder.NumEncodedFrames + " | "
                            + m_recorder.NumDroppedFrames + " | "
                            + m_recorder.NumDroppedEncoderFrames + " frames - "
                            + m_recorder.TotalEncodedSeconds + " sec";

            m_statusLbl.setText(statsStr);
        }
    }


    //  INIT

    public void init( int _source )
    {
        m_deviceList.initOptions(getDevices());

        m_viewer.initInputs(m_input, m_inputLiveCtrl);

        // -1 means no source was requested. The DeckLink input's current index is kept if it has
        // one; otherwise the first live-camera id (1000) is used when any live camera is listed,
        // else DeckLink 0. Example: DeviceIndex -1 with two live cameras gives 1000.
        if( _source == -1 )
        {
            if( m_input.DeviceIndex >= 0 )
            {
                _source = m_input.DeviceIndex;
            }
            else
            {
                if( getDevicesFromLive().Count > 0 )
                    _source = 1000;
                else
                    _source = 0;
            }
        }

        chooseDevice(_source);
        // The dropdown is keyed by id strings, so the same offset id is written back as text, e.g.
        // "1000".
        m_deviceList.setValue(_source.ToString());
    }


    //  DEVICE

    public void onDeviceListChanged(int _index)
    {
        // Reads the dropdown's stored key instead of _index, so the value keeps the 1000 offset
        // that chooseDevice expects.
        int forcedInput = ISString.ParseInt(m_deviceList.getValue());

        chooseDevice(forcedInput);
    }

    protected void chooseDevice( int _index )
    {
        // Both inputs are stopped before either is started, so at most one source runs after the
        // switch.
        m_input.StopInput();
        m_inputLiveCtrl.OnDestroy();

        // If no DeckLink device exists at this index, nothing is started and the cached source
        // stays as it was, leaving both inputs stopped.
        if( _index < 1000 )
        {
            if( DeckLink.GetDevice(_index) != null )
            {
                m_viewer.setDecklinkActive(true);
                m_input.DeviceIndex = _index;
                m_input.Begin(false);

                BSReplayAdminApp.Instance.cache_setSource(_index);
            }
        }
        else
        {
            // Removes the offset, so 1002 selects live-camera device 2.
            _index -= 1000;
            Debug.LogError(" device from live camera => "+_index);

            m_viewer.setDecklinkActive(false);

            m_inputLiveCtrl._desiredDeviceIndex = _index;
            m_inputLiveCtrl.Begin();

            // The cache stores the offset id, the same form that init and the dropdown use.
            BSReplayAdminApp.Instance.cache_setSource(1000 + _index);
        }
    }


    //  CAPTURE

    public void startCapture( string _path )
    {
        __outputPath = _path;

        // Without the plugin the recorder is not touched, but startCapture_raw still runs, so the
        // status image turns to running anyway.
        if( CanUsePlugin() )
        {
            // The texture comes from whichever input the viewer currently marks active, so a
            // device must be chosen before capture starts.
            m_recorder.SetSourceTexture(m_viewer.getTexture());

            m_recorder.initRecording();

            m_recorder.PrepareCapture(__outputPath);
        }
        else
        {
            Debug.LogWarning("Plugin unavailable: START CAPTURE");
        }

        startCapture_raw();
    }

    protected void startCapture_raw()
    {
        m_statusImg.setColor("status_running");

        if( CanUsePlugin() )
        {
            m_recorder.StartCapture();
        }
        else
        {
            Debug.LogWarning("Plugin unavailable: START CAPTURE RAW");
        }
    }

    /// <summary>
    /// StartCoroutineAsync runs prepareCaptureAsyncTask as a task, and this coroutine waits on it.
    /// Capture starts only when the task ends in the Done state.
    /// </summary>
    protected IEnumerator prepareCaptureAsync()
    {
        Task task;

        this.StartCoroutineAsync( prepareCaptureAsyncTask(), out task );

        yield return StartCoroutine( task.Wait() );

        if( task.State == TaskState.Done )
        {
            startCapture_raw();
        }
    }

    protected IEnumerator prepareCaptureAsyncTask()
    {
        yield return null;

        m_recorder.PrepareCapture(__outputPath);
    }

    public void stopCapture()
    {
        m_statusLbl.empty();
        m_statusImg.setColor("status_waiting");

        if( CanUsePlugin() )
        {
            m_recorder.StopCapture(false);
        }
        else
        {
            Debug.LogWarning("Plugin unavailable: STOP CAPTURE");
        }
    }

    //  DEVICES

    public Dictionary<string, string> getDevices()
    {
        // Keys are id strings and values are device names. Dictionary.Add throws on a repeated
        // key, and the 1000 offset keeps live-camera keys apart from DeckLink keys.
        Dictionary<string, string> devices = new Dictionary<string, string>();

        if( CanUsePlugin() )
        {
            // Null DeckLink entries are skipped, so the list of keys can have gaps.
            for( int i = 0; i < DeckLink.GetNumDevices(); ++i )
            {
                Device device = DeckLink.GetDevice(i);

                if( device != null )
                {
                    devices.Add(i.ToString(), device.Name);
                }
            }

            Dictionary<string, string> devicesLive = getDevicesFromLive();

            foreach( KeyValuePair<string, string> device in devicesLive )
            {
                 devices.Add(device.Key, device.Value);
            }
        }

        return devices;
    }

    public Dictionary<string, string> getDevicesFromLive()
    {
        Dictionary<string, string> devices = new Dictionary<string, string>();

        if( CanUsePlugin() )
        {
            for(int i=0; i<m_inputLive.NumDevices; i++)
            {
                AVProLiveCameraDevice device = m_inputLive.GetDevice(i); 
                if( device != null )
                {
                    // The match is case-sensitive. Index i still counts excluded devices, so if
                    // live device 0 is excluded, the first key listed is "1001".
                    if( !device.Name.Contains("Blackmagic")
                        && !device.Name.Contains("Decklink")
                        )
                    {
                        // The 1000 offset marks the entry as a live-camera source; chooseDevice
                        // subtracts it again.
                        devices.Add((1000+i).ToString(), device.Name);
                    }
                }
            }
        }

        return devices;
    }


    //  STATIC

    public static bool CanUsePlugin()
    {
        // True only for the Windows standalone player and the Windows editor.
        return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor;
    }
}
