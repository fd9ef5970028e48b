/*
 * Runs the admin pages for news articles: paged lists, search, bulk status changes, add and edit
 * forms with a thumbnail upload, a JSON category list and an image endpoint. Every action reads
 * and writes through the three repositories injected into the constructor. The main list shows
 * articles with StatusID 3 and the Recycle list shows StatusID 4. Delete on the main list moves
 * items to 4, and restore in Recycle sets them back to 3. Each action calls LamtuoiMenuTrai after
 * its saves and just before returning its view, so the counts it puts in ViewBag include those
 * changes.
 */
using MvcPaging;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET;
using NORLENIA.MVC.NET.Controllers;
using NORLENIA.MVC.NET.Models;
using NORLENIA.Utils;
using NORLENIA.Web.FrameWork.Controllers;

namespace NORLENIA.Data.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class ArticlesController : AdminBaseController
    {
        /// <summary>
        /// Page size shared by the main list and the Recycle list, in both their GET and POST
        /// forms, so every page shows at most 40 articles.
        /// </summary>
        private const int defaultPageSize = 40;
        /// <summary>
        /// The repositories are set once in the constructor and read by every action; none of them
        /// is replaced later.
        /// </summary>
        private IArticlesRepository articlesRepository;
        private IMenusRepository menuRepository;
        private ICategoriesRepository cateRepository;

        public ArticlesController(IArticlesRepository articlesRepository, IMenusRepository menuRepository, ICategoriesRepository cateRepository)
        {
            this.articlesRepository = articlesRepository;
            this.menuRepository = menuRepository;
            this.cateRepository = cateRepository;
            // Loads the two ViewBag counts as soon as the controller is built; every action loads
            // them again after its own saves, so that later call is the one the view sees.
            LamtuoiMenuTrai();
        }
        /// <summary>
        /// Puts two counts from the articles repository into ViewBag as numberxb and numberxoa;
        /// each call queries the repository again instead of reusing earlier values.
        /// </summary>
        private void LamtuoiMenuTrai()
        {
            ViewBag.numberxb = articlesRepository.GetSoluongxuatban();
            ViewBag.numberxoa = articlesRepository.GetSoluongxoa();
        }
        /// <summary>
        /// Accepts a name only if its extension appears in the extension list of an installed GDI+
        /// image decoder, e.g. "photo.JPG" matches "*.JPG;*.JPEG;..." once "*" is trimmed, compared
        /// without case. Only the name is checked, not the file contents. The popup and site
        /// settings uploads use it too.
        /// </summary>
        internal static bool IsImageFileName(string fileName)
        {
            var ext = Path.GetExtension(fileName);
            // Path.GetExtension keeps the dot, so "photo.JPG" gives ".JPG"; a name with no
            // extension gives an empty string and a null name gives null, and both are rejected
            // here before any decoder is looked at.
            if (string.IsNullOrEmpty(ext))
                return false;
            return ImageCodecInfo.GetImageDecoders()
                .Where(c => !string.IsNullOrEmpty(c.FilenameExtension))
                .SelectMany(c => c.FilenameExtension.Split(';'))
                .Any(p => string.Equals(p.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Loads every article of every status into memory; callers then filter by StatusID and
        /// search terms in memory, and paging keeps this newest-first order.
        /// </summary>
        private IList<News_Articles> ArticlesList()
        {
            //Thằng article nào có ngày mới nhất, sẽ được lên đầu
            return articlesRepository.getAlls().OrderByDescending(p => p.AddedDate).ToList();
        }

        /// <summary>
        /// Plain list view: only StatusID 3 articles, no search terms, and menu and category
        /// dropdowns with nothing selected.
        /// </summary>
        [HttpGet, AdminAuthorize]
        public ActionResult Index(int? page)
        {
            ViewData["find_title_art"] = "";
            ViewBag.ListMenu = menuRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.MenuID.ToString(),
                Selected = false,
            }).ToList();

            ViewBag.ListCate = cateRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.CategoryID.ToString(),
                Selected = false,
            }).ToList();

            LamtuoiMenuTrai();
            // The URL page is 1-based and ToPagedList takes a 0-based index: page=2 gives index 1,
            // which shows articles 41 to 80, and a missing page shows the first page.
            int currentPageIndex = page.HasValue ? page.Value - 1 : 0;
            return View(ArticlesList().Where(p => p.StatusID == 3).ToPagedList(currentPageIndex, defaultPageSize));
        }
        /// <summary>
        /// Runs the checked-item action first and the search second, so articles just moved to
        /// StatusID 4 are already gone from the list this request returns.
        /// </summary>
        [HttpPost, AdminAuthorize]
        public ActionResult Index(string title, string comboxMenu, string comboxCate, string fromdate, string todate, string[] btrap_checkitem, string events, int? page)
        {

            ViewData["find_title_art"] = "";
            switch (events)
            {
                // Nothing is removed here: each checked article gets StatusID 4, which takes it
                // out of this list and puts it in the Recycle list. SaveChanges runs once per
                // article.
                case "_delete":
                    if (btrap_checkitem != null)
                    {
                        foreach (var str in btrap_checkitem)
                        {
                            // Convert.ToInt32 throws FormatException on a non-numeric checkbox
                            // value; an id with no article gives null and is skipped.
                            News_Articles item = articlesRepository.GetById(Convert.ToInt32(str));
                            if (item != null)
                            {
                                item.StatusID = 4;
                                articlesRepository.SaveChanges();
                            }
                        }
                    }
                    break;
                // Any other events value, null included, changes nothing and only applies the
                // search.
                default:
                    break;
            }
                // An empty fromdate sets no lower bound, because DateTime.MinValue is earlier than
                // any AddedDate.
                DateTime tu = fromdate == "" ? DateTime.MinValue : ConvertType.ToDateTime(fromdate);
            // An empty todate means up to now, so articles dated later than the request time are
            // left out of the result; a given todate takes in the whole of that day.
            DateTime den = todate == "" ? System.DateTime.Now : ConvertType.ToDateTime(todate).AddDays(1).AddTicks(-1);
            ViewBag.ListMenu = menuRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.MenuID.ToString(),
                Selected = false,
            }).ToList();

            ViewBag.ListCate = cateRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.CategoryID.ToString(),
                Selected = false,
            }).ToList();
            LamtuoiMenuTrai();
            // Both date ends are inclusive. A todate of some day D becomes D plus one day minus
            // one tick, which is 23:59:59.9999999 on D, so articles added late on D are still
            // found.
            int currentPageIndex = page.HasValue ? page.Value - 1 : 0;

            // The filter runs in memory on the full ordered list; an empty or missing title, menu
            // or category matches everything.
            return View(ArticlesList().Where(p => p.StatusID == 3)
                .Where(p => (string.IsNullOrEmpty(title) || p.Title.ToLower().Contains(title.ToLower()))
                            && (p.MenuID == ConvertType.ToInt(comboxMenu) || string.IsNullOrEmpty(comboxMenu))
                            && (p.CateID == ConvertType.ToInt(comboxCate) || string.IsNullOrEmpty(comboxCate))
                            && (p.AddedDate >= tu && p.AddedDate <= den)).ToPagedList(currentPageIndex, defaultPageSize));
        }

        /// <summary>
        /// Blank add form: OrderId comes from the repository's GetOrder, IsApproved starts as true
        /// and Target as "_none".
        /// </summary>
        [AdminAuthorize, HttpGet]
        public ActionResult _add()
        {
            LamtuoiMenuTrai();
            return View(new ArticlesViewModel
            {
                OrderId = articlesRepository.GetOrder(),
                IsApproved = true,
                Target = "_none",
                Menus = menuRepository.getAlls().Select(list => new SelectListItem
                {
                    Text = list.Title,
                    Value = list.MenuID.ToString(),
                    Selected = false,
                }),
                Cates = cateRepository.getAlls().Select(list => new SelectListItem
                {
                    Text = list.Title,
                    Value = list.CategoryID.ToString(),
                    Selected = false,
                })
            });

        }
        [AdminAuthorize, HttpPost, ValidateInput(false)]
        public ActionResult _add(ArticlesViewModel model, String _add)
        {
            // When validation fails, nothing is saved or uploaded, but the dropdowns are still
            // rebuilt and the posted values are shown again.
            if (ModelState.IsValid)
            {
                // Clearing ModelState makes the HTML helpers render from the model. Without it
                // they would show the posted values and drop the new ArticleID and author fields
                // set below.
                ModelState.Clear();
                String src = null;
                var folder = AppGlobalModel.Instance.PathImageNews;
                var pathServer = "";
                // An upload is used only when a file is present and its name passes
                // IsImageFileName; otherwise it is ignored silently and src stays null.
                if (model.ThumbnailFile != null && IsImageFileName(model.ThumbnailFile.FileName))
                {
                    var fileName = Path.GetFileName(model.ThumbnailFile.FileName);
                    var newFileName = "";
                    //tự tạo filename lưu vào server, để hạn chế file
                    //tải lên có ký tự đặc biệt
                    do
                    {
                        // Format "N" gives 32 hex digits with no hyphens, so "a.jpg" is stored
                        // under those 32 digits followed by "a.jpg". The loop draws a new GUID
                        // whenever that path already exists.
                        newFileName = Guid.NewGuid().ToString("N") + fileName;
                        //chổ lưu thưc tế trong server
                        pathServer = Server.MapPath(folder + "/" + newFileName);
                    } while (System.IO.File.Exists(pathServer));
                    model.ThumbnailFile.SaveAs(pathServer);
                    //url thực tế của file để đưa vào hình đại diện
                    src = String.Format("{0}/{1}", folder, newFileName);
                }

                // Without a new upload, the ImageUrl posted with the form is kept, so an existing
                // image survives an update.
                model.ImageUrl = src == null ? model.ImageUrl : src;
                // With no image at all, any image description is dropped as well.
                if (model.ImageUrl == null)
                {
                    model.ImageDescription = null;

                }
                if (model.ArticleID == 0)
                {
                    // A new article starts at StatusID 3, so it appears in the main list. It is
                    // stamped with the current time and with the membership key of the logged-in
                    // user as AddedBy.
                    News_Articles art = new News_Articles()
                    {
                        Title = model.Title,
                        Description = model.Description,
                        MenuID = model.MenuID,
                        MessageOfAuthor = "",
                        CateID = model.CateID,
                        OrderId = model.OrderId,
                        Target = model.Target,
                        Content = HttpUtility.HtmlDecode(model.Content),
                        StatusID = 3,
                        CultureId = Globals.CurrentCulture,
                        IsApproved = model.IsApproved,
                        ImageDescription = model.ImageDescription,
                        ImageUrl = src,
                        AddedDate = DateTime.Now,
                        AddedBy = ConvertType.ToGuid(Membership.GetUser(User.Identity.Name).ProviderUserKey),
                    };
                    articlesRepository.Add(art);
                    articlesRepository.SaveChanges();
                    // The id is copied back after the save, so the form returned with "save"
                    // carries it, and a second save from that form goes to the update branch.
                    model.ArticleID = art.ArticleID;
                    model.NameAddedBy = User.Identity.Name;
                    model.AddedDate = DateTime.Now;
                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    // Update path: copies the form fields onto the stored article. StatusID,
                    // AddedDate and AddedBy are left as stored.
                    News_Articles art = articlesRepository.GetById(model.ArticleID);
                    art.Title = model.Title;
                    art.Description = model.Description;
                    art.MenuID = model.MenuID;
                    art.CateID = model.CateID;
                    art.OrderId = model.OrderId;
                    art.Target = model.Target;
                    art.Content = HttpUtility.HtmlDecode(model.Content);
                    art.CultureId = Globals.CurrentCulture;
                    art.IsApproved = model.IsApproved;
                    art.ImageDescription = model.ImageDescription;
                    art.ImageUrl = model.ImageUrl;
                    art.UpdatedDate = DateTime.Now;
                    art.ModifiedBy = ConvertType.ToGuid(Membership.GetUser(User.Identity.Name).ProviderUserKey);
                    articlesRepository.SaveChanges();
                    SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                    // The author name comes from the AddedBy value posted back with the form; when
                    // no membership user is found, it is an empty string.
                    model.NameAddedBy = Membership.GetUser(model.AddedBy) == null ? "" : Membership.GetUser(model.AddedBy).UserName;
                    model.NameModifiedBy = User.Identity.Name;
                }
            }
            // The dropdowns are rebuilt for both valid and invalid posts, with the model's current
            // menu and category selected.
            model.Menus = menuRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.MenuID.ToString(),
                Selected = list.MenuID == model.MenuID,
            }).ToList();
            model.Cates = cateRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.CategoryID.ToString(),
                Selected = list.CategoryID == model.CateID,
            }).ToList();
            LamtuoiMenuTrai();
            // With "save" or a null _add value, the saved model comes back for more editing. Any
            // other value returns a blank form with a fresh OrderId, and its dropdowns keep the
            // menu and category of the article just saved.
            return View(_add == "save" || _add == null ? model : new ArticlesViewModel
            {
                OrderId = articlesRepository.GetOrder(),
                IsApproved = true,
                Target = "_none",
                Menus = menuRepository.getAlls().Select(list => new SelectListItem
                {
                    Text = list.Title,
                    Value = list.MenuID.ToString(),
                    Selected = list.MenuID == model.MenuID,
                }).ToList(),
                Cates = cateRepository.getAlls().Select(list => new SelectListItem
                {
                    Text = list.Title,
                    Value = list.CategoryID.ToString(),
                    Selected = list.CategoryID == model.CateID,
                }).ToList()
            });
        }

        [HttpGet, AdminAuthorize]
        public ActionResult _edit()
        {
            // Request.Params looks in the query string, form, cookies and server variables. The id
            // found there is converted with ConvertType.ToInt.
            var id = ConvertType.ToInt(Request.Params["id"]);
            var art = articlesRepository.GetById(id);
            // An id with no article returns 404 before any counts or dropdowns are built.
            if (art == null) return HttpNotFound();
            LamtuoiMenuTrai();
            // IsApproved.Value throws when the stored flag is null.
            return View(new ArticlesViewModel
               {
                   ArticleID = art.ArticleID,
                   StatusID = ConvertType.ToInt(art.StatusID),
                   PublishedBy = ConvertType.ToGuid(art.PublishedBy),
                   ModifiedBy = ConvertType.ToGuid(art.ModifiedBy),
                   NameModifiedBy = Membership.GetUser(ConvertType.ToGuid(art.ModifiedBy)) == null ? "" : Membership.GetUser(art.ModifiedBy).UserName,
                   MenuID = ConvertType.ToInt(art.MenuID),
                   UpdateDate = ConvertType.ToDateTime(art.UpdatedDate),
                   ViewCount = art.ViewCount,
                   IsApproved = art.IsApproved.Value,
                   ImageUrl = art.ImageUrl,
                   ImageDescription = art.ImageDescription,
                   CateID = ConvertType.ToInt(art.CateID),
                   Title = art.Title,
                   CultureID = art.CultureId,
                   AddedBy = art.AddedBy,
                   Content = HttpUtility.HtmlDecode(art.Content),
                   Description = art.Description,
                   ExpireDate = ConvertType.ToDateTime(art.ExpireDate),
                   MessageOfAuthor = art.MessageOfAuthor,
                   Target = art.Target,
                   ReleaseDate = ConvertType.ToDateTime(art.ReleaseDate),
                   OrderId = ConvertType.ToInt(art.OrderId),
                   NameAddedBy = Membership.GetUser(ConvertType.ToGuid(art.AddedBy)) == null ? "" : Membership.GetUser(art.AddedBy).UserName,
                   AddedDate = art.AddedDate,
                   Cates = cateRepository.getAlls().Select(list => new SelectListItem
                   {
                       Text = list.Title,
                       Value = list.CategoryID.ToString(),
                       Selected = list.CategoryID == ConvertType.ToInt(art.CateID)
                   }).ToList(),
                   Menus = menuRepository.getAlls().Select(list => new SelectListItem
                   {
                       Text = list.Title,
                       Value = list.MenuID.ToString(),
                       Selected = list.MenuID == ConvertType.ToInt(art.MenuID)
                   }).ToList()
               });
        }

        /// <summary>
        /// Loads the stored article by the posted ArticleID and overwrites it field by field.
        /// Unlike the update branch of _add, it leaves CultureId and StatusID as they were, and it
        /// returns the same model instead of offering a blank form.
        /// </summary>
        [AdminAuthorize, HttpPost, ValidateInput(false)]
        public ActionResult _edit(ArticlesViewModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();
                String src = null;
                var folder = AppGlobalModel.Instance.PathImageNews;
                var pathServer = "";
                // Same upload scheme as in _add: a GUID-prefixed name in the news image folder,
                // retried until the path is free.
                if (model.ThumbnailFile != null && IsImageFileName(model.ThumbnailFile.FileName))
                {
                    var fileName = Path.GetFileName(model.ThumbnailFile.FileName);
                    var newFileName = "";
                    //tự tạo filename lưu vào server, để hạn chế file
                    //tải lên có ký tự đặc biệt
                    do
                    {
                        newFileName = Guid.NewGuid().ToString("N") + fileName;
                        //chổ lưu thưc tế trong server
                        pathServer = Server.MapPath(folder + "/" + newFileName);
                    } while (System.IO.File.Exists(pathServer));
                    model.ThumbnailFile.SaveAs(pathServer);
                    //url thực tế của file để đưa vào hình đại diện
                    src = String.Format("{0}/{1}", folder, newFileName);
                }


                var art = articlesRepository.GetById(model.ArticleID);
                art.Title = model.Title;
                art.IsApproved = model.IsApproved;
                art.Description = model.Description;
                art.Content = HttpUtility.HtmlDecode(model.Content);
                art.MenuID = model.MenuID;
                art.CateID = model.CateID;

                model.ImageUrl = src == null ? model.ImageUrl : src;
                if (model.ImageUrl == null)
                {
                    model.ImageDescription = null;

                }
                // The stored image is the new upload, or else the posted earlier one.
                art.ImageUrl = model.ImageUrl;
                art.ImageDescription = model.ImageDescription;
                art.UpdatedDate = DateTime.Now;
                art.ModifiedBy = ConvertType.ToGuid(Membership.GetUser(User.Identity.Name).ProviderUserKey);
                // Only the view model gets the editor's name here; the entity stores the editor's
                // membership key just above.
                model.NameModifiedBy = User.Identity.Name;
                // Only the form's order and link target are bound onto the entity; the other
                // columns keep the values set above.
                TryUpdateModel(art, new[] { "OrderId", "Target" });
                // One SaveChanges writes both the fields set by hand and the ones bound by
                // TryUpdateModel.
                articlesRepository.SaveChanges();
                SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
            }
            // Rebuilt on both the valid and the invalid path, so the form always has its
            // dropdowns.
            model.Cates = cateRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.CategoryID.ToString(),
                Selected = list.CategoryID == model.CateID
            }).ToList();
            model.Menus = menuRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.MenuID.ToString(),
                Selected = list.MenuID == model.MenuID
            }).ToList();
            LamtuoiMenuTrai();
            return View(model);
        }

        /// <summary>
        /// Recycle list: the StatusID 4 articles that the main list's delete produced. Menuleft
        /// tells the view which side menu entry to mark.
        /// </summary>
        [AdminAuthorize, HttpGet]
        public ActionResult Recycle(int? page)
        {
            ViewBag.Menuleft = "recycle";
            ViewData["find_title_art"] = "";

            //news_menu
            ViewBag.ListMenu = menuRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.MenuID.ToString(),
                Selected = false,
            }).ToList();

            //news_category
            ViewBag.ListCate = cateRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.CategoryID.ToString(),
                Selected = false,
            }).ToList();


            LamtuoiMenuTrai();
            int currentPageIndex = page.HasValue ? page.Value - 1 : 0;

            return View(ArticlesList().Where(p => p.StatusID == 4).ToPagedList(currentPageIndex, defaultPageSize));
        }
        /// <summary>
        /// Fills the dropdowns, then runs the checked-item action, then searches. Because of that
        /// order, deleted or restored items are already missing from the list returned.
        /// </summary>
        [AdminAuthorize, HttpPost]
        public ActionResult Recycle(string title, string comboxMenu, string comboxCate, string fromdate, string todate, string[] btrap_checkitem, string events, int? page)
        {
            ViewBag.Menuleft = "recycle";
            ViewData["find_title_art"] = "";
            //news_menu
            ViewBag.ListMenu = menuRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.MenuID.ToString(),
                Selected = false,
            }).ToList();

            //news_category
            ViewBag.ListCate = cateRepository.getAlls().Select(list => new SelectListItem
            {
                Text = list.Title,
                Value = list.CategoryID.ToString(),
                Selected = false,
            }).ToList();

            switch (events)
            {
                // Removes each checked article from the database for good and saves once per item;
                // ids already gone are skipped, here and on restore.
                case "_delete":
                    if (btrap_checkitem != null)
                    {
                        foreach (var str in btrap_checkitem)
                        {
                            News_Articles item = articlesRepository.GetById(Convert.ToInt32(str));
                            if (item == null) continue;
                            articlesRepository.Delete(item);
                            articlesRepository.SaveChanges();
                        }
                    }
                    break;
                // Restore sets StatusID back to 3, which moves the article from this list back to
                // the main list.
                case "_khoiphuc":
                    if (btrap_checkitem != null)
                    {
                        foreach (var str in btrap_checkitem)
                        {
                            News_Articles item = articlesRepository.GetById(Convert.ToInt32(str));
                            if (item == null) continue;
                            item.StatusID = 3;
                            articlesRepository.SaveChanges();
                        }
                    }
                    break;
            }
            // Same date bounds as the main list search: an empty fromdate means no lower limit,
            // and an empty todate means up to the current time.
            DateTime tu = fromdate == "" ? DateTime.MinValue : ConvertType.ToDateTime(fromdate);
            DateTime den = todate == "" ? DateTime.Now : ConvertType.ToDateTime(todate).AddDays(1).AddTicks(-1);
            
            // Refreshed after the deletes and restores above, so the counts match the list.
            LamtuoiMenuTrai();
            int currentPageIndex = page.HasValue ? page.Value - 1 : 0;
            return View(ArticlesList().Where(p => p.StatusID == 4)
                .Where(p => (string.IsNullOrEmpty(title) || p.Title.ToLower().Contains(title.ToLower()))
                            && (p.MenuID == ConvertType.ToInt(comboxMenu) || string.IsNullOrEmpty(comboxMenu))
                            && (p.CateID == ConvertType.ToInt(comboxCate) || string.IsNullOrEmpty(comboxCate))
                            && (p.AddedDate >= tu && p.AddedDate <= den)).ToPagedList(currentPageIndex, defaultPageSize));
        }

        //Pop ra danh mục tương ứng với nó trong menu

        public ActionResult GetListDanhMuc(string idMenu, string artID)
        {
            // Finds the article whose categories the form is editing. SingleOrDefault gives null
            // when none matches, and then no category is preselected.
            News_Articles item = articlesRepository.getAlls().Where(a => a.ArticleID == ConvertType.ToInt(artID)).SingleOrDefault();
            // A null idMenu gives an empty list. Otherwise the list holds the active categories of
            // that menu, and the article's own category is selected. For example, idMenu "5" and
            // an article with CateID 7 list menu 5's active categories with 7 selected.
            List<SelectListItem> Catelist = idMenu != null ? cateRepository.getAlls().Where(c => c.MenuID == ConvertType.ToInt(idMenu) && c.IsActive == true).Select(a =>
            new SelectListItem
            {
                Value = a.CategoryID.ToString(),
                Text = a.Title,
                Selected = item != null && a.CategoryID == item.CateID
            }).ToList() : new List<SelectListItem>();
            // AllowGet is needed because MVC refuses to return JSON to a GET request by default.
            return Json(Catelist, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Returns the stored thumbnail of one article by id.
        /// </summary>
        public ActionResult GetImg(int id)
        {
            // An unknown id, or an article without a thumbnail, is not found. The result is
            // always sent as image/jpg, whatever the file type.
            String _img = articlesRepository.GetAll().Where(p => p.ArticleID == id).Select(p => p.ImageUrl).SingleOrDefault();
            if (_img == null) return HttpNotFound();
            // Stored urls have the form folder/name written by the uploads above, so MapPath leads
            // back to the file that SaveAs wrote.
            return File(Server.MapPath(_img), "image/jpg");
        }
    }
}
