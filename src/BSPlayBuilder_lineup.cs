/*
 * Shows three on/off button pairs for the input level (2 basic, 1 intermediate, 0 advanced), with
 * exactly one level showing its on state. It reports user picks through the callback and lets the
 * builder read the current level.
 */
using UnityEngine;
using System;

public class BSPlayBuilder_lineup : MonoBehaviour
{
    public GameObject m_btnBasicOn;
    public GameObject m_btnBasicOff;
    public GameObject m_btnIntermediateOn;
    public GameObject m_btnIntermediateOff;
    public GameObject m_btnAdvancedOn;
    public GameObject m_btnAdvancedOff;

    protected Action<int> __callback;
    protected int __inputLevel;

    public void show(bool _show)
    {
        gameObject.SetActive(_show);
    }

    public void setHeat(BSEventMgtHeat _heat, Action<int> _callback)
    {
        __callback = _callback;
        
        // A null heat falls back to level 0, and this initial load does not fire the callback.
        int level = (_heat == null) ? 0 : _heat.getBvaldador().getInputLevel();
        setInputLevel(level, false);
}

    public void onBtnLevelBasic()
    {
        setInputLevel(2);
    }

    public void onBtnLevelIntermediate()
    {
        setInputLevel(1);
    }

    public void onBtnLevelAdvanced()
    {
        setInputLevel(0);
    }

    protected void setInputLevel(int _level, bool _sendCallback = true)
    {
        __inputLevel = _level;
        m_btnBasicOff.SetActive(_level != 2);
        m_btnBasicOn.SetActive(_level == 2);
       
        m_btnIntermediateOff.SetActive(_level != 1);
        m_btnIntermediateOn.SetActive(_level == 1);
      
        m_btnAdvancedOff.SetActive(_level != 0);
        m_btnAdvancedOn.SetActive(_level == 0);

        if ((_sendCallback) && (__callback != null))
            __callback(__inputLevel);
    }
 
    public int getInputLevel()
    {
        return __inputLevel;
    }

}
