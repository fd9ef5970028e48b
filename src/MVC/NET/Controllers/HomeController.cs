/*
 * Serves the admin dashboard and the switch between display cultures. Index counts the articles
 * under the news, project and product menus, using the menu ids configured for the current
 * culture. It also counts all marketing videos and images and all mails not yet viewed.
 * ChangeCurrentCulture stores the chosen culture id in the session and sends the user back to the
 * page they came from.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORLENIA.Data.Models;
using System.Security.Principal;
using System.Web.Security;
using NORLENIA.Web.FrameWork.Controllers;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Services;

namespace NORLENIA.MVC.NET.Controllers
{
    [AdminAuthorize]
    [AjaxAuthorize]
    public class HomeController : Controller
    {
        private const int defaultPageSize = 10;
        private IArticlesRepository articlesRepository;
        private IVideoMaketingRepository videoMaketingRepository;
        private IImageMaketingRepository imageMaketingRepository;
        private IBoxMailRepository boxmailRepository;

        public HomeController(IArticlesRepository articlesRepository,IVideoMaketingRepository videoMaketingRepository,
            ImageMaketingRepository imageMaketingRepository,IBoxMailRepository boxmailRepository)
        {
            this.articlesRepository = articlesRepository;
            this.videoMaketingRepository = videoMaketingRepository;
            this.imageMaketingRepository = imageMaketingRepository;
            this.boxmailRepository = boxmailRepository;
        }
        [AdminAuthorize]
        public ActionResult Index(FormCollection form)
        {
            // Under the vi-VN culture the "_vn" menu ids are used; under any other culture the
            // "_en" ids are used.
            int? id_tintuc = Globals.CurrentCulture == "vi-VN" ? AppGlobalModel.Instance.IDTinTuc_vn : AppGlobalModel.Instance.IDTinTuc_en;
            int? id_duan = Globals.CurrentCulture == "vi-VN" ? AppGlobalModel.Instance.IDDuAn_vn : AppGlobalModel.Instance.IDDuAn_en;
            int? id_tuvan = Globals.CurrentCulture == "vi-VN" ? AppGlobalModel.Instance.IDTuVan_vn : AppGlobalModel.Instance.IDTuVan_en;
            int? id_sanpham = Globals.CurrentCulture == "vi-VN" ? AppGlobalModel.Instance.IDSanPham_vn : AppGlobalModel.Instance.IDSanPham_en;
            return View(new NORLENIA.MVC.NET.Models.TongQuatModel()
            {
                TinTuc = articlesRepository.getAlls().Where(p => p.MenuID == id_tintuc).Count(),
                DuAn = articlesRepository.getAlls().Where(p => p.MenuID == id_duan).Count(),
                SanPham = articlesRepository.getAlls().Where(p => p.MenuID == id_sanpham).Count(),
                Video = videoMaketingRepository.GetAll().Count(),
                HinhAnh = imageMaketingRepository.GetAll().Count(),
                Email = boxmailRepository.GetAll().Where(p => p.view == false || p.view == null).Count()
            });
        }

        public ActionResult ChangeCurrentCulture(int id)
        {
            // The culture id is written both through SessionManager and directly under the
            // "CurrentCulture" session key.
            SessionManager.CurrentCulture = id;
            Session["CurrentCulture"] = id;
            // When there is no referrer, for example after a typed URL, the user is sent to the
            // dashboard instead.
            return Redirect(Request.UrlReferrer == null ? Url.Action("Index") : Request.UrlReferrer.ToString());
        }
    }
}
