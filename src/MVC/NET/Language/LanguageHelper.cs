using System.Globalization;
using System.Resources;

namespace NORLENIA.MVC.NET.Language
{
    /// <summary>
    /// Texts of the Lang resources in the session's language (Vietnamese is the neutral one).
    /// </summary>
    public static class LanguageHelper
    {
        private static readonly ResourceManager resources =
            new ResourceManager("NORLENIA.MVC.NET.Language.Lang", typeof(LanguageHelper).Assembly);

        public static string resourcevalue(string key)
        {
            return resources.GetString(key, new CultureInfo(Globals.CurrentLanguage)) ?? key;
        }
    }
}
