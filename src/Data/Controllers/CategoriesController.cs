/*
 * Admin screens for listing, searching, bulk-deleting, creating and editing news categories of the
 * current culture. Each action reads or writes News_Categories through the categories repository
 * and copies fields between the entity and CategoriesViewModel. Each action that returns a view
 * calls ViewBags first, so the menu drop-down and article path list are filled. Listings load
 * every category of the culture, map each one with its own menu lookup for the title, and page the
 * result 20 rows at a time. Create and update posts clear ModelState after a valid bind, save at
 * once through SaveChanges and raise a success notification; an invalid post skips saving and
 * redisplays the model.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.Mvc;
using MvcPaging;
using MvcMultiButtonSampleApp;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.Data.ViewModels;
using NORLENIA.Utils;
using NORLENIA.Data.ObjectContextManagement;
using NORLENIA.MVC.NET;

namespace NORLENIA.Data.Controllers
{
    public class CategoriesController : NORLENIA.MVC.NET.Controllers.AdminBaseController
    {
        /// <summary>
        /// Rows per listing page; both Index actions page with it.
        /// </summary>
        const int defaultPageSize = 20;
        private ICategoriesRepository categoriesRepository;
        private IMenusRepository menusRepository;
        private IArticlesRepository articlesRepository;
        /// <summary>
        /// The three repositories are supplied from outside and kept for the controller's lifetime;
        /// nothing here creates or disposes them.
        /// </summary>
        public CategoriesController(
            ICategoriesRepository categoriesRepository,
            IMenusRepository menusRepository,
             IArticlesRepository articlesRepository)
        {
            this.categoriesRepository = categoriesRepository;
            this.menusRepository = menusRepository;
            this.articlesRepository = articlesRepository;
        }
        private IList<News_Categories> CategoriesList()
        {
            // ToList materialises the filter, so callers get only categories whose CultureId
            // matches Globals.CurrentCulture and can filter further in memory, as the POST Index
            // does.
            return categoriesRepository.getAlls().Where(p => p.CultureId == Globals.CurrentCulture).ToList();
        }
        private void ViewBags()
        {
            string culture = Globals.CurrentCulture;
            // The category id is read from the request's id parameter, not from an action
            // argument, so every action calling this helper gets article paths for whatever id the
            // current request carries.
            int cateId = ConvertType.ToInt(Request.Params["id"]);
            // An unknown id gives a menu id of 0; the repository is queried twice for the same id,
            // once for the null check and once for MenuID.
            int menuID = ConvertType.ToInt(categoriesRepository.GetById(cateId) == null ? 0 : categoriesRepository.GetById(cateId).MenuID);
            ViewBag.listArticles = Request==null?new List<string>():articlesRepository.getPathArticles(menuID, cateId);
            // Values are MenuID and texts are Title, for every menu, with no culture filter.
            ViewBag.ListMenu = new SelectList(menusRepository.getAlls(), "MenuID", "Title").ToList();
        }
        [HttpGet]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        public ActionResult Index(int? page)
        {
            // An empty search term, so the view's search box starts blank; the POST action puts
            // the submitted title here instead.
            ViewData["find_Categories"] = "";            
             ViewBags();
            // Page numbers are 1-based in the request and 0-based for ToPagedList: page 3 gives
            // index 2, rows 41 to 60; a missing page gives index 0.
            var pageIndex = page.HasValue ? page.Value - 1 : 0;
            // Every category of the culture is projected, each with its own menu lookup for
            // MenuTitle, before ToPagedList picks one page; System.Convert.ToBoolean turns a null
            // flag into false.
            return View(CategoriesList().Select(a => new CategoriesViewModel
            {
                MenuID = a.MenuID,
                CategoryID = a.CategoryID,
                CultureId = a.CultureId,
                Description = a.Description,
                MenuTitle = menusRepository.GetById(ConvertType.ToInt(a.MenuID)).Title,
                AllowGuest = System.Convert.ToBoolean(a.AllowGuest),
                ShowMenuChildren = System.Convert.ToBoolean(a.ShowMenuChildren),
                IsChoosen = System.Convert.ToBoolean(a.IsChoosen),
                IsActive = System.Convert.ToBoolean(a.IsActive),
                Target = a.Target,
                CategoryURL = a.CategoryURL,
                OrderID = ConvertType.ToInt(a.OrderID),
                Title = a.Title
            }).ToPagedList(pageIndex, defaultPageSize));
        }
        [HttpPost]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        public ActionResult Index(
            string title,
            string[] btrap_checkitem,
             string events,
            int? page)
        {
            var pageSize = defaultPageSize;
            ViewData["find_Categories"] = title;
            var pageIndex = page.HasValue ? page.Value - 1 : 0;
            // Only the _delete event changes data; any other value, or none, just lists.
            switch (events)
            {
                case "_delete":
                    if (btrap_checkitem != null)
                    {
                        foreach (var item in btrap_checkitem)
                        {
                            // Convert.ToInt32 throws FormatException on a non-numeric checkbox
                            // value; ids with no matching row are skipped.
                            var p = categoriesRepository.GetById(Convert.ToInt32(item));
                            if (p != null)
                            {
                                categoriesRepository.Delete(p);
                                // Saving after each item means rows deleted before a failing item
                                // stay deleted.
                                categoriesRepository.SaveChanges();

                            }
                        }
                    }
                    break;
            }
            // Loaded after the deletions, so removed rows no longer appear.
            var datas = CategoriesList();
            // A blank or whitespace-only title leaves the list unfiltered; otherwise the match is
            // a case-insensitive substring, e.g. "new" matches "Latest News".
            if (!string.IsNullOrWhiteSpace(title))
                datas = datas.Where(p => p.Title.ToLower().Contains(title.ToLower())).ToList();
             ViewBags();
            // As in the GET listing, a null flag shows as false.
            return View(datas.Select(a => new CategoriesViewModel
            {
                MenuID = a.MenuID,
                CultureId = a.CultureId,
                MenuTitle = menusRepository.GetById(ConvertType.ToInt(a.MenuID)).Title,
                CategoryID = a.CategoryID,
                CategoryURL = a.CategoryURL,
                AllowGuest = a.AllowGuest ?? false,
                Description = a.Description,
                IsActive = a.IsActive ?? false,
                IsChoosen = a.IsChoosen ?? false,
                ShowMenuChildren = a.ShowMenuChildren ?? false,
                Title = a.Title,
                Target = a.Target,
                OrderID = ConvertType.ToInt(a.OrderID)
            }).ToPagedList(pageIndex, pageSize));
        }
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        [HttpGet]
        public ActionResult _add()
        {
           
             ViewBags();
            // OrderID defaults to the repository's GetOrder value and all four flags start true.
            return View(new CategoriesViewModel
            {
                OrderID = categoriesRepository.GetOrder(),
                IsActive = true, IsChoosen = true, AllowGuest = true, ShowMenuChildren = true
            });
        }
        [HttpPost]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        [ButtonHandler]
        public ActionResult _add(CategoriesViewModel model)
        {
            if (ModelState.IsValid)
            {
                // Clearing ModelState makes the HTML helpers render the model's current values,
                // such as the CategoryID set after an insert, instead of the posted ones.
                ModelState.Clear();
                News_Categories nCategories = new News_Categories
                {
                    CategoryID = model.CategoryID,
                    CultureId = Globals.CurrentCulture,
                    Description = model.Description,
                    CategoryURL = model.CategoryURL,
                    Target = model.Target,
                    Title = model.Title,
                    MenuID = model.MenuID,
                    OrderID = model.OrderID,
                    AllowGuest = model.AllowGuest,
                    IsActive = model.IsActive,
                    IsChoosen = model.IsChoosen,
                    ShowMenuChildren = model.ShowMenuChildren
                };
                // A CategoryID of 0 marks a new category; any other value updates the row with
                // that id.
                if (model.CategoryID == 0)
                {
                    categoriesRepository.Add(nCategories);
                    categoriesRepository.SaveChanges();
                    // The generated id is copied back so the model returned to the view holds it;
                    // a later post carrying that id takes the update branch.
                    model.CategoryID = nCategories.CategoryID;
                    SuccessNotification(System.Web.Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    // TryUpdateModel binds the request's values onto the freshly built entity,
                    // overwriting matching properties; Update then saves this detached object as
                    // the row with that CategoryID.
                    TryUpdateModel(nCategories);
                    categoriesRepository.Update(nCategories);
                    categoriesRepository.SaveChanges();
                    SuccessNotification(System.Web.Translate.T("app.validate.message", "Update success!"), true);
                }
            }
             // Runs whether or not the model was valid, so an invalid post still gets its
             // drop-down lists.
             ViewBags();
            return View(model);
        }
        [HttpPost]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        [ButtonHandler]
        public ActionResult _addnew(CategoriesViewModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();
                // Unlike _add, the new id is not copied back to the model, since the action ends
                // with a blank form.
                if (model.CategoryID==0)
                {
                     News_Categories row = new News_Categories
                     {
                         CultureId=Globals.CurrentCulture,
                         CategoryID = model.CategoryID,
                         Description = model.Description,
                         CategoryURL = model.CategoryURL,
                         Target = model.Target,
                         Title = model.Title,
                         MenuID = model.MenuID,
                         OrderID = model.OrderID,
                         AllowGuest = model.AllowGuest,
                         IsActive = model.IsActive,
                         IsChoosen = model.IsChoosen,
                         ShowMenuChildren = model.ShowMenuChildren
                     };
                     categoriesRepository.Add(row);
                     categoriesRepository.SaveChanges();
                     SuccessNotification(System.Web.Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    // Loads the stored row and changes it in place; Target, OrderID and CultureId
                    // keep their stored values because they are not copied here.
                    News_Categories nCategories = categoriesRepository.GetById(model.CategoryID);
                    nCategories.Title = model.Title;
                    nCategories.Description = model.Description;
                    nCategories.MenuID = model.MenuID;
                    nCategories.IsActive = model.IsActive;
                    nCategories.IsChoosen = model.IsChoosen;
                    nCategories.ShowMenuChildren = model.ShowMenuChildren;
                    nCategories.CategoryURL = model.CategoryURL;
                    nCategories.AllowGuest = model.AllowGuest;
                    categoriesRepository.SaveChanges();
                    SuccessNotification(System.Web.Translate.T("app.validate.message", "Update success!"), true);
                }
               
               
            }
             ViewBags();
             // Invalid input is shown again with its errors; after either branch, a blank add form
             // is returned for the next entry.
             if (!ModelState.IsValid) return View(model);
             return View(new CategoriesViewModel { OrderID = categoriesRepository.GetOrder(), IsActive = true, IsChoosen = true, AllowGuest = true, ShowMenuChildren = true });
        }
        [HttpGet]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        public ActionResult _edit()
        {
            // The id comes from the request's id parameter; a value with no matching category
            // returns 404.
            var CateId = ConvertType.ToInt(Request.Params["id"]);
            News_Categories entity = categoriesRepository.GetById(CateId);
            if (entity == null) return HttpNotFound();
            // ViewBags runs next and reassigns listArticles with the two-argument getPathArticles,
            // so that result is what the view receives.
            ViewBag.listArticles = articlesRepository.getPathArticles(CateId);
             ViewBags();
            // CultureId is taken from the current culture, not from the stored row; null flags
            // become false and OrderID goes through ConvertType.ToInt.
            return View(new CategoriesViewModel
            {
                CultureId = Globals.CurrentCulture,
                MenuID = entity.MenuID,
                Title = entity.Title,
                Target = entity.Target,
                AllowGuest = System.Convert.ToBoolean(entity.AllowGuest),
                ShowMenuChildren = System.Convert.ToBoolean(entity.ShowMenuChildren),
                CategoryID = entity.CategoryID,
                CategoryURL = entity.CategoryURL,                
                IsChoosen = System.Convert.ToBoolean(entity.IsChoosen),
                IsActive = System.Convert.ToBoolean(entity.IsActive),
                Description = entity.Description,
                OrderID = ConvertType.ToInt(entity.OrderID)
            });
        }

        [HttpPost]
        [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
        [ButtonHandler]
        public ActionResult _edit(CategoriesViewModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();
                // Unlike _add, there is no check for CategoryID 0: the entity is always built
                // fresh, with CultureId set to the current culture, then request values are bound
                // onto it and it is passed to Update.
                News_Categories nCategories = new News_Categories
                {
                   
                    CultureId=Globals.CurrentCulture,
                      CategoryID = model.CategoryID,
                    Description = model.Description,
                    CategoryURL = model.CategoryURL,
                    Target = model.Target,
                    Title = model.Title,
                    MenuID = model.MenuID,
                    OrderID = model.OrderID,
                    AllowGuest = model.AllowGuest,
                    IsActive = model.IsActive,
                    IsChoosen = model.IsChoosen,
                    ShowMenuChildren = model.ShowMenuChildren
                };                      
                    TryUpdateModel(nCategories);
                    categoriesRepository.Update(nCategories);
                    categoriesRepository.SaveChanges();
                    SuccessNotification(System.Web.Translate.T("app.validate.message", "Update success!"), true);
                
            }
             ViewBags();
            // The posted model is returned as is; on success ModelState has been cleared, so the
            // form shows the model's values.
            return View(model);
        }
    }
}
