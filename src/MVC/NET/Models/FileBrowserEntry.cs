/*
 * Describes one entry in a browsed directory: its name, whether it is a file or a directory, and
 * its size in bytes, which stays 0 for directories.
 */
using System;
using System.Web;

namespace NORLENIA.MVC.NET.Models
{
    public class FileBrowserEntry
    {
        private string _Name;
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        private EntryType _Type;
        public EntryType Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }

        private long _Size;
        public long Size
        {
            get { return this._Size; }
            set { this._Size = value; }
        }
    }
}
