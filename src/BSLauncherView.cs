using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// Has no members of its own; all form behaviour comes from BSAppScreenPageFormView.
/// </summary>
public class BSLauncherView : BSAppScreenPageFormView
{

}
