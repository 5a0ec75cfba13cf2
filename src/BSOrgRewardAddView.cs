using UnityEngine;

/// <summary>
/// Page from values
/// </summary>
public class BSOrgRewardAddView : BSAppScreenPageFormView
{
}
