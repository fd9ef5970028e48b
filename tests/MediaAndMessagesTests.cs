/*
 * Exercises the back-office content screens against the running site from SiteFixture. Each test
 * posts forms through a signed-in Browser, then checks the answer page and reads the database
 * directly with site.Sql to confirm what was stored. Every test tags its records with a fresh
 * Token so it can find them by text in a database that all tests in the collection share. Helpers
 * build the multipart bodies for each form, scrape ids and counters out of pages, and insert
 * mailbox rows straight into the table so the tests can check how the back office lists, reads and
 * deletes them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Back-office content screens: slider, popup, support nicks, mailbox, marketing images and
    /// videos, driven through their forms with real multipart uploads.
    /// </summary>
    [Collection("site")]
    public class MediaAndMessagesTests
    {
        /// <summary>
        /// One running site and database for the whole "site" collection, so records made by
        /// earlier tests stay in it.
        /// </summary>
        private readonly SiteFixture site;

        /// <summary>
        /// xUnit passes the collection's shared SiteFixture here instead of creating one per test.
        /// </summary>
        public MediaAndMessagesTests(SiteFixture site)
        {
            this.site = site;
        }

        private static string Token()
        {
            // Gives "c" followed by the first 10 of the Guid's 32 lower-case hex digits. The
            // result is an 11-character text unlikely to appear anywhere else, so finding it in a
            // page or a WHERE clause points at this test's own record.
            return "c" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private Browser Admin()
        {
            // Each call returns a separate Browser signed in as the admin account, so tests do not
            // share page state.
            return new Browser(site).SignIn("admin", "admin123");
        }

        private static MultipartFormDataContent Slide(string title, byte[] image)
        {
            return Browser.Multipart("ThumbnailFile", "slide.png", image, "SliderID", "0", "Title", title, "Description", "d",
                "HttpName", "http://", "NavigatorURL", "example.com", "Target", "_blank", "IsShow", "true", "OrderID", "1", "_add", "Save");
        }

        [Fact]
        public void SlideNeedsAnImageAndGetImgReturnsTheStoredOne()
        {
            string t = Token();
            var admin = Admin();
            // Without an image the form is refused and no row carries the token.
            admin.Post("/Slider/_add", Slide(t, null));
            Assert.Contains("Please imput image!", admin.Text);
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM News_Slider WHERE Title = '" + t + "'"));

            admin.Post("/Slider/_add", Slide(t, Browser.Png(t)));
            Assert.Contains("Insert success!", admin.Text);
            string id = site.Sql("SELECT SliderID FROM News_Slider WHERE Title = '" + t + "'");
            string url = site.Sql("SELECT ImageURL FROM News_Slider WHERE SliderID = " + id);
            // The stored ImageURL is a site-relative path beginning with "/", so appending it to
            // WebRoot gives the file's place in the copied web root.
            Assert.StartsWith("/Content/upload/slider/", url);
            Assert.True(File.Exists(site.WebRoot + url));
            // The upload was built from the token, so finding the token in GetImg's answer shows
            // that it serves the stored image.
            Assert.Contains(t, admin.Get("/Slider/GetImg/" + id));
            Assert.Contains("/Slider/_edit?id=" + id, admin.Get("/Slider"));

            // A secure link left empty, and a thumbnail kept through an edit.
            site.Sql("UPDATE News_Slider SET NavigatorURL = 'https://', ImageThumbURL = '/thumb-" + t + ".png' WHERE SliderID = " + id);
            admin.Get("/Slider/_edit?id=" + id);
            Assert.Contains("<option selected=\"selected\">https://</option>", admin.Html);
            Assert.Contains("name=\"NavigatorURL\" size=\"50\" type=\"text\" value=\"\"", admin.Html);
            // No new file is sent; the current ImageURL and ImageThumbURL travel as plain fields.
            admin.Post("/Slider/_edit", Browser.Multipart("ThumbnailFile", null, null, "SliderID", id, "Title", t, "Description", "d2", "ImageURL", url,
                "ImageThumbURL", "/thumb-" + t + ".png", "HttpName", "https://", "NavigatorURL", "", "Target", "_blank", "IsShow", "true", "OrderID", "1"));
            // sqlite's || joins the three columns with "|" so one comparison checks them all. The
            // thumbnail survives the edit, and the empty address is saved as the bare scheme.
            Assert.Equal("d2|https://|/thumb-" + t + ".png", site.Sql("SELECT Description || '|' || NavigatorURL || '|' || ImageThumbURL FROM News_Slider WHERE SliderID = " + id));
        }

        private string PopupId(Browser admin)
        {
            // Reads the popup's id from the hidden field of the /FancyBox page; when the field is
            // missing, Groups[1].Value is an empty string. The call also leaves that page as
            // admin's current one.
            return Regex.Match(admin.Get("/FancyBox"), "name=\"id\" type=\"hidden\" value=\"(\\d+)\"").Groups[1].Value;
        }

        private static MultipartFormDataContent Popup(string id, string name, byte[] image, bool shown)
        {
            return Browser.Multipart("file", name + ".png", image, "id", id, "Name", name, "ImageUrl", "", "LinkUrl", "/", "IsShow", shown ? "true" : "false", "Content", "&lt;p&gt;" + name + "&lt;/p&gt;");
        }

        [Fact]
        public void PopupSavedFromTheFormShowsOncePerVisitor()
        {
            string t = Token();
            var admin = Admin();
            admin.Post("/FancyBox", Popup(PopupId(admin), t, Browser.Png(t), true));
            // The saved image keeps the upload's file name, the token plus ".png", under the popup
            // upload folder.
            Assert.Contains("/Content/upload/popup/" + t + ".png", admin.Html);
            Assert.Contains(">&lt;p&gt;" + t + "&lt;/p&gt;</textarea>", admin.Html);

            // A Browser without sign-in stands for a visitor; its first home page carries the
            // popup image and the script that opens it.
            var visitor = new Browser(site);
            Assert.Contains("/Content/upload/popup/" + t + ".png", visitor.Get("/"));
            Assert.Contains("$.fancybox.open", visitor.Html);
            // The same visitor's second visit has no opening script, so the popup shows once per
            // visitor.
            Assert.DoesNotContain("$.fancybox.open", visitor.Get("/"));
        }

        [Fact]
        public void PopupUpdateTakesTheNewImageAndAHiddenPopupIsNotShown()
        {
            string first = Token(), second = Token();
            var admin = Admin();
            admin.Post("/FancyBox", Popup(PopupId(admin), first, Browser.Png(first), true));
            // After the first save the page again holds the id, and the update below reuses it, so
            // both posts target one popup record.
            string id = PopupId(admin);
            admin.Post("/FancyBox", Popup(id, second, Browser.Png(second), false));
            // GetImg now answers with the second image, and a new visitor gets no popup because
            // IsShow was false.
            Assert.Contains(second, admin.Get("/FancyBox/GetImg/" + id));
            Assert.DoesNotContain("$.fancybox.open", new Browser(site).Get("/"));
        }

        [Fact]
        public void SupportNickAddedAndEdited()
        {
            string t = Token();
            var admin = Admin();
            // Id 0 makes a new support nick, and the YM field carries the token so the row can be
            // found below.
            admin.Post("/Ym/_add", Browser.Form("Id", "0", "NickType", "YM", "YM", t, "Description", "Sales", "DescriptionEN", "Sales",
                "OrderId", "1", "Status", "true", "_add", "Save"));
            Assert.Contains("Insert success!", admin.Text);
            string id = site.Sql("SELECT Id FROM SuportOnline_YM WHERE YM = '" + t + "'");
            // After inserting, the answer page holds the form with the new row's Id in its hidden
            // field.
            Assert.Contains("name=\"Id\" type=\"hidden\" value=\"" + id + "\"", admin.Html);

            Assert.Contains("value=\"" + t + "\"", admin.Get("/Ym/_edit?id=" + id));
            admin.Post("/Ym/_edit", Browser.Form("Id", id, "NickType", "YM", "YM", t + "x", "Description", "Support", "DescriptionEN", "Support",
                "OrderId", "2", "Status", "false"));
            Assert.Contains("Update success!", admin.Text);
            // Status "false" is kept as 0 in the row, next to the renamed nick and new
            // description.
            Assert.Equal(t + "x|Support|0", site.Sql("SELECT YM || '|' || Description || '|' || Status FROM SuportOnline_YM WHERE Id = " + id));
            Assert.Contains(t + "x", admin.Get("/Ym"));
        }

        private int Mail(string sender)
        {
            // Rows are written straight into the table with view 0, meaning unread.
            // last_insert_rowid() is kept per connection, so it must run in the same sqlite3 call
            // as the INSERT to return this row's id.
            return int.Parse(site.Sql("INSERT INTO BoxMail (Ten, Email, DienThoai, NoiDung, NguoiNhan, view, CreateDate) VALUES ('"
                + sender + "', 'a@x.test', '0123', 'Body of " + sender + "', 'r@x.test', 0, '2026-01-01 10:00:00'); SELECT last_insert_rowid();"));
        }

        private static int UnreadCount(Browser admin)
        {
            // Reads the unread counter from the dashboard. When the element is not found the group
            // is empty and int.Parse throws FormatException.
            return int.Parse(Regex.Match(admin.Get("/Home"), "id=\"count-email\">(\\d+)<").Groups[1].Value);
        }

        [Fact]
        public void OpeningAMailMarksItReadAndTheDashboardCountDrops()
        {
            string t = Token();
            int id = Mail(t);
            var admin = Admin();
            // The count is read before opening the mail. Tests in one xUnit collection run one at
            // a time, so only this test's steps change it in between.
            int unread = UnreadCount(admin);
            Assert.Contains(t, admin.Get("/Boxmail"));

            Assert.Contains("Body of " + t, admin.Get("/Boxmail/_view?id=" + id));
            // Opening the mail sets view to 1, and the dashboard counter falls by exactly one.
            Assert.Equal("1", site.Sql("SELECT view FROM BoxMail WHERE id = " + id));
            Assert.Equal(unread - 1, UnreadCount(admin));
        }

        [Fact]
        public void MailboxSearchesBySenderAndDeletesTicked()
        {
            string a = Token(), b = Token();
            int idA = Mail(a);
            Mail(b);
            // A row with no sender name (Ten stays NULL) sits in the table while the search runs,
            // so the result page is built with it present.
            site.Sql("INSERT INTO BoxMail (Email, view) VALUES ('nameless@x.test', 0)");
            var admin = Admin();
            // The token is lower-case, so searching with its upper-case form checks that the
            // sender match ignores case.
            admin.Post("/Boxmail", Browser.Form("title", a.ToUpper(), "events", "search"));
            Assert.Contains(a, admin.Text);
            Assert.DoesNotContain(b, admin.Text);

            // btrap_checkitem carries the ticked ids. Only mail A is ticked, so B must remain.
            admin.Post("/Boxmail", Browser.Form("title", "", "events", "_delete", "btrap_checkitem", idA.ToString()));
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM BoxMail WHERE Ten = '" + a + "'"));
            Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM BoxMail WHERE Ten = '" + b + "'"));
            // Viewing the deleted mail answers 404 Not Found.
            admin.Get("/Boxmail/_view?id=" + idA);
            Assert.Equal(System.Net.HttpStatusCode.NotFound, admin.Status);
        }

        [Fact]
        public void MarketingImageAddedWithUploadAndDeleted()
        {
            string t = Token();
            var admin = Admin();
            admin.Post("/ImageMaketing/_add", Browser.Multipart("ThumbnailFile", "m.png", Browser.Png(t), "Id", "0", "Title", t, "Description", "d",
                "OrderId", "1", "Status", "true", "_addnew", "Save and new"));
            Assert.Contains("Insert success!", admin.Text);
            Assert.Contains("name=\"Title\" size=\"60\" type=\"text\" value=\"\"", admin.Html);
            string id = site.Sql("SELECT Id FROM ImageMaketing WHERE Title = '" + t + "'");
            Assert.Contains(t, admin.Get("/ImageMaketing/GetImg/" + id));
            // Editing without a file changes Title and OrderID but keeps the stored image, as the
            // second GetImg check shows.
            admin.Post("/ImageMaketing/_edit", Browser.Multipart("ThumbnailFile", null, null, "Id", id, "Title", t + "x", "Description", "d", "OrderId", "2", "Status", "true"));
            Assert.Equal(t + "x|2", site.Sql("SELECT Title || '|' || OrderID FROM ImageMaketing WHERE Id = " + id));
            Assert.Contains(t, admin.Get("/ImageMaketing/GetImg/" + id));

            // iddelete names the row and events selects the delete action. Afterwards the list
            // page no longer shows the token.
            admin.Post("/ImageMaketing", Browser.Form("iddelete", id, "events", "delete"));
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM ImageMaketing WHERE Id = " + id));
            Assert.DoesNotContain(t, admin.Text);
        }

        [Fact]
        public void MarketingImageRefusesAFileThatIsNotAnImage()
        {
            string t = Token();
            var admin = Admin();
            // The bytes are built the same way as in accepted uploads, and only the .txt file name
            // differs. The upload is refused and no row is saved.
            admin.Post("/ImageMaketing/_add", Browser.Multipart("ThumbnailFile", "m.txt", Browser.Png(t), "Id", "0", "Title", t, "OrderId", "1", "Status", "true", "_add", "Save"));
            Assert.Contains("Please imput image!", admin.Text);
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM ImageMaketing WHERE Title = '" + t + "'"));
        }

        private static MultipartFormDataContent Video(string youtube)
        {
            // Builds a new-video form with ShowPathHome set, so each added video asks to be the
            // home one; the thumbnail is made from the URL text.
            return Browser.Multipart("ThumbnailFile", "v.png", Browser.Png(youtube), "Id", "0", "YoutubeUrl", youtube, "Description", "d",
                "OrderId", "1", "Status", "true", "ShowPathHome", "true", "_add", "Save");
        }

        [Fact]
        public void HomeVideoIsTheLastOneSetAndClearsTheOthers()
        {
            string first = "https://www.youtube.com/watch?v=" + Token(), second = "https://www.youtube.com/watch?v=" + Token();
            var admin = Admin();
            admin.Post("/VideoMaketing/_add", Video(first));
            admin.Post("/VideoMaketing/_add", Video(second));
            Assert.Contains("Insert success!", admin.Text);
            // Adding the second home video clears the flag on the first, and exactly one row in
            // the whole table keeps it.
            Assert.Equal("0", site.Sql("SELECT ShowPathHome FROM VideoMaketing WHERE YoutubeUrl = '" + first + "'"));
            Assert.Equal("1", site.Sql("SELECT COUNT(*) FROM VideoMaketing WHERE ShowPathHome = 1"));

            // Refused input keeps the home video and comes back with what was typed.
            admin.Post("/VideoMaketing/_add", Browser.Multipart("ThumbnailFile", "v.png", Browser.Png(second), "Id", "0", "YoutubeUrl", second + "x", "Description", "d",
                "OrderId", "first", "Status", "true", "ShowPathHome", "true", "_add", "Save"));
            Assert.Equal("1", site.Sql("SELECT ShowPathHome FROM VideoMaketing WHERE YoutubeUrl = '" + second + "'"));
            // Refused again, this time without a file, the form comes back with the typed URL in
            // its field.
            admin.Post("/VideoMaketing/_add", Browser.Multipart("ThumbnailFile", null, null, "Id", "0", "YoutubeUrl", second + "y", "OrderId", "first", "_addnew", "Save and new"));
            Assert.Contains("value=\"" + second + "y\"", admin.Html);

            string id = site.Sql("SELECT Id FROM VideoMaketing WHERE YoutubeUrl = '" + second + "'");
            // Editing the home video with ShowPathHome still true keeps it the home video while
            // the description changes.
            admin.Post("/VideoMaketing/_edit", Browser.Multipart("ThumbnailFile", null, null, "Id", id, "YoutubeUrl", second, "Description", "d2",
                "OrderId", "1", "Status", "true", "ShowPathHome", "true"));
            Assert.Equal("d2|1", site.Sql("SELECT Description || '|' || ShowPathHome FROM VideoMaketing WHERE Id = " + id));

            // A new visitor's home page shows the second video's URL and not the first.
            var visitor = new Browser(site);
            visitor.Get("/");
            Assert.Contains(second, visitor.Html);
            Assert.DoesNotContain(first, visitor.Html);
        }
    }
}
