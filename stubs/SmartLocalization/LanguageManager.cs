// The localization package's stand-in: reads the game's language data, one file per language code
// (Resources/Languages/CODE.txt beside the build, "key=value" a line).
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager
    {
        static LanguageManager instance;
        Dictionary<string, string> texts = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        /// <summary>Made on first use, in English.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.ChangeLanguage("en");
                }
                return instance;
            }
        }

        public static bool HasInstance => instance != null;

        /// <summary>A code with no data keeps the current language.</summary>
        public void ChangeLanguage(string languageCode)
        {
            string path = Path.Combine(System.AppContext.BaseDirectory, "Resources", "Languages", languageCode + ".txt");
            if (!File.Exists(path)) return;
            var loaded = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) loaded[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            texts = loaded;
            OnChangeLanguage?.Invoke(this);
        }

        public string GetTextValue(string key) => texts.TryGetValue(key, out string value) ? value : null;
    }
}
