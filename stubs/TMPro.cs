// Stand-in for Unity's TextMeshPro: text components whose bounds are sized from their text. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, Midline }

    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public const float CharWidth = 0.5f;
        public const float LineHeight = 1.2f;
        private string m_szText = "";
        public float fontSize = 1f;
        public TextAlignmentOptions alignment;

        public string text { get => m_szText; set => m_szText = value ?? ""; }
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }

        // Sized from the text: the longest line's characters by the line count, at the font size
        public Bounds textBounds
        {
            get
            {
                string[] lines = StripTags(m_szText).Split('\n');
                int nWidest = 0;
                foreach (string l in lines) nWidest = Mathf.Max(nWidest, l.Length);
                Vector3 size = new Vector3(nWidest * CharWidth * fontSize, (m_szText.Length == 0 ? 0 : lines.Length) * LineHeight * fontSize, 0);
                return new Bounds(Vector3.zero, size);
            }
        }

        private static string StripTags(string s) => System.Text.RegularExpressions.Regex.Replace(s, "<[^>]*>", "");
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder;
    }
}
