/*
 * Checks the public pages a visitor sees, each against rows inserted directly into the database
 * through the fixture's Sql. Menu, Category and Articles insert rows and return the new id from
 * last_insert_rowid. Menu can also point a named site setting at the new menu, which moves pages
 * such as home, projects or products onto it. Each test tags its titles with a fresh token, so
 * assertions find only that test's own rows in the shared database. The contact tests also poll
 * the mail caught by the fixture and restore a changed mail port in a finally block.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The public site. Its content is made with SQL, so that these tests depend neither on the
    /// back-office screens that make it nor on each other.
    /// </summary>
    [Collection("site")]
    public class FrontendTests
    {
        private readonly SiteFixture site;

        public FrontendTests(SiteFixture site)
        {
            this.site = site;
        }

        private static string Token()
        {
            // A letter followed by ten hex digits, for example "q1a2b3c4d5e". It is short enough
            // to embed in titles, URLs and search terms.
            return "q" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private int Insert(string sql)
        {
            // The id query is appended to the same Sql call, and its output is parsed as the new
            // row's id.
            return int.Parse(site.Sql(sql + "; SELECT last_insert_rowid();"));
        }

        private int Menu(string title, string setting = null, bool active = true)
        {
            int id = Insert("INSERT INTO News_Menus (CultureId, Title, OrderID, IsActive) VALUES ('vi-VN', '" + title + "', 90, " + (active ? 1 : 0) + ")");
            // Moves the page that reads this setting onto the new menu; the change is not undone
            // afterwards.
            if (setting != null) site.Sql("UPDATE Sys_Setting SET Value = '" + id + "' WHERE Name = '" + setting + "'");
            return id;
        }

        private int Category(int menu, int order)
        {
            // Every category is titled 'cat'; only the order value differs between them.
            return Insert("INSERT INTO News_Categories (CultureId, Title, OrderID, MenuID, IsActive) VALUES ('vi-VN', 'cat', " + order + ", " + menu + ", 1)");
        }

        /// <summary>
        /// Builds one values tuple for Articles. The defaults, status 3 and approved 1, make an
        /// article the public pages show. The title is placed raw inside quotes, so it must not
        /// contain a single quote.
        /// </summary>
        private static string Row(int menu, int cate, string title, string content = "text", int status = 3, int approved = 1)
        {
            return "('vi-VN', '" + title + "', 'about " + title + "', '" + content + "', " + menu + ", " + cate + ", " + status + ", 0, " + approved
                + ", X'00000000000000000000000000000000', '2026-01-01 10:00:00')";
        }

        private int Articles(params string[] rows)
        {
            // Inserts every row in one statement, so the id returned is that of the last row.
            return Insert("INSERT INTO News_Articles (CultureId, Title, Description, Content, MenuID, CateID, StatusID, ViewCount, IsApproved, AddedBy, AddedDate) VALUES "
                + string.Join(", ", rows));
        }

        [Fact]
        public void HomeShowsIntroProjectsMenuAndShownSlides()
        {
            string t = Token();
            int intro = Menu("Intro " + t, "IDGioiThieu_vn");
            int projects = Menu("Projects " + t, "IDDuAn_vn");
            int hidden = Menu("Hidden " + t, null, false);
            site.Sql("INSERT INTO News_Categories (CultureId, Title, MenuID, IsActive, ShowMenuChildren) VALUES ('vi-VN', 'Child " + t + "', " + intro + ", 1, 1)");
            Articles(Row(intro, 0, "Welcome " + t));
            // Of these five project articles, the home page is expected to show Project4 but not
            // Project5.
            Articles(Enumerable.Range(1, 5).Select(i => Row(projects, 0, "Project" + i + " " + t)).ToArray());
            site.Sql("INSERT INTO News_Slider (Title, ImageURL, IsShow, OrderID) VALUES ('s', '/shown-" + t + ".png', 1, 1), ('h', '/hidden-" + t + ".png', 0, 2)");

            var browser = new Browser(site);
            browser.Get("/");
            Assert.Contains("Welcome " + t, browser.Text);
            Assert.Contains("Project4 " + t, browser.Text);
            Assert.DoesNotContain("Project5 " + t, browser.Text);
            // The menu link is the id plus the lower-cased title with spaces as hyphens, for
            // example "/m7/intro-q1a2b3c4d5e".
            Assert.Contains("href=\"/m" + intro + "/intro-" + t + "\"", browser.Html);
            Assert.Contains(">Child " + t + "</a>", browser.Html);
            Assert.DoesNotContain("Hidden " + t, browser.Text);
            Assert.Contains("/shown-" + t + ".png", browser.Html);
            Assert.DoesNotContain("/hidden-" + t + ".png", browser.Html);
        }

        [Fact]
        public void MenuListShowsPublishedApprovedArticlesFifteenAPage()
        {
            string t = Token();
            int menu = Menu("List " + t);
            // Sixteen items at fifteen a page leave exactly one item for page 2.
            Articles(Enumerable.Range(1, 16).Select(i => Row(menu, 0, "Item" + i + " " + t)).ToArray());
            // Status 4 and IsApproved 0 each keep an article off the public list.
            Articles(Row(menu, 0, "Draft " + t, status: 4), Row(menu, 0, "Unapproved " + t, approved: 0));

            var browser = new Browser(site);
            browser.Get("/m" + menu + "/list");
            Assert.Equal(15, Regex.Matches(browser.Html, ">Item\\d+ " + t + "<").Count);
            Assert.Contains("?page=2", browser.Html);
            browser.Get("/m" + menu + "/list?page=2");
            Assert.Single(Regex.Matches(browser.Html, ">Item\\d+ " + t + "<").Cast<Match>());
            Assert.DoesNotContain("Draft " + t, browser.Text);
            Assert.DoesNotContain("Unapproved " + t, browser.Text);

            // An unknown menu redirects, and Url shows the final NoFind path.
            browser.Get("/m999999/none");
            Assert.Equal("/Frontend/NoFind", browser.Url);
        }

        [Fact]
        public void ProductsListAndLeftMenuFollowCategoryOrder()
        {
            string t = Token();
            int menu = Menu("Products " + t, "IDSanPham_vn");
            // The category with order 2 is created first, so its id is lower. Tile appearing
            // before Brick therefore shows that the page sorts by order value, not by id.
            int second = Category(menu, 2), first = Category(menu, 1);
            Articles(Row(menu, second, "Brick " + t), Row(menu, first, "Tile " + t));

            var browser = new Browser(site);
            browser.Get("/Frontend/sanpham");
            Assert.Contains("class=\"catalog3\"", browser.Html);
            int tile = browser.Text.IndexOf("Tile " + t), brick = browser.Text.IndexOf("Brick " + t);
            Assert.True(tile >= 0 && tile < brick);
        }

        [Fact]
        public void ProjectsListSixAPage()
        {
            string t = Token();
            int menu = Menu("Projects " + t, "IDDuAn_vn");
            int cate = Category(menu, 1);
            // Seven projects at six a page leave one for page 2; the single-digit pattern covers
            // Site1 to Site7.
            Articles(Enumerable.Range(1, 7).Select(i => Row(menu, cate, "Site" + i + " " + t)).ToArray());

            var browser = new Browser(site);
            browser.Get("/Frontend/du_an");
            Assert.Equal(6, Regex.Matches(browser.Html, ">Site\\d " + t + "<").Count);
            browser.Get("/Frontend/du_an?page=2");
            Assert.Single(Regex.Matches(browser.Html, ">Site\\d " + t + "<").Cast<Match>());
        }

        [Fact]
        public void MediaShowsShownImagesAndVideos()
        {
            string t = Token();
            site.Sql("INSERT INTO ImageMaketing (Title, ImageUrl, Status, OrderID) VALUES ('Shown " + t + "', '/i.png', 1, 0), ('Off " + t + "', '/o.png', 0, 0); "
                + "INSERT INTO VideoMaketing (YoutubeUrl, Description, Status, ShowPathHome, OrderID) VALUES ('https://youtu.be/" + t + "', 'Clip " + t + "', 1, 0, 0)");
            // Images and videos page by 15 together; the newest of each is on its list's last page.
            int imagePage = (int.Parse(site.Sql("SELECT COUNT(*) FROM ImageMaketing WHERE Status = 1")) + 14) / 15;
            int videoPage = (int.Parse(site.Sql("SELECT COUNT(*) FROM VideoMaketing WHERE Status = 1")) + 14) / 15;
            var browser = new Browser(site);
            // Both pages are fetched and joined, so each new item is found on whichever of them
            // holds it.
            string all = browser.Get("/Frontend/Media?page=" + imagePage) + browser.Get("/Frontend/Media?page=" + videoPage);
            Assert.Contains("Shown " + t, all);
            Assert.Contains("https://youtu.be/" + t, all);
            Assert.DoesNotContain("Off " + t, all);
        }

        [Fact]
        public void ArticlePageCountsAViewAndWrongIdsLandOnNoFind()
        {
            string t = Token();
            int menu = Menu("News " + t);
            int cate = Category(menu, 1);
            // The body holds markup, which the article page must render as HTML rather than as
            // escaped text.
            int id = Articles(Row(menu, cate, "Story " + t, "<p>Body <b>bold" + t + "</b></p>"));
            Articles(Row(menu, cate, "Other " + t));

            var browser = new Browser(site);
            browser.Get("/m" + menu + "/c" + cate + "/t" + id + "/story.html");
            Assert.Contains("<b>bold" + t + "</b>", browser.Html);
            Assert.Contains("Other " + t, browser.Text);
            // A single page view raises ViewCount from 0 to 1.
            Assert.Equal("1", site.Sql("SELECT ViewCount FROM News_Articles WHERE ArticleID = " + id));

            // A category id that does not match sends the visitor to NoFind without counting
            // another view.
            browser.Get("/m" + menu + "/c" + (cate + 1000) + "/t" + id + "/story.html");
            Assert.Equal("/Frontend/NoFind", browser.Url);
            Assert.Equal("1", site.Sql("SELECT ViewCount FROM News_Articles WHERE ArticleID = " + id));
        }

        [Fact]
        public void ContactFormRefusesAnEmptyFieldAndMailsAndStoresAFilledOne()
        {
            string t = Token();
            var browser = new Browser(site);
            browser.Get("/lien-he.html");
            Assert.Contains("id=\"map\"", browser.Html);

            // An empty phone field is refused with its message, and no mail row is stored.
            browser.Post("/lien-he.html", Browser.Form("ten", "Empty " + t, "email", "a@b.c", "sdt", "", "noidung", "hello"));
            Assert.Contains("Imput phone", browser.Text);
            Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM BoxMail WHERE Ten = 'Empty " + t + "'"));

            browser.Post("/lien-he.html", Browser.Form("ten", "Sender " + t, "email", "a@b.c", "sdt", "0909", "noidung", "hello " + t));
            Assert.DoesNotContain("field-validation-error", browser.Html);
            string company = site.Sql("SELECT Value FROM Sys_Setting WHERE Name = 'SiteContactNameCty'");
            // The company name comes from the settings table. Regex.Escape lets names that contain
            // pattern characters match literally.
            Assert.Matches("contact-info\">\\s*<strong>" + Regex.Escape(company) + "<", System.Net.WebUtility.HtmlDecode(browser.Html));
            Assert.NotNull(WaitForMail(t));
            // The stored mail gets the recipient and a view flag of 0, which marks it unread.
            Assert.Equal("contact@localhost|0", site.Sql("SELECT NguoiNhan || '|' || view FROM BoxMail WHERE Ten = 'Sender " + t + "'"));
        }

        [Fact]
        public void ContactFormShowsTheMailerErrorAndStoresNothingWhenSendingFails()
        {
            string t = Token();
            string port = site.Sql("SELECT Value FROM Sys_Setting WHERE Name = 'MailPort'");
            // Points the mailer at a port from FreePort, where the test expects no mail server, so
            // that sending fails.
            site.Sql("UPDATE Sys_Setting SET Value = '" + SiteFixture.FreePort() + "' WHERE Name = 'MailPort'");
            try
            {
                var browser = new Browser(site);
                browser.Post("/lien-he.html", Browser.Form("ten", "Lost " + t, "email", "a@b.c", "sdt", "1", "noidung", "x"));
                Assert.Contains("validation-summary-errors", browser.Html);
                Assert.DoesNotContain("alert-info", browser.Html);
                Assert.Equal("0", site.Sql("SELECT COUNT(*) FROM BoxMail WHERE Ten = 'Lost " + t + "'"));
            }
            finally
            {
                // Restores the saved port even when an assertion fails.
                site.Sql("UPDATE Sys_Setting SET Value = '" + port + "' WHERE Name = 'MailPort'");
            }
        }

        private string WaitForMail(string text)
        {
            // Polls up to 100 times, 100 ms apart, for about ten seconds in all. It returns null
            // when nothing matches, which makes the caller's NotNull fail.
            for (int i = 0; i < 100; i++)
            {
                var found = site.Mail.Messages.FirstOrDefault(m => Decode(m).Contains(text));
                if (found != null) return found;
                System.Threading.Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>
        /// The raw message plus its body decoded from base64 or quoted-printable.
        /// </summary>
        private static string Decode(string raw)
        {
            // The first blank line ends the headers; every later section is rejoined as the body.
            var parts = Regex.Split(raw, "\r?\n\r?\n");
            string body = parts.Length < 2 ? "" : string.Join("\n", parts.Skip(1));
            // The whole body is tried as base64 first. Otherwise only quoted-printable soft line
            // breaks are removed, and other escapes stay as they are. Returning raw plus body lets
            // text match in either form.
            try { body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Trim())); }
            catch (FormatException) { body = Regex.Replace(body, "=\r?\n", ""); }
            return raw + body;
        }

        [Fact]
        public void SearchFindsPublishedArticlesByContentInAnyCase()
        {
            string t = Token();
            int menu = Menu("Found " + t);
            // The stored content is upper-case while the query is lower-case, so a hit shows that
            // the match ignores case. The status-4 article has to stay hidden.
            Articles(Row(menu, 0, "Hit " + t, "<p>The ZEBRA" + t.ToUpper() + " runs</p>"), Row(menu, 0, "Hidden " + t, "zebra" + t, status: 4));

            var browser = new Browser(site);
            browser.Get("/Frontend/Search/zebra" + t);
            Assert.Contains("Hit " + t, browser.Text);
            Assert.DoesNotContain("Hidden " + t, browser.Text);
            // The search term itself is echoed on the results page.
            Assert.Contains("zebra" + t, browser.Text);
            browser.Get("/Frontend/Search");
            // Without a search term, the page still answers with status 200.
            Assert.Equal(System.Net.HttpStatusCode.OK, browser.Status);
        }

        [Fact]
        public void IntroAndNotFoundPagesRender()
        {
            var browser = new Browser(site);
            browser.Get("/Frontend/gioithieuflash");
            // The intro page must answer with status 200, and the NoFind page must offer a link
            // back to the home page.
            Assert.Equal(System.Net.HttpStatusCode.OK, browser.Status);
            browser.Get("/Frontend/NoFind");
            Assert.Contains("href=\"/\"", browser.Html);
        }
    }
}
