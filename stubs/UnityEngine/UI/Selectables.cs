// Stand-in for Unity's UnityEngine.UI selectables (own code, not the engine's): Selectable, Button,
// Slider and InputField, keeping their values; Slider clamps its value and reports each change.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value = 0f;
        [SerializeField] RectTransform m_FillRect;
        // Runtime listeners stay with this slider; a clone starts with a fresh event.
        [NonSerialized] SliderEvent m_OnValueChanged = new SliderEvent();

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; } }
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }

        // Clamped between the minimum and maxValue; onValueChanged gets the new value only when it changes.
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
                if (m_Value == v) return;
                m_Value = v;
                if (m_OnValueChanged != null) m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
