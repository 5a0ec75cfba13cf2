// Stand-in for the Unity engine (UnityEngine.EventSystems): UIBehaviour, the base of the UI components, and the
// pointer-click event data and handler. Plain replacement, not the engine: no input is read, a click is the host
// or a test calling OnPointerClick.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Start() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 pressPosition { get; }
        public Camera pressEventCamera { get; }
    }
}
