/*
 * Serves the site's public pages. Each action reads articles, menus, categories, videos and images
 * through the repositories given to the constructor, then passes a view model or a paged list to
 * its view. Several actions choose a menu id from AppGlobalModel.Instance by testing whether the
 * current culture is "vi-VN". They then list the articles under that menu that have StatusID 3 and
 * are approved. Paging turns the one-based page query value into a zero-based index. An unknown
 * menu or article redirects to NoFind, and the contact POST mails the form and stores a copy only
 * after the send succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using MvcPaging;
using NORLENIA.MVC.NET;
using NORLENIA.Utils;
using NORLENIA.Data.ViewModels;

namespace NORLENIA.Data.Controllers
{
    public class FrontendController : Controller
    {
        /// <summary>
        /// Page size for most paged lists; du_an declares a local with the same name that hides
        /// this one, so project pages hold 6 items instead of 15.
        /// </summary>
        const int defaultPageSize = 15;
        private ISliderRepository sliderRepository;
        private IMenusRepository menuRepository;
        private IArticlesRepository articlesRepository;
        private ICategoriesRepository cateRepository;
        private IVideoMaketingRepository videoMaketingRepository;
        private IImageMaketingRepository imageMaketingRepository;
        private IBoxMailRepository boxmailRepository;

        /// <summary>
        /// Every action uses these stored repositories directly, so each one must be supplied
        /// non-null for the controller's lifetime.
        /// </summary>
        public FrontendController(IArticlesRepository articlesRepository, ICategoriesRepository cateRepository, ISliderRepository sliderRepository, IMenusRepository menuRepository, IVideoMaketingRepository videoMaketingRepository, IImageMaketingRepository imageMaketingRepository, IBoxMailRepository boxmailRepository)
        {
            this.articlesRepository = articlesRepository;
            this.cateRepository = cateRepository;
            this.sliderRepository = sliderRepository;
            this.menuRepository = menuRepository;
            this.videoMaketingRepository = videoMaketingRepository;
            this.imageMaketingRepository = imageMaketingRepository;
            this.boxmailRepository = boxmailRepository;
        }

        #region [Layout]

        #region [Video nổi trên menu]
        /// <summary>
        /// Video nổi trên menu
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult gioithieuflash()
        {
            // Renders its view with no model and no ViewBag data.
            return View();
        }
        #endregion

        #region [Slider]
        /// <summary>
        /// Slider - Id Giới thiệu
        /// </summary>
        /// <returns>Hình ảnh slider hoặc slider</returns>
        [HttpGet]
        public ActionResult Index()
        {
            // Only the exact culture name "vi-VN" selects the Vietnamese id; any other culture
            // falls through to the English id, and the project id below is chosen the same way.
            var id_gioithieu = MVC.NET.Globals.CurrentCulture == "vi-VN" ? Data.Models.AppGlobalModel.Instance.IDGioiThieu_vn : Data.Models.AppGlobalModel.Instance.IDGioiThieu_en;
            var id_duan = MVC.NET.Globals.CurrentCulture == "vi-VN" ? Data.Models.AppGlobalModel.Instance.IDDuAn_vn : Data.Models.AppGlobalModel.Instance.IDDuAn_en;
            // The home model holds the first article under the intro menu (null if there is none)
            // and up to four articles under the project menu. It also holds the first video
            // flagged both for the home page and as active. No status or approval filter is
            // applied to the articles here.
            var model = new IndexViewModel
            {
                gioithieu = articlesRepository.getAlls().Where(p => p.MenuID == id_gioithieu).FirstOrDefault(),
                duan = articlesRepository.getAlls().Where(p => p.MenuID == id_duan).Take(4).ToList(),
                video = videoMaketingRepository.GetAll().Where(p => p.ShowPathHome == true && p.Status == true).FirstOrDefault()
            };

            return View(model);
        }

        #endregion

        #region [news] : Tin tức
        /// <summary>
        /// tin tức
        /// </summary>
        /// <param name="m">menu Id</param>
        /// <param name="page">Phân trang</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult news(string m, int? page)
        {
            // The menu must exist before anything is listed; its title becomes the page heading
            // through ViewBag.MyTitles.
            var menu = menuRepository.GetById(ConvertType.ToInt(m));
            if (menu == null) return RedirectToAction("NoFind", "Frontend");
            ViewBag.MyTitles = menu.Title;
            // The page value is one-based and a missing value means the first page; for example
            // page=3 gives pageIndex 2, so with 15 per page the list starts at item 31.
            int pageIndex = (page ?? 1) - 1;
            // Lists only articles under the requested menu that have StatusID 3 and IsApproved
            // true.
            return View(articlesRepository.GetAll().Where(p => p.MenuID == ConvertType.ToInt(m) && p.StatusID == 3 && p.IsApproved == true).ToPagedList(pageIndex, defaultPageSize));

        }

        #endregion

        #region [SanPham] : sản phẩm
        /// <summary>
        /// sản phẩm
        /// </summary>
        /// <param name="page">phân trang</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult sanpham(int? page)
        {
            // Picks the product menu id for the current culture, using the same "vi-VN" test as
            // Index.
            var id_sanpham = (MVC.NET.Globals.CurrentCulture == "vi-VN" ? Data.Models.AppGlobalModel.Instance.IDSanPham_vn : Data.Models.AppGlobalModel.Instance.IDSanPham_en);
            // This lookup only confirms the menu exists; the heading below is a fixed text, not
            // the menu title.
            var menu = menuRepository.GetById(ConvertType.ToInt(id_sanpham));
            if (menu == null) return RedirectToAction("NoFind", "Frontend");
            ViewBag.MyTitles = "SẢN PHẨM";
            int pageIndex = (page ?? 1) - 1;
            // The inner join pairs each article with its category so the list can be ordered by
            // the category's OrderID; an article whose CateID matches no category is left out.
            var spham = from tin in articlesRepository.getAlls()
                        join dm in cateRepository.getAlls() on tin.CateID equals dm.CategoryID
                        orderby dm.OrderID
                        select new { tin, dm };
            // Filtering happens after the ordering, and projecting back to the article hands the
            // view plain articles in category order.
            var products = spham.Where(a => a.tin.MenuID == ConvertType.ToInt(id_sanpham) && a.tin.StatusID == 3 && a.tin.IsApproved == true).
                Select(a => a.tin);
            return View(products.ToPagedList(pageIndex, defaultPageSize));

        }

        #endregion

        #region [DuAn] : Dự án
        /// <summary>
        /// Dự án
        /// </summary>
        /// <param name="page">Phân trang</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult du_an(int? page)
        {
            var id_duan = MVC.NET.Globals.CurrentCulture == "vi-VN" ? Data.Models.AppGlobalModel.Instance.IDDuAn_vn : Data.Models.AppGlobalModel.Instance.IDDuAn_en;
            var menu = menuRepository.GetById(ConvertType.ToInt(id_duan));
            if (menu == null) return RedirectToAction("NoFind", "Frontend");
            ViewBag.MyTitles = "DỰ ÁN";
            int pageIndex = (page ?? 1) - 1;
            // This local hides the class constant, so page=2 gives pageIndex 1 and shows projects
            // 7 to 12.
            int defaultPageSize = 6;
            // Uses the same join-and-order pattern as sanpham, so projects appear grouped by their
            // category's OrderID.
            var duan = from tin in articlesRepository.getAlls()
                       join dm in cateRepository.getAlls() on tin.CateID equals dm.CategoryID
                       orderby dm.OrderID
                       select new { tin, dm };
            var projects = duan.Where(a => a.tin.MenuID == ConvertType.ToInt(id_duan) && a.tin.StatusID == 3 && a.tin.IsApproved == true).
                Select(a => a.tin);
            return View(projects.ToPagedList(pageIndex, defaultPageSize));
        }

        #endregion

        #region [Media] : video và Hình ảnh
        /// <summary>
        /// video và hình ảnh
        /// </summary>
        /// <param name="page">Phân trang</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Media(int? page)
        {
            ViewBag.MyTitles = "Video và Hình ảnh";
            int pageIndex = (page ?? 1) - 1;
            // Both lists share one page index, so page=2 shows the second 15 images and the second
            // 15 videos together, and one list may be empty while the other still has items.
            var model = new MediaViewModel
            {
                listImage = imageMaketingRepository.GetAll().Where(p => p.Status == true).ToPagedList(pageIndex, defaultPageSize),
                listVideo = videoMaketingRepository.GetAll().Where(p => p.Status == true).ToPagedList(pageIndex, defaultPageSize)
            };
            return View(model);
        }

        #endregion

        #region [Tin tức - detail] :
        /// <summary>
        /// Chi tiết tin tức
        /// </summary>
        /// <param name="m">Id menu</param>
        /// <param name="c">Id danh mục</param>
        /// <param name="t">Id Bài viết</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult news_detail(string m, string c, string t)
        {
            try
            {
                // If the menu is missing, reading menu.Title further down throws, and the catch
                // block sends the request to NoFind.
                var menu = menuRepository.GetById(ConvertType.ToInt(m));
                // The menu, category and article ids from the URL must all match one article; more
                // than one match makes SingleOrDefault throw, which also ends in NoFind.
                var art = articlesRepository.GetAll().Where(p => p.MenuID == ConvertType.ToInt(m)
                    && p.CateID == ConvertType.ToInt(c) && p.ArticleID == ConvertType.ToInt(t)).SingleOrDefault();

                if (art == null) return RedirectToAction("NoFind", "Frontend");

                // Update Viewcount
                articlesRepository.UpdateViewCount(art.ArticleID);

                ViewBag.MyTitles = menu.Title;

                // The related list stays null for the intro and product menus in both languages,
                // so those pages get no related articles.
                List<News_Articles> list = null;
                if (!(Data.Models.AppGlobalModel.Instance.IDGioiThieu_vn.ToString() == m || Data.Models.AppGlobalModel.Instance.IDGioiThieu_en.ToString() == m ||
                    Data.Models.AppGlobalModel.Instance.IDSanPham_en.ToString() == m || Data.Models.AppGlobalModel.Instance.IDSanPham_vn.ToString() == m))
                    list = articlesRepository.getAlls().Where(p => p.MenuID == ConvertType.ToInt(m) && p.StatusID == 3 && p.AddedDate >= art.AddedDate && p.ArticleID != art.ArticleID).Take(5).ToList();

                var viewmodel = new news_detailModel
                {
                    baiviet = art,
                    bailienquan = list,
                    Title = menu.Title
                };
                return View(viewmodel);
            }
            catch (Exception)
            {
                // Any exception from the lookups, the view-count update or building the model ends
                // here.
                return RedirectToAction("NoFind", "Frontend");
            }

        }
        #endregion

        #region [liên hệ]
        /// <summary>
        /// liên hệ
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult contact()
        {
            // An empty message means the first load shows no send status.
            ViewBag.Message = "";
            ViewBag.MyTitles = "LIÊN HỆ";
            // Pre-fills the page's contact details from the global site settings.
            var model = new lienheViewModel
            {
                SiteContactNameAdd = Data.Models.AppGlobalModel.Instance.SiteContactNameAdd,
                SiteContactNameCty = Data.Models.AppGlobalModel.Instance.SiteContactNameCty,
                SiteContactPhone = Data.Models.AppGlobalModel.Instance.SiteContactPhone
            };
            return View(model);
        }

        /// <summary>
        /// liên hệ
        /// </summary>
        /// <param name="lh">model</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult contact(NORLENIA.Data.ViewModels.lienheViewModel lh)
        {
            try
            {
                // When validation fails, nothing is sent or stored and the posted form is shown
                // again with its errors.
                if (ModelState.IsValid)
                {
                    ViewBag.Message = "";
                    ViewBag.MyTitles = "LIÊN HỆ";

                    var objMail = new Mailing();
                    string strStatus = "";
                    var sb = new System.Text.StringBuilder();
                    sb.AppendLine("<div style='font-size:12pt; font-family : Georgia,Times,'Times New Roman',serif ;color: #666666'>");
                    sb.AppendLine("<h2 align='center' style='color:#DF591E;'>Hệ Thống Quản Trị Website Gạch IXDETEC</h2>");
                    sb.AppendLine("<p style='line-height: 1.8em; margin: 0 0 1.5em; text-align: justify;'>");
                    sb.AppendLine("Xin chào!Bạn có 1 email nhận được, từ hệ thống website Gạch IXDETEC<strong></strong><br/>");
                    // Each form field is HTML-encoded before it goes into the mail body, so user
                    // text appears as text rather than markup.
                    sb.AppendLine("Người gửi: <strong>" + HttpUtility.HtmlEncode(lh.ten) + "</strong><br/>");
                    sb.AppendLine("Số điện thoại: <strong>" + HttpUtility.HtmlEncode(lh.sdt) + "</strong><br/>");
                    sb.AppendLine("Email: <strong>" + HttpUtility.HtmlEncode(lh.email) + "</strong><br/>");
                    sb.AppendLine("Nội dung: <strong>" + HttpUtility.HtmlEncode(lh.noidung) + "</strong><br/>");
                    sb.AppendLine("Chúc bạn ngày làm việc vui vẻ!<br/>Trân trọng!</p></div>");
                    var emailUser = NORLENIA.Data.Models.AppGlobalModel.Instance.SiteEmailReceive;
                    // SendMail reports success through its return value and fills strStatus with
                    // the status text.
                    var iSend = objMail.SendMail(emailUser, "Website Business", "Hệ thống website Gạch IXDETEC nhận được email ", sb.ToString(), ref strStatus);

                    // On failure, the status text is shown in the message and added as a
                    // model-level error, and no mailbox record is written.
                    if (!iSend)
                    {
                        ViewBag.Message = strStatus;
                        ModelState.AddModelError("", strStatus);
                    }
                    else
                    {
                        // luu vo hop thư
                        boxmailRepository.Add(new BoxMail()
                        {
                            DienThoai = lh.sdt,
                            Email = lh.email,
                            NoiDung = lh.noidung,
                            Ten = lh.ten,
                            view = false,
                            NguoiNhan = emailUser,
                            CreateDate = DateTime.Now

                        });
                        // The record is saved only after the mail was sent, so each stored entry
                        // matches a successful send to emailUser.
                        boxmailRepository.SaveChanges();
                        ViewBag.Message = "Gữi Email thành công, Cám ơn bạn! ";
                    }
                }
            }
            catch (System.Data.DataException)
            {
                // Only System.Data.DataException and its subtypes are handled here; any other
                // exception propagates out of the action.
                ModelState.AddModelError("", "Lổi không gửi được email");
                ViewBag.Message = "Lổi không gửi được email";
            }
            // Returns the posted model, so the form keeps the values the visitor entered, whatever
            // the outcome.
            return View(lh);
        }


        #endregion

        #endregion

        #region [Không tìm thấy]

        /// <summary>
        /// /Không tìm thấy
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult NoFind()
        {
            // Target of every "NoFind" redirect in this controller.
            return View();
        }

        #endregion


        #region [Tìm kiếm]

        /// <summary>
        /// tìm kiếm bài viết
        /// </summary>
        /// <param name="id">key</param>
        /// <param name="page">Phân trang</param>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Search(string id, int? page)
        {
            // The raw key goes back to the view unchanged so it can be shown again in the search
            // box.
            ViewData["search"] = id;
            int pageIndex = (page ?? 1) - 1;
            // Matching is case-insensitive because the key and every searched field are
            // lowercased; no key matches every article.
            string key = id == null ? "" : id.ToLower();
            // ToList loads every article before filtering, so the lowercase Contains checks on
            // title, content and description run in memory. For example, the key "gạch" matches
            // the title "Gạch men". The same StatusID 3 and approval rule as the listings applies.
            var rs = articlesRepository.GetAll().ToList().Where(p => (p.Title.ToLower().Contains(key) || p.Content.ToLower().Contains(key) || p.Description.ToLower().Contains(key))
                && (p.StatusID == 3 && p.IsApproved == true)
                ).ToPagedList(pageIndex, defaultPageSize);
            return View(new SearchViewModel { listSearch = rs, noidungtim = id });
        }
        #endregion

    }
}
