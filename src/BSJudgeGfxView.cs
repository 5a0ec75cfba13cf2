/*
 * Admin view for the judge GFX page. It wires the GFX manager to the screen list and starts and
 * stops it. Each frame while started, it copies the manager's event, heat, screen and asset state
 * into status texts. setStatus updates the buttons and clears the UI only when the manager accepts
 * the change.
 */
using System;
using UnityEngine;

public class BSJudgeGfxView : BSOrganizerAppJudgingActionPageView
{
    public BSGfxMgr m_gfxMgr;
    public BSGfxScreenCtrl m_gfxScreens;
    public GameObject m_btnStart;
    public GameObject m_btnStop;
    public ISInputText m_inputEvent;

    public BSTextButton m_assetsBtn;
    public BSText m_assetsStatus; //.9/10: all assets downloaded !
    public BSText m_statusEvent;
    public BSText m_statusHeat;
    public BSText m_screensAreaSize;
    public RectTransform m_screensArea;

    protected BSJudgeGfxController getCtrl()
    {
        return __ctrl as BSJudgeGfxController;
    }

    public void setConfiguration(float _refresh, Color _green, string _eventId, ISAWS _aws)
    {
        // The AWS client reaches the manager before its configuration, and the screen list gets
        // the manager only after it is configured.
        m_inputEvent.setValue(_eventId, false);
        getGfxMgr().setAWS(_aws);
        getGfxMgr().setConfiguration(_refresh, _green, _eventId, m_gfxScreens.templateHasChanged);
        m_gfxScreens.setGfxMgr(m_gfxMgr);
        clearUI();
    }

    public void clearUI()
    {
        // Also runs on every accepted switch to stopped.
        m_gfxScreens.clearList();
        m_assetsArea.SetActive(false);
        m_statusEvent.empty();
        m_statusHeat.empty();
    }

    public void setStatusEvent(string _txt, bool _translate = true)
    {
        m_statusEvent.setText(_txt, _translate);
    }

    public void setStatusHeat(string _heatName)
    {
        // A null or empty heat name shows the no-heat text; otherwise the name is substituted into
        // the active-heat text.
        if (ISString.IsEmpty(_heatName))
        {
            m_statusHeat.setText("judge_gfx_status_heat_none");
            return;
        }
        m_statusHeat.setTextAndReplace("judge_gfx_status_heat_active", _heatName);
    }
    public GameObject m_assetsArea;
    public void setAssetsStatus(bool _isDownloading, int _nbAssetsMissing, int _nbAssetsTotal)
    {
        // While downloading, counts are not clamped. A positive total picks the progress key and
        // anything else the preparation key, which is what the -1 values from onBtnDownloadAssets
        // select.
        if (_isDownloading)
        {
            m_assetsBtn.gameObject.SetActive(false);
            string txtStatus = ISLocalization.LocalizeAndReplace(_nbAssetsTotal > 0 ? "judge_gfx_assets_download_status" : "judge_gfx_assets_download_prep", _nbAssetsTotal).Replace("%m",_nbAssetsMissing.ToString());

            m_assetsStatus.setText(txtStatus, false);
            return;
        }

        if(_nbAssetsMissing < 0)
        {
            _nbAssetsMissing = 0;
        }
        if (_nbAssetsTotal < 0)
        {
            _nbAssetsTotal = 0;
        }

        string locSId = "";

        // Negative counts were raised to zero above. For example, 0 missing of 10 picks the plural
        // good key, 0 of 1 the singular one, and 3 missing the plural missing key. The total fills
        // the localized placeholder and %m takes the missing count.
        if (_nbAssetsMissing == 0)
        {
            locSId = _nbAssetsTotal > 1 ? "judge_gfx_assets_good_multi" : "judge_gfx_assets_good";
        }
        else
        {
            locSId = _nbAssetsMissing > 1 ? "judge_gfx_assets_missing_multi" : "judge_gfx_assets_missing";
        }

        string txtStatus2 = ISLocalization.LocalizeAndReplace(locSId, _nbAssetsTotal).Replace("%m", _nbAssetsMissing.ToString());
   
        m_assetsStatus.setText(txtStatus2, false);

        // The download button appears only when there is at least one asset to download.
        m_assetsBtn.gameObject.SetActive(_nbAssetsTotal > 0);

        m_assetsArea.SetActive(true);
    }

    public string getEventId()
    {
        return m_inputEvent.getValue();
    }

    public void setEventId(string _id)
    {
        getGfxMgr().setEventId(_id);
    }

    public void onBtnDownloadAssets()
    {
        setAssetsStatus(true, -1, -1);
        getGfxMgr().downloadAllAssets();
    }

    protected override void Update()
    {
        // The size label and shortcut check update every frame, while the status texts update only
        // when the manager is started.
        refreshScreenAreaSize();
        m_gfxScreens.checkShortcut();

        BSGfxMgr.AdminState status = getGfxMgr().getStatus();
        if (status == BSGfxMgr.AdminState.started)
        {
            // Loading takes precedence; once loading ends, the model result picks the ok or error
            // text.
            string msgEvent = "judge_gfx_status_event_loading";
            if (!getGfxMgr().isLoading())
            {
                msgEvent = getGfxMgr().isModelGood() ? "judge_gfx_status_event_ok" : "judge_gfx_status_event_error";
            }

            setStatusEvent(msgEvent);
            m_gfxScreens.refreshScreenStatus();
            setStatusHeat(getGfxMgr().getActiveHeatName());


            bool downAssets = getGfxMgr().isDownloadingAssets();
            int totalAssets = getGfxMgr().getNbAssetsToDownload();
            int nbMissing = getGfxMgr().getNbAssetsMissing();

            setAssetsStatus(downAssets, nbMissing, totalAssets);
        }
    }

    public void onPointerEnterScreen()
	{
		Cursor.visible = false;
	}

	public void onPointerExitScreen()
	{
		Cursor.visible = true;
	}

	protected void refreshScreenAreaSize()
	{
        if(m_screensAreaSize == null)
        {
            return;
        }

        // Sizes are truncated to integers, so a 1280.6 by 720 rect reads "1280x720", with any
        // aspect text from ISUtils appended in parentheses. Without m_screensArea the label is
        // emptied.
        string txt = "";

		if (m_screensArea != null)
		{
            int w = (int)m_screensArea.rect.width;
            int h = (int)m_screensArea.rect.height;
            txt = w.ToString() + "x" + h.ToString();

            string sAspect = ISUtils.AspectRatio(w, h);

            if (!ISString.IsEmpty(sAspect))
			{
                txt += " (" + sAspect + ")";
			}
		}

        
        m_screensAreaSize.setText(txt, false);
	}

    public void setStatus(BSGfxMgr.AdminState _status)
    {
        if (getGfxMgr().setStatus(_status))
        {
            refreshStatus(_status);
            if (_status == BSGfxMgr.AdminState.stopped)
            {
                clearUI();
            }
        }
    }

    public void onBtnStart()
    {
        // The typed event id is saved through the controller and pushed to the manager before
        // starting, so the manager starts on the current input.
        string sEvent = getEventId();
        getCtrl().saveEventId(sEvent);

        getGfxMgr().setEventId(sEvent);


        setStatus(BSGfxMgr.AdminState.started);
    }

    public void onBtnStop()
    {
        m_gfxScreens.onBtnHide();
        setStatus(BSGfxMgr.AdminState.stopped);
    }

    public void refreshStatus(BSGfxMgr.AdminState _status)
    {
        m_btnStart.SetActive(_status == BSGfxMgr.AdminState.stopped);
        m_btnStop.SetActive(_status == BSGfxMgr.AdminState.started);
    }

    public BSGfxMgr getGfxMgr()
    {
        return m_gfxMgr;
    }
}

/// <summary>
/// List row for one GFX screen. setItem stores the screen, sets the status icon and builds the name
/// and description texts.
/// </summary>
public class BSListItem_gfxScreen : BSListItem
{
    public override void setItem<T>(T _object)
    {
        base.setItem<T>(_object);

        __item = _object as BSGfxScreen;

        updateStatus();

        initName();
    }

    public const string PREFAB_NAME = "list_item_gfx_screen";
    protected BSGfxScreen __item;

    public BSImgStatus m_status;
    public BSText m_name;
    public BSText m_description;

    protected void initName()
    {
        if (__item == null)
        {
            m_name.empty();
            m_description.empty();
            return;
        }

        string strShortcut = "";
        if (__item.m_shortcut != KeyCode.None)
        {
            // The prefix drops "Keypad" from the key name, so KeyCode.Keypad3 shows "[3] " while
            // KeyCode.F2 shows "[F2] ".
            strShortcut = "[" + __item.m_shortcut.ToString().Replace("Keypad", "") + "] ";
        }

        string customName = __item.m_name;
        if (ISString.IsEmpty(customName))
        {
            // Without a custom name, the key is built from the screen id; a custom name is itself
            // localized as a key.
            customName = ISLocalization.Localize("judge_gfx_screen_name_" + __item.m_id.ToString());
        }
        else
        {
            customName = ISLocalization.Localize(customName);
        }

        m_name.setText(strShortcut+customName, false);

        string customDescription = __item.m_description;
        if (ISString.IsEmpty(customDescription))
        {
            // The default description is the localized layout, plus the heat variation joined by "
            // - " when the variation is not none.
            customDescription = ISLocalization.Localize("judge_gfx_screen_layout_"+__item.m_layout.ToString());

            if(__item.m_variation != BSGfxScreen.Heat.none)
            {
                customDescription += " - " + ISLocalization.Localize("judge_gfx_screen_heat_" + __item.m_variation.ToString());
            }
        }
        else
        {
            customDescription = ISLocalization.Localize(customDescription);
        }

        m_description.setText(customDescription,false);

    }

    public void updateStatus()
    {
        int status = 0;
        if(__item != null)
        {
            // Visible screens get status 2, and hidden or missing screens get 0.
            status = __item.isVisible() ? 2 : 0;
        }

        m_status.setStatus(status);
    }

    public BSGfxScreen getScreen()
    {
        return __item;
    }

    public override string getId()
    {
        if(__item == null)
        {
            // The id is the screen's index as text, or empty when there is no screen.
            return "";
        }
        return __item.getIndex().ToString();
    }

    public override BSObject getItem()
    {
        return null;
    }
}
