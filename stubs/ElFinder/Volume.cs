// Stands in for ElFinder.Connector (the elFinder file manager's server connector), which can't be
// had here. Written from its caller, FileManagerController.Process: only what that calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using ElFinder.Connector.Responses;

namespace ElFinder.Connector
{
    /// <summary>An error a command answers with (as the JSON "error"), not an exception.</summary>
    internal sealed class ConnectorException : Exception
    {
        public ConnectorException(string message) : base(message) { }
    }

    /// <summary>
    /// The one root folder: turns ids ("hashes") into full paths and back, and keeps every path
    /// at or under the root. An id is "l1_" + base64url(UTF-8 of the path relative to the root,
    /// with '/' separators and a leading '/'); the root itself is "l1_Lw".
    /// </summary>
    internal sealed class Volume
    {
        private const string Prefix = "l1_";

        private static readonly StringComparison PathComparison =
            Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public Volume(string rootPath, string rootUrl)
        {
            RootPath = rootPath;
            RootUrl = rootUrl;
        }

        /// <summary>Full path, no trailing separator.</summary>
        public string RootPath { get; private set; }

        /// <summary>Ends with '/'.</summary>
        public string RootUrl { get; private set; }

        public bool IsRoot(string fullPath)
        {
            return string.Equals(fullPath, RootPath, PathComparison);
        }

        /// <summary>True when fullPath is the root or under it.</summary>
        public bool Contains(string fullPath)
        {
            if (IsRoot(fullPath)) return true;
            string prefix = RootPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                ? RootPath
                : RootPath + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(prefix, PathComparison);
        }

        /// <summary>The full path an id names; refuses ids that are malformed or lead outside the root.</summary>
        public string Resolve(string hash)
        {
            if (string.IsNullOrEmpty(hash)) throw new ConnectorException("Missing target");
            if (!hash.StartsWith(Prefix, StringComparison.Ordinal)) throw new ConnectorException("Invalid target");

            string relative;
            try
            {
                relative = Encoding.UTF8.GetString(FromBase64Url(hash.Substring(Prefix.Length)));
            }
            catch (FormatException)
            {
                throw new ConnectorException("Invalid target");
            }
            if (relative.Length == 0 || relative[0] != '/' || relative.IndexOf('\0') >= 0)
                throw new ConnectorException("Invalid target");

            string full;
            try
            {
                string rest = relative.TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
                full = Path.GetFullPath(rest.Length == 0 ? RootPath : Path.Combine(RootPath, rest));
            }
            catch (ArgumentException) { throw new ConnectorException("Invalid target"); }
            catch (NotSupportedException) { throw new ConnectorException("Invalid target"); }
            catch (PathTooLongException) { throw new ConnectorException("Invalid target"); }

            full = TrimSeparator(full);
            if (!Contains(full)) throw new ConnectorException("Access denied");
            return full;
        }

        /// <summary>The path of a new entry called name in folder dir; refuses bad names.</summary>
        public string Child(string dir, string name)
        {
            CheckName(name);
            string full;
            try
            {
                full = TrimSeparator(Path.GetFullPath(Path.Combine(dir, name)));
            }
            catch (ArgumentException) { throw new ConnectorException("Invalid name"); }
            catch (NotSupportedException) { throw new ConnectorException("Invalid name"); }
            catch (PathTooLongException) { throw new ConnectorException("Invalid name"); }
            if (!Contains(full) || IsRoot(full)) throw new ConnectorException("Access denied");
            return full;
        }

        /// <summary>Refuses empty names, names with '/', '\' or "..", and names the file system can't hold.</summary>
        public static void CheckName(string name)
        {
            if (string.IsNullOrWhiteSpace(name)
                || name == "."
                || name.Contains("..")
                || name.IndexOf('/') >= 0
                || name.IndexOf('\\') >= 0
                || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ConnectorException("Invalid name");
        }

        public string Hash(string fullPath)
        {
            return Prefix + ToBase64Url(Encoding.UTF8.GetBytes(Relative(fullPath)));
        }

        /// <summary>"/" for the root, else "/a/b".</summary>
        private string Relative(string fullPath)
        {
            if (IsRoot(fullPath)) return "/";
            string rest = fullPath.Substring(RootPath.Length).TrimStart(Path.DirectorySeparatorChar);
            return "/" + rest.Replace(Path.DirectorySeparatorChar, '/');
        }

        public Entry ToEntry(FileSystemInfo info)
        {
            string full = TrimSeparator(info.FullName);
            var entry = new Entry
            {
                name = IsRoot(full) ? RootName : info.Name,
                hash = Hash(full),
                phash = IsRoot(full) ? null : Hash(TrimSeparator(Path.GetDirectoryName(full))),
                ts = (long)(info.LastWriteTimeUtc - UnixEpoch).TotalSeconds,
                date = info.LastWriteTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)
            };

            var dir = info as DirectoryInfo;
            if (dir != null)
            {
                entry.mime = "directory";
                entry.size = 0;
                entry.dirs = HasSubfolder(dir) ? 1 : 0;
            }
            else
            {
                var file = (FileInfo)info;
                entry.mime = MimeMapping.GetMimeMapping(file.Name);
                entry.size = file.Length;
                entry.url = Url(full);
            }
            return entry;
        }

        /// <summary>The root's display name: its folder name ("upload").</summary>
        private string RootName
        {
            get
            {
                string name = Path.GetFileName(RootPath);
                return string.IsNullOrEmpty(name) ? "Files" : name;
            }
        }

        private string Url(string fullPath)
        {
            string[] parts = Relative(fullPath).TrimStart('/').Split('/');
            var escaped = new List<string>(parts.Length);
            foreach (string part in parts) escaped.Add(Uri.EscapeDataString(part));
            return RootUrl + string.Join("/", escaped);
        }

        private static bool HasSubfolder(DirectoryInfo dir)
        {
            try
            {
                using (IEnumerator<DirectoryInfo> e = dir.EnumerateDirectories().GetEnumerator())
                    return e.MoveNext();
            }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }

        private static string TrimSeparator(string path)
        {
            string trimmed = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return trimmed.Length == 0 ? path : trimmed;
        }

        private static string ToBase64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static byte[] FromBase64Url(string text)
        {
            string s = text.Replace('-', '+').Replace('_', '/');
            switch (s.Length % 4)
            {
                case 0: break;
                case 2: s += "=="; break;
                case 3: s += "="; break;
                default: throw new FormatException();
            }
            return Convert.FromBase64String(s);
        }
    }
}
