// Stand-in for I2 Localization's LanguageSource and LocalizationManager (Unity asset, not available here):
// a LanguageSource component holds language names given by its view; LocalizationManager knows the
// languages of the sources alive and keeps the current language, ignoring names no source has.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LanguageSource : MonoBehaviour
    {
        public List<string> languages = new List<string>();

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
            set { if (GetAllLanguages().Contains(value)) currentLanguage = value; }
        }
    }
}
