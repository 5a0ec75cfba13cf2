/*
 * Fills one table row: its label, an optional color swatch, and one cell per value. Cells beyond
 * the values are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSTable_line : MonoBehaviour
{
    public BSImg m_color;
    public BSText m_label;
    public BSTable_lineCell[] m_columns;

    public void setContent(string _label, List<string> _values, bool _translateLabel = false, bool _translateValues = false,
                    List<bool> _toHighlight = null, BSStatUIChartMaterialConfiguration.Style _style = BSStatUIChartMaterialConfiguration.Style.none)
    {
        m_label.setText(_label, _translateLabel);

        if (m_color != null)
        {
            // The swatch's color name is "jersey_" followed by the style name, so Style.red gives
            // "jersey_red". Style.none hides the swatch.
            if (_style != BSStatUIChartMaterialConfiguration.Style.none)
            {
                m_color.setColor("jersey_" + _style);
                m_color.gameObject.SetActive(true);
            }
            else
            {
                m_color.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < _values.Count; i++)
        {
            if (i < m_columns.Length && m_columns[i] != null)
            {
                bool toHighlight = false;
                // When a highlight list is given, it is read at every value index, so it needs at
                // least as many entries as there are values shown.
                if (_toHighlight != null)
                {
                    toHighlight = _toHighlight[i];
                }

                m_columns[i].gameObject.SetActive(true);
                m_columns[i].setValue(_values[i], toHighlight, _translateValues);
            }
        }

        for (int i = _values.Count; i < m_columns.Length; i++)
        {
            if (m_columns[i] != null)
            {
                m_columns[i].gameObject.SetActive(false);
            }
        }
    }

}
