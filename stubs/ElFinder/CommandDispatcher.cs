// Stands in for ElFinder.Connector (the elFinder file manager's server connector), which can't be
// had here. Written from its caller, FileManagerController.Process: only what that calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Web;
using ElFinder.Connector.Handlers;
using ElFinder.Connector.Responses;
using Settings = ElFinder.Connector.Configuration.Configuration;

namespace ElFinder.Connector
{
    /// <summary>
    /// Runs the command named by the request's "cmd" (open, mkdir, upload, rm, file) over the
    /// root set by Configuration.Init. Problems come back as a Json response with "error".
    /// </summary>
    public class CommandDispatcher
    {
        private readonly HttpRequest request;

        public CommandDispatcher(HttpRequest request)
        {
            if (request == null) throw new ArgumentNullException("request");
            this.request = request;
        }

        public Response DispatchCommand()
        {
            string root = Settings.RootPath;
            if (root == null) return Response.Error("Connector is not configured");
            var volume = new Volume(root, Settings.RootUrl);
            var args = new RequestArgs(request);

            try
            {
                switch (args.Get("cmd"))
                {
                    case "open": return CommandHandlers.Open(volume, args);
                    case "mkdir": return CommandHandlers.Mkdir(volume, args);
                    case "upload": return CommandHandlers.Upload(volume, args);
                    case "rm": return CommandHandlers.Rm(volume, args);
                    case "file": return CommandHandlers.SendFile(volume, args);
                    default: return Response.Error("Unknown command");
                }
            }
            catch (ConnectorException ex) { return Response.Error(ex.Message); }
            catch (UnauthorizedAccessException) { return Response.Error("Access denied"); }
            catch (SecurityException) { return Response.Error("Access denied"); }
            catch (DirectoryNotFoundException) { return Response.Error("Folder not found"); }
            catch (FileNotFoundException) { return Response.Error("File not found"); }
            catch (IOException ex) { return Response.Error(ex.Message); }
        }
    }

    /// <summary>The command's arguments, from the query string or the posted form.</summary>
    internal sealed class RequestArgs
    {
        private readonly HttpRequest request;

        public RequestArgs(HttpRequest request)
        {
            this.request = request;
        }

        public string Get(string name)
        {
            string value = request.QueryString[name];
            if (value == null && IsPost) value = request.Form[name];
            return value;
        }

        /// <summary>Every value of any of the names, query string then form.</summary>
        public string[] GetAll(params string[] names)
        {
            var values = new List<string>();
            foreach (string name in names)
            {
                Add(values, request.QueryString.GetValues(name));
                if (IsPost) Add(values, request.Form.GetValues(name));
            }
            return values.ToArray();
        }

        /// <summary>Every posted file, whatever its field name ("upload[]" normally).</summary>
        public IList<HttpPostedFile> Files()
        {
            var files = new List<HttpPostedFile>();
            if (!IsPost) return files;
            HttpFileCollection posted = request.Files;
            for (int i = 0; i < posted.Count; i++) files.Add(posted[i]);
            return files;
        }

        private bool IsPost
        {
            get { return string.Equals(request.HttpMethod, "POST", StringComparison.OrdinalIgnoreCase); }
        }

        private static void Add(List<string> values, string[] more)
        {
            if (more == null) return;
            foreach (string v in more)
                if (!string.IsNullOrEmpty(v)) values.Add(v);
        }
    }
}
