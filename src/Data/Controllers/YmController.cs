/*
 * Manages support-online nick records, stored with NickType "YM", for the admin area. The list
 * page shows them paged and can bulk-delete checked rows. _add saves a new or existing record and
 * shows it again, while _addnew saves and then offers a blank form for the next entry. _edit loads
 * a record by id and writes the edited form back through the repository's Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MvcPaging;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.Web.FrameWork.Controllers;
namespace NORLENIA.Data.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class YmController : NORLENIA.MVC.NET.Controllers.AdminBaseController
    {
        /// <summary>
        /// Number of records shown on each list page.
        /// </summary>
        private const int defaultPageSize = 20;
        private ISupportOnline_YMRepository ymRepository;

        public YmController(ISupportOnline_YMRepository ymRepository)
        {
            this.ymRepository = ymRepository;
        }
        /// <summary>
        /// Loads every row into memory; paging is then applied to the list.
        /// </summary>
        private IList<NORLENIA.Data.Models.SuportOnline_YM> YmList()
        {
            return this.ymRepository.GetAll().ToList();
        }

        [HttpGet]
        [AdminAuthorize]
        public ActionResult Index(int? page)
        {
            ViewData["ym"] = "";
            // The page number from the query is 1-based, while ToPagedList takes a 0-based index.
            // For example, page=3 gives index 2, which covers rows 40 to 59 with a page size of
            // 20.
            var pageNumber = page.HasValue ? page.Value - 1 : 0;             
            return View(YmList().ToPagedList(pageNumber, defaultPageSize));
        }

        [HttpPost]
        [AdminAuthorize]
        public ActionResult Index(string[] btrap_checkitem, string events, int? page)
        {
            switch (events)
            {
                // Only the "_delete" event changes data; any other value just redisplays the list.
                case "_delete":
                    if (btrap_checkitem != null)
                    {
                        foreach (string item in btrap_checkitem)
                        {
                            // Each checked value must be numeric, because Convert.ToInt32 throws
                            // on anything else.
                            var objYM = ymRepository.GetById(Convert.ToInt32(item));
                            if (objYM != null)
                            {
                                TryUpdateModel(objYM);
                                ymRepository.Delete(objYM);
                                // Changes are saved after each deletion, so earlier deletions stay
                                // committed if a later one fails.
                                ymRepository.SaveChanges();
                            }
                        }
                    }
                    // The success message is shown even when no rows were checked.
                    SuccessNotification(Translate.T("app.validate.message", "delete success!"), true);
                    break;
            }
            var pageNumber = page.HasValue ? page.Value - 1 : 0;
            return View(YmList().ToPagedList(pageNumber, defaultPageSize));
        }

        [HttpGet]
        [AdminAuthorize]
        public ActionResult _add()
        {
            // A new entry gets a default order value from the repository and starts out active.
            return View(new NORLENIA.MVC.NET.Models.YmModel()
            {
                OrderId = ymRepository.GetOrder(),
                Status = true
            });

        }
        [AdminAuthorize]
        [HttpPost]
        [MvcMultiButtonSampleApp.ButtonHandler]
        public ActionResult _add(NORLENIA.MVC.NET.Models.YmModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();
                // An id of 0 means insert; any other id updates the existing record.
                if (model.Id == 0)
                {
                    var objYM = new NORLENIA.Data.Models.SuportOnline_YM()
                    {
                        Id = model.Id,
                        YM = model.YM,
                        Description = model.Description,
                        DescriptionEn = model.DescriptionEN,
                        OrderId = model.OrderId,
                        Status = model.Status,
                        NickType = "YM"
                    };
                    ymRepository.Add(objYM);
                    ymRepository.SaveChanges();
                    // The database-generated id is copied back so that re-posting the shown form
                    // updates the record instead of inserting a duplicate.
                    model.Id = objYM.Id;

                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    //update 
                    var objYM = ymRepository.GetById(model.Id);
                    // A posted id that no longer exists produces a 404 rather than creating a
                    // record.
                    if (objYM == null) return HttpNotFound();
                    // The tracked entity is changed in place and then saved; NickType is left as
                    // stored.
                    objYM.YM = model.YM;
                    objYM.DescriptionEn = model.DescriptionEN;
                    objYM.Description = model.Description;
                    objYM.OrderId = model.OrderId;
                    objYM.Status = model.Status;
                    ymRepository.SaveChanges();
                    SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                }
            }
            return View(model);
        }

        [HttpPost]
        [MvcMultiButtonSampleApp.ButtonHandler]
        [AdminAuthorize]
        public ActionResult _addnew(NORLENIA.MVC.NET.Models.YmModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();
                // Insert and update work as in _add. On success, however, a blank form is returned
                // so the next entry can be typed straight away.
                if (model.Id == 0)
                {
                    var objYM = new NORLENIA.Data.Models.SuportOnline_YM()
                    {
                        Id = model.Id,
                        YM = model.YM,
                        Description = model.Description,
                        DescriptionEn = model.DescriptionEN,
                        OrderId = model.OrderId,
                        Status = model.Status,
                        NickType = "YM"
                    };
                    ymRepository.Add(objYM);
                    ymRepository.SaveChanges();
                    model.Id = objYM.Id;

                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    //update 
                    var objYM = ymRepository.GetById(model.Id);
                    if (objYM == null) return HttpNotFound();
                    objYM.YM = model.YM;
                    objYM.DescriptionEn = model.DescriptionEN;
                    objYM.Description = model.Description;
                    objYM.Status = model.Status;
                    objYM.NickType = "YM";
                    // OrderId is not assigned explicitly here, so it changes only if
                    // TryUpdateModel binds a posted OrderId value. Binding errors from this call
                    // make ModelState invalid.
                    TryUpdateModel(objYM);
                    ymRepository.SaveChanges();
                    SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                }
            }
            // A failed validation or binding re-renders the posted values. Success clears the form
            // and fetches a fresh default order value.
            if (!ModelState.IsValid) return View(model);
            ModelState.Clear();
            return View(new NORLENIA.MVC.NET.Models.YmModel() { OrderId = ymRepository.GetOrder(), Status = true });
        }

        [HttpGet]
        [AdminAuthorize]
        public ActionResult _edit()
        {
            // The id is read from Request.Params, so it can come from the query string or from
            // form data.
            var id = Utils.ConvertType.ToInt(Request.Params["id"]);
            var objYM = ymRepository.GetById(id);
            if (objYM == null) return HttpNotFound();
            return View(new NORLENIA.MVC.NET.Models.YmModel()
            {
                Id = objYM.Id,
                YM = objYM.YM,
                DescriptionEN = objYM.DescriptionEn,
                Description = objYM.Description,
                Status = Convert.ToBoolean(objYM.Status),
                NickType = objYM.NickType,
                OrderId = Utils.ConvertType.ToInt(objYM.OrderId)
            });
        }

        [HttpPost]
        [AdminAuthorize]
        public ActionResult _edit(NORLENIA.MVC.NET.Models.YmModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();
                // A detached entity is built entirely from the form and passed to Update, so every
                // field, including OrderId, takes its posted value and NickType is forced to "YM".
                var objYM = new NORLENIA.Data.Models.SuportOnline_YM()
                {
                    Id = model.Id,
                    YM = model.YM,
                    DescriptionEn = model.DescriptionEN,
                    Description = model.Description,
                    Status = model.Status,
                    NickType = "YM",
                    OrderId = model.OrderId
                };
                ymRepository.Update(objYM);
                ymRepository.SaveChanges();
                SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
            }
            return View(model);
        }

    }
}
