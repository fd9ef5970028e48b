using System.Linq;
using System.Web;

namespace NORLENIA.MVC.NET
{
    /// <summary>
    /// The language of the current visitor, from the session's SessionManager.CurrentCulture.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// "vi" or "en".
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                var languages = Translate.AcceptedLanguages().ToList();
                int index = SessionManager.CurrentCulture;
                return (index >= 0 && index < languages.Count ? languages[index] : languages[0]).Value;
            }
        }

        /// <summary>
        /// "vi-VN" or "en-US": the culture the articles, menus and categories are stored under.
        /// </summary>
        public static string CurrentCulture
        {
            get { return CurrentLanguage == "en" ? "en-US" : "vi-VN"; }
        }
    }
}
