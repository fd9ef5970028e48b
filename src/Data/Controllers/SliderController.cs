/*
 * Admin pages for slider entries: a paged list with an exact title filter and bulk delete, plus
 * add and edit forms. Each form post copies a SliderViewModel into a new News_Slider and hands it
 * to the slider repository's Add or Update, then SaveChanges. An uploaded image is saved under the
 * configured slider folder with a GUID-prefixed name, and its virtual path is stored as ImageURL,
 * which GetImg later maps back to disk. The link is kept as one string, HttpName plus
 * NavigatorURL; the edit form splits it again. Article paths from the articles repository go into
 * ViewBag for the add and edit views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using MvcPaging;
using NORLENIA.Data.Models;
using NORLENIA.Web.FrameWork.Controllers;
using NORLENIA.Data.ViewModels;
using System.IO;
using NORLENIA.Data.Interfaces;
using NORLENIA.Utils;
using System.Data.Common;
namespace NORLENIA.Data.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class SliderController : NORLENIA.MVC.NET.Controllers.AdminBaseController
    {
        /// <summary>
        /// Page size used by both Index actions.
        /// </summary>
        private const int defaultPageSize = 10;

        /// <summary>
        /// Injected repositories shared by all actions; the articles one only supplies the list for
        /// the add and edit views.
        /// </summary>
        private ISliderRepository sliderRepository;
        private IArticlesRepository articlesRepository;
        public SliderController(ISliderRepository sliderRepository, IArticlesRepository articlesRepository)
        {
            this.sliderRepository = sliderRepository;
            this.articlesRepository = articlesRepository;
        }
        /// <summary>
        /// Loads every slider row into a list, so paging and title filtering below run in memory
        /// over the full set.
        /// </summary>
        private IList<News_Slider> SliderList()
        {
            return sliderRepository.GetAll().ToList();
        }



       

        [HttpGet, AdminAuthorize]
        public ActionResult Index(int? page)
        {
            ViewData["find_slider"] = "";
            // The page number in the query is one-based, while ToPagedList takes a zero-based
            // index. For example, page=3 becomes index 2, and no page gives 0.
            int pageNo = (page.HasValue) ? page.Value - 1 : 0;
            IList<News_Slider> query = SliderList();
            return View(query.ToPagedList(pageNo, defaultPageSize));
        }

        

        [HttpPost, AdminAuthorize]
        public ActionResult Index(string title, string[] btrap_checkitem, string events, int? page)
        {
            ViewData["find_slider"] = title;
            // Only the "_delete" event changes data; any other value just lists the sliders again
            // with the title filter applied.
            switch (events)
            {
                case "_delete":
                    if (btrap_checkitem != null)
                    {
                        foreach (string val in btrap_checkitem)
                        {
                            // Each checked value is converted to an id, and ids with no matching
                            // row are skipped. Every delete is saved on its own, so deletions made
                            // before a failure stay committed.
                            News_Slider slider = sliderRepository.GetById(ConvertType.ToInt(val));
                            if (slider != null)
                            {
                                TryUpdateModel(slider);
                                sliderRepository.Delete(slider);
                                sliderRepository.SaveChanges();
                            }
                        }
                    }
                    break;
            }
            int pageNo = (page.HasValue) ? page.Value - 1 : 0;
            if (string.IsNullOrWhiteSpace(title))
                return View(SliderList().ToPagedList(pageNo, defaultPageSize));
            else
            {
                // Lowercases both sides and compares whole titles, so "Summer" matches "summer"
                // but not "Summer sale". Paging then applies to the filtered list.
                IList<News_Slider> query = SliderList().Where(p => p.Title.ToLower() == title.ToLower()).ToList();
                return View(query.ToPagedList(pageNo, defaultPageSize));
            }
        }

        [HttpGet, AdminAuthorize]
        public ActionResult _add()
        {
            ViewBag.listArticles = articlesRepository.getPathArticles();
            // New entries start visible, with an order value supplied by the repository's
            // GetOrder.
            return View(new SliderViewModel() { OrderID = sliderRepository.GetOrder(), IsShow = true });
        }

        /// <summary>
        /// Saves the specified model.
        /// </summary>
        [HttpPost, AdminAuthorize]
        [MvcMultiButtonSampleApp.ButtonHandler]
        public ActionResult _add(SliderViewModel model)
        {
            if (ModelState.IsValid)
            {
                // Clearing ModelState makes the view render values from the model returned below
                // instead of the posted form values.
                ModelState.Clear();
                string path = null;
                string path_img = AppGlobalModel.Instance.PathImageSlider;
                string filePath = "";
                if (model.ThumbnailFile != null)
                {
                    string filename = Path.GetFileName(model.ThumbnailFile.FileName);
                    string ImageName = "";
                    // The name is 32 hex digits from the GUID ("N" format) followed by the
                    // original file name, e.g. "<32 hex>banner.jpg". A new GUID is tried while a
                    // file already exists at the mapped path.
                    do
                    {
                        ImageName = string.Concat(Guid.NewGuid().ToString("N"), filename);
                        filePath = Server.MapPath(string.Concat(path_img, "/", ImageName));
                    } while (System.IO.File.Exists(filePath));

                    model.ThumbnailFile.SaveAs(filePath);
                    // Stores the virtual path, not the physical one; GetImg maps it with
                    // Server.MapPath when serving.
                    path = string.Format("{0}/{1}", path_img, ImageName);
                }

                // With no upload, the ImageURL posted with the form is kept. If that is also null,
                // the form is shown again with an error and nothing is saved.
                model.ImageURL = (path == null) ? model.ImageURL : path;
                if (model.ImageURL == null)
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }
                News_Slider slider = new News_Slider();
                slider.Title = model.Title;
                slider.Description = model.Description;
                slider.ImageURL = model.ImageURL;
                slider.IsShow = model.IsShow;
                slider.OrderID = model.OrderID;
                slider.NavigatorURL = string.Format("{0}{1}", model.HttpName, model.NavigatorURL);
                slider.Target = model.Target;
                // SliderID 0 marks a new entry; the id is read back from the entity after
                // SaveChanges.
                if (model.SliderID == 0)
                {
                    sliderRepository.Add(slider);
                    sliderRepository.SaveChanges();
                    model.SliderID = slider.SliderID;
                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    // The entity built above has no SliderID copied from the model; TryUpdateModel
                    // binds posted form values onto it before Update.
                    TryUpdateModel<News_Slider>(slider);
                    sliderRepository.Update(slider);
                    sliderRepository.SaveChanges();
                    SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                }

            }
            ViewBag.listArticles = articlesRepository.getPathArticles();
            // After a successful save, a fresh model with default order and visibility is shown
            // for the next entry. An invalid post redisplays the posted model with its errors.
            if (!ModelState.IsValid) return View(model);
            return View(new SliderViewModel() { OrderID = sliderRepository.GetOrder(), IsShow = true });
        }

        /// <summary>
        /// Same upload and validation steps as _add, but only a zero SliderID adds a row; otherwise
        /// only SaveChanges runs. A successful post returns a blank model without the GetOrder
        /// default or IsShow.
        /// </summary>
        [HttpPost, MvcMultiButtonSampleApp.ButtonHandler, AdminAuthorize]
        public ActionResult _addnew(SliderViewModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();
                string path = null;
                string path_img = AppGlobalModel.Instance.PathImageSlider;
                string filePath = "";
                if (model.ThumbnailFile != null)
                {
                    string filename = Path.GetFileName(model.ThumbnailFile.FileName);
                    string ImageName = "";
                    do
                    {
                        ImageName = Guid.NewGuid().ToString("N") + filename;
                        filePath = Server.MapPath(path_img + "/" + ImageName);
                    } while (System.IO.File.Exists(filePath));

                    model.ThumbnailFile.SaveAs(filePath);
                    path = string.Format("{0}/{1}", path_img, ImageName);
                }

                model.ImageURL = (path == null) ? model.ImageURL : path;
                if (model.ImageURL == null)
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }

                News_Slider slider = new News_Slider();
                slider.Title = model.Title;
                slider.Description = model.Description;
                slider.ImageURL = model.ImageURL;
                slider.IsShow = model.IsShow;
                slider.OrderID = model.OrderID;
                slider.NavigatorURL = string.Format("{0}{1}", model.HttpName, model.NavigatorURL);
                slider.Target = model.Target;
                if (model.SliderID == 0)
                {
                    sliderRepository.Add(slider);
                    model.SliderID = slider.SliderID;
                    // Assigned after Add and before SaveChanges.
                    model.OrderID = sliderRepository.GetOrder();
                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                sliderRepository.SaveChanges();

            }
            ViewBag.listArticles = articlesRepository.getPathArticles();
            if (!ModelState.IsValid) return View(model);
            return View(new SliderViewModel());
        }

        [HttpGet, AdminAuthorize]
        public ActionResult _edit()
        {
            // Reads "id" from Request.Params, which covers the query string and form among others.
            // An id with no row gives 404.
            int sliderID = ConvertType.ToInt(Request.Params["id"]);
            News_Slider slider = sliderRepository.GetById(sliderID);
            if (slider == null) return HttpNotFound();
            ViewBag.listArticles = articlesRepository.getPathArticles();
            return View(new SliderViewModel()
            {
                SliderID = slider.SliderID,
                ImageURL = slider.ImageURL,
                Title = slider.Title,
                Description = slider.Description,
                IsShow = Convert.ToBoolean(slider.IsShow),
                Target = slider.Target,
                NavigatorURL = slider.NavigatorURL.StartsWith("https://") ? slider.NavigatorURL.Substring(8) : slider.NavigatorURL.StartsWith("http://") ? slider.NavigatorURL.Substring(7) : slider.NavigatorURL,
                HttpName = sliderRepository.Gethttp(slider.NavigatorURL),
                OrderID = ConvertType.ToInt(slider.OrderID),
                ImageThumbURL = slider.ImageThumbURL
            });
        }

        /// <summary>
        /// Unlike _add, this sends a new entity carrying the posted SliderID and ImageThumbURL
        /// straight to Update. ModelState is not cleared, and the posted model is always
        /// redisplayed.
        /// </summary>
        [HttpPost, AdminAuthorize]
        public ActionResult _edit(SliderViewModel model)
        {
            if (ModelState.IsValid)
            {
                string path = null;
                string path_img = AppGlobalModel.Instance.PathImageSlider;
                string filePath = "";
                if (model.ThumbnailFile != null)
                {
                    string filename = Path.GetFileName(model.ThumbnailFile.FileName);
                    string ImageName = "";
                    do
                    {
                        ImageName = Guid.NewGuid().ToString("N") + filename;
                        filePath = Server.MapPath(path_img + "/" + ImageName);
                    } while (System.IO.File.Exists(filePath));

                    model.ThumbnailFile.SaveAs(filePath);
                    path = string.Format("{0}/{1}", path_img, ImageName);
                }

                model.ImageURL = (path == null) ? model.ImageURL : path;
                if (model.ImageURL == null)
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }

                News_Slider slider = new News_Slider()
                {
                    SliderID = model.SliderID,
                    Title = model.Title,
                    Description = model.Description,
                    ImageURL = model.ImageURL,
                    IsShow = model.IsShow,
                    OrderID = model.OrderID,
                    NavigatorURL = string.Format("{0}{1}", model.HttpName, model.NavigatorURL),
                    Target = model.Target,
                    ImageThumbURL = model.ImageThumbURL
                };
                sliderRepository.Update(slider);
                sliderRepository.SaveChanges();
                SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
            }
            ViewBag.listArticles = articlesRepository.getPathArticles();
            return View(model);
        }

        public ActionResult GetImg(int id)
        {
            // SingleOrDefault yields null when no slider has this id, which leads to 404.
            string img = sliderRepository.GetAll().Where(p => p.SliderID == id).Select(p => p.ImageURL).SingleOrDefault();
            if (img == null) return HttpNotFound();
            // The stored virtual path is mapped to disk and served as "image/jpg" whatever the
            // file's real type.
            return File(Server.MapPath(img), "image/jpg");
        }
    }
}
