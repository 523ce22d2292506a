// Stand-in for Smart Localization's LanguageManager, SmartCultureInfo and ChangeLanguageEventHandler. Languages
// are listed in Resources/Localization/Languages.txt and their texts are in Resources/Localization/Language_<code>.txt.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class SmartCultureInfo
    {
        public string languageCode;
        public string englishName;

        public SmartCultureInfo(string languageCode, string englishName)
        {
            this.languageCode = languageCode;
            this.englishName = englishName;
        }
    }

    // Lives on its own GameObject, made on first use; the first listed language is loaded at start.
    public class LanguageManager : MonoBehaviour
    {
        private const string Folder = "Localization/";

        private static LanguageManager instance;

        public ChangeLanguageEventHandler OnChangeLanguage;

        private List<SmartCultureInfo> supported;
        private Dictionary<string, string> texts = new Dictionary<string, string>();
        private SmartCultureInfo current;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<LanguageManager>();
                    if (instance == null)
                    {
                        instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                    }
                    instance.Init();
                }
                return instance;
            }
        }

        public SmartCultureInfo CurrentlyLoadedCulture
        {
            get { return current; }
        }

        public static void SetDontDestroyOnLoad()
        {
            DontDestroyOnLoad(Instance.gameObject);
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            Init();
        }

        private void Init()
        {
            if (supported != null)
            {
                return;
            }
            supported = new List<SmartCultureInfo>();
            foreach (KeyValuePair<string, string> entry in Read("Languages"))
            {
                supported.Add(new SmartCultureInfo(entry.Key, entry.Value));
            }
            if (supported.Count > 0)
            {
                Load(supported[0]);
            }
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return new List<SmartCultureInfo>(supported);
        }

        // Codes match exactly ("en", "fr", "de"); an unknown code is reported and changes nothing.
        public void ChangeLanguage(string languageCode)
        {
            SmartCultureInfo culture = supported.Find(c => c.languageCode == languageCode);
            if (culture == null)
            {
                Debug.LogError("LanguageManager: language \"" + languageCode + "\" is not supported");
                return;
            }
            Load(culture);
            if (OnChangeLanguage != null)
            {
                OnChangeLanguage(this);
            }
        }

        // Returns null for an unknown key.
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && texts.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        public bool HasKey(string key)
        {
            return key != null && texts.ContainsKey(key);
        }

        private void Load(SmartCultureInfo culture)
        {
            texts = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in Read("Language_" + culture.languageCode))
            {
                texts[entry.Key] = entry.Value;
            }
            current = culture;
        }

        // Lines are key=value; the value is everything after the first '=', kept as written (trailing spaces
        // count). Blank lines and lines starting with '#' are skipped.
        private static List<KeyValuePair<string, string>> Read(string name)
        {
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
            TextAsset asset = Resources.Load<TextAsset>(Folder + name);
            if (asset == null)
            {
                Debug.LogError("LanguageManager: missing resource " + Folder + name);
                return result;
            }
            foreach (string rawLine in asset.text.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                int equals = line.IndexOf('=');
                if (line.TrimStart().StartsWith("#") || equals <= 0)
                {
                    continue;
                }
                // Smart Localization keeps each language as a .resx XML resource; this stub reads
                // plain key=value text lines instead.
                result.Add(new KeyValuePair<string, string>(line.Substring(0, equals).Trim(), line.Substring(equals + 1)));
            }
            return result;
        }
    }
}
