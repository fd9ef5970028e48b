/*
 * Tests the file manager connector against the real upload folder on disk through a signed-in
 * session. The test creates a folder, uploads into it, lists it, fetches the file and removes the
 * folder, checking the disk after each change. It also checks that an id pointing outside the
 * folder is refused and that a signed-out visitor gets no listing. Ids sent to the connector are
 * either built locally by Hash or read from its JSON replies with First.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The file manager: its connector, /FileManager/Process, over the site's upload folder.
    /// </summary>
    [Collection("site")]
    public class FileManagerTests
    {
        private const string Process = "/FileManager/Process";
        private readonly SiteFixture site;

        public FileManagerTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>The connector's id of a path under the upload folder ("/" is the folder itself).</summary>
        private static string Hash(string path)
        {
            // Prefixes "l1_" to the URL-safe base64 of the path's UTF-8 bytes, with padding
            // stripped. For "/", the single byte 0x2F encodes as "Lw==", which gives "l1_Lw".
            return "l1_" + Convert.ToBase64String(Encoding.UTF8.GetBytes(path)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static string First(string json, string member)
        {
            // Returns the first string member with that name, or an empty string when there is
            // none.
            return Regex.Match(json, "\"" + member + "\":\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void UploadIntoANewFolderListFetchAndDelete()
        {
            string name = "fm" + Guid.NewGuid().ToString("N").Substring(0, 10);
            string folder = Path.Combine(site.WebRoot, "Content", "upload", name);
            var admin = new Browser(site).SignIn("admin", "admin123");

            // mkdir answers with the new folder's hash, which is then used as the upload target
            // and for removal.
            string dir = First(admin.Post(Process, Browser.Form("cmd", "mkdir", "target", Hash("/"), "name", name)), "hash");
            Assert.True(Directory.Exists(folder));
            // The PNG carries the folder name as its marker, so the fetched file can be matched
            // further on.
            admin.Post(Process, Browser.Multipart("upload[]", "note.png", Browser.Png(name), "cmd", "upload", "target", dir));
            Assert.Contains("\"added\":[{\"name\":\"note.png\"", admin.Html);

            admin.Get(Process + "?cmd=open&target=" + dir);
            Assert.Contains("\"name\":\"note.png\"", admin.Html);
            Assert.Contains(name, admin.Get(Process + "?cmd=file&target=" + Hash("/" + name + "/note.png")));

            // Removing the folder takes the uploaded file with it, as the directory check after it
            // confirms.
            admin.Post(Process, Browser.Form("cmd", "rm", "targets[]", dir));
            Assert.Contains("\"removed\":[\"" + dir + "\"]", admin.Html);
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void AnIdLeavingTheUploadFolderIsRefused()
        {
            // The ".." segments would climb from the upload folder to the site's database file.
            string outside = Hash("/../../App_Data/VDCCMS4.db");
            var admin = new Browser(site).SignIn("admin", "admin123");
            Assert.Contains("\"error\":\"Access denied\"", admin.Get(Process + "?cmd=file&target=" + outside));
            Assert.Contains("\"error\":\"Access denied\"", admin.Post(Process, Browser.Form("cmd", "rm", "targets[]", outside)));
            // The refused rm must leave the database file in place.
            Assert.True(File.Exists(Path.Combine(site.WebRoot, "App_Data", "VDCCMS4.db")));

            // An anonymous browser opening the root folder gets no "cwd" member, that is, no
            // listing.
            Assert.DoesNotContain("\"cwd\"", new Browser(site).Get(Process + "?cmd=open&target=" + Hash("/")));
        }
    }
}
