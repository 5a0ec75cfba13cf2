/*
 * Event edit view reusing the event add view's form unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSEventEditView : BSEventAddView
{
}
