using System;
using System.Collections;
using System.Data.Objects;
using System.Web;

namespace NORLENIA.Data.ObjectContextManagement
{
    /// <summary>
    /// One object context per HTTP request, kept in the request's items and looked up on every
    /// access, so a repository held across requests always works in the current request's
    /// context. Outside a request each thread keeps its own context.
    /// </summary>
    public class AspNetObjectContextManager<T> : ObjectContextManager<T> where T : ObjectContext, new()
    {
        private const string ItemsPrefix = "ObjectContext:";

        [ThreadStatic]
        private static T threadContext;

        public override T ObjectContext
        {
            get
            {
                var http = HttpContext.Current;
                if (http == null)
                    return threadContext ?? (threadContext = new T());

                string key = ItemsPrefix + typeof(T).FullName;
                var context = http.Items[key] as T;
                if (context == null)
                {
                    context = new T();
                    http.Items[key] = context;
                }
                return context;
            }
        }

        /// <summary>
        /// Disposes the contexts of the ending request (called at the request's end).
        /// </summary>
        public static void DisposeRequestContexts(HttpContext http)
        {
            foreach (DictionaryEntry item in http.Items)
            {
                var key = item.Key as string;
                if (key != null && key.StartsWith(ItemsPrefix) && item.Value is IDisposable)
                    ((IDisposable)item.Value).Dispose();
            }
        }
    }
}
