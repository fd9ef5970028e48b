/*
 * Admin pages for stored BoxMail entries. They list the entries newest first in pages of 20,
 * delete a checked set on post, filter by a title, and open one entry, which marks it as viewed.
 * Every action reads and writes through the injected repository. The shared list helper loads all
 * rows and sorts them by CreateDate in memory before any paging or filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET.Controllers;
using NORLENIA.Web.FrameWork.Controllers;
using NORLENIA.MVC.NET.Models;
using NORLENIA.Data.ObjectContextManagement;
using NORLENIA.Utils;
using MvcPaging;

using System.Web;
using System.Web.Security;


namespace NORLENIA.Data.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class BoxmailController : AdminBaseController
    {
        private const int defaultPageSize = 20;
        private IBoxMailRepository boxmailRepository;

        public BoxmailController(IBoxMailRepository boxmailRepository)
        {
            this.boxmailRepository = boxmailRepository;
        }

        /// <summary>
        /// Loads every entry into memory, newest CreateDate first. Both Index actions page or
        /// filter this full list.
        /// </summary>
        private IList<BoxMail> BoxMailList()
        {
            return boxmailRepository.GetAll().OrderByDescending(p => p.CreateDate).ToList<BoxMail>();
        }

        [AdminAuthorize]
        [HttpGet]
        public ActionResult Index(int? page)
        {
           
            ViewData["find_boxmail"] = "";
            // The request's page is one-based and ToPagedList's index is zero-based: page=3 gives
            // index 2, which is rows 41–60 at 20 per page. A request with no page gives the first
            // page.
            int pageIndex = page.HasValue ? page.Value - 1 : 0;
            IList<BoxMail> query = BoxMailList();
            return View(query.ToPagedList(pageIndex, defaultPageSize));
        }

        [AdminAuthorize]
        [HttpPost]
        public ActionResult Index(string title, string[] btrap_checkitem, string events, int? page)
        {
            
            // The search text is put back into ViewData so the view can refill the search box
            // after the post.
            ViewData["find_boxmail"] = title;
            // Only the "_delete" event changes data; any other value, or none, just redraws the
            // list.
            switch (events)
            {
                case "_delete":
                    if (btrap_checkitem != null)
                    {
                        // Each checked id is looked up and deleted with its own SaveChanges. An id
                        // that matches no entry is skipped, and deletions already saved stay saved
                        // if a later one throws.
                        foreach (string id in btrap_checkitem)
                        {

                            BoxMail BoxMailobj = boxmailRepository.GetById(ConvertType.ToInt(id));
                            if (BoxMailobj != null)
                            {

                                TryUpdateModel(BoxMailobj);
                                boxmailRepository.Delete(BoxMailobj);
                                boxmailRepository.SaveChanges();

                            }
                        }
                    }
                    break;


            }

            // Paging is applied after the delete, so the page shows the remaining rows.
            int pageIndex = page.HasValue ? page.Value - 1 : 0;

            if (string.IsNullOrWhiteSpace(title))
            {
                
                return View(BoxMailList().ToPagedList(pageIndex, defaultPageSize));
            }
            else
            {
                // Matches the whole Ten value exactly, ignoring case, not a substring. A row whose
                // Ten is null does not match.
                return View(BoxMailList().Where(p => p.Ten != null && p.Ten.ToLower() == title.ToLower()).ToPagedList(pageIndex, defaultPageSize));
            }
        }        

       

        
        [AdminAuthorize]
        [HttpGet]
        public ActionResult _view()
        {

            // The id comes from the query or form; a missing or unknown id is not found.
            int id = ConvertType.ToInt(Request.Params["id"]);
            BoxMail model = boxmailRepository.GetById(id);
            if (model == null) return HttpNotFound();
            // Opening an entry sets its view flag and saves before the view renders, so this GET
            // request changes the stored row.
            model.view = true;
            boxmailRepository.SaveChanges();
            return View(model);
        }
        
    }
}
