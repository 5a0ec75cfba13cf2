/*
 * Shows one labelled comparison row. Each side has a number and a horizontal bar whose width is
 * its normalized value clamped to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSStatWidget_vsBarLine : MonoBehaviour
{
    public BSText m_label;
    public BSText m_leftValue;
    public RectTransform m_leftProgressBar;
    public BSText m_rightValue;
    public RectTransform m_rightProgressBar;

    public void setContent(string _label, float _valueLeft, float _valueLeftNormalized, float _valueRight, float _valueRightNormalized, BSStatUIChartMaterialConfiguration.Style _style,
                            bool _translate = true, string _overrideValueLeft = "", string _overrideValueRight = "")
    {
        m_label.setText(_label, _translate);

        // A non-empty override text replaces the formatted number. The "0.##" format drops
        // trailing zeros: 4 shows as "4" and 3.5 as "3.5".
        string lVal = ISString.IsEmpty(_overrideValueLeft) ? _valueLeft.ToString("0.##") : _overrideValueLeft;
        m_leftValue.setText(lVal);
        m_leftProgressBar.anchorMax = new Vector2(Mathf.Clamp01(_valueLeftNormalized), 1f);

        string rVal = ISString.IsEmpty(_overrideValueRight) ? _valueRight.ToString("0.##") : _overrideValueRight;
        m_rightValue.setText(rVal);
        m_rightProgressBar.anchorMax = new Vector2(Mathf.Clamp01(_valueRightNormalized), 1f);
    }
}
