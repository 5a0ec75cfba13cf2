/*
 * Form view for the participant edit screen, adding nothing to its base view.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSParticipantEditView : BSAppScreenPageFormView
{
}
