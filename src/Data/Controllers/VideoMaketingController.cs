/*
 * Admin pages for marketing videos, built like the image pages: a paged list with single deletion,
 * insert-or-update forms, an edit form and a thumbnail streamer. Each video holds a YouTube
 * address, a thumbnail uploaded to the same folder as the images, and a ShowPathHome flag. Before
 * a save that sets the flag, ResetShowTrangIndex clears it on every stored video, so the row saved
 * afterwards is the one left carrying it. Thumbnail uploads go through the same steps in all three
 * post actions: an extension check against the GDI+ decoders, a GUID-prefixed unique name, SaveAs,
 * and the virtual path kept in ImageUrl.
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
using System.IO;
using System.Drawing.Imaging;
using NORLENIA.Utils;
using MvcPaging;
using MvcMultiButtonSampleApp;

using System.Web;
using System.Web.Security;

using NORLENIA.Data.ObjectContextManagement;

namespace NORLENIA.Data.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class VideoMaketingController : AdminBaseController
    {
        private const int defaultPageSize = 20;
        private IVideoMaketingRepository videoRepository;

        public VideoMaketingController(IVideoMaketingRepository videoRepository)
        {
            this.videoRepository = videoRepository;
        }
        /// <summary>
        /// Returns rows in the repository's order, with no sorting.
        /// </summary>
        private IList<VideoMaketing> VideoList()
        {
            return videoRepository.GetAll().ToList<VideoMaketing>();

        }
        [AdminAuthorize]
        [HttpGet]
        public ActionResult Index(int? page)
        {

            // Converts the one-based page to a zero-based index: page=1 gives index 0, which is
            // the first 20 videos.
            int pageIndex = page.HasValue ? (int)page - 1 : 0;
            return View(VideoList().ToPagedList(pageIndex, defaultPageSize));
        }
        [AdminAuthorize]
        [HttpPost]
        public ActionResult Index(string iddelete, string events, int? page)
        {

            // Only the "delete" event acts. iddelete is parsed with Convert.ToInt32, so a
            // non-numeric value throws instead of being ignored.
            switch (events)
            {
                case "delete":
                    if (iddelete != null)
                    {
                        VideoMaketing model = videoRepository.GetById(Convert.ToInt32(iddelete));
                        if (model != null)
                        {
                            TryUpdateModel(model);
                            // The video is deleted with its own SaveChanges before the list is
                            // reloaded.
                            videoRepository.Delete(model);
                            videoRepository.SaveChanges();
                        }
                    }
                    SuccessNotification(Translate.T("app.validate.message", "delete success!"), true);

                    break;
            }
            int pageIndex = page.HasValue ? (int)page - 1 : 0;
            return View(VideoList().ToPagedList(pageIndex, defaultPageSize));
        }
        [AdminAuthorize]
        [HttpGet]
        public ActionResult _add()
        {
            // The blank form starts with Status true and the OrderId that GetOrder returns.
            // ShowPathHome starts unset.
            return View(new VideoMaketingModel() { OrderId = videoRepository.GetOrder(), Status = true });
        }
        [AdminAuthorize]
        [HttpPost]
        [ButtonHandler]
        public ActionResult _add([Bind(Exclude = "ImageUrl")] VideoMaketingModel model)
        {
            string imageurl = null;
            string folderName = AppGlobalModel.Instance.PathImageVideoImage;
            string strFilePath = "";
            if (model.ThumbnailFile != null)
            {
                var fileNameReal = Path.GetFileName(model.ThumbnailFile.FileName);
                // A name whose extension no installed decoder lists returns the form with an
                // error, and nothing is written to disk.
                if (!IsImageFileName(fileNameReal))
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }
                var fileName = "";
                // Prefixes a 32-digit GUID to the uploaded name and draws again only while that
                // path already exists, so an existing thumbnail is never overwritten.
                do
                {
                    fileName = Guid.NewGuid().ToString("N") + fileNameReal;
                    strFilePath = Server.MapPath(folderName + "/" + fileName);
                }
                while (System.IO.File.Exists(strFilePath));
                model.ThumbnailFile.SaveAs(strFilePath);
                // Keeps the virtual path, folder plus file name, which GetImg maps to disk when
                // the thumbnail is requested.
                imageurl = string.Format("{0}/{1}", folderName, fileName);
            }

            // ImageUrl is excluded from binding: without a new upload a saved video keeps its
            // stored thumbnail, and a new one is rejected.
            model.ImageUrl = imageurl ?? videoRepository.GetAll().Where(p => p.Id == model.Id).Select(p => p.ImageUrl).SingleOrDefault();
            
            if (model.ImageUrl == null)
            {
                ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                return View(model);
            }
            // Clears the home flag on every video before a valid save, so at most one keeps
            // ShowPathHome.
            if (model.ShowPathHome && ModelState.IsValid)
                ResetShowTrangIndex();
            // When the model has other binding errors, nothing is saved and the form returns with
            // those errors.
            if (ModelState.IsValid)
            {
                // Clearing ModelState lets the view render the model's values, such as the Id
                // assigned on insert, instead of the posted ones.
                ModelState.Clear();
                if (model.Id == 0)
                {
                    VideoMaketing video = new VideoMaketing
                    {
                        Id = model.Id,
                        YoutubeUrl = model.YoutubeUrl,
                        Description = model.Description,
                        OrderID = model.OrderId,
                        ImageUrl = imageurl,
                        Status = model.Status,
                        ShowPathHome = model.ShowPathHome
                    };
                    videoRepository.Add(video);
                    videoRepository.SaveChanges();
                    // The key assigned during SaveChanges is copied back, so resubmitting this
                    // form updates the same video instead of inserting another.
                    model.Id = video.Id;
                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    // A non-zero Id must match a stored video, or the action returns 404.
                    VideoMaketing video = videoRepository.GetById(model.Id);
                    if (video == null) return HttpNotFound();
                    video.YoutubeUrl = model.YoutubeUrl;
                    video.Description = model.Description;
                    video.OrderID = model.OrderId;
                    video.ImageUrl = model.ImageUrl;
                    video.Status = model.Status;
                    video.ShowPathHome = model.ShowPathHome;
                    videoRepository.SaveChanges();
                    SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                }

            }

            return View(model);

        }
        /// <summary>
        /// Does the same insert or update as _add, but checks ModelState first. After a successful
        /// save, it returns a fresh form instead of the saved video.
        /// </summary>
        [HttpPost]
        [AdminAuthorize]
        [ButtonHandler]
        public ActionResult _addnew([Bind(Exclude = "ImageUrl")]VideoMaketingModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();

                string imageurl = null;
                string folderName = AppGlobalModel.Instance.PathImageVideoImage;
                string strFilePath = "";
                if (model.ThumbnailFile != null)
                {
                    var fileNameReal = Path.GetFileName(model.ThumbnailFile.FileName);
                    if (!IsImageFileName(fileNameReal))
                    {
                        ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                        return View(model);
                    }
                    var fileName = "";
                    do
                    {
                        fileName = Guid.NewGuid().ToString("N") + fileNameReal;
                        strFilePath = Server.MapPath(folderName + "/" + fileName);
                    }
                    while (System.IO.File.Exists(strFilePath));
                    model.ThumbnailFile.SaveAs(strFilePath);
                    imageurl = string.Format("{0}/{1}", folderName, fileName);
                }
                // An upload wins. Otherwise the posted Id's stored thumbnail is used; for a new
                // video with Id 0 this finds nothing, and the empty-image error follows.
                model.ImageUrl = imageurl ?? videoRepository.GetAll().Where(p => p.Id == model.Id).Select(p => p.ImageUrl).SingleOrDefault();
            
                if (model.ImageUrl == null)
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }
                if (model.ShowPathHome)
                    ResetShowTrangIndex();
                if (model.Id == 0)
                {
                    VideoMaketing video = new VideoMaketing
                    {
                        Id = model.Id,
                        YoutubeUrl = model.YoutubeUrl,
                        ImageUrl = model.ImageUrl,
                        Description = model.Description,
                        OrderID = model.OrderId,
                        Status = model.Status,
                        ShowPathHome = model.ShowPathHome
                    };
                    videoRepository.Add(video);
                    videoRepository.SaveChanges();
                    model.Id = video.Id;
                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    // The update leaves OrderID unassigned here. TryUpdateModel then binds the
                    // posted form values onto the tracked entity before SaveChanges.
                    VideoMaketing video = videoRepository.GetById(model.Id);
                    if (video == null) return HttpNotFound();
                    video.YoutubeUrl = model.YoutubeUrl;
                    video.Description = model.Description;
                    video.Status = model.Status;
                    video.ImageUrl = model.ImageUrl;
                    video.ShowPathHome = model.ShowPathHome;
                    TryUpdateModel(video);
                    videoRepository.SaveChanges();
                    SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                }
            }
           
            // Invalid input is shown again with its errors; after a save the form is reset.
            if (!ModelState.IsValid) return View(model);
            ModelState.Clear();
            return View(new VideoMaketingModel() { OrderId = videoRepository.GetOrder(), Status = true });

        }

        [HttpGet]
        [AdminAuthorize]
        public ActionResult _edit()
        {

            // The id comes from query or form values; an unknown id returns 404.
            int id = ConvertType.ToInt(Request.Params["id"]);
            VideoMaketing model = videoRepository.GetById(id);
            if (model == null) return HttpNotFound();
            // Fills the form from the stored row, including its current thumbnail path and home
            // flag.
            return View(new VideoMaketingModel()
            {
                Id = model.Id,
                YoutubeUrl = model.YoutubeUrl,
                ImageUrl = model.ImageUrl,

                Description = model.Description,
                Status = Convert.ToBoolean(model.Status),
                ShowPathHome = Convert.ToBoolean(model.ShowPathHome),
                
                OrderId = ConvertType.ToInt(model.OrderID)
            });

        }
        /// <summary>
        /// Handles updates only; the posted Id must match a stored video. With invalid ModelState,
        /// the upload, the flag reset and the save are all skipped.
        /// </summary>
        [AdminAuthorize]
        [HttpPost]
        public ActionResult _edit([Bind(Exclude = "ImageUrl")]VideoMaketingModel model)
        {
            if (ModelState.IsValid)
            {
                ModelState.Clear();

                string imageurl = null;
                string folderName = AppGlobalModel.Instance.PathImageVideoImage;
                string strFilePath = "";
                if (model.ThumbnailFile != null)
                {
                    var fileNameReal = Path.GetFileName(model.ThumbnailFile.FileName);
                    if (!IsImageFileName(fileNameReal))
                    {
                        ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                        return View(model);
                    }
                    var fileName = "";
                    do
                    {
                        fileName = Guid.NewGuid().ToString("N") + fileNameReal;
                        strFilePath = Server.MapPath(folderName + "/" + fileName);
                    }
                    while (System.IO.File.Exists(strFilePath));
                    model.ThumbnailFile.SaveAs(strFilePath);
                    imageurl = string.Format("{0}/{1}", folderName, fileName);
                }

                // The row is loaded after any upload, so an unknown Id returns 404 after the new
                // file has been written.
                var video = videoRepository.GetById(model.Id);
                if (video == null) return HttpNotFound();
                // ImageUrl is excluded from binding, so without a new upload the stored one stays.
                model.ImageUrl = imageurl ?? video.ImageUrl;
                
                if (model.ImageUrl == null)
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }
                // The reset runs before the fields are copied. The final SaveChanges then writes
                // true for this video after the reset wrote false to all of them.
                if (model.ShowPathHome)
                    ResetShowTrangIndex();
                video.YoutubeUrl = model.YoutubeUrl;
                video.ImageUrl = model.ImageUrl;
                video.Description = model.Description;
                video.Status = model.Status;
                video.ShowPathHome = model.ShowPathHome;
                video.OrderID = model.OrderId;
                videoRepository.SaveChanges();
                SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
            }
           
            return View(model);

        }

        /// <summary>
        /// Walks every stored video, fetches each again by Id, sets ShowPathHome to false and saves
        /// it, one SaveChanges per row. The return value is true in every case, and the shown
        /// callers ignore it. As a public controller method it can also be requested as an action.
        /// </summary>
        public bool ResetShowTrangIndex()
        {
            foreach (var v in videoRepository.GetAll())
            {
                var model = videoRepository.GetById(v.Id);
                model.ShowPathHome = false;
                videoRepository.SaveChanges();
            }
            return true;
        }
        /// <summary>
        /// Decides from the extension alone: ".png" becomes "*.png" and must equal, ignoring case,
        /// one entry in some installed decoder's semicolon-separated list. A name with no extension
        /// is refused.
        /// </summary>
        private static bool IsImageFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
                return false;
            string pattern = "*" + extension;
            return ImageCodecInfo.GetImageDecoders().Any(c => (c.FilenameExtension ?? "").Split(';')
                .Any(e => string.Equals(e.Trim(), pattern, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Maps the stored virtual path to the file on disk and sends it with a fixed image/jpg
        /// content type, whatever the file's real format. The class-level attributes apply here as
        /// well.
        /// </summary>
        public ActionResult GetImg(int id)
        {

            // An unknown id, or a video without a thumbnail, is not found.
            string ImageUrl = videoRepository.GetAll().Where(p => p.Id == id).Select(p => p.ImageUrl).SingleOrDefault();
            if (ImageUrl == null) return HttpNotFound();
            return File(Server.MapPath(ImageUrl), "image/jpg");


        }

    }
}
