/*
 * Table row-header widget holding one text label. updateContent sets the label and translates it
 * as a key unless _translate is false.
 */
using UnityEngine;

public class BSStatItem_tableRowHeader : MonoBehaviour
{
    public const string PREFAB_NAME = "stat_table_row_header";
    public BSText m_name; 

    //===============================================================================================
    public void updateContent(string _lbl, bool _translate = true)
    {
        m_name.setText(_lbl, _translate);
    }

    //===============================================================================================
    public void onBtnClick()
    {
        Debug.LogError("CLick!");
    }
}
