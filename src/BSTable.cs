/*
 * Fills a fixed set of row widgets and one header row from lists of strings. Rows get an optional
 * highlight list and a color style each, and rows without data are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSTable : MonoBehaviour
{
    public BSTable_header m_header;
    public BSTable_line[] m_lines;

    public void setValues(List<string> _headerLabels, List<string> _linesLabels, List<List<string>> _lines, bool _translateHeader = true,
        bool _translateLineLabels = false, bool _translateValues = false, List<List<bool>> _toHighlight = null,
        List<BSStatUIChartMaterialConfiguration.Style> _styles = null)
    {
        m_header.setContent(_headerLabels, _translateHeader);

        // The number of rows shown is the smaller of the label count and the value-row count, and
        // widgets beyond it are hidden. Data rows beyond the number of widgets are dropped.
        int linesCount = Math.Min(_linesLabels.Count, _lines.Count);
        for (int i = 0; i < linesCount; i++)
        {
            if(i < m_lines.Length && m_lines[i] != null)
            {
                List<bool> toHighlight = null;
                // _toHighlight and _styles are read at every shown row index without a length
                // check. When given, each needs at least as many entries as there are rows shown.
                if(_toHighlight != null)
                {
                    toHighlight = _toHighlight[i];
                }

                BSStatUIChartMaterialConfiguration.Style style = BSStatUIChartMaterialConfiguration.Style.none;
                if(_styles != null)
                {
                    style = _styles[i];
                }

                m_lines[i].gameObject.SetActive(true);
                m_lines[i].setContent(_linesLabels[i], _lines[i], _translateLineLabels, _translateValues, toHighlight, style);
            }
        }

        for (int i = linesCount; i < m_lines.Length; i++)
        {
            if (m_lines[i] != null)
            {
                m_lines[i].gameObject.SetActive(false);
            }
        }    
    }
}
