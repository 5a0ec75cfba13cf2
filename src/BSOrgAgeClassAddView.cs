using UnityEngine;

/// <summary>
/// Page from values
/// </summary>
public class BSOrgAgeClassAddView : BSAppScreenPageFormView
{
}
