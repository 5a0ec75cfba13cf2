using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Form view for adding or editing users; behaviour comes from the base form view.
/// </summary>
public class BSUserAddView:BSAppScreenPageFormView
{
}
