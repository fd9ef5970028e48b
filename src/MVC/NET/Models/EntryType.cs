/*
 * Tells a file from a directory; File is 0, so default(EntryType) is File.
 */
namespace NORLENIA.MVC.NET.Models
{
    public enum EntryType
    {
        File,
        Directory
    }
}
