/*
 * Tours view with the same filter buttons and behaviour as the event list view.
 */
using UnityEngine;

public class BSAdminToursView : BSAdminEventsView
{
}
