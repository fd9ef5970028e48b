/*
 * Admin screens for menu records: a paged list with a title search and bulk delete, plus forms
 * that create, update and edit a record through MenuViewModel. Each action reads and writes
 * through the injected menu repository and calls SaveChanges after every Add, Update or Delete.
 * The two _add posts and _addnew share one rule: MenuID 0 inserts a new row, and any other value
 * updates the stored row. After saving, _add shows the same form again and _addnew shows a blank
 * one. _edit loads a record by the id in the request and writes it back by building a new entity
 * and passing it to Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using NORLENIA.Data.Models;
using NORLENIA.Data.Interfaces;
using System.Web.Security;
using NORLENIA.Utils;
using NORLENIA.Data.ViewModels;
using Telerik.Web.Mvc;
using MvcPaging;


namespace NORLENIA.Data.Controllers
{
    [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
    [NORLENIA.Web.FrameWork.Controllers.AjaxAuthorize]
    public class SysMenuController : NORLENIA.MVC.NET.Controllers.AdminBaseController
    {
        /// <summary>
        /// Rows per page for both Index actions.
        /// </summary>
        private const int defaultPageSize = 20;

        private readonly IMenusRepository menuRepository;
        private readonly IArticlesRepository articlesRepository;

        public SysMenuController(IMenusRepository menuRepository, IArticlesRepository articlesRepository)
        {
            this.menuRepository = menuRepository;
            this.articlesRepository = articlesRepository;
        }

        /// <summary>
        /// Returns every menu from the repository as an IList, so the title filter and paging in
        /// Index run in memory over all rows.
        /// </summary>
        private IList<News_Menus> MenuList()
        {
            return (menuRepository.getAlls());
        }

        [HttpGet]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        public ActionResult Index(int? page)
        {
            // Empty value so the search box starts blank; the POST Index fills it with the search
            // term.
            ViewData["find_menu"] = "";
            // The page number is 1-based and ToPagedList takes a zero-based index. For example,
            // page=3 gives index 2, which shows rows 41 to 60; with no page it shows the first 20.
            var pageIndex = page.HasValue ? page.Value - 1 : 0;
            var lists = MenuList().ToPagedList(pageIndex, SysMenuController.defaultPageSize);
            return View(lists);
        }

        [HttpPost]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        public ActionResult Index(string title, string[] btrap_checkitem, string events, int? page)
        {
            ViewData["find_menu"] = title;
            var pageIndex = page.HasValue ? page.Value - 1 : 0;
            // Only "_delete" has a case. Any other value, or null, falls through and just lists
            // the menus.
            switch (events)
            {
                case "_delete":
                    // Null when no checkbox was ticked, so nothing is deleted.
                    if (btrap_checkitem != null)
                    {
                        foreach (var item in btrap_checkitem)
                        {
                            // Each checked value must parse as an integer, or Convert.ToInt32
                            // throws. Ids that no longer exist are skipped by the null check.
                            var obj = menuRepository.GetById(Convert.ToInt32(item));
                            if (obj != null)
                            {
                                TryUpdateModel(obj);
                                menuRepository.Delete(obj);
                                // Each deletion is saved on its own, so if a later item fails, the
                                // earlier ones are already deleted.
                                menuRepository.SaveChanges();
                            }
                        }
                    }
                    // Runs on every "_delete" post, even when nothing was ticked.
                    SuccessNotification(NORLENIA.MVC.NET.Language.LanguageHelper.resourcevalue("APP_VALIDATE_DELETESUCCESS"), true);
                    break;
            }

            // Read after the deletes so the removed rows are gone from the list.
            var lists = MenuList();

            // The match ignores case and finds the term anywhere in the title, so "home" matches
            // "Homepage". Paging counts only the matching rows.
            if (string.IsNullOrWhiteSpace(title)) return View(lists.ToPagedList(pageIndex, SysMenuController.defaultPageSize));
            else return View(lists.Where(p => p.Title.ToLower().Contains(title.ToLower())).
                ToPagedList(pageIndex, SysMenuController.defaultPageSize));
        }

        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        [HttpGet]
        public ActionResult _add()
        {
            // Defaults for an empty create form. OrderID comes from the repository's GetOrder.
            // AddedBy is the membership ProviderUserKey cast to Guid, so that key must be a Guid.
            var model = new MenuViewModel()
            {
                OrderID = this.menuRepository.GetOrder(),
                AddedBy = (System.Guid)Membership.GetUser(User.Identity.Name).ProviderUserKey,
                IsActive = true,
                IsChoosen = true,
                IsMainMenu = true,
                AllowGuest = true,
                CultureId = NORLENIA.MVC.NET.Globals.CurrentCulture,
                ShowMenuChildren = false,
            };

            return View(model);
        }

        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        [MvcMultiButtonSampleApp.ButtonHandler()]
        [HttpPost]
        public ActionResult _add(MenuViewModel model)
        {
            if (ModelState.IsValid)
            {
            // Clearing ModelState makes the form show the model's values, such as the MenuID set
            // after an insert, instead of the posted ones.
            ModelState.Clear();
                // A MenuID of 0 means the form holds a new record, and any other id updates that
                // record.
                if (model.MenuID == 0)
                {
                    var menu = new News_Menus()
                {
                    MenuID = model.MenuID,
                    Title = model.Title,
                    CultureId = NORLENIA.MVC.NET.Globals.CurrentCulture,
                    MenuUrl = model.MenuUrl,
                    OrderID = model.OrderID,
                    IsActive = model.IsActive,
                    IsMainMenu = model.IsMainMenu,
                    IsChoosen = model.IsChoosen,
                    Target = model.Target,
                    AllowGuest = model.AllowGuest,
                    ImageUrl = model.ImageUrl,
                    AddedDate = DateTime.Now,
                    ShowMenuChildren = false,
                    AddedBy = (System.Guid)Membership.GetUser(User.Identity.Name).ProviderUserKey
                };

                    menuRepository.Add(menu);
                    menuRepository.SaveChanges();
                    // The saved entity's key is copied to the model, so the form shows the new id.
                    // Posting it again then takes the update branch instead of inserting a
                    // duplicate.
                    model.MenuID = menu.MenuID;
                    SuccessNotification(NORLENIA.MVC.NET.Language.LanguageHelper.resourcevalue("APP_VALIDATE_INSERTSUCCESS"), true);
                }
                else
                {
                    // Only the editable fields are copied. AddedBy and AddedDate stay as stored.
                    News_Menus menu = menuRepository.GetById(model.MenuID);
                    menu.Title = model.Title;
                    menu.CultureId = NORLENIA.MVC.NET.Globals.CurrentCulture;
                    menu.MenuUrl = model.MenuUrl;
                    menu.OrderID = model.OrderID;
                    menu.IsActive = model.IsActive;
                    menu.IsMainMenu = model.IsMainMenu;
                    menu.IsChoosen = model.IsChoosen;
                    menu.Target = model.Target;
                    menu.AllowGuest = model.AllowGuest;
                    menu.ImageUrl = model.ImageUrl;

                    menuRepository.SaveChanges();

                    SuccessNotification(NORLENIA.MVC.NET.Language.LanguageHelper.resourcevalue("APP_VALIDATE_UPDATESUCCESS"), true);
                }
            }
            return View(model);
        }

        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        [HttpPost]
        [MvcMultiButtonSampleApp.ButtonHandler()]
        public ActionResult _addnew(MenuViewModel model)
        {
            if (ModelState.IsValid)
            {
            ModelState.Clear();
                if (model.MenuID == 0)
                {
                    // Same insert as in _add. The two actions differ only in the form they return
                    // afterwards.
                    var news_menu = new News_Menus()
                {
                    MenuID = model.MenuID,
                    Title = model.Title,
                    CultureId = NORLENIA.MVC.NET.Globals.CurrentCulture,
                    MenuUrl = model.MenuUrl,
                    OrderID = model.OrderID,
                    IsActive = model.IsActive,
                    IsMainMenu = model.IsMainMenu,
                    IsChoosen = model.IsChoosen,
                    Target = model.Target,
                    AllowGuest = model.AllowGuest,
                    ImageUrl = model.ImageUrl,
                    AddedDate = DateTime.Now,
                    ShowMenuChildren = false,
                    AddedBy = (System.Guid)Membership.GetUser(User.Identity.Name).ProviderUserKey
                };

                    menuRepository.Add(news_menu);
                    menuRepository.SaveChanges();
                    model.MenuID = news_menu.MenuID;
                    SuccessNotification(NORLENIA.MVC.NET.Language.LanguageHelper.resourcevalue("APP_VALIDATE_INSERTSUCCESS"), true);
                }
                else
                {
                    News_Menus menu = menuRepository.GetById(model.MenuID);
                    menu.Title = model.Title;
                    menu.CultureId = NORLENIA.MVC.NET.Globals.CurrentCulture;
                    menu.MenuUrl = model.MenuUrl;
                    menu.OrderID = model.OrderID;
                    menu.IsActive = model.IsActive;
                    menu.IsMainMenu = model.IsMainMenu;
                    menu.IsChoosen = model.IsChoosen;
                    menu.Target = model.Target;
                    menu.AllowGuest = model.AllowGuest;
                    menu.ImageUrl = model.ImageUrl;

                    // After the manual copy, request values are bound onto the entity again by the
                    // MVC binder before saving.
                    TryUpdateModel(menu);
                    menuRepository.SaveChanges();

                    SuccessNotification(NORLENIA.MVC.NET.Language.LanguageHelper.resourcevalue("APP_VALIDATE_UPDATESUCCESS"), true);
                }
            }
            
            // Invalid input is shown again with its errors. After saving, a blank form is returned
            // so the next entry can be typed straight away. Its order comes from GetOrder, as in the
            // GET _add action.
            if (!ModelState.IsValid) return View(model);
            ModelState.Clear();
            return View(new MenuViewModel()
            {
                OrderID = this.menuRepository.GetOrder(),
                IsActive = true,
                IsChoosen = true,
                IsMainMenu = true,
                AllowGuest = true,
            });
        }

        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        [HttpGet]
        public ActionResult _edit()
        {
            // The id is read from Request.Params, which covers the query string and form fields.
            var id = ConvertType.ToInt(Request.Params["id"]);
            var model = menuRepository.GetById(id);
            // Returns 404 when no menu has that id.
            if (model == null) return HttpNotFound();
            // The articles the repository returns for this menu id, for the edit view to list.
            ViewBag.listArticles = articlesRepository.getPathArticles(id);

            // The nullable flags are unwrapped with .Value, so AllowGuest, IsActive, IsChoosen and
            // IsMainMenu must be set on the stored record.
            return View(new MenuViewModel()
            {
                MenuID = model.MenuID,
                Title = model.Title,
                CultureId = NORLENIA.MVC.NET.Globals.CurrentCulture,
                Target = model.Target,
                AllowGuest = model.AllowGuest.Value,
                ImageUrl = model.ImageUrl,
                IsActive = model.IsActive.Value,
                IsChoosen = model.IsChoosen.Value,
                IsMainMenu = model.IsMainMenu.Value,
                MenuUrl = model.MenuUrl,
                OrderID = ConvertType.ToInt(model.OrderID)
            });

        }

        [HttpPost]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        public ActionResult _edit(MenuViewModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();
                // A new entity is built from the form instead of loading the stored row. So
                // AddedDate is set to now, AddedBy to the current user, and ShowMenuChildren to
                // false on every edit.
                News_Menus menu = new News_Menus()
                {
                    MenuID = model.MenuID,
                    AddedDate = DateTime.Now,
                    Title = model.Title,
                    CultureId = NORLENIA.MVC.NET.Globals.CurrentCulture,
                    IsActive = model.IsActive,
                    MenuUrl = model.MenuUrl,
                    IsChoosen = model.IsChoosen,
                    IsMainMenu = model.IsMainMenu,
                    AllowGuest = model.AllowGuest,
                    ShowMenuChildren = false,
                    OrderID = model.OrderID,
                    Target = model.Target,
                    ImageUrl = model.ImageUrl,
                    AddedBy = (System.Guid)Membership.GetUser(User.Identity.Name).ProviderUserKey
                };
                // The record with the posted MenuID is replaced through Update, so that id must
                // already exist.
                menuRepository.Update(menu);
                menuRepository.SaveChanges();
                SuccessNotification(NORLENIA.MVC.NET.Language.LanguageHelper.resourcevalue("APP_VALIDATE_UPDATESUCCESS"), true);
            }
            // Filled on both valid and invalid posts, because the view needs the article list
            // either way.
            ViewBag.listArticles = articlesRepository.getPathArticles(model.MenuID);
            return View(model);
        }
    }
}
