// Replacement for the I2 Localization manager: reads the language source Resources/I2Languages.csv
// (a header "Key" then one column a language, one term a line) and translates terms.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        static string current = "";

        static void Load()
        {
            if (terms != null) return;
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            string text = Resources.Load("I2Languages")?.ToString() ?? "";
            string[] lines = text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();
            if (lines.Length == 0) return;
            languages.AddRange(lines[0].Split(',').Skip(1));
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split(',');
                terms[cells[0]] = cells.Skip(1).ToArray();
            }
        }

        public static string CurrentLanguage
        {
            get { return current; }
            set
            {
                Load();
                if (!languages.Contains(value) || value == current) return;
                current = value;
                Console.WriteLine("language: " + value);
            }
        }

        public static bool HasLanguage(string language, bool allowDiscartingRegion = true, bool initialize = true)
        {
            Load();
            // Only an exact name matches and the other arguments are ignored, so no match is made
            // by dropping a region, as I2 does by default.
            return languages.Contains(language);
        }

        public static string GetTermTranslation(string term, bool fixForRTL = true, int maxLineLengthForRTL = 0)
        {
            Load();
            int column = languages.IndexOf(current);
            if (column < 0) column = 0;
            return terms.TryGetValue(term, out string[] row) && column < row.Length ? row[column] : null;
        }
    }
}
