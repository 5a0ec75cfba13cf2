// Stand-in for the Unity engine (UnityEngine.UI): canvas scaler and layout rebuilding. Plain replacement, not the
// engine: no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; } = new Vector2(800f, 600f);
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
