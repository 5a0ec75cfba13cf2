using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Translates the Text of its GameObject from a fixed key, at start and again on every language
/// change (ISUIController.reloadUILocalization calls tr).
/// </summary>
public class ISUITextLocalization : MonoBehaviour
{
    public string m_trCode = "";

    protected void Start()
    {
        tr();
    }

    public void tr()
    {
        Text text = GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(m_trCode))
        {
            text.text = ISLocalization.Localize(m_trCode);
        }
    }
}
