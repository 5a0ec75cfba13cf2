/*
 * Records replay video from a local capture device and files each clip under the current event and
 * heat. refreshView sets up the video input once, builds a heat folder name from the scoring data,
 * and colors one start button per rider. A start button begins capturing to a timestamped
 * temporary file. Stopping either discards the clip, saves it for a given rider, or asks the user
 * which rider it belongs to. Saving builds a final name from rider number, jersey color, next run
 * number and camera, then copies the temporary file on a new thread.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class BSAdminAppScoringWidget_replayRecorder : BSAdminAppScoringWidget
{
    public const string PREFAB_NAME = "scoringwidget_replay_recorder";

    public override Type getWidgetType()
    {
        return Type.replayRecorder;
    }

    public BSHeatStatus m_heatStatus;
    public BSText m_cameraNumber;
    public BSVideoInputMgr m_videoInput;
    public GameObject m_btnStart;
    public GameObject m_btnStop;
    public BSTextButton[] m_allBtnStart;

    protected bool __videoInit = false;
    protected int __currentCaptureRiderIndex;
    protected string __currentCaptureFilename = "";
    /// <summary>
    /// UTC start time of the running capture; its formatted value begins the saved file name.
    /// </summary>
    protected System.DateTime __currentCaptureStart;
    protected int __camera = 1;
    protected string __eventId = "";
    protected string __heatId = "";
    /// <summary>
    /// Rashguard colors of the current heat, one per rider index; getRiders needs them to be set by
    /// setNbRiders first.
    /// </summary>
    protected string[] __colors;

    public override void refreshView(bool _newHeat)
    {
        base.refreshView(_newHeat);
        if (!isViewInit())
        {
            return;
        }

        if (!__videoInit)
        {
            // Done once per widget: the source comes from the replay app cache, and
            // stopCapture(false) stops any capture and shows the start buttons without offering to
            // save.
            __videoInit = true;
            initVideoInputs();
            stopCapture(false);
        }

        if (!getScoring().hasHeat())
        {
            return;
        }

        if (getScoring().hasHeat())
        {
            __eventId = getScoring().getIdEvent();
            string nameDiv = getScoring().getNameDivision();
            string idRound = getScoring().getIdRound();
            string roundName = getScoring().getRoundName();
            // Example: round id r1, division Open, round name Final and a heat at index 0 give
            // r1__Open - Final__heat_1.
            string heatId = idRound + "__" + nameDiv + " - " + roundName + "__heat_" + (getScoring().getHeat().getIndexInRound() + 1).ToString();
            // This name is used as a directory in the output path, so a slash would split it into
            // nested folders; slashes become dashes.
            __heatId = heatId.Replace("/", "-");
        }

        if (_newHeat)
        {
            // Only a new heat resets the start button labels.
            resetRuns();
        }

        string[] colors = getScoring().getRashguardColors();
        setNbRiders(colors);

        updateHeatStatus();
    }

    public void resetRuns()
    {
        setRiderRuns();
    }

    public void setNbRiders(string[] _colors)
    {
        __colors = _colors;

        setRiderColors(__colors);
    }

    // 
    // VIDEO
    // 
    protected void initVideoInputs()
    {
        int source = BSReplayAdminApp.GetInstance().cache_getSource();
        initVideoInputs(source);
    }

    /// <summary>
    /// Ignored when there is no heat. The temporary name combines event id and camera through
    /// GenerateTimestampedFilename. The rider index and start time are kept for the later save, and
    /// the buttons switch to show stop.
    /// </summary>
    public void startCapture(int _riderIndex)
    {
        if (!getScoring().hasHeat())
        {
            return;
        }

        Debug.Log("Start capture for rider: " + _riderIndex);
        __currentCaptureRiderIndex = _riderIndex;

        string path = BSReplayAdminApp.GetInstance().getPathTmp();
        __currentCaptureFilename = path + ISString.GenerateTimestampedFilename(__eventId + "_" + __camera.ToString(), ".mp4");
        __currentCaptureStart = System.DateTime.UtcNow;
        Debug.Log("At file: " + __currentCaptureFilename);

        startCapture(__currentCaptureFilename);
        displayCanCapture(false);
    }

    public void stopCaptureAndDiscard()
    {
        stopCaptureRaw();
    }

    public void stopCaptureAndSave(BSEventMgtHeat _heat, int _riderIndex, string _heatOutput = "")
    {
        stopCaptureRaw();
        saveCapture(_heat, _riderIndex, _heatOutput);
    }

    public void stopCapture(bool _tryToSave = true)
    {
        stopCaptureRaw();
        if (_tryToSave)
        {
            // save?
            Dictionary<string, string> colors = getRiders();
            // The dropdown lists rider colors keyed by index and preselects the rider the capture
            // was started for. On confirm, the chosen key is parsed back to an index and the clip
            // is saved against the current heat; cancelling saves nothing.
            BSAdminAppUI.GetInstance().popupInputDropDown("Save run", "Color", colors, __currentCaptureRiderIndex.ToString(), (_ok, rider) =>
            {
                if (_ok)
                {
                    int rIndex = ISString.ParseInt(rider);
                    saveCapture(getScoring().getHeat(), rIndex);
                }
            });
        }
    }

    protected void stopCaptureRaw()
    {
        Debug.Log("Stop capture");
        m_videoInput.stopCapture();
        displayCanCapture(true);
    }

    /// <summary>
    /// Scans the heat folder for clips of this rider and returns one past the highest run found, so
    /// a rider's first clip is run 1. Names that do not split into five parts give -1, which never
    /// matches a rider index of zero or more.
    /// </summary>
    protected int determineRiderNextRun(string _finalDirectory, int _riderIndex)
    {
        var files = ISUtils.FolderListFiles(_finalDirectory, "*.mp4");
        int highestRun = 0;
        for (int i = 0; i < files.Count; i++)
        {
            if (GetRiderIndexFromVideoFilename(files[i]) == _riderIndex)
            {
                var run = GetRunIndexFromVideoFilename(files[i]);
                if (run > highestRun)
                {
                    highestRun = run;
                }
            }
        }
        return highestRun + 1;
    }

    /// <summary>
    /// Strips .mp4 and splits on '_'. A saved rider clip such as T_3_red_2_1.mp4 gives five parts:
    /// time, rider number, jersey, run and camera.
    /// </summary>
    public static string[] GetVideoReplayFileInfo(string _fileName)
    {
        _fileName = _fileName.Replace(".mp4", "");
        return _fileName.Split('_');
    }

    public static int GetRiderIndexFromVideoFilename(string _fileName)
    {
        var info = GetVideoReplayFileInfo(_fileName);
        if (info.Length == 5)
        {
            // Rider numbers in file names are 1-based, so T_3_red_2_1 yields index 2.
            return ISString.ParseInt(info[1]) - 1;
        }
        return -1;
    }
    
    public static int GetRunIndexFromVideoFilename(string _fileName)
    {
        var info = GetVideoReplayFileInfo(_fileName);
        if (info.Length == 5)
        {
            // The fourth part is the run, so T_3_red_2_1 yields run 2.
            return ISString.ParseInt(info[3]);
        }
        return -1;
    }

    protected void saveCapture(BSEventMgtHeat _heat, int _riderIndex, string _heatOutput = "")
    {
        // An empty output name falls back to the heat folder built in refreshView.
        if (ISString.IsEmpty(_heatOutput))
        {
            _heatOutput = __heatId;
        }
        
        string path = BSReplayAdminApp.GetInstance().getPathOut();
        string finalDirectory = path + __eventId + "/" + _heatOutput + "/";
        finalDirectory = ISUtils.MakePathSafe(finalDirectory);
        Debug.Log("Making final directory safe: " + finalDirectory);
        ISUtils.CreateDirectory(finalDirectory);

        // Default
        string destination = finalDirectory + __currentCaptureStart.ToString("yyyy-MM-dd-HH-mm-ss") + "_other_" + __camera.ToString() + ".mp4";
        // A negative rider index keeps the _other_ name. That name splits into only three parts,
        // so it is never counted as a rider run.
        if (_riderIndex >= 0)
        {
            // Default jersey color from index
            string riderJersey = "";
            BSEventMgtHeatParticipant part = _heat.getParticipant(_riderIndex);
            if (part != null && !part.isJudgingEmpty())
            {
                // If the participant or its judging is missing, the jersey stays empty. The name
                // then holds an empty part, as in T_3__2_1, and still splits into five parts.
                riderJersey = part.getJudging().getJerseyColor().Replace("jersey_", "");
            }

            // Rider run
            int runIndex = determineRiderNextRun(finalDirectory, _riderIndex);

            destination = finalDirectory + 
                __currentCaptureStart.ToString("yyyy-MM-dd-HH-mm-ss") + "_" + 
                (_riderIndex + 1).ToString() + "_" + 
                riderJersey + "_" + runIndex.ToString() + "_" + 
                __camera.ToString() + ".mp4";
        }

        // Copy
        bool deleteOriginal = BSReplayAdminApp.GetInstance().getDeleteOriginal();
        // Whether the temporary file is removed after copying follows the replay app setting.
        copyVideo(__currentCaptureFilename, destination, deleteOriginal);
    }

    public void copyVideo(string _originalfile, string _destination, bool _deleteOriginal)
    {
        // The copy runs on a new thread, so this method returns before the file is written.
        new Thread(() =>
        {
            ISUtils.CopyFile(_originalfile, _destination, true, _deleteOriginal);
        }).Start();
    }

    protected Dictionary<string, string> getRiders()
    {
        Dictionary<string, string> participants = new Dictionary<string, string>();
        // Keys are rider indexes as strings, matching what stopCapture parses back; values drop
        // the jersey_ prefix.
        for (int i = 0; i < __colors.Length; i++)
        {
            participants.Add(i.ToString(), __colors[i].Replace("jersey_", ""));
        }

        return participants;
    }

    protected string updateHeatStatus(bool _showTitle = true)
    {
        return m_heatStatus.update(getScoring().getHeat(), getScoring().getRoundName(), _showTitle, "");
    }

    public void setCamera(int _camera)
    {
        __camera = _camera;
        // Replaces %v in the localized title with the camera number.
        m_cameraNumber.setTextAndReplace("judge_replay_ctrl_title_camera", _camera, "%v");
    }

    public void initVideoInputs(int _source)
    {
        m_videoInput.init(_source);
    }

    public void displayCanCapture(bool _can)
    {
        // Exactly one of the start and stop buttons is visible: start while idle, stop while
        // capturing.
        m_btnStart.SetActive(_can);
        m_btnStop.SetActive(!_can);
    }

    /// <summary>
    /// Button N captures for rider index N-1.
    /// </summary>
    public void onBtnStart_1()
    {
        startCapture(0);
    }
    public void onBtnStart_2()
    {
        startCapture(1);
    }
    public void onBtnStart_3()
    {
        startCapture(2);
    }
    public void onBtnStart_4()
    {
        startCapture(3);
    }
    public void onBtnStart_5()
    {
        startCapture(4);
    }
    public void onBtnStart_6()
    {
        startCapture(5);
    }
    public void onBtnStart_7()
    {
        startCapture(6);
    }
    public void onBtnStart_8()
    {
        startCapture(7);
    }
    public void onBtnStart_9()
    {
        startCapture(8);
    }
    public void onBtnStart_10()
    {
        startCapture(9);
    }

    public void onBtnStop()
    {
        stopCapture();
    }

    public void startCapture(string _path)
    {
        m_videoInput.startCapture(_path);
    }

    public void setRiderRuns()
    {
        for (int i = 0; i < m_allBtnStart.Length; i++)
        {
            m_allBtnStart[i].setText("Start");
        }
    }

    /// <summary>
    /// Colors beyond the number of buttons are ignored, and buttons beyond the number of colors are
    /// hidden. The text color is derived from the formatted jersey color by BSHeatStatus.
    /// </summary>
    public void setRiderColors(string[] _colors)
    {
        for (int i = 0; i < _colors.Length; i++)
        {
            if (i < m_allBtnStart.Length)
            {
                string color = BSDelegationRules.FormatJerseyColor(_colors[i]);
                m_allBtnStart[i].changeColor(color);
                string textColor = BSHeatStatus.GetTextColorForHeatRiderColor(color);
                m_allBtnStart[i].setTextColor(textColor);
                m_allBtnStart[i].gameObject.SetActive(true);
            }
        }
        for (int i = _colors.Length; i < m_allBtnStart.Length; i++)
        {
            m_allBtnStart[i].gameObject.SetActive(false);
        }
    }
}
