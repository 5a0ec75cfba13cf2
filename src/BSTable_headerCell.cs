/*
 * Sets one header cell's text, translated by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSTable_headerCell : MonoBehaviour
{
    public BSText m_name;

    public void setLabel(string _txt, bool _translate = true)
    {
        m_name.setText(_txt, _translate);
    }
}
