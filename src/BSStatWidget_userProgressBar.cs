/*
 * Shows a value as a fraction of a total, as text such as "3 / 8", as a rounded percentage and as
 * a bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSStatWidget_userProgressBar : MonoBehaviour
{
    public BSText m_label;
    public BSText m_pourcentage;
    public BSText m_values;
    public BSStatUIChart_progressBar m_bar;

    public void initContent(string _label, int _value, int _total, BSStatUIChartMaterialConfiguration.Style _style)
    {
        m_label.setText(_label, true);
        m_values.setText(_value.ToString() + " / " + _total.ToString());
        // A zero total gives 0%, which avoids a division by zero. 3 of 8 gives 0.375, which shows
        // as 38%.
        float value = _total == 0 ? 0f : (float)_value / (float)_total;
        m_pourcentage.setText(Mathf.RoundToInt(value * 100f).ToString() + "%");
        m_bar.setData(value, _style, BSStatUIChartMaterialConfiguration.Style.blue);
    }
}
