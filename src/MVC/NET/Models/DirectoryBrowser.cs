/*
 * Lists what a virtual directory holds for a file browser: matching files first, then every
 * subdirectory, each as a FileBrowserEntry. Server must be set before use, since each path is
 * mapped to disk through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;

namespace NORLENIA.MVC.NET.Models
{
    public class DirectoryBrowser
    {
        private HttpServerUtilityBase _Server;
        public HttpServerUtilityBase Server
        {
            get { return this._Server; }
            set { this._Server = value; }
        }

        public IEnumerable<FileBrowserEntry> GetContent(string path, string filter)
        {
            return GetFiles(path, filter).Concat(GetDirectories(path));
        }

        private IEnumerable<FileBrowserEntry> GetFiles(string path, string filter)
        {
            var directory = new DirectoryInfo(Server.MapPath(path));
            // A null filter means "*"; comma, bar and semicolon separate patterns, so
            // "*.jpg;*.png" gives two, and a file matching both is listed twice.
            string[] searchPatterns = (filter ?? "*").Split(",|;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            return searchPatterns.SelectMany(directory.GetFiles)
                .Select(file => new FileBrowserEntry
                {
                    Name = file.Name,
                    Size = file.Length,
                    Type = EntryType.File
                });
        }

        private IEnumerable<FileBrowserEntry> GetDirectories(string path)
        {
            var directory = new DirectoryInfo(Server.MapPath(path));
            // Subdirectories are not filtered and keep Size at 0.
            return directory.GetDirectories()
                .Select(subDirectory => new FileBrowserEntry
                {
                    Name = subDirectory.Name,
                    Type = EntryType.Directory
                });
        }
    }
}
