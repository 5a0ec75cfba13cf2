/*
 * Form view for adding an action; adds nothing to its base.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSEventActionAddView : BSAppScreenPageFormView
{
}
