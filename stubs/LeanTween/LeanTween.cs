// Stand-in for the LeanTween tweening library: colour tweens on UI graphics. Plain replacement, not the library:
// the end colour is applied at once and the completion callback runs as soon as it is set.
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    public LTDescr setOnComplete(Action _onComplete)
    {
        if (_onComplete != null) _onComplete();
        return this;
    }
}

public static class LeanTween
{
    public static LTDescr color(RectTransform _rectTrans, Color _to, float _time)
    {
        Graphic g = _rectTrans != null ? _rectTrans.GetComponent<Graphic>() : null;
        if (g != null) g.color = _to;
        return new LTDescr();
    }
}
