/*
 * Checks for a cookie on the current request, and writes a site-wide cookie with Path "/" to the
 * response; both need a current HTTP context.
 */
using System;
using System.Web;

namespace NORLENIA.Utils
{
    public static class CookieUtil
    {
        public static bool CookieExists(string name)
        {
            return HttpContext.Current.Request.Cookies[name] != null;
        }

        /// <summary>
        /// A null expiry makes a session cookie.
        /// </summary>
        public static void CreateCookie(string name, string value, DateTime? expires)
        {
            var cookie = new HttpCookie(name, value) { Path = "/" };
            if (expires.HasValue) cookie.Expires = expires.Value;
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
    }
}
