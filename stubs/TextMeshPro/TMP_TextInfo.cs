// Stand-in for TMPro.TMP_TextInfo: counts of the characters, words and lines of a text (without its rich-text tags).
using System.Text.RegularExpressions;

namespace TMPro
{
    public class TMP_TextInfo
    {
        internal readonly string text;
        static readonly Regex Tag = new Regex("<[^<>]*>");

        public int characterCount { get; }
        public int spaceCount { get; }
        public int wordCount { get; }
        public int lineCount { get; }
        public int pageCount => 1;
        public TMP_CharacterInfo[] characterInfo { get; }

        public TMP_TextInfo(string text)
        {
            this.text = text ?? "";
            var plain = StripTags(this.text);
            characterCount = plain.Length;
            characterInfo = new TMP_CharacterInfo[plain.Length];
            for (int i = 0; i < plain.Length; i++)
            {
                characterInfo[i] = new TMP_CharacterInfo { character = plain[i], index = i, isVisible = !char.IsWhiteSpace(plain[i]) };
                if (plain[i] == ' ') spaceCount++;
            }
            wordCount = plain.Split(new[] { ' ', '\n', '\t' }, System.StringSplitOptions.RemoveEmptyEntries).Length;
            lineCount = plain.Length == 0 ? 0 : plain.Split('\n').Length;
        }

        internal static string StripTags(string s) => Tag.Replace(s ?? "", "");
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public bool isVisible;
        public int lineNumber;
        public int pageNumber;
    }
}
