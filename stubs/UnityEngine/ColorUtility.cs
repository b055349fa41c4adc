// Stand-in for UnityEngine.ColorUtility: HTML colour strings, converted for real.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        static readonly Dictionary<string, string> Named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["red"] = "FF0000FF", ["cyan"] = "00FFFFFF", ["blue"] = "0000FFFF", ["darkblue"] = "0000A0FF", ["lightblue"] = "ADD8E6FF",
            ["purple"] = "800080FF", ["yellow"] = "FFFF00FF", ["lime"] = "00FF00FF", ["fuchsia"] = "FF00FFFF", ["white"] = "FFFFFFFF",
            ["silver"] = "C0C0C0FF", ["grey"] = "808080FF", ["gray"] = "808080FF", ["black"] = "000000FF", ["orange"] = "FFA500FF",
            ["brown"] = "A52A2AFF", ["maroon"] = "800000FF", ["green"] = "008000FF", ["olive"] = "808000FF", ["navy"] = "000080FF",
            ["teal"] = "008080FF", ["aqua"] = "00FFFFFF", ["magenta"] = "FF00FFFF",
        };

        public static string ToHtmlStringRGB(Color color) { Color32 c = color; return $"{c.r:X2}{c.g:X2}{c.b:X2}"; }
        public static string ToHtmlStringRGBA(Color color) { Color32 c = color; return $"{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}"; }

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(1, 1, 1, 1);
            if (string.IsNullOrEmpty(htmlString)) return false;
            string hex;
            if (htmlString[0] == '#')
            {
                hex = htmlString.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                {
                    var expanded = "";
                    foreach (var ch in hex) expanded += new string(ch, 2);
                    hex = expanded;
                }
                if (hex.Length == 6) hex += "FF";
                if (hex.Length != 8) return false;
            }
            else if (!Named.TryGetValue(htmlString, out hex)) return false;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return false;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
    }
}
