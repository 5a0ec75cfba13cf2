/*
 * Form view for the add-stop screen, adding nothing to its base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSTourDivisionStopAddView:BSAppScreenPageFormView
{
}
