// Stand-in for I2 Localization (LocalizationManager): terms looked up in Localization.tsv next to the program
// (AppContext.BaseDirectory): a header "Term<TAB>English<TAB>..." naming the languages, then "term<TAB>translation..." lines,
// "\n" in a cell standing for a line break. A term it lacks (or has no text for) comes back as the term itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string[] languages;
        static Dictionary<string, string[]> terms;
        static string currentLanguage = "English";

        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                int column = LanguageColumn(value, true);
                if (column >= 0) currentLanguage = languages[column];
            }
        }

        /// <summary>
        /// Initialize and SkipDisabled are ignored in this stub; only the name match and
        /// allowDiscardRegion decide the result.
        /// </summary>
        public static bool HasLanguage(string language, bool allowDiscardRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            return LanguageColumn(language, allowDiscardRegion) >= 0;
        }

        /// <summary>
        /// The RTL and parameter arguments are ignored here, so unlike I2 Localization this stub
        /// does no right-to-left fixing and no parameter replacement.
        /// </summary>
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            if (Term == null) return null;
            int column = LanguageColumn(overrideLanguage ?? currentLanguage, true);
            if (column < 0 || !terms.TryGetValue(Term, out string[] row) || column >= row.Length || row[column] == "") return Term;
            return row[column];
        }

        static int LanguageColumn(string language, bool allowDiscardRegion)
        {
            Load();
            if (string.IsNullOrEmpty(language)) return -1;
            int column = Array.FindIndex(languages, l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
            if (column < 0 && allowDiscardRegion)
                column = Array.FindIndex(languages, l => string.Equals(WithoutRegion(l), WithoutRegion(language), StringComparison.OrdinalIgnoreCase));
            return column;
        }

        // "English (Canada)" or "en-CA" without the region.
        static string WithoutRegion(string language)
        {
            int cut = language.IndexOfAny(new[] { '(', '-' });
            return (cut < 0 ? language : language.Substring(0, cut)).Trim();
        }

        static void Load()
        {
            if (terms != null) return;
            languages = new string[0];
            terms = new Dictionary<string, string[]>();
            string path = Path.Combine(AppContext.BaseDirectory, "Localization.tsv");
            if (!File.Exists(path)) return;
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0) return;
            languages = lines[0].Split('\t').Skip(1).Select(l => l.Trim()).ToArray();
            foreach (string line in lines.Skip(1))
            {
                string[] f = line.Split('\t');
                if (f[0].Trim() == "") continue;
                terms[f[0].Trim()] = f.Skip(1).Select(c => c.Replace("\\n", "\n")).ToArray();
            }
        }
    }
}
