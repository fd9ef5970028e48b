/*
 * Lets an administrator view and edit a single popup record and optionally replace its image with
 * an uploaded file. The GET action shows the first stored record, or an empty view model when none
 * exists. The POST action first saves any accepted upload under the popup image directory. It then
 * inserts a new record when the model id is 0 and otherwise updates the record with that id.
 * GetImg streams a record's stored image from disk by id.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using NORLENIA.Web.FrameWork.Controllers;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.Utils;

namespace NORLENIA.Data.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class FancyBoxController : NORLENIA.MVC.NET.Controllers.AdminBaseController
    {
        private const int defaultPageSize = 20;

        private IFancyBoxRepository fancyBoxRepository;
        private IArticlesRepository articlesRepository;

        public FancyBoxController(IFancyBoxRepository fancyBoxRepository, IArticlesRepository articlesRepository)
        {
            this.fancyBoxRepository = fancyBoxRepository;
            this.articlesRepository = articlesRepository;
        }

        [HttpGet]
        [AdminAuthorize]
        public ActionResult Index()
        {
            ViewBag.listArticles = articlesRepository.getPathArticles();
            NORLENIA.MVC.NET.Models.FancyBoxViewModel item;
            // With no stored record the form starts from a fresh view model whose id is 0, which
            // the POST action treats as an insert.
            if (fancyBoxRepository.Count() == 0)
            {
                item = new NORLENIA.MVC.NET.Models.FancyBoxViewModel();
            }
            else
            {
                // Only the first record is ever edited. Its IsShow must have a value, because
                // .Value throws on a null one.
                var entity = fancyBoxRepository.GetAll().FirstOrDefault();
                item = new NORLENIA.MVC.NET.Models.FancyBoxViewModel()
                {
                    id = entity.id,
                    ImageUrl = entity.ImageUrl,
                    IsShow = entity.IsShow.Value,
                    LinkUrl = entity.LinkUrl,
                    Name = entity.Name,
                    Content = entity.Content
                };
            }
           
            return View(item);
        }


        [HttpPost]
        [AdminAuthorize]
        public ActionResult Index(NORLENIA.MVC.NET.Models.FancyBoxViewModel model, HttpPostedFileBase file)
        {
            try
            {
                if (ModelState.IsValid == true)
                {
                    // Clearing ModelState makes the view render the updated model values, such as
                    // the new id or image path, instead of the raw posted values.
                    ModelState.Clear();
                    string path = null;
                    string directoryUpload = NORLENIA.Data.Models.AppGlobalModel.Instance.PathImagePopup;
                    // An upload is used only when it is non-empty, its content type contains
                    // "image" and ArticlesController.IsImageFileName accepts its name; otherwise
                    // path stays null.
                    if (file != null && file.ContentLength > 0 && file.ContentType.Contains("image") && ArticlesController.IsImageFileName(file.FileName))
                    {
                        // GetFileName drops any client-side directory part, so the file is stored
                        // under its bare name in the upload directory.
                        string fileName = Path.GetFileName(file.FileName);
                        file.SaveAs(Path.Combine(Server.MapPath(directoryUpload), fileName));
                        // The stored path is the virtual directory plus the file name, for example
                        // "~/Popup" and "a.png" give "~/Popup/a.png".
                        path = string.Format("{0}/{1}", directoryUpload, fileName);
                    }
                    // Without a new upload the posted ImageUrl, normally the previously saved one,
                    // is kept.
                    model.ImageUrl = path == null ? model.ImageUrl : path;
                    // A record cannot be saved without an image, so a first save with no upload
                    // stops here.
                    if (model.ImageUrl == null)
                    {
                        ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                        return View(model);
                    }
                    // A new entity is built from the form even for updates, so every saved field
                    // takes its posted value. Content is HTML-decoded so encoded editor markup is
                    // stored as raw HTML.
                    var item = new NORLENIA.Data.Models.Sys_fancyBox()
                    {
                        Name = model.Name,
                        IsShow = model.IsShow,
                        ImageUrl = model.ImageUrl,
                        LinkUrl = model.LinkUrl,
                        Content = HttpUtility.HtmlDecode(model.Content)
                    };
                    if (model.id == 0)
                    {
                        fancyBoxRepository.Add(item);
                        fancyBoxRepository.SaveChanges();
                        // The generated id is copied back so the next post of this form updates
                        // the record instead of inserting another.
                        model.id = item.id;
                        SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                    }
                    else
                    {
                        item.id = model.id;
                        fancyBoxRepository.Update(item);
                        fancyBoxRepository.SaveChanges();
                        SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                    }
                }
                ViewBag.listArticles = articlesRepository.getPathArticles();
                return View(model);
            }
            catch (Exception ex)
            {
                // Any failure during saving is shown to the user as a model error carrying the
                // exception message.
                ModelState.AddModelError("error", Translate.T("app.validate.message", string.Format("Error system:{0} ", ex.Message)));
                return View(model);
            }
        }

        public ActionResult GetImg(int id)
        {
            // Returns null when no record has this id, and the action then answers 404.
            var item = (from p in fancyBoxRepository.GetAll() where p.id == id select p.ImageUrl).SingleOrDefault();
            if (item == null) return HttpNotFound();
            // The stored virtual path is mapped to a physical file. The content type is always
            // image/jpg, whatever the actual format.
            return File(Server.MapPath(item), "image/jpg");
        }

    }
}
