using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A printable sheet (heat result, heat draw, schedule) held by BSScreenshotMgr. renderContent
/// fills it from the print params and answers how many pages it takes; scrollToPage shows one
/// page before it is captured.
/// </summary>
public abstract class BSScreenshotScreen : MonoBehaviour
{
    public abstract string getId();

    public abstract void renderContent(Dictionary<string, object> _params, Action<int> _callback);

    /// <summary>
    /// A one-page sheet has nothing to scroll.
    /// </summary>
    public virtual void scrollToPage(int _index)
    {
    }
}
