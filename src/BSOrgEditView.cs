using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page from values
/// </summary>
public class BSOrgEditView : BSAppScreenPageFormView
{
}
