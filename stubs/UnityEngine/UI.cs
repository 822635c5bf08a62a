// Stand-in for the Unity engine (UnityEngine.UI): Text, Image, Button, Toggle, ToggleGroup, ScrollRect and InputField as plain state.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        // A plain measure: half the font size a character, the font size a line.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in text.Split('\n'))
                    longest = Math.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }

        public float preferredHeight { get { return text.Split('\n').Length * fontSize; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // A new value raises onValueChanged. In a group (on an active object) turning one on turns
        // the others off, and the last one on stays on.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                bool inGroup = m_Group != null && gameObject.activeInHierarchy;
                if (inGroup && !value && !m_Group.AnyOtherOn(this))
                    value = true;
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (inGroup && value)
                    m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (m_Group != null && m_IsOn && gameObject.activeInHierarchy)
                    m_Group.NotifyToggleOn(this);
            }
        }
    }

    // Its members are the toggles on active objects whose group is this one.
    public class ToggleGroup : Behaviour
    {
        internal bool AnyOtherOn(Toggle toggle)
        {
            foreach (Toggle t in UnityHost.ActiveComponents<Toggle>())
                if (t.group == this && t != toggle && t.isOn)
                    return true;
            return false;
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in new System.Collections.Generic.List<Toggle>(UnityHost.ActiveComponents<Toggle>()))
                if (t.group == this && t != toggle)
                    t.isOn = false;
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}
