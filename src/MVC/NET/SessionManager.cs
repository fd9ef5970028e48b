using System.Web;

namespace NORLENIA.MVC.NET
{
    /// <summary>
    /// Values kept in the visitor's session.
    /// </summary>
    public static class SessionManager
    {
        /// <summary>
        /// Index into Translate.AcceptedLanguages: 0 Vietnamese (the default), 1 English.
        /// </summary>
        public static int CurrentCulture
        {
            get
            {
                var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
                return session != null && session["CurrentCulture"] is int ? (int)session["CurrentCulture"] : 0;
            }
            set { HttpContext.Current.Session["CurrentCulture"] = value; }
        }
    }
}
