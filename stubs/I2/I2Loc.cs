// Stand-in for I2 Localization's LanguageSource, LocalizationManager and Localize (Unity asset, not available
// here): a LanguageSource component holds language names and terms (a translation per language, in that
// order) given by its view; LocalizationManager knows the languages of the sources alive and keeps the
// current language, ignoring names no source has; a Localize component sets its Text to its term's
// translation when enabled and whenever the current language changes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class LanguageSource : MonoBehaviour
    {
        public List<string> languages = new List<string>();
        public List<TermData> mTerms = new List<TermData>();

        void Awake() => LocalizationManager.Sources.Add(this);
        void OnDestroy() => LocalizationManager.Sources.Remove(this);
    }

    public static class LocalizationManager
    {
        internal static readonly List<LanguageSource> Sources = new List<LanguageSource>();
        static string currentLanguage = "";

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            var all = new List<string>();
            foreach (var source in Sources)
                if (source != null)
                    foreach (var name in source.languages)
                        if (!all.Contains(name)) all.Add(name);
            return all;
        }

        public static string CurrentLanguage
        {
            get => currentLanguage;
            set
            {
                if (!GetAllLanguages().Contains(value) || value == currentLanguage) return;
                currentLanguage = value;
                foreach (var l in Localized.ToArray()) if (l != null) l.OnLocalize();
            }
        }

        internal static readonly List<Localize> Localized = new List<Localize>();

        // The term's translation in the current language, or null when no source has one.
        public static string GetTranslation(string Term)
        {
            foreach (var source in Sources)
            {
                var term = source == null ? null : source.mTerms.Find(t => t.Term == Term);
                int i = term == null ? -1 : source.languages.IndexOf(currentLanguage);
                if (i >= 0 && i < term.Languages.Length) return term.Languages[i];
            }
            return null;
        }
    }

    [Serializable]
    public class TermData
    {
        public string Term;
        public string[] Languages;
    }

    public class Localize : MonoBehaviour
    {
        public string mTerm;

        void OnEnable() { LocalizationManager.Localized.Add(this); OnLocalize(); }
        void OnDisable() => LocalizationManager.Localized.Remove(this);

        public void OnLocalize()
        {
            string translation = LocalizationManager.GetTranslation(mTerm);
            var text = GetComponent<Text>();
            if (translation != null && text != null) text.text = translation;
        }
    }
}
