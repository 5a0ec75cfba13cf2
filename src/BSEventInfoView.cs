/*
 * Empty subclass: the event info page uses only its base view's behavior.
 */
using UnityEngine;
using UnityEngine.UI;


public class BSEventInfoView : BSAppScreenPageListView {

}
