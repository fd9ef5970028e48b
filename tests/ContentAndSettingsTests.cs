/*
 * Exercises the back-office content screens end to end through a signed-in Browser and checks
 * their effects directly in the database through the shared fixture's Sql. Helpers create a menu,
 * a category under it and an article under both by posting the same forms the screens post. They
 * then read the new record's id from the hidden field of the page that comes back. Titles get a
 * random suffix from Unique, so tests sharing one database do not see each other's rows. The
 * settings test puts every original setting back in a finally block before comparing the table
 * with its starting state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Back-office content screens: dashboard, articles, categories, menus, site settings, products.
    /// </summary>
    [Collection("site")]
    public class ContentAndSettingsTests
    {
        /// <summary>
        /// Shared by every test class in the "site" collection; xUnit injects it through the
        /// constructor.
        /// </summary>
        private readonly SiteFixture site;

        public ContentAndSettingsTests(SiteFixture site)
        {
            this.site = site;
        }

        private Browser Admin()
        {
            // Each call opens a fresh signed-in session with its own cookies.
            return new Browser(site).SignIn("admin", "admin123");
        }

        private static string Unique(string prefix)
        {
            // Appends the first eight hex digits of a new GUID, for example "Tin 3f2a9c1b", so
            // repeated runs against one database do not clash on titles.
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static int Hidden(Browser b, string name)
        {
            // The pattern needs the attributes in exactly this order: name, type, value. For
            // name="ArticleID" type="hidden" value="42" it returns 42. With no match, the group is
            // empty and int.Parse throws, which fails the test.
            return int.Parse(Regex.Match(b.Html, "name=\"" + name + "\" type=\"hidden\" value=\"(\\d+)\"").Groups[1].Value);
        }

        private static MultipartFormDataContent Multipart(IEnumerable<KeyValuePair<string, string>> fields, string fileField = null, string fileName = null)
        {
            // Flattens the pairs into the name, value array that Browser.Multipart expects. A PNG
            // is attached only when a file field is named.
            return Browser.Multipart(fileField, fileName, fileField == null ? null : Browser.Png(""), fields.SelectMany(f => new[] { f.Key, f.Value }).ToArray());
        }

        private int NewMenu(Browser b, string title)
        {
            b.Post("/SysMenu/_add", Browser.Form("MenuID", "0", "Title", title, "Target", "_self", "OrderID", "1",
                "IsActive", "true", "IsChoosen", "true", "IsMainMenu", "true", "AllowGuest", "true", "_add", "Lưu"));
            // After a save the page redisplays the form, and its hidden MenuID holds the id just
            // assigned.
            return Hidden(b, "MenuID");
        }

        private int NewCategory(Browser b, int menu, string title)
        {
            b.Post("/Categories/_add", Browser.Form("CategoryID", "0", "Title", title, "MenuID", menu.ToString(), "Description", "d",
                "Target", "_self", "OrderID", "1", "IsActive", "true", "IsChoosen", "true", "AllowGuest", "true", "ShowMenuChildren", "true", "_add", "Lưu"));
            return Hidden(b, "CategoryID");
        }

        private string AddArticle(Browser b, int menu, int cate, string title, string button, bool thumbnail)
        {
            var form = Browser.Form("ArticleID", "0", "Title", title, "MenuID", menu.ToString(), "CateID", cate.ToString(),
                "Description", "Mô tả", "Content", "<p>Nội dung</p>", "ImageUrl", "", "OrderId", "1", "Target", "_none",
                "IsApproved", "true", "_add", button);
            // The button value posted under "_add" chooses between saving and saving-then-new.
            // With thumbnail false, no file part is sent.
            return b.Post("/Articles/_add", Multipart(form, thumbnail ? "ThumbnailFile" : null, "thumb.png"));
        }

        private Dictionary<string, string> Settings()
        {
            // Expects one "Name=Value" line per row. Each line splits at its first '=' only, so a
            // value that itself contains '=' stays whole. It assumes no value spans lines and no
            // name repeats, since a repeated name would make ToDictionary throw.
            return site.Sql("SELECT Name || '=' || Value FROM Sys_Setting").Split('\n')
                .Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
        }

        [Fact]
        public void DashboardCountsMatchTheDatabaseAndNewMail()
        {
            var b = Admin();
            // Re-fetches /Home on every call, so each count reflects the database at that moment;
            // the number is read from the element with id "count-" plus the given key.
            Func<string, int> count = id => int.Parse(Regex.Match(b.Get("/Home"), "id=\"count-" + id + "\">(\\d+)<").Groups[1].Value);
            Func<string, int> sql = q => int.Parse(site.Sql(q));
            // The menu each dashboard count covers is stored as a setting value, so the subquery
            // resolves the setting name filled into {0} to a MenuID.
            string articles = "SELECT count(*) FROM News_Articles WHERE CultureId = 'vi-VN' AND MenuID = (SELECT Value FROM Sys_Setting WHERE Name = '{0}')";
            Assert.Equal(sql(string.Format(articles, "IDTinTuc_vn")), count("tintuc"));
            Assert.Equal(sql(string.Format(articles, "IDDuAn_vn")), count("duan"));
            Assert.Equal(sql(string.Format(articles, "IDSanPham_vn")), count("sanpham"));
            Assert.Equal(sql("SELECT count(*) FROM VideoMaketing"), count("video"));
            Assert.Equal(sql("SELECT count(*) FROM ImageMaketing"), count("hinhanh"));
            int unread = count("email");
            // A mail counts as unread when its view flag is 0 or NULL.
            Assert.Equal(sql("SELECT count(*) FROM BoxMail WHERE view = 0 OR view IS NULL"), unread);

            // An anonymous visitor's contact post should add exactly one unread mail to the admin
            // dashboard count.
            new Browser(site).Post("/lien-he.html", Browser.Form("ten", "Khách", "email", "k@localhost", "sdt", "0900", "noidung", Unique("Hỏi")));
            Assert.Equal(unread + 1, count("email"));

            Assert.Contains("href=\"/Admin/Settings\"", b.Get("/Admin"));
            b.Get("/Admin/Settings");
            Assert.Contains("name=\"PathImageNews\"", b.Html);
            Assert.Contains("Máy chủ SMTP", b.Text);

            // Changing the culture redirects, and Url shows that the redirect ended back on /Home.
            b.Get("/Home/ChangeCurrentCulture/0");
            Assert.Equal("/Home", b.Url);
        }

        [Fact]
        public void ArticleWithThumbnailIsPublishedRecycledRestoredAndDeleted()
        {
            var b = Admin();
            string menuTitle = Unique("Tin");
            int menu = NewMenu(b, menuTitle);
            int cate = NewCategory(b, menu, Unique("Loại"));
            // The AJAX call returns the menu's categories as JSON, where each option's id appears
            // as a quoted "Value".
            Assert.Contains("\"Value\":\"" + cate + "\"", b.Get("/Articles/GetListDanhMuc?idMenu=" + menu, ajax: true));

            string title = Unique("Bài");
            AddArticle(b, menu, cate, title, "save", true);
            int id = Hidden(b, "ArticleID");
            Assert.NotEqual(0, id);
            Assert.Matches("id=\"thumbnail\" src=\"/Content/upload/news/\\w+thumb.png\"", b.Html);
            // A saved and approved article is expected to hold StatusID 3 and IsApproved 1; the
            // two columns are joined with '|' so one query checks both.
            Assert.Equal("3|1", site.Sql("SELECT StatusID || '|' || IsApproved FROM News_Articles WHERE ArticleID = " + id));

            var visitor = new Browser(site);
            // The public list address is built from the menu id and the lower-cased title with
            // spaces turned to hyphens; menu 12 titled "Tin 3f2a9c1b" gives "/m12/tin-3f2a9c1b".
            string list = "/m" + menu + "/" + menuTitle.ToLower().Replace(' ', '-');
            visitor.Get(list);
            Assert.Contains(title, visitor.Text);
            b.Get("/Articles/GetImg/" + id);
            Assert.Equal("/Articles/GetImg/" + id, b.Url);
            // A PNG file begins with a signature whose bytes 1 to 3 are the ASCII letters "PNG",
            // so this shows that the image body itself came back.
            Assert.Equal("PNG", b.Html.Substring(1, 3));

            // The stored image path is posted back unchanged so the edit form has its current
            // value, while the new file should replace it.
            string oldImage = site.Sql("SELECT ImageUrl FROM News_Articles WHERE ArticleID = " + id);
            b.Post("/Articles/_edit?id=" + id, Multipart(Browser.Form("ArticleID", id.ToString(), "Title", title, "MenuID", menu.ToString(), "CateID", cate.ToString(),
                "Description", "Mô tả", "Content", "<p>Nội dung</p>", "ImageUrl", oldImage, "OrderId", "2", "Target", "_none", "IsApproved", "true", "_edit", "save"), "ThumbnailFile", "new.png"));
            // Both the new order and the new file name must be stored; the uploaded name is
            // prefixed with word characters.
            Assert.Matches("^2\\|/Content/upload/news/\\w+new.png$", site.Sql("SELECT OrderId || '|' || ImageUrl FROM News_Articles WHERE ArticleID = " + id));

            // Deleting from the main list only moves the article to the recycle bin. It disappears
            // from the admin list and the public list but is still shown under Recycle.
            b.Post("/Articles", Browser.Form("btrap_checkitem", id.ToString(), "events", "_delete"));
            Assert.DoesNotContain(title, b.Text);
            visitor.Get(list);
            Assert.DoesNotContain(title, visitor.Text);
            b.Get("/Articles/Recycle");
            Assert.Contains(title, b.Text);

            // The recycle screen posts its filter fields together with the selected ids. The title
            // filter uses only part of the title, and the same filter is reused for the restore
            // and the final delete.
            var filter = Browser.Form("title", title.Substring(4), "comboxMenu", menu.ToString(), "comboxCate", "", "fromdate", "", "todate", "", "btrap_checkitem", id.ToString());
            b.Post("/Articles/Recycle", filter.Concat(Browser.Form("events", "_khoiphuc")));
            visitor.Get(list);
            Assert.Contains(title, visitor.Text);

            // Moves the article back to the recycle bin, because only a delete from there removes
            // the row, as the count of 0 then confirms.
            b.Post("/Articles", Browser.Form("title", "", "comboxMenu", "", "comboxCate", "", "fromdate", "", "todate", "", "btrap_checkitem", id.ToString(), "events", "_delete"));
            b.Post("/Articles/Recycle", filter.Concat(Browser.Form("events", "_delete")));
            Assert.Equal("0", site.Sql("SELECT count(*) FROM News_Articles WHERE ArticleID = " + id));
        }

        [Fact]
        public void ArticleSaveAndNewGivesAnEmptyFormAndBadInputIsRefused()
        {
            var b = Admin();
            int menu = NewMenu(b, Unique("Mới"));
            int cate = NewCategory(b, menu, Unique("Loại"));
            string title = Unique("Bài");
            AddArticle(b, menu, cate, title, "savenew", false);
            // Save-and-new returns an empty form with id 0, yet the count below shows that exactly
            // one row was stored.
            Assert.Equal(0, Hidden(b, "ArticleID"));
            Assert.Contains("name=\"Title\" size=\"80\" type=\"text\" value=\"\"", b.Html);
            Assert.Equal("1", site.Sql("SELECT count(*) FROM News_Articles WHERE Title = '" + title + "'"));

            // An empty title is refused, and the form comes back with a validation message instead
            // of a saved record.
            AddArticle(b, menu, cate, "", "save", false);
            Assert.Contains("Vui lòng nhập tiêu đề", b.Text);
        }

        [Fact]
        public void CategoryIsAddedSearchedAndDeleted()
        {
            var b = Admin();
            int menu = NewMenu(b, Unique("Menu"));
            string title = Unique("Danh mục");
            int id = NewCategory(b, menu, title);
            Assert.NotEqual(0, id);
            // Posted through the save-and-new button with a smaller set of fields, this extra
            // category stays under the menu for the rest of the test.
            b.Post("/Categories/_add", Browser.Form("CategoryID", "0", "Title", Unique("Khác"), "MenuID", menu.ToString(), "Description", "d",
                "Target", "_self", "OrderID", "2", "_addnew", "Lưu và thêm mới"));
            Assert.Equal(0, Hidden(b, "CategoryID"));
            b.Post("/Categories/_edit?id=" + id, Browser.Form("CategoryID", id.ToString(), "Title", title, "MenuID", menu.ToString(), "Description", "d2",
                "Target", "_self", "OrderID", "3", "IsActive", "true", "_edit", "Lưu"));
            // Editing keeps the same id and returns the form with the new description.
            Assert.Equal(id, Hidden(b, "CategoryID"));
            Assert.Contains("d2</textarea>", b.Html);
            // Inserts a category holding only the columns that are set here, so the edit page must
            // render one with its other fields empty. It is removed right after.
            int bare = int.Parse(site.Sql("INSERT INTO News_Categories (CultureId, Title, MenuID) VALUES ('vi-VN', 'bare', " + menu + "); SELECT last_insert_rowid();"));
            b.Get("/Categories/_edit?id=" + bare);
            Assert.Equal(HttpStatusCode.OK, b.Status);
            site.Sql("DELETE FROM News_Categories WHERE CategoryID = " + bare);

            // Searches with an upper-cased tail of the title, so a match shows that the search
            // ignores case.
            b.Post("/Categories", Browser.Form("title", title.Substring(10).ToUpper(), "events", "_search"));
            Assert.Contains(">" + title + "</a>", WebUtility.HtmlDecode(b.Html));
            Assert.DoesNotContain("Khác", b.Text);
            b.Post("/Categories", Browser.Form("title", "", "btrap_checkitem", id.ToString(), "events", "_delete"));
            Assert.DoesNotContain(title, b.Text);
            Assert.Equal("0", site.Sql("SELECT count(*) FROM News_Categories WHERE CategoryID = " + id));
            // The menu still has the "save and new" category, so its delete is refused.
            b.Post("/SysMenu", Browser.Form("title", "", "btrap_checkitem", menu.ToString(), "events", "_delete"));
            // Even after the refused menu delete, the category list still loads.
            b.Get("/Categories");
            Assert.Equal(HttpStatusCode.OK, b.Status);
        }

        [Fact]
        public void MenuIsAddedSearchedAndDeleted()
        {
            var b = Admin();
            string title = Unique("Menu");
            int id = NewMenu(b, title);
            Assert.NotEqual(0, id);
            // Save-and-new on a menu also returns an empty form with id 0.
            b.Post("/SysMenu/_add", Browser.Form("MenuID", "0", "Title", Unique("Khác"), "OrderID", "2", "_addnew", "Lưu và thêm mới"));
            Assert.Equal(0, Hidden(b, "MenuID"));
            string url = "/" + Unique("keep").Replace(' ', '-');
            // Posted with an empty title, the form comes back still holding the entered MenuUrl.
            b.Post("/SysMenu/_add", Browser.Form("MenuID", "0", "Title", "", "MenuUrl", url, "OrderID", "2", "_addnew", "Lưu và thêm mới"));
            Assert.Contains("value=\"" + url + "\"", b.Html);
            b.Post("/SysMenu/_edit?id=" + id, Browser.Form("MenuID", id.ToString(), "Title", title, "ImageUrl", "/menu.png", "Target", "_self", "OrderID", "1", "IsActive", "true", "_edit", "Lưu"));
            Assert.Equal("/menu.png", site.Sql("SELECT ImageUrl FROM News_Menus WHERE MenuID = " + id));

            // "Menu " is five characters, so this searches for the upper-cased random suffix
            // alone.
            b.Post("/SysMenu", Browser.Form("title", title.Substring(5).ToUpper(), "events", "_search"));
            Assert.Contains(">" + title + "</a>", WebUtility.HtmlDecode(b.Html));
            Assert.DoesNotContain("Khác", b.Text);
            b.Post("/SysMenu", Browser.Form("title", "", "btrap_checkitem", id.ToString(), "events", "_delete"));
            Assert.DoesNotContain(title, b.Text);
            Assert.Equal("0", site.Sql("SELECT count(*) FROM News_Menus WHERE MenuID = " + id));
        }

        [Fact]
        public void EachSettingsButtonSavesItsOwnGroupOnly()
        {
            var b = Admin();
            var original = Settings();
            var groups = new Dictionary<string, string[]>
            {
                { "_updataconfigemail", new[] { "MailServer", "MailPort", "MailUser", "MailPassword", "MailFrom" } },
                { "_updatagooglealytics", new[] { "GoogleAnalytics" } },
                { "_updataemailnhan", new[] { "SiteEmailReceive" } },
                { "_updataThongTinCongTy", new[] { "SiteContactNameCty", "SiteContactNameAdd", "SiteContactPhone", "SiteContactMap" } },
                { "_updataThongTinMenu", new[] { "IDGioiThieu_vn", "IDTinTuc_en", "IDSanPham_vn", "IDLienHe_vn" } },
            };
            try
            {
                // Numeric settings get distinct numbers from 7000 upward, so no two posted values
                // coincide. For example, MailPort gets 7000 and the next numeric field gets 7001.
                int n = 7000;
                foreach (var g in groups)
                {
                    var before = Settings();
                    // Only an original value made entirely of digits gets a number; any other
                    // value gets a unique string.
                    var values = g.Value.ToDictionary(f => f, f => original[f].All(char.IsDigit) ? (n++).ToString() : Unique("v"));
                    // The button's name, posted as a field, chooses which group the page saves.
                    b.Post("/SiteSetting", Multipart(values.Concat(Browser.Form(g.Key, "Lưu"))));
                    Assert.Contains(values.Values.Last(), b.Html);
                    var after = Settings();
                    // Every setting in the group must now hold its posted value, and every other
                    // setting must be unchanged from just before this post.
                    foreach (var name in before.Keys)
                        Assert.Equal(values.ContainsKey(name) ? values[name] : before[name], after[name]);
                }

                // MailEnableSsl is left out of this full post; the restore in the finally block
                // posts it explicitly as "false".
                var all = original.Where(s => s.Key != "MailEnableSsl").ToDictionary(s => s.Key, s => s.Value);
                string snippet = "<script>var ga = '" + Unique("ga") + "';</script>";
                b.Post("/SiteSetting", Multipart(Browser.Form("GoogleAnalytics", snippet, "_updatagooglealytics", "Lưu")));
                // The stored analytics snippet must appear verbatim on the public home page.
                Assert.Contains(snippet, new Browser(site).Get("/"));
                all["GoogleAnalytics"] = snippet;
                all["SiteContactPhone"] = "0123";
                // Saving all fields at once with a file in the "file" field stores the logo under
                // the slider upload folder and shows it on the page.
                b.Post("/SiteSetting", Multipart(all.Concat(Browser.Form("saveAll", "Lưu")), "file", "logo.png"));
                var saved = Settings();
                Assert.Equal("0123", saved["SiteContactPhone"]);
                Assert.Equal("/Content/upload/slider/logo.png", saved["SiteLogo"]);
                Assert.Equal(original["MailServer"], saved["MailServer"]);
                Assert.Contains("id=\"site-logo\" src=\"/Content/upload/slider/logo.png\"", b.Html);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests see the original settings
                // again.
                b.Post("/SiteSetting", Multipart(original.Where(s => s.Key != "MailEnableSsl").Concat(Browser.Form("MailEnableSsl", "false", "saveAll", "Lưu"))));
            }
            // Checked outside the try so a failed restore still fails this test.
            Assert.Equal(original, Settings());
        }

        [Fact]
        public void ProductsAreListedSearchedAndMarkedDeleted()
        {
            string a = Unique("Ghế"), c = Unique("Bàn"), ida = Guid.NewGuid().ToString("N"), idc = Guid.NewGuid().ToString("N");
            // Products are inserted directly with GUID ids and are not yet deleted; only the first
            // one is searched for and deleted.
            site.Sql("INSERT INTO Product (ProductID, Title, IsDeleted) VALUES ('" + ida + "', '" + a + "', 0), ('" + idc + "', '" + c + "', 0)");
            var b = Admin();
            // The upper-cased search term must still find the first product and leave out the
            // second.
            b.Post("/Product", Browser.Form("product_title", a.ToUpper(), "submit", "tim"));
            Assert.Contains("<td>" + a + "</td>", WebUtility.HtmlDecode(b.Html));
            Assert.DoesNotContain(c, b.Text);

            // The delete post below carries the anti-forgery token taken from a freshly loaded
            // list page.
            string token = Regex.Match(b.Get("/Product"), "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            b.Post("/Product", Browser.Form("__RequestVerificationToken", token, "product_title", "", "btrap_checkitem", ida, "submit", "xoa"));
            // Deleting only sets IsDeleted on the selected product; the row stays, and the other
            // product is untouched.
            Assert.Equal("1", site.Sql("SELECT IsDeleted FROM Product WHERE ProductID = '" + ida + "'"));
            Assert.Equal("0", site.Sql("SELECT IsDeleted FROM Product WHERE ProductID = '" + idc + "'"));
            b.Post("/Product", Browser.Form("product_title", a, "submit", "tim"));
            // A product marked deleted no longer shows up in search results.
            Assert.DoesNotContain("<td>" + a + "</td>", WebUtility.HtmlDecode(b.Html));
            Assert.Contains("name=\"Title\"", b.Get("/Product/_add"));
        }
    }
}
