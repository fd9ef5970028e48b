using System;
using System.Web;
using System.Web.Mvc;
using NORLENIA.Data.Models;
using NORLENIA.Utils;
using NORLENIA.Web.FrameWork;
using NORLENIA.Web.FrameWork.UI;
using NORLENIA.Data;
using Newtonsoft.Json;

namespace NORLENIA.MVC.NET.Controllers
{
    /// <summary>
    /// Applies to every action in this controller, so both Settings actions require the admin
    /// check.
    /// </summary>
    [NORLENIA.Web.FrameWork.Controllers.AdminAuthorize]
    public class AdminController : AdminBaseController
    {
        private const string ApplicationName = "Analytics";
        
        public AdminController()
        {

        }

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Settings()
        {
            return View(AppGlobalModel.Instance);
        }

        [HttpPost, ValidateInput(false), ValidateAntiForgeryToken]
        public ActionResult Settings(AppGlobalModel model)
        {
            // A valid posted model is saved and then redisplayed, so the form shows what was
            // submitted; an invalid one is redisplayed with its errors and saves nothing.
            if (!ModelState.IsValid) return View(model);
            AppGlobalModel.Save(model);

            // Add notification
            AddNotification(NotifyType.Success, System.Web.Translate.T("app.message", "Your settings updated"), false);

            return View(model);
        }
    }
}
