// Stand-in of UnityEngine.UI's InputField: keeps the text and shows it on its Text child; typing comes from UnityHost.Type.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds the field's text and shows it on its Text child, masked for Password; number filtering
    /// and onEndEdit happen only when the host types.
    /// </summary>
    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        [SerializeField] TouchScreenKeyboardType m_KeyboardType = TouchScreenKeyboardType.Default;
        [SerializeField] protected string m_Text = "";
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        int m_FocusFrames;

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public ContentType contentType { get { return m_ContentType; } set { m_ContentType = value; } }
        public TouchScreenKeyboardType keyboardType { get { return m_KeyboardType; } set { m_KeyboardType = value; } }

        // Focused from a tap or typing until the frame after it.
        public bool isFocused { get { return m_FocusFrames > 0; } }

        public string text
        {
            get { return m_Text; }
            // Assigned text is stored as given, with no filtering by content type, unlike Unity's
            // setter, which validates characters for non-Standard types.
            set
            {
                string v = value ?? "";
                if (v == m_Text) { UpdateLabel(); return; }
                m_Text = v;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public void ForceLabelUpdate() { UpdateLabel(); }
        public void ActivateInputField() { m_FocusFrames = 2; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) ActivateInputField();
        }

        internal void HostType(string value)
        {
            ActivateInputField();
            text = Typed(value ?? "");
            m_OnEndEdit.Invoke(m_Text);
        }

        // What typing VALUE leaves in a field of this content type: a number field takes digits, a leading '-' and (decimal) one '.'.
        string Typed(string value)
        {
            if (m_ContentType != ContentType.IntegerNumber && m_ContentType != ContentType.DecimalNumber) return value;
            System.Text.StringBuilder kept = new System.Text.StringBuilder();
            foreach (char c in value)
                if ((c >= '0' && c <= '9') || (c == '-' && kept.Length == 0)
                    || (c == '.' && m_ContentType == ContentType.DecimalNumber && kept.ToString().IndexOf('.') < 0)) kept.Append(c);
            return kept.ToString();
        }

        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        protected virtual void LateUpdate() { if (m_FocusFrames > 0) m_FocusFrames--; }
    }
}
