// Stand-in for the Unity engine (UnityEngine.UI): the widgets (Button, Toggle, Slider, Scrollbar, ScrollRect; of
// InputField only its content types). Each holds its state and fires its listeners when its value is set or it is
// clicked.
// Plain replacement, not the engine: nothing is drawn and no input is read.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0 }
        public Mode mode { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // what the engine calls on a click
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Here eventData is ignored, so a click with any mouse button fires onClick; Unity's
            // Button reacts only to the left button.
            if (IsActive() && interactable) onClick.Invoke();
        }

        internal override void ResetCopy() { base.ResetCopy(); onClick = new ButtonClickedEvent(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_isOn;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn
        {
            get { return m_isOn; }
            set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); }
        }

        internal override void ResetCopy() { base.ResetCopy(); onValueChanged = new ToggleEvent(); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float m_value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// Setting minValue or maxValue here leaves the current value as it is, while Unity's
        /// Slider clamps it to the new range again and fires onValueChanged when that changes it.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_value == v) return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }

        internal override void ResetCopy() { base.ResetCopy(); onValueChanged = new SliderEvent(); }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }

        float m_value;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float value
        {
            get { return m_value; }
            set { float v = Mathf.Clamp01(value); if (m_value == v) return; m_value = v; onValueChanged.Invoke(v); }
        }

        internal override void ResetCopy() { base.ResetCopy(); onValueChanged = new ScrollEvent(); }
    }

    public class ScrollRect : UIBehaviour
    {
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float scrollSensitivity { get; set; } = 1f;
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard = 0, IntegerNumber = 2, DecimalNumber = 3, EmailAddress = 6 }
    }
}
