/*
 * A single button prefab used for a play, a play group, cancel or possession. Each init stores its
 * own callback and sets label, icon and colour through showContent. onClick invokes the first
 * callback that is set, in the order play, group, cancel, possession.
 */
using System;
using UnityEngine;

public class BSPlayButton : MonoBehaviour
{
    public const string PREFAB_NAME = "scoringwidget_item_playbutton";

    public BSImg m_color;
    public GameObject m_icons;

    public BSTextButton m_btn;
    public RectTransform m_txtTransform;

    protected int __teamIndex;
    protected Action<int, string> __callbackGroup;

    protected BSPlayConfiguration __play;
    protected Action<int, BSPlayConfiguration> __callback;

    protected Action __callbackCancel;
    protected Action<int> __callbackPossession;

    public void init(int _teamIndex, BSPlayConfiguration _play, Action<int, BSPlayConfiguration> _callback)
    {
        __teamIndex = _teamIndex;

        __play = _play;
        __callback = _callback;

        // Next call need also the callback to set
        showContent(_play.getTrCode(), _play.getId());

        m_color.setColor(_play.getColor());
    }

    public void initForGroup(int _teamIndex, BSPlayConfiguration _play, Action<int, string> _callback)
    {
        __teamIndex = _teamIndex;

        __play = _play;
        __callbackGroup = _callback;

        // Next call need also the callback to set
        showContent("common_btn_playgroup_" + _play.getGroup(), _play.getId());

        m_color.setColor(_play.getColor());
    }

    public void initCancel(Action _callback)
    {
        __callbackCancel = _callback;

        // Next call need also the callback to set
        showContent("headjudge_bvaldador_play_builder_btn_cancel", "cancel", true);
    }

    public void initPossession(int _teamIndex, Action<int> _callback)
    {
        __teamIndex = _teamIndex;

        __callbackPossession = _callback;

        // Next call need also the callback to set
        showContent("headjudge_bvaldador_play_builder_btn_possession", "possession", true);
    }

    /// <summary>
    /// If a child of m_icons matches _icon it is shown, and the text's right offset becomes -110 to
    /// leave room for it; otherwise -15. Default colour replaces any colour set earlier.
    /// </summary>
    protected void showContent(string _trCode, string _icon, bool _useDefaultColor = false)
    {
        bool icon = ISUnityUtils.ShowChildWithName(m_icons, _icon);

        m_btn.setText(_trCode);

        if (_useDefaultColor)
        {
            m_color.setColor("btn_outline_new");
        }

        float sideMargin = icon ? -110.0f : -15.0f;
        m_txtTransform.offsetMax = new Vector2(sideMargin, m_txtTransform.offsetMax.y);
    }

    public void onClick()
    {
        if (__callback != null)
        {
            __callback(__teamIndex, __play);
        }
        else if(__callbackGroup != null)
        {
            __callbackGroup(__teamIndex, __play.getGroup());
        }
        else if (__callbackCancel != null)
        {
            __callbackCancel();
        }
        else if (__callbackPossession != null)
        {
            __callbackPossession(__teamIndex);
        }
    }
}
