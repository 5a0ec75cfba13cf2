using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Form view for editing a tour division stop; behaviour comes from the base form view.
/// </summary>
public class BSTourDivisionStopEditView:BSAppScreenPageFormView
{
}
