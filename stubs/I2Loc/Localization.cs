// Stand-in for I2 Localization's I2.Loc: no translation tables exist here, so a term's text is the term.
// Localize shows its term's text in the Text component of its object. Setting the language prints it.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string language = "English";

        public static string CurrentLanguage
        {
            get { return language; }
            set
            {
                language = value;
                System.Console.WriteLine("LocalizationManager: language = " + value);
            }
        }

        public static string GetTranslation(string term) { return term; }
    }

    public static class ScriptLocalization
    {
        public static string Get(string term) { return LocalizationManager.GetTranslation(term); }
    }

    public class Localize : MonoBehaviour
    {
        [SerializeField] string mTerm = "";

        public string Term { get { return mTerm; } }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            Text label = GetComponent<Text>();
            if (label != null)
                label.text = LocalizationManager.GetTranslation(primary);
        }
    }
}
