// Stand-in for I2.Loc.LanguageSourceData, LanguageData and TermData: one source of languages and terms,
// read from a CSV file in I2's own export layout: "Key,Type,Desc,English [en],German [de],...", one term a row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public class LanguageData
    {
        public string Name;
        public string Code;
    }

    public class TermData
    {
        public string Term;
        public string Description;
        public string[] Languages;
    }

    public class LanguageSourceData
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        public List<TermData> mTerms = new List<TermData>();
        public Dictionary<string, TermData> mDictionary = new Dictionary<string, TermData>(StringComparer.Ordinal);

        /// <summary>
        /// This matches only the whole language name, ignoring case. Unlike I2's version, this stub
        /// takes no option to drop the region or to skip disabled languages.
        /// </summary>
        public int GetLanguageIndex(string language)
        {
            for (int i = 0; i < mLanguages.Count; i++)
                if (string.Equals(mLanguages[i].Name, language, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        public TermData GetTermData(string term)
        {
            if (term == null) return null;
            mDictionary.TryGetValue(term, out var data);
            return data;
        }

        /// <summary>The term's text in the language; an empty cell falls back to the first language that has text.</summary>
        public bool TryGetTranslation(string term, string language, out string translation)
        {
            translation = null;
            var data = GetTermData(term);
            if (data == null) return false;
            int index = GetLanguageIndex(language);
            if (index >= 0 && index < data.Languages.Length && !string.IsNullOrEmpty(data.Languages[index]))
            {
                translation = data.Languages[index];
                return true;
            }
            foreach (var text in data.Languages)
                if (!string.IsNullOrEmpty(text)) { translation = text; return true; }
            return false;
        }

        /// <summary>Reads a source from CSV text. Header cells after Key, Type and Desc name the languages ("English [en]").</summary>
        public static LanguageSourceData FromCsv(string csv)
        {
            var source = new LanguageSourceData();
            var rows = ParseCsv(csv);
            if (rows.Count == 0) return source;
            var header = rows[0];
            const int firstLanguageColumn = 3;
            for (int c = firstLanguageColumn; c < header.Count; c++)
            {
                string cell = header[c].Trim(), name = cell, code = "";
                int open = cell.LastIndexOf('[');
                if (open > 0 && cell.EndsWith("]"))
                {
                    name = cell.Substring(0, open).Trim();
                    code = cell.Substring(open + 1, cell.Length - open - 2).Trim();
                }
                source.mLanguages.Add(new LanguageData { Name = name, Code = code });
            }
            for (int r = 1; r < rows.Count; r++)
            {
                var row = rows[r];
                if (row.Count == 0 || string.IsNullOrWhiteSpace(row[0])) continue;
                var term = new TermData
                {
                    Term = row[0].Trim(),
                    Description = row.Count > 2 ? row[2] : "",
                    Languages = new string[source.mLanguages.Count]
                };
                for (int l = 0; l < term.Languages.Length; l++)
                    term.Languages[l] = firstLanguageColumn + l < row.Count ? row[firstLanguageColumn + l] : "";
                source.mTerms.Add(term);
                source.mDictionary[term.Term] = term;
            }
            return source;
        }

        public static LanguageSourceData FromFile(string path) => FromCsv(File.ReadAllText(path, Encoding.UTF8));

        // RFC 4180: fields separated by commas, quoted fields may hold commas, newlines and doubled quotes.
        static List<List<string>> ParseCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else if (ch == '"') quoted = false;
                    else field.Append(ch);
                    continue;
                }
                switch (ch)
                {
                    case '"': quoted = true; any = true; break;
                    case ',': row.Add(field.ToString()); field.Clear(); any = true; break;
                    case '\r': break;
                    case '\n':
                        if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
                        row = new List<string>(); field.Clear(); any = false;
                        break;
                    default: field.Append(ch); any = true; break;
                }
            }
            if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
            return rows;
        }
    }
}
