// Stand-in of UnityEngine.UI's Graphic, MaskableGraphic, Text, Image and RawImage (they keep their state; nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // Like Unity, a graphic without its own material hands out the shared default one.
        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (s_DefaultMaterial == null) s_DefaultMaterial = new Material { name = "Default UI Material" };
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] Font m_Font;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }

        // Plain estimate: a wide (CJK) character is fontSize wide, others half of it.
        float CharWidth(char c) { return (c < 0x2E80 ? 0.55f : 1f) * m_FontSize; }

        public virtual float preferredWidth
        {
            get
            {
                // Unlike Unity, which lays text out with the font's glyph metrics, this sums fixed
                // widths per character and ignores the font; for example "abc" at size 14 gives 3
                // * 0.55 * 14 = 23.1.
                float max = 0, line = 0;
                foreach (char c in m_Text)
                {
                    if (c == '\n') { line = 0; continue; }
                    line += CharWidth(c);
                    if (line > max) max = line;
                }
                return max;
            }
        }

        // Lines needed at the current width (wrapping), times the line height.
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 1;
                float line = 0;
                foreach (char c in m_Text)
                {
                    if (c == '\n') { lines++; line = 0; continue; }
                    float w = CharWidth(c);
                    if (width > 0 && line > 0 && line + w > width) { lines++; line = 0; }
                    line += w;
                }
                // The line height is a fixed 1.15 times the font size, where Unity takes the
                // font's own line spacing.
                return lines * m_FontSize * 1.15f;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
    }
}
