using System.Web;

namespace NORLENIA.Web.Cache
{
    /// <summary>
    /// Caches the repositories' lists for the current request. The entities belong to the
    /// request's object context, so they are not kept past it; outside a request nothing is cached.
    /// </summary>
    public static class CacheManager
    {
        private const string Prefix = "CacheManager:";

        public static object GetCache(string key)
        {
            return HttpContext.Current == null ? null : HttpContext.Current.Items[Prefix + key];
        }

        public static void SetCache(string key, object value)
        {
            if (HttpContext.Current != null) HttpContext.Current.Items[Prefix + key] = value;
        }

        public static void RemoveCache(string key)
        {
            if (HttpContext.Current != null) HttpContext.Current.Items.Remove(Prefix + key);
        }
    }
}
