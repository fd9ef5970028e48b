// Stands in for ElFinder.Connector (the elFinder file manager's server connector), which can't be
// had here. Written from its caller, FileManagerController.Process: only what that calls.
using System.Collections.Generic;

namespace ElFinder.Connector.Responses
{
    /// <summary>How the caller sends a response: Json is serialized by the caller; Data means the
    /// connector has already written the bytes to the HTTP response.</summary>
    public enum ContentType
    {
        Json,
        Data
    }

    /// <summary>
    /// A connector answer. The caller serializes it with JavaScriptSerializer, so its public
    /// properties are the JSON; those a command doesn't use stay null.
    /// </summary>
    public class Response
    {
        public Response()
        {
            ContentType = ContentType.Json;
        }

        public ContentType ContentType { get; set; }

        /// <summary>An error message, null when the command succeeded.</summary>
        public string error { get; set; }

        /// <summary>open: the folder opened.</summary>
        public Entry cwd { get; set; }

        /// <summary>open: the folder's contents (folders first, then files, each by name).</summary>
        public List<Entry> files { get; set; }

        /// <summary>mkdir, upload: the entries made.</summary>
        public List<Entry> added { get; set; }

        /// <summary>rm: the hashes removed.</summary>
        public List<string> removed { get; set; }

        internal static Response Error(string message)
        {
            return new Response { error = message };
        }
    }

    /// <summary>One file or folder.</summary>
    public class Entry
    {
        public string name { get; set; }

        /// <summary>The entry's id ("l1_" + base64url of its path under the root).</summary>
        public string hash { get; set; }

        /// <summary>The parent folder's id; null for the root.</summary>
        public string phash { get; set; }

        /// <summary>"directory" for folders, else the file's MIME type.</summary>
        public string mime { get; set; }

        /// <summary>Bytes; 0 for folders.</summary>
        public long size { get; set; }

        /// <summary>Last change, Unix seconds (UTC).</summary>
        public long ts { get; set; }

        /// <summary>Last change, "yyyy-MM-dd HH:mm" server local time.</summary>
        public string date { get; set; }

        /// <summary>The file's public URL; null for folders.</summary>
        public string url { get; set; }

        /// <summary>1 for a folder that holds a folder, else 0.</summary>
        public int dirs { get; set; }
    }
}
