// Stands in for ElFinder.Connector (the elFinder file manager's server connector), which can't be
// had here. Written from its caller, FileManagerController.Process: only what that calls.
using System;
using System.IO;
using System.Web;

namespace ElFinder.Connector.Configuration
{
    /// <summary>
    /// The connector's settings: one root folder, the site's upload folder (~/Content/upload),
    /// and the URL it is served under. Init is called at the start of every connector request.
    /// </summary>
    public static class Configuration
    {
        private static volatile RootSettings current;

        /// <summary>Full path of the root folder, without a trailing separator.</summary>
        internal static string RootPath
        {
            get { RootSettings s = current; return s == null ? null : s.Path; }
        }

        /// <summary>Absolute URL of the root folder, ending with '/'.</summary>
        internal static string RootUrl
        {
            get { RootSettings s = current; return s == null ? null : s.Url; }
        }

        /// <summary>
        /// Sets the root to the web root's Content/upload folder and its URL, creating the folder
        /// if it is missing.
        /// </summary>
        public static void Init(HttpContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            string path = context.Server.MapPath("~/Content/upload");
            string url = VirtualPathUtility.ToAbsolute("~/Content/upload/");
            Init(path, url);
        }

        /// <summary>Sets the root folder and its URL directly (creating the folder if missing).</summary>
        internal static void Init(string rootPath, string rootUrl)
        {
            if (string.IsNullOrEmpty(rootPath)) throw new ArgumentException("A root folder is required.", "rootPath");
            string full = System.IO.Path.GetFullPath(rootPath);
            string trimmed = full.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
            if (trimmed.Length == 0) trimmed = full; // the file system's own root
            Directory.CreateDirectory(trimmed);
            string url = string.IsNullOrEmpty(rootUrl) ? "/" : rootUrl;
            if (!url.EndsWith("/", StringComparison.Ordinal)) url += "/";
            current = new RootSettings(trimmed, url);
        }

        private sealed class RootSettings
        {
            public readonly string Path;
            public readonly string Url;

            public RootSettings(string path, string url)
            {
                Path = path;
                Url = url;
            }
        }
    }
}
