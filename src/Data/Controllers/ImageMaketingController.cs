/*
 * Admin pages for marketing images. They provide a paged list with single deletion, forms that
 * insert or update an item, an edit form, and an action that streams an item's picture from disk.
 * The _add, _addnew and _edit posts repeat one upload pattern. The file name must carry an
 * extension known to a GDI+ image decoder. A GUID is put in front of the name until no file of
 * that name exists in the configured folder, the file is saved there, and the folder-relative path
 * becomes ImageUrl. ImageUrl is excluded from binding, so each post rebuilds it from the upload or
 * from the stored row, and an item left without an image is refused.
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
    public class ImageMaketingController : AdminBaseController
    {
        private const int defaultPageSize = 20;
        private IImageMaketingRepository imageRepository;
        public ImageMaketingController(IImageMaketingRepository imageRepository)
        {
            this.imageRepository = imageRepository;
        }
        /// <summary>
        /// Returns rows in the repository's order; no sorting is applied here.
        /// </summary>
        private IList<ImageMaketing> ImageList()
        {
            return imageRepository.GetAll().ToList<ImageMaketing>();

        }
        [AdminAuthorize]
        [HttpGet]
        public ActionResult Index(int? page)
        {

            // Converts the one-based page to a zero-based index: page=2 gives index 1, which is
            // rows 21–40 at 20 per page.
            int pageIndex = page.HasValue ? (int)page - 1 : 0;
            return View(ImageList().ToPagedList(pageIndex, defaultPageSize));
        }
        [HttpPost]
        [AdminAuthorize]
        public ActionResult Index(string iddelete, string events, int? page)
        {
            // Only the "delete" event removes anything. iddelete holds a single id parsed with
            // Convert.ToInt32, so a non-numeric value throws a FormatException instead of being
            // skipped.
            switch (events)
            {
                case "delete":
                    if (iddelete != null)
                    {
                        ImageMaketing model = imageRepository.GetById(Convert.ToInt32(iddelete));
                        if (model != null)
                        {
                            TryUpdateModel(model);
                            // The item is deleted with its own SaveChanges before the list is
                            // reloaded, so the redrawn page no longer contains it.
                            imageRepository.Delete(model);
                            imageRepository.SaveChanges();
                        }
                    }
                    SuccessNotification(Translate.T("app.validate.message", "delete success!"), true);

                    break;
            }
            int pageIndex = page.HasValue ? (int)page - 1 : 0;
            return View(ImageList().ToPagedList(pageIndex, defaultPageSize));
        }

        [AdminAuthorize]
        [HttpGet]
        public ActionResult _add()
        {

            // The blank form starts with Status true and the OrderId value that the repository's
            // GetOrder returns.
            return View(new ImageMaketingModels() { OrderId = imageRepository.GetOrder(), Status = true });

        }
        [HttpPost]
        [AdminAuthorize]
        [ButtonHandler]
        public ActionResult _add([Bind(Exclude = "ImageUrl")] ImageMaketingModels model)
        {
            // imageurl stays null unless a file was uploaded; in that case the fallback lookup
            // below decides the image.
            string imageurl = null;
            string folderName = AppGlobalModel.Instance.PathImageVideoImage;
            string strFilePath = "";
            if (model.ThumbnailFile != null)
            {
                var fileNameReal = Path.GetFileName(model.ThumbnailFile.FileName);
                // A rejected file name returns the form at once, before anything is written to
                // disk.
                if (!IsImageFileName(fileNameReal))
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }
                var fileName = "";
                // A 32-digit GUID is prefixed to the uploaded name, so "logo.png" becomes a GUID
                // followed by "logo.png" inside the folder. A new GUID is drawn only if that path
                // already exists.
                do
                {
                    fileName = Guid.NewGuid().ToString("N") + fileNameReal;
                    strFilePath = Server.MapPath(folderName + "/" + fileName);
                }
                while (System.IO.File.Exists(strFilePath));
                model.ThumbnailFile.SaveAs(strFilePath);
                // The stored value is the virtual folder path plus the file name, not the mapped
                // disk path. GetImg maps it again when the picture is requested.
                imageurl = string.Format("{0}/{1}", folderName, fileName);
            }

            // Binding excludes ImageUrl: without a new file a saved item keeps its stored image,
            // and a new one is rejected below.
            model.ImageUrl = imageurl ?? imageRepository.GetAll().Where(p => p.Id == model.Id).Select(p => p.ImageUrl).SingleOrDefault();
            if (model.ImageUrl == null)
            {
                ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                return View(model);
            }





            // This point is reached only when an image is known. Any other binding error skips the
            // save and the form is shown again with that error.
            if (ModelState.IsValid)
            {
                // Clearing ModelState makes the view's helpers render the model's current values,
                // such as a newly assigned Id, instead of the posted ones.
                ModelState.Clear();
                // Id 0 means a new item. Any other Id must match a stored row, or the action
                // returns 404.
                if (model.Id == 0)
                {
                    ImageMaketing image = new ImageMaketing
                    {
                        Id = model.Id,
                        Title = model.Title,
                        ImageUrl = model.ImageUrl,
                        Description = model.Description,
                        OrderID = model.OrderId,
                        Status = model.Status
                    };
                    imageRepository.Add(image);
                    imageRepository.SaveChanges();
                    // The key assigned during SaveChanges is copied back into the form model, so a
                    // later post of the same form takes the update branch.
                    model.Id = image.Id;
                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    ImageMaketing image = imageRepository.GetById(model.Id);
                    if (image == null) return HttpNotFound();
                    image.Title = model.Title;
                    image.ImageUrl = model.ImageUrl;
                    image.Description = model.Description;
                    image.OrderID = model.OrderId;
                    image.Status = model.Status;
                    imageRepository.SaveChanges();
                    SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                }

            }

            return View(model);

        }
        /// <summary>
        /// Does the same insert or update as _add, with two differences. ModelState is checked
        /// before the file is handled. After a successful save, the action returns an empty form
        /// for the next item instead of the saved one.
        /// </summary>
        [HttpPost]
        [AdminAuthorize]
        [ButtonHandler]
        public ActionResult _addnew([Bind(Exclude = "ImageUrl")]ImageMaketingModels model)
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

                // An upload wins. Otherwise the stored ImageUrl of the posted Id is used, and a
                // new item with Id 0 finds no row, so it ends up null.
                model.ImageUrl = imageurl ?? imageRepository.GetAll().Where(p => p.Id == model.Id).Select(p => p.ImageUrl).SingleOrDefault();
                if (model.ImageUrl == null)
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }

                if (model.Id == 0)
                {
                    ImageMaketing image = new ImageMaketing
                    {
                        Id = model.Id,
                        Title = model.Title,
                        ImageUrl = model.ImageUrl,
                        Description = model.Description,
                        OrderID = model.OrderId,
                        Status = model.Status
                    };
                    imageRepository.Add(image);
                    imageRepository.SaveChanges();
                    model.Id = image.Id;
                    SuccessNotification(Translate.T("app.validate.message", "Insert success!"), true);
                }
                else
                {
                    // Unlike _add, this update does not assign OrderID directly. It calls
                    // TryUpdateModel, which binds the posted form values onto the tracked entity
                    // before SaveChanges.
                    ImageMaketing image = imageRepository.GetById(model.Id);
                    if (image == null) return HttpNotFound();
                    image.Title = model.Title;
                    image.Description = model.Description;
                    image.Status = model.Status;
                    image.ImageUrl = model.ImageUrl;
                    TryUpdateModel(image);
                    imageRepository.SaveChanges();
                    SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
                }
            }
            // Invalid input is shown again with its errors; after a save the form is reset.
            if (!ModelState.IsValid) return View(model);
            ModelState.Clear();
            return View(new ImageMaketingModels() { OrderId = imageRepository.GetOrder(), Status = true });

        }

        [HttpGet]
        [AdminAuthorize]
        public ActionResult _edit()
        {

            // The id is read from query or form values, and an id with no stored row returns 404.
            int id = ConvertType.ToInt(Request.Params["id"]);
            ImageMaketing model = imageRepository.GetById(id);
            if (model == null) return HttpNotFound();

            // The form model is filled from the stored row, including ImageUrl, so the view can
            // show the current picture.
            return View(new ImageMaketingModels()
            {
                Id = model.Id,
                Title = model.Title,
                ImageUrl = model.ImageUrl,

                Description = model.Description,
                Status = Convert.ToBoolean(model.Status),
                OrderId = ConvertType.ToInt(model.OrderID)
            });

        }
        /// <summary>
        /// Handles updates only: the row is looked up by the posted Id and must exist. When
        /// ModelState is invalid, the upload and the save are both skipped and the form is
        /// redisplayed.
        /// </summary>
        [HttpPost]
        [AdminAuthorize]
        public ActionResult _edit([Bind(Exclude = "ImageUrl")]ImageMaketingModels model)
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


                // The row is loaded after the upload, so an unknown Id returns 404 even though a
                // newly uploaded file is already on disk.
                ImageMaketing image = imageRepository.GetById(model.Id);
                if (image == null) return HttpNotFound();
                // Binding excludes ImageUrl, so without a new file the stored image stays.
                model.ImageUrl = imageurl ?? image.ImageUrl;
                
                if (model.ImageUrl == null)
                {
                    ModelState.AddModelError("error", Translate.T("app.validate.message", "Please imput image!"));
                    return View(model);
                }
                // The stored row takes every field from the form.
                image.Title = model.Title;
                image.ImageUrl = model.ImageUrl;
                image.Description = model.Description;
                image.Status = model.Status;
                image.OrderID = model.OrderId;
                imageRepository.SaveChanges();
                SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
            }

            return View(model);

        }

        /// <summary>
        /// Decides from the extension alone. For "photo.JPG" the pattern is "*.JPG", compared
        /// ignoring case with each entry of every installed decoder's list, such as
        /// "*.BMP;*.DIB;*.RLE". A name without an extension is refused.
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
        /// This action has no HTTP-verb attribute of its own, so it answers any verb. The
        /// class-level AdminAuthorize and AjaxAuthorize attributes still apply to it.
        /// </summary>
        public ActionResult GetImg(int id)
        {

            // An unknown id, or an item without an image, is not found.
            string ImageUrl = imageRepository.GetAll().Where(p => p.Id == id).Select(p => p.ImageUrl).SingleOrDefault();
            if (ImageUrl == null) return HttpNotFound();
            // The stored path is a virtual one: mapped to the file on disk, sent with a fixed
            // image/jpg content type, whatever the real format.
            return File(Server.MapPath(ImageUrl), "image/jpg");


        }

    }
}
