using UnityEngine.UI;

/// <summary>
/// Toggle whose state the code sets like the other inputs; setting it raises the toggle's
/// onValueChanged as a click does.
/// </summary>
public class ISInputToggle : Toggle
{
    public void setValue(bool _value)
    {
        isOn = _value;
    }
}
