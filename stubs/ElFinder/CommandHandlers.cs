// Stands in for ElFinder.Connector (the elFinder file manager's server connector), which can't be
// had here. Written from its caller, FileManagerController.Process: only what that calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using ElFinder.Connector.Responses;

namespace ElFinder.Connector.Handlers
{
    /// <summary>
    /// The commands: open, mkdir, upload, rm and file. Each returns a Response or throws
    /// ConnectorException, which the dispatcher turns into the JSON "error".
    /// </summary>
    internal static class CommandHandlers
    {
        /// <summary>open: target = folder id (empty = the root) -> cwd and files.</summary>
        public static Response Open(Volume volume, RequestArgs args)
        {
            string target = args.Get("target");
            string path = string.IsNullOrEmpty(target) ? volume.RootPath : volume.Resolve(target);
            var dir = new DirectoryInfo(path);
            if (!dir.Exists) throw new ConnectorException("Folder not found");

            var files = new List<Entry>();
            var subdirs = new List<DirectoryInfo>(dir.GetDirectories());
            subdirs.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            foreach (DirectoryInfo d in subdirs) files.Add(volume.ToEntry(d));
            var plain = new List<FileInfo>(dir.GetFiles());
            plain.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
            foreach (FileInfo f in plain) files.Add(volume.ToEntry(f));

            return new Response { cwd = volume.ToEntry(dir), files = files };
        }

        /// <summary>mkdir: target = parent folder id, name -> added (the new folder).</summary>
        public static Response Mkdir(Volume volume, RequestArgs args)
        {
            string parent = FolderOf(volume, args.Get("target"));
            string path = volume.Child(parent, args.Get("name"));
            if (Directory.Exists(path) || File.Exists(path)) throw new ConnectorException("File or folder already exists");
            Directory.CreateDirectory(path);
            return new Response { added = new List<Entry> { volume.ToEntry(new DirectoryInfo(path)) } };
        }

        /// <summary>
        /// upload: target = folder id, every posted file (normally "upload[]") -> added. A file of
        /// the same name is replaced; a folder of that name is an error. Names are checked before
        /// anything is written.
        /// </summary>
        public static Response Upload(Volume volume, RequestArgs args)
        {
            string folder = FolderOf(volume, args.Get("target"));
            IList<HttpPostedFile> posted = args.Files();
            var plan = new List<KeyValuePair<HttpPostedFile, string>>();
            foreach (HttpPostedFile file in posted)
            {
                if (file == null || string.IsNullOrEmpty(file.FileName)) continue; // an empty file input
                string path = volume.Child(folder, ClientFileName(file.FileName));
                if (Directory.Exists(path)) throw new ConnectorException("A folder of that name exists");
                plan.Add(new KeyValuePair<HttpPostedFile, string>(file, path));
            }
            if (plan.Count == 0) throw new ConnectorException("No file to upload");

            var added = new List<Entry>();
            foreach (KeyValuePair<HttpPostedFile, string> item in plan)
            {
                item.Key.SaveAs(item.Value);
                added.Add(volume.ToEntry(new FileInfo(item.Value)));
            }
            return new Response { added = added };
        }

        /// <summary>rm: targets[] = ids of files or folders (folders go with their contents) -> removed.</summary>
        public static Response Rm(Volume volume, RequestArgs args)
        {
            string[] targets = args.GetAll("targets[]", "targets");
            if (targets.Length == 0) throw new ConnectorException("Missing target");

            var paths = new List<KeyValuePair<string, string>>();
            foreach (string hash in targets)
            {
                string path = volume.Resolve(hash);
                if (volume.IsRoot(path)) throw new ConnectorException("Access denied");
                if (!File.Exists(path) && !Directory.Exists(path)) throw new ConnectorException("File not found");
                paths.Add(new KeyValuePair<string, string>(hash, path));
            }

            var response = new Response { removed = new List<string>() };
            foreach (KeyValuePair<string, string> item in paths)
            {
                try
                {
                    if (Directory.Exists(item.Value)) Directory.Delete(item.Value, true);
                    else if (File.Exists(item.Value)) File.Delete(item.Value);
                    else continue; // went with a folder removed just before
                    response.removed.Add(item.Key);
                }
                catch (IOException ex)
                {
                    response.error = "Unable to remove " + Path.GetFileName(item.Value) + ": " + ex.Message;
                    break;
                }
                catch (UnauthorizedAccessException)
                {
                    response.error = "Access denied";
                    break;
                }
            }
            return response;
        }

        /// <summary>
        /// file: target = file id -> the file's bytes, written to HttpContext.Current.Response with
        /// its MIME type (inline; download=1 makes it an attachment). Answers ContentType.Data.
        /// </summary>
        public static Response SendFile(Volume volume, RequestArgs args)
        {
            string path = volume.Resolve(args.Get("target"));
            if (!File.Exists(path)) throw new ConnectorException("File not found");
            HttpContext context = HttpContext.Current;
            if (context == null) throw new ConnectorException("No HTTP response to write to");

            byte[] bytes = File.ReadAllBytes(path);
            string name = Path.GetFileName(path);
            HttpResponse http = context.Response;
            http.Clear();
            http.ContentType = MimeMapping.GetMimeMapping(name);
            http.AddHeader("Content-Disposition",
                (args.Get("download") == "1" ? "attachment" : "inline") + "; " + DispositionFileName(name));
            http.BinaryWrite(bytes);
            return new Response { ContentType = ContentType.Data };
        }

        /// <summary>A folder id that must name an existing folder.</summary>
        private static string FolderOf(Volume volume, string hash)
        {
            string path = volume.Resolve(hash);
            if (!Directory.Exists(path)) throw new ConnectorException("Folder not found");
            return path;
        }

        /// <summary>Old browsers post the client's full path: keep its last part only.</summary>
        private static string ClientFileName(string fileName)
        {
            int cut = Math.Max(fileName.LastIndexOf('/'), fileName.LastIndexOf('\\'));
            return cut >= 0 ? fileName.Substring(cut + 1) : fileName;
        }

        private static string DispositionFileName(string name)
        {
            var ascii = new StringBuilder(name.Length);
            foreach (char c in name)
                ascii.Append(c < 0x20 || c > 0x7e || c == '"' || c == '\\' || c == ';' ? '_' : c);
            return "filename=\"" + ascii + "\"; filename*=UTF-8''" + Uri.EscapeDataString(name);
        }
    }
}
