// Stand-in for TMPro.TMP_Text (TextMeshPro): holds its text and settings; no drawing. textInfo
// counts the characters of the text without its rich-text tags, and splits pages at <page> tags.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected int m_pageToDisplay = 1;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected bool m_isRichText = true;
        [System.NonSerialized] TMP_TextInfo m_textInfo;
        [System.NonSerialized] bool m_infoDirty = true;

        public bool havePropertiesChanged { get; set; }

        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value) return;
                m_text = value;
                Changed();
            }
        }

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, bool syncTextInputBox) { text = sourceText; }

        public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
        public int maxVisibleCharacters { get { return m_maxVisibleCharacters; } set { m_maxVisibleCharacters = value; } }
        public int pageToDisplay { get { return m_pageToDisplay; } set { m_pageToDisplay = value; } }
        /// <summary>
        /// enableWordWrapping, like maxVisibleCharacters and pageToDisplay, is only stored here and
        /// nothing in this stub reads it, whereas TextMeshPro uses them when laying out and showing
        /// the text.
        /// </summary>
        public bool enableWordWrapping { get { return m_enableWordWrapping; } set { m_enableWordWrapping = value; } }

        void Changed() { havePropertiesChanged = true; m_infoDirty = true; }

        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_textInfo == null || m_infoDirty) ForceMeshUpdate();
                return m_textInfo;
            }
        }

        /// <summary>
        /// Both arguments are ignored here and the text is always reparsed, even on an inactive
        /// object, which TextMeshPro skips unless ignoreActiveState is true.
        /// </summary>
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            if (m_textInfo == null) m_textInfo = new TMP_TextInfo(this);
            m_textInfo.Parse(m_text ?? "", m_isRichText);
            m_infoDirty = false;
            havePropertiesChanged = false;
        }

        public string GetParsedText() { return textInfo.parsedText; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_Asset : ScriptableObject { }

    public class TMP_FontAsset : TMP_Asset { }

    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196
    }

    public struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    public class TMP_TextInfo
    {
        static readonly Regex Tag = new Regex(@"\G<(/?)(#[0-9a-fA-F]{3,8}|[a-zA-Z][a-zA-Z-]*)(=[^<>]*|\s[^<>]*)?>");
        static readonly string[] TagNames =
        {
            "b", "i", "u", "s", "color", "size", "font", "font-weight", "material", "sprite", "page", "br", "align", "alpha",
            "mark", "sup", "sub", "link", "indent", "line-height", "line-indent", "cspace", "mspace", "nobr", "noparse",
            "pos", "rotate", "smallcaps", "lowercase", "uppercase", "allcaps", "voffset", "width", "margin",
            "margin-left", "margin-right", "style", "gradient", "space", "strikethrough", "underline"
        };

        public TMP_Text textComponent;
        public int characterCount;
        public int pageCount;
        public TMP_PageInfo[] pageInfo = new TMP_PageInfo[16];
        internal string parsedText = "";

        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }

        /// <summary>
        /// Pages begin only at &lt;page&gt; tags here, while TextMeshPro also starts a new page
        /// where text overflows a box set to the Page overflow mode.
        /// </summary>
        internal void Parse(string text, bool rich)
        {
            System.Text.StringBuilder visible = new System.Text.StringBuilder();
            int page = 0;
            bool pageBreak = false, noparse = false;
            pageCount = 0;
            System.Array.Clear(pageInfo, 0, pageInfo.Length);
            int i = 0;
            while (i < text.Length)
            {
                char ch = text[i];
                Match m = rich && ch == '<' ? Tag.Match(text, i) : Match.Empty;
                string name = m.Success ? m.Groups[2].Value.ToLowerInvariant() : null;
                if (m.Success && (noparse ? name == "noparse" && m.Groups[1].Value == "/" : name[0] == '#' || System.Array.IndexOf(TagNames, name) >= 0))
                {
                    i += m.Length;
                    bool closing = m.Groups[1].Value == "/";
                    if (name == "noparse") noparse = !closing;
                    else if (name == "page" && !closing) pageBreak = visible.Length > 0;
                    else if (name == "br" && !closing) Add(visible, '\n', ref page, ref pageBreak);
                    else if (name == "sprite" && !closing) Add(visible, '\u25A1', ref page, ref pageBreak);
                    continue;
                }
                Add(visible, ch, ref page, ref pageBreak);
                i++;
            }
            characterCount = visible.Length;
            parsedText = visible.ToString();
        }

        void Add(System.Text.StringBuilder visible, char ch, ref int page, ref bool pageBreak)
        {
            int index = visible.Length;
            if (pageBreak) { page++; pageBreak = false; }
            if (page >= pageInfo.Length) System.Array.Resize(ref pageInfo, pageInfo.Length * 2);
            if (page >= pageCount)
            {
                pageCount = page + 1;
                pageInfo[page].firstCharacterIndex = index;
            }
            pageInfo[page].lastCharacterIndex = index;
            visible.Append(ch);
        }
    }
}
