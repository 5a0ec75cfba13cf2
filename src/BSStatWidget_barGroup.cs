/*
 * Shows a labelled group of bars, one bar per normalized value. Each bar gets the style at the
 * same position, or no style. Unused bars are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSStatWidget_barGroup : MonoBehaviour
{
    public BSText m_label;
    public BSStatWidget_barLine[] m_bars;

    public void setContent(string _lbl, List<float> _valuesNormalized, List<BSStatUIChartMaterialConfiguration.Style> _styles = null, bool _translateLabel = true)
    {
        m_label.setText(_lbl, _translateLabel);

        // Values beyond the number of bar widgets are ignored. A shorter or null _styles list
        // leaves the remaining bars with Style.none, which keeps their current material.
        for(int i = 0; i < _valuesNormalized.Count; i++)
        {
            if(i < m_bars.Length && m_bars[i] != null)
            {
                BSStatUIChartMaterialConfiguration.Style style = BSStatUIChartMaterialConfiguration.Style.none;
                if(_styles != null && i < _styles.Count)
                {
                    style = _styles[i];
                }

                m_bars[i].setContent(_valuesNormalized[i], style);
                m_bars[i].gameObject.SetActive(true);
            }
        }

        for(int i = _valuesNormalized.Count; i < m_bars.Length; i++)
        {
            if(m_bars[i] != null)
            {
                m_bars[i].gameObject.SetActive(false);
            }
        }
    }
}
