/*
 * Edits the site-wide settings held by the AppGlobalModel singleton. Index and Refesh render the
 * current instance. Each other POST action is routed by ButtonHandler and follows the same pattern
 * when the posted model is valid: it clears ModelState, passes the model to one AppGlobalModel
 * save method, and posts a success notification. Every POST then re-renders the posted model.
 * saveAll additionally accepts a logo upload before saving.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORLENIA.Data.Models;
using NORLENIA.Web.FrameWork.Controllers;
using NORLENIA.Data.Interfaces;
namespace NORLENIA.Data.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class SiteSettingController : NORLENIA.MVC.NET.Controllers.AdminBaseController
    {

        [HttpGet]
        [AdminAuthorize]
        public ActionResult Index()
        {
            // The view edits the shared singleton, so it always shows the settings currently in
            // memory.
            return View(NORLENIA.Data.Models.AppGlobalModel.Instance);
        }

        [HttpPost]
        [AdminAuthorize]
        public ActionResult Refesh()
        {
            return View(NORLENIA.Data.Models.AppGlobalModel.Instance);
        }

        [HttpPost]
        [AdminAuthorize]
        [MvcMultiButtonSampleApp.ButtonHandler]
        [ValidateInput(false)]
        public ActionResult saveAll(NORLENIA.Data.Models.AppGlobalModel model, HttpPostedFileBase file)
        {

            // When validation fails nothing is saved and the posted model is shown again with its
            // errors.
            if (ModelState.IsValid == true)
            {
                // Clearing ModelState lets the view show the model's values, including a new logo
                // path, instead of the raw posted ones.
                ModelState.Clear();
                
                string path = null;
                // The logo upload goes into the slider image directory taken from the current
                // settings, not from the posted model.
                string directoryUpload = NORLENIA.Data.Models.AppGlobalModel.Instance.PathImageSlider;
                // An upload is used only when it is non-empty, has an image content type and
                // passes ArticlesController.IsImageFileName.
                if (file != null && file.ContentLength > 0 && file.ContentType.Contains("image") && ArticlesController.IsImageFileName(file.FileName))
                {
                    string fileName = System.IO.Path.GetFileName(file.FileName);
                    file.SaveAs(System.IO.Path.Combine(Server.MapPath(directoryUpload), fileName));
                    path = string.Format("{0}/{1}", directoryUpload, fileName);
                }
                // Without an accepted upload the posted SiteLogo is kept unchanged.
                model.SiteLogo = path == null ? model.SiteLogo : path;
                // The whole posted model is handed to Save, so every setting field in this form is
                // written at once.
                NORLENIA.Data.Models.AppGlobalModel.Save(model);
                SuccessNotification(Translate.T("app.validate.message", "Update success!"), true);
            }
            return View(model);
        }

        [AdminAuthorize]
        [MvcMultiButtonSampleApp.ButtonHandler]
        [HttpPost]
        public ActionResult _updataconfigemail(NORLENIA.Data.Models.AppGlobalModel model, HttpPostedFileBase file)
        {

            if (ModelState.IsValid == true)
            {
                ModelState.Clear();
                // Only the email configuration group is saved; the uploaded file parameter is not
                // read.
                NORLENIA.Data.Models.AppGlobalModel.SaveConfigemail(model);
                SuccessNotification("Cập nhật thành công cấu hình email", true);
            }
            return View(model);
        }

        [AdminAuthorize]
        [MvcMultiButtonSampleApp.ButtonHandler]
        [ValidateInput(false)]
        [HttpPost]
        public ActionResult _updatagooglealytics(NORLENIA.Data.Models.AppGlobalModel model, HttpPostedFileBase file)
        {

            if (ModelState.IsValid == true)
            {
                ModelState.Clear();
                NORLENIA.Data.Models.AppGlobalModel.SaveGoogleAnalytics(model);
                SuccessNotification("Cập nhật thành công cấu hình google Alytics", true);
            }
            return View(model);
        }

        [AdminAuthorize]
        [MvcMultiButtonSampleApp.ButtonHandler]
        [HttpPost]
        public ActionResult _updataemailnhan(NORLENIA.Data.Models.AppGlobalModel model, HttpPostedFileBase file)
        {
            if (ModelState.IsValid == true)
            {
                ModelState.Clear();
                // Saves the settings for the receiving email address.
                NORLENIA.Data.Models.AppGlobalModel.SaveEmailnhan(model);
                SuccessNotification("Cập nhật thành công cấu hình Email nhận", true);
            }
            return View(model);
        }

        [AdminAuthorize]
        [MvcMultiButtonSampleApp.ButtonHandler]
        [HttpPost]
        public ActionResult _updataThongTinCongTy(NORLENIA.Data.Models.AppGlobalModel model, HttpPostedFileBase file)
        {
            if (ModelState.IsValid == true)
            {
                ModelState.Clear();
                // Saves the company information settings.
                NORLENIA.Data.Models.AppGlobalModel.SaveEmailThongTinCongTy(model);
                SuccessNotification("Cập nhật thành công cấu hình thông tin công ty", true);
            }
            return View(model);
        }

        [AdminAuthorize]
        [MvcMultiButtonSampleApp.ButtonHandler]
        [HttpPost]
        public ActionResult _updataThongTinMenu(NORLENIA.Data.Models.AppGlobalModel model, HttpPostedFileBase file)
        {

            if (ModelState.IsValid == true)
            {
                ModelState.Clear();
                // Saves the menu settings.
                NORLENIA.Data.Models.AppGlobalModel.SaveThongTinMenu(model);
                SuccessNotification("Cập nhật thành công cấu hình thông tin menu", true);
            }
            return View(model);
        }
    }
}
