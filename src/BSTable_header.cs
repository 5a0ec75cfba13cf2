/*
 * Shows one header label per column widget and hides the columns that have no label. Labels beyond
 * the number of columns are dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSTable_header : MonoBehaviour
{
    public BSTable_headerCell[] m_columns;

    public void setContent(List<string> _labels, bool _translate = true)
    {
        for (int i = 0; i < _labels.Count; i++)
        {
            if (i < m_columns.Length && m_columns[i] != null)
            {
                m_columns[i].gameObject.SetActive(true);
                m_columns[i].setLabel(_labels[i], _translate);
            }
        }

        for (int i = _labels.Count; i < m_columns.Length; i++)
        {
            if (m_columns[i] != null)
            {
                m_columns[i].gameObject.SetActive(false);
            }
        }
    }
        
}
