/*
 * List item showing a heat interference: the rider's color, a priority or normal icon, and the
 * wave info. When present, it also shows the other rider's wave and color, plus a status text for
 * a judge index. initContent stores the interference before refreshing the background, because the
 * background reads its validated state; setSelected repaints on each selection change.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/**
* A list item displaying an interference
**/
public class BSListItem_interference : BSListItem
{
    public const string PREFAB_NAME = "list_item_interference";
    public BSImg m_color;
    public GameObject m_icon;
    public BSText m_wave;
    public GameObject m_other;
    public BSImg m_otherColor;
    public BSText m_otherWave;
    public BSText m_status;
    protected BSEventMgtHeatInterference __item;
    protected bool __isSelected;
    //overrided
    public override void setItem<T>(T _object)
    {
    }
    public override bool setSelected(BSObject _object)
    {
        this.__isSelected = (this.getItem() == _object);
        refreshBackground();
        return this.__isSelected;
    }
    protected void refreshBackground()
    {
        // Selection wins over validation; a row that is neither shows the waiting color.
        string color = "judge_cell_waiting";
        if (this.__isSelected)
        {
            color = "judge_cell_ready";
        }
        else if (this.__item.isValidated())
        {
            color = "judge_cell_validated";
        }
        this.m_background.setColor(color);
    }
    public void initContent(BSEventMgtHeatMgrScoring_judging _heat, BSEventMgtHeatInterference _interference, int _judgeIndex = -1)
    {
        this.__item = _interference;
        refreshBackground();
        string color = _heat.getRashguardColorAt(_interference.getRiderIndex());
        this.m_color.setColor(color);
        // Only the child of m_icon with the matching name is shown.
        ISUnityUtils.ShowChildWithName(this.m_icon, ( _interference.isPriority() ? "interference_priority" : "interference_normal"));
        this.m_wave.setText(_interference.getWaveInfo(), false);
        // getWaveInfo(true) gives the other rider's wave; an empty result hides the whole m_other
        // block.
        string otherInfo = _interference.getWaveInfo(true);
        if (!String.IsNullOrEmpty(otherInfo))
        {
            this.m_other.SetActive(true);
            this.m_otherWave.setText(otherInfo, false);
            // The color variable is reused for the other rider's index.
            color = _heat.getRashguardColorAt(_interference.getRiderIndex(true));
            this.m_otherColor.setColor(color);
        }
        else
        {
            this.m_other.SetActive(false);
        }
        // The judge index defaults to -1 and is passed unchanged.
        this.m_status.setText(_interference.getStatusToString(_judgeIndex), false);
    }
    public override BSObject getItem()
    {
        return this.__item;
    }
}
