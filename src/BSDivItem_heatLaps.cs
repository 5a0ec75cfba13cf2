/*
 * Lap sheet for a timed heat: a column of rider name cells in m_riderNames beside one lap line per
 * lap in m_riderLaps. updateContent takes the heat's result order and updates the names, then the
 * laps, reusing existing cells and lines and rebuilding a layout only when it now needs fewer
 * entries. The first name cell is a blank header slot, so rider i sits in cell i + 1 and gets
 * chart colour i.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSDivItem_heatLaps : BSDivItem_heatWidgetUpdate
{
    public const string PREFAB_NAME = "div_heat_laps";

    public ISUIVerticalLayout m_riderNames;
    public ISUIVerticalLayout m_riderLaps;

    protected List<BSHeatJudgeSheet_headerCell> __riderNames = new List<BSHeatJudgeSheet_headerCell>();
    protected List<BSHeatLapSheet_line> __riderLaps = new List<BSHeatLapSheet_line>();
    protected bool __isInit;

    protected override void updateContent()
    {
        // The size listener is attached on the first update only; the height of the name column
        // drives this block's height.
        if (! __isInit)
        {
            __isInit = true;
            m_riderNames.onSizeChanged += onLayoutSizeChanged;
        }

        List<BSEventMgtHeatParticipant> participants = getItem().getResult();
        initHeader(participants);
        initLaps(participants);
    }

    public void onLayoutSizeChanged(float _newHeight)
    {
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _newHeight);
        callSizeChanged(_newHeight);
    }

    //-------------------------------------------------------

    protected void initHeader(List<BSEventMgtHeatParticipant> _participants)
    {
        // The name list holds the participants plus the blank cell, so it is rebuilt only when
        // participants fall below cells minus one; for example, 4 cells hold 3 riders, and 2
        // riders trigger a rebuild.
        if (_participants.Count < __riderNames.Count - 1)
        {
            m_riderNames.emptyLayout();
            __riderNames.Clear();
        }

        // The blank cell is created whenever the list is empty, that is, on the first update or
        // after a rebuild.
        if (__riderNames.Count == 0)
        {
            initParticipantName(0, null);
        }
        for (int i=0; i<_participants.Count; i++)
        {
            initParticipantName(i + 1, _participants[i]);
        }
    }

    protected void initParticipantName(int _index, BSEventMgtHeatParticipant _participant)
    {
        BSHeatJudgeSheet_headerCell nc = null;
        if (_index >= __riderNames.Count)
        {
            nc = addParticipantName();
        }
        else
        {
            nc = __riderNames[_index];
        }

        string color = "";
        if (_participant != null)
        {
            nc.updateContent(_participant);
            // The colour index is _index - 1 because cell 0 is the blank one; the blank cell keeps
            // an empty colour name, which hides its swatch.
            color = BSStatUIChartMaterialConfiguration.GetColorNameAt(_index - 1);
        }
        else
        {
            nc.setLabel("");
        }
        nc.showColor(!ISString.IsEmpty(color), color);
    }

    protected BSHeatJudgeSheet_headerCell addParticipantName()
    {
        GameObject newScore = ISUIController.Instance.createGameObject("heat_judgesheet_header_cell_vert", ISUIController.PrefabType.Widget, m_riderNames.gameObject);
        if (newScore != null)
        {
            BSHeatJudgeSheet_headerCell newScorec = newScore.GetComponent<BSHeatJudgeSheet_headerCell>();
            if (newScorec != null)
            {
                m_riderNames.addItem(newScore, true, ISUIListItem.Type.item, "");
                __riderNames.Add(newScorec);
                return newScorec;
            }
        }
        return null;
    }

    //-------------------------------------------------------

    protected void initLaps(List<BSEventMgtHeatParticipant> _participants)
    {
        List<List<BSRaceParticipantLap>> allLaps = new List<List<BSRaceParticipantLap>>();
        int lapIndex = 0;
        // Lap numbers are requested from 1 upward until the timing data reports through ok that
        // the number has no lap, so allLaps holds one entry per available lap number.
        while (true)
        {
            bool ok = false;
            List<BSRaceParticipantLap> lapParticipants = getHeatTiming().getParticipantsLapsAt(lapIndex+1, _participants, ref ok);
            if (! ok)
            {
                break;
            }
            allLaps.Add(lapParticipants);
            lapIndex++;
        }
        // Fewer laps than existing lines empties both the layout and the list so that no stale
        // lines remain; otherwise the existing lines are reused.
        if (allLaps.Count < __riderLaps.Count)
        {
            m_riderLaps.emptyLayout();
            __riderLaps.Clear();
        }

        for (int i = 0; i < allLaps.Count; i++)
        {
            initLapsAt(i, allLaps[i]);
        }
    }

    protected void initLapsAt(int _index, List<BSRaceParticipantLap> _laps)
    {
        BSHeatLapSheet_line ll = null;
        // New lines are appended in index order, which matches the loop from 0 in initLaps.
        if (_index >= __riderLaps.Count)
        {
            ll = addLapsLine();
        }
        else
        {
            ll = __riderLaps[_index];
        }

        ll.updateContent(_index, _laps);
    }

    protected BSHeatLapSheet_line addLapsLine()
    {
        GameObject newScore = ISUIController.Instance.createGameObject("heat_lapsheet_line", ISUIController.PrefabType.Widget, m_riderLaps.gameObject);
        if (newScore != null)
        {
            BSHeatLapSheet_line newScorec = newScore.GetComponent<BSHeatLapSheet_line>();
            if (newScorec != null)
            {
                m_riderLaps.addItem(newScore, true, ISUIListItem.Type.item, "");
                __riderLaps.Add(newScorec);
                return newScorec;
            }
        }
        return null;
    }
}
