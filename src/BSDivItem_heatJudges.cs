/*
 * Judge sheet for a judged heat, built in m_list as a header followed by one line widget per row.
 * updateContent reads the maximum run count and the run labels, decides whether to swap rows and
 * columns, then updates the header and the score lines. The header and the lines are created once
 * and reused on later updates. When a heat has more participants than runs, rows become
 * participants and columns become runs; otherwise rows are runs and the header lists the
 * participants.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSDivItem_heatJudges : BSDivItem_heatWidgetUpdate
{
    public const string PREFAB_NAME = "div_heat_judges";

    public ISUIVerticalLayout m_list;

    protected List<BSHeatJudgeSheet_line> __lines = new List<BSHeatJudgeSheet_line>();
    protected BSHeatJudgeSheet_header __header;
    protected int __nbRunsMax = -1;
    protected bool __swapRowsColumns;
    protected string[] __labels;

    protected override void updateContent()
    {
        // The header is null only before its first creation, so the size listener is attached
        // once.
        if (__header == null)
        {
            m_list.onSizeChanged += onLayoutSizeChanged;
        }

        __swapRowsColumns = false;
        if (getHeatJudging() != null)
        {
            __nbRunsMax = getHeatJudging().getNbRunsMax();
            __labels = ISUtils.CreateArray(__nbRunsMax, "");
            for(int i=0; i<__nbRunsMax; i++)
            {
                __labels[i] = getHeatJudging().getCategoryNameAndIndexForRun(i);
            }
            // Example: 5 participants and 3 runs swap; 3 participants and 3 runs do not.
            if (getItem().getNbParticipants() > __nbRunsMax)
            {
                __swapRowsColumns = true;
            }
        }

        initHeader();

        // Needs judging data; with no judging heat it is skipped like the block above.
        if (getHeatJudging() != null)
        {
            int nbJudges = getHeatJudging().getNbJudges();
            initScores(nbJudges);
        }
    }

    public void onLayoutSizeChanged(float _newHeight)
    {
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _newHeight);
        callSizeChanged(_newHeight);
    }

    protected void initHeader()
    {
        // The header prefab, plain or _swap, is chosen when the header is first created.
        if (__header == null)
        {
            string suffix = (__swapRowsColumns) ? "_swap" : "";
            GameObject newScore = ISUIController.Instance.createGameObject("heat_judgesheet_header" + suffix, ISUIController.PrefabType.Widget, m_list.gameObject);
            if (newScore != null)
            {
                m_list.addItem(newScore.GetComponent<RectTransform>(), true, ISUIListItem.Type.item, "");
                __header = newScore.GetComponent<BSHeatJudgeSheet_header>();
            }
        }

        if (__header != null)
        {
            if (__swapRowsColumns)
            {
                __header.updateRuns(__labels);
            }
            else
            {
                __header.updateParticipants(getItem().getParticipants(false));
            }
        }
    }

    /// <summary>
    /// Swapped: one line per participant, each showing up to __nbRunsMax runs. Not swapped: one
    /// line per run list, drawn together with the heat's interferences.
    /// </summary>
    protected void initScores(int _nbJudges)
    {
        if (__swapRowsColumns)
        {
            List<BSEventMgtHeatParticipant> participants = getItem().getParticipants(false);
            for (int i = 0; i < participants.Count; i++)
            {
                initParticipantScoresAt(i, participants[i], _nbJudges);
            }
        }
        else
        {
            List<List<BSEventMgtHeatRun>> runLists = getHeatJudging().getAllRuns(false, false);
            Dictionary<string, BSEventMgtHeatInterference> interferences = getHeatJudging().getAllInterferences();
            for (int i = 0; i < runLists.Count; i++)
            {
                initScoresAt(i, runLists[i], interferences, _nbJudges);
            }
        }
    }

    protected void initScoresAt(int _index, List<BSEventMgtHeatRun> _runs, Dictionary<string, BSEventMgtHeatInterference> _interferences, int _nbJudges)
    {
        // initLine creates a line only for a new index; if creation fails, the index check below
        // skips the update instead of throwing.
        initLine(_index);

        if (_index < __lines.Count)
        {
            string label = "";
            // A run list beyond the number of labels gets an empty label.
            if (_index < __labels.Length)
            {
                label = __labels[_index];
            }
            __lines[_index].updateRuns(_index, _runs, _interferences, _nbJudges, label);
        }
    }

    protected void initParticipantScoresAt(int _index, BSEventMgtHeatParticipant _participant, int _nbJudges)
    {
        initLine(_index);

        if (_index < __lines.Count)
        {
            __lines[_index].updateParticipantRuns(_participant, __nbRunsMax, _nbJudges);
        }
    }

    /// <summary>
    /// Adds at most one line per call, at the end of __lines, so callers must go through indexes in
    /// order from 0 for __lines[_index] to match its row.
    /// </summary>
    protected void initLine(int _index)
    {
        if (_index >= __lines.Count)
        {
            string suffix = (__swapRowsColumns) ? "_swap" : "";
            GameObject newScore = ISUIController.Instance.createGameObject("heat_judgesheet_line" + suffix, ISUIController.PrefabType.Widget, m_list.gameObject);
            if (newScore != null)
            {
                m_list.addItem(newScore.GetComponent<RectTransform>(), true, ISUIListItem.Type.item, "");
                __lines.Add(newScore.GetComponent<BSHeatJudgeSheet_line>());
            }
        }
    }

}
