// Stand-in of UnityEngine.UI's Selectable, Button, Toggle, ToggleGroup, Slider and Dropdown (state and events; taps come from UnityHost.Click).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps each control's state and fires its events on clicks or assignments, with no selection,
    /// colour transitions or visuals.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // The editor binds the graphic of the same object when the component is added; done here on first use.
        public Graphic targetGraphic
        {
            get { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image { get { return targetGraphic as Image; } set { m_TargetGraphic = value; } }

        /// <summary>
        /// Only the flag counts here; Unity also returns false when a parent CanvasGroup blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable() { return m_Interactable; }

        /// <summary>
        /// Pointer handlers do nothing here; Unity's select the object and run the state
        /// transitions.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && IsActive()) m_Group.RegisterToggle(this);
                if (m_Group != null && m_IsOn && IsActive()) m_Group.NotifyToggleOn(this, true);
            }
        }

        internal void Set(bool value, bool send)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, send);
                }
            }
            if (send) onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        protected virtual void OnEnable() { if (m_Group != null) m_Group.RegisterToggle(this); }
        protected virtual void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

        // Turning one toggle on turns the others off.
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // Any toggle is accepted here; Unity throws when the toggle is not registered in this
            // group.
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t == toggle || t == null) continue;
                t.Set(false, sendCallback);
            }
        }

        public bool AnyTogglesOn() { return m_Toggles.Exists(t => t != null && t.isOn); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] protected float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
        public virtual float value { get { return Clamp(m_Value); } set { Set(value, true); } }

        float Clamp(float v)
        {
            return m_MinValue <= m_MaxValue ? Mathf.Clamp(v, m_MinValue, m_MaxValue) : Mathf.Clamp(v, m_MaxValue, m_MinValue);
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Clamp(input);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        public class DropdownEvent : UnityEvent<int> { }

        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] Text m_CaptionText;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        DropdownEvent m_OnValueChanged = new DropdownEvent();
        GameObject m_List;

        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }

        public int value
        {
            get { return m_Value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, m_Options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText != null) m_CaptionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : "";
        }

        // A tap opens the list: a child "Dropdown List" with one "Item N" per option; tapping an item chooses it.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_List != null) { Hide(); return; }
            m_List = new GameObject("Dropdown List");
            m_List.transform.SetParent(transform, false);
            for (int i = 0; i < m_Options.Count; i++)
            {
                var item = new GameObject("Item " + i);
                item.transform.SetParent(m_List.transform, false);
                item.AddComponent<Text>().text = m_Options[i].text;
                item.AddComponent<DropdownItem>().Init(this, i);
            }
        }

        public void Hide()
        {
            if (m_List != null) Destroy(m_List);
            m_List = null;
        }

        class DropdownItem : MonoBehaviour, IPointerClickHandler
        {
            Dropdown owner;
            int index;
            public void Init(Dropdown d, int i) { owner = d; index = i; }
            public void OnPointerClick(PointerEventData eventData) { owner.value = index; owner.Hide(); }
        }
    }
}
