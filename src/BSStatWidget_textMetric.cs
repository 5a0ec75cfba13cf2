/*
 * Shows a label and its value text. Only the label can be translated.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSStatWidget_textMetric : MonoBehaviour
{
    public BSText m_label;
    public BSText m_value;

    public void setContent(string _label, string _value, bool _translate = true)
    {
        m_label.setText(_label, _translate);
        m_value.setText(_value);
    }
}
