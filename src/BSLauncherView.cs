/*
 * Launcher form view; all of its behaviour comes from the base form view.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSLauncherView : BSAppScreenPageFormView
{

}
