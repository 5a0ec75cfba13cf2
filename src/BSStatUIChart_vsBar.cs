/*
 * Compares two users line by line, with mirrored left and right bars, one line per radar label,
 * and each user's name at the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSStatUIChart_vsBar : BSStatUIChart
{
    public const string VIEW_TYPE = "vsbar";
    public BSText m_labelLeft;
    public BSText m_labelRight;
    public BSStatWidget_vsBarLine[] m_lines;

    public override string getType()
    {
        return VIEW_TYPE;
    }

    protected void hideAll()
    {
        m_labelLeft.empty();
        m_labelRight.empty();

        for(int i = 0; i < m_lines.Length; i++)
        {
            m_lines[i].gameObject.SetActive(false);
        }
    }

    protected override void initContent()
    {
        // Everything is cleared and hidden first, so data with fewer than two ids leaves a blank
        // chart instead of stale lines.
        hideAll();
        
        BSStatsChartData_radar data = __data as BSStatsChartData_radar;

        List<string> userNames = data.getUserIds();
        if (userNames.Count < 2)
        {
            return;
        }

        // An id starting with "lbl:" is shown as literal translated text. Any other id is looked
        // up as a user's name.
        if (userNames[0].StartsWith("lbl:"))
        {
            m_labelLeft.setText(userNames[0].Replace("lbl:", ""), true);
        }
        else
        {
            m_labelLeft.setText(BSApp.GetObjectName("user:" + userNames[0]));
        }

        if (userNames[1].StartsWith("lbl:"))
        {
            m_labelRight.setText(userNames[1].Replace("lbl:", ""), true);
        }
        else
        {
            m_labelRight.setText(BSApp.GetObjectName("user:" + userNames[1]));
        }

        List<string> labels = data.getLabels();
        // Both lists are indexed by user and then by label, with user 0 on the left. The first
        // list supplies the numbers shown, and the second supplies the bar lengths passed to each
        // line.
        List<List<float>> valuesLeft = data.getValues(false);
        List<List<float>> valuesRight = data.getValues(true);
        BSStatUIChartMaterialConfiguration.Style[] multiStyles = BSStatsPageFactory.GetStylesMulti();

        for (int i = 0; i < labels.Count; i++)
        {
            // Labels beyond the number of line widgets are dropped. Each line takes its style from
            // the multi-style list at the same index, so that list needs an entry for every line
            // shown.
            if (i < m_lines.Length && m_lines[i] != null)
            {
                m_lines[i].setContent(labels[i], valuesLeft[0][i], valuesRight[0][i], valuesLeft[1][i], valuesRight[1][i], multiStyles[i], true,
                            data.getValueLbl(0, i), data.getValueLbl(1, i));
                m_lines[i].gameObject.SetActive(true);
            }
        }
    }

}
