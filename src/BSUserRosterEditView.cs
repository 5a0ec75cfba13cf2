/*
 * Form view for the roster edit screen, adding nothing to its base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSUserRosterEditView : BSAppScreenPageFormView
{
}
