using System;
using System.Collections.Generic;
using System.IO;

namespace PELDEBEX.Client.Language
{
    public delegate void LanguageChangedDlg(object sender, string newLanguage);

    /// <summary>
    /// The program's texts, read from the strings file of the current language
    /// (Language/&lt;language&gt;.txt beside the program, one key=value a line).
    /// </summary>
    public static class LanguageService
    {
        private static readonly object m_lock = new object();
        private static Dictionary<string, string> m_strings;

        public static event LanguageChangedDlg OnLanguageChanged;

        /// <summary>
        /// The text of the key; a key the file lacks is given back as it is.
        /// </summary>
        public static string GetString(string key)
        {
            lock (m_lock)
            {
                if (m_strings == null)
                    m_strings = Load("en");
                string value;
                return m_strings.TryGetValue(key, out value) ? value : key;
            }
        }

        /// <summary>
        /// Switches to the texts of another language and tells the program.
        /// </summary>
        public static void ChangeLanguage(string language)
        {
            Dictionary<string, string> strings = Load(language);
            lock (m_lock)
                m_strings = strings;
            if (OnLanguageChanged != null)
                OnLanguageChanged(null, language);
        }

        private static Dictionary<string, string> Load(string language)
        {
            Dictionary<string, string> strings = new Dictionary<string, string>();
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", language + ".txt");
            foreach (string line in File.ReadAllLines(file))
            {
                int separator = line.IndexOf('=');
                if (separator > 0 && !line.StartsWith("#"))
                    strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            return strings;
        }
    }
}
