/*
 * Builds navigation menus, a one-time image popup, a map script and an image carousel as HTML
 * strings for Razor views. Each method is an extension on HtmlHelper that returns MvcHtmlString,
 * so views emit the markup without escaping it again. The menu builders read repository rows on
 * every call, filter and order them, and concatenate li and a tags made with TagBuilder. The
 * popup, map and carousel builders put stored values into fixed script or markup text. Per-site
 * ids come from AppGlobalModel.Instance, the current language comes from Globals.CurrentCulture,
 * and the popup builder reads and writes a cookie.
 */
using NORLENIA.Data.Models;
using NORLENIA.Data.Services;
using NORLENIA.Utils;
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace NORLENIA.MVC.NET
{
    /// <summary>
    /// Static and non-generic, as C# requires for a class that declares extension methods.
    /// </summary>
    public static class MenuHelper
    {
        /// <summary>
        /// Builds the top menu: each active menu becomes one li in OrderID order, holding its own
        /// link followed by links for its visible child categories.
        /// </summary>
        public static MvcHtmlString HtmlBuildMenu(this System.Web.Mvc.HtmlHelper helper)
        {
            // Starts as null, but C# string concatenation treats null as empty, so with no active
            // menus the result is just "<ul class='ul'></ul>".
            string strmenu = null;
            string cururl = null;
            // For a request path "/m5/abc" the segments are "/", "m5/" and "abc", so cururl
            // becomes "m5/", the same form that is compared below; the site root has only "/" and
            // leaves cururl null.
            if (System.Web.HttpContext.Current.Request.Url.Segments.Count() >= 2)
                cururl = System.Web.HttpContext.Current.Request.Url.Segments[1];
            var rep = new MenusRepository();

            // ToList runs the query, then OrderBy sorts the loaded rows by OrderID.
            var listMenus = rep.getAlls().Where(m => m.IsActive == true).ToList().OrderBy(m => m.OrderID);
            foreach (var item in listMenus)
            {
                var builder = new TagBuilder("li");
                var link = new TagBuilder("a");
                builder.MergeAttribute("class", "ul");
                // A null MenuUrl falls back to a generated path, e.g. MenuID 5 gives "/m5/"
                // followed by the diacritic-stripped title; an empty but non-null MenuUrl is used
                // as it is.
                link.MergeAttribute("href", item.MenuUrl ?? string.Format("/m{0}/{1}", item.MenuID, ConvertType.StripDiacritics(item.Title)));
                // Active when the first path segment is "m{MenuID}/", or when it is "lien-he.html"
                // and this menu's id equals IDLienHe_vn, or when the request is the root and
                // RawUrl equals MyHost; the last test does not depend on the item, so when it
                // holds every menu link gets the active class.
                if (cururl == string.Format("m{0}/", item.MenuID) || (cururl == "lien-he.html" && item.MenuID == AppGlobalModel.Instance.IDLienHe_vn) || (System.Web.HttpContext.Current.Request.Url.Segments.Count() == 1 && System.Web.HttpContext.Current.Request.RawUrl == (AppGlobalModel.Instance.MyHost)))
                {
                    link.AddCssClass("menu-nt-active");
                }
                else
                {
                    link.MergeAttribute("class", "menu-nt");
                }

                // getAlls is called again for each menu item, and only active categories with
                // ShowMenuChildren set and this item's MenuID are kept.
                var listCategories = new CategoriesRepository().getAlls();
                foreach (var category in listCategories.Where(c => c.MenuID == item.MenuID && c.IsActive == true && c.ShowMenuChildren == true))
                {
                    var childLink = new TagBuilder("a");
                    // The fallback path keeps the raw category title, while the parent menu's path
                    // uses the stripped one; TagBuilder HTML-encodes attribute values when it
                    // renders them.
                    childLink.MergeAttribute("href", category.CategoryURL ?? string.Format("/m{0}/c{1}/{2}", category.MenuID, category.CategoryID, category.Title));
                    childLink.SetInnerText(category.Title);
                    // Children are collected in the li's InnerHtml instead of being rendered with
                    // it, so they can be written after the parent anchor below; SetInnerText has
                    // already encoded each title.
                    builder.InnerHtml += childLink.ToString();
                }

                // The li is written in pieces so that the child links end up inside the li but
                // after the closing tag of the menu link.
                strmenu += builder.ToString(System.Web.Mvc.TagRenderMode.StartTag); //<li>
                strmenu += link.ToString(System.Web.Mvc.TagRenderMode.StartTag); //<a>
                strmenu += HttpUtility.HtmlEncode(item.Title);
                strmenu += link.ToString(System.Web.Mvc.TagRenderMode.EndTag); //</a>
                strmenu += builder.InnerHtml; // the child category links
                strmenu += builder.ToString(System.Web.Mvc.TagRenderMode.EndTag); //</li>
            }

            strmenu = "<ul class='ul'>" + strmenu + "</ul>";

            return System.Web.Mvc.MvcHtmlString.Create(strmenu);
        }

        /// <summary>
        /// Lists approved articles with StatusID 3 under the current language's IDSanPham menu as a
        /// flat catalog, ordered by their category's OrderID.
        /// </summary>
        public static MvcHtmlString HtmlBuildLeftMenu(this System.Web.Mvc.HtmlHelper helper)
        {
            string strmenu = null;
            // "vi-VN" selects the _vn id; every other culture selects the _en id.
            int idSanPham = Globals.CurrentCulture == "vi-VN" ? AppGlobalModel.Instance.IDSanPham_vn : AppGlobalModel.Instance.IDSanPham_en;

            // The inner join drops articles whose CateID matches no category, and it supplies the
            // category OrderID used for sorting.
            var listArticles = (from tin in new ArticlesRepository().getAlls()
                                join dm in new CategoriesRepository().getAlls() on tin.CateID equals dm.CategoryID
                                orderby dm.OrderID
                                where tin.IsApproved == true && tin.MenuID == idSanPham && tin.StatusID == 3
                                select tin).ToList();

            foreach (var item in listArticles)
            {
                var builder = new TagBuilder("li");
                var link = new TagBuilder("a");
                // For example MenuID 2, CateID 7 and ArticleID 40 give "/m2/c7/t40/" followed by
                // the stripped title and ".html".
                link.MergeAttribute("href", string.Format("/m{0}/c{1}/t{2}/{3}.html", item.MenuID, item.CateID, item.ArticleID, ConvertType.StripDiacritics(item.Title)));
                link.MergeAttribute("class", "catalog3");

                strmenu += builder.ToString(System.Web.Mvc.TagRenderMode.StartTag); //<li>
                strmenu += link.ToString(System.Web.Mvc.TagRenderMode.StartTag); //<a>
                strmenu += HttpUtility.HtmlEncode(item.Title);
                strmenu += link.ToString(System.Web.Mvc.TagRenderMode.EndTag); //</a>
                strmenu += builder.ToString(System.Web.Mvc.TagRenderMode.EndTag); //</li>
            }

            // With no matching articles this returns an empty ul with class ul-catalog.
            strmenu = "<ul class='ul-catalog'>" + strmenu + "</ul>";

            return System.Web.Mvc.MvcHtmlString.Create(strmenu);
        }

        /// <summary>
        /// Emits a fancybox popup script for the first FancyBox record, at most once per browser
        /// that keeps the cookie.
        /// </summary>
        public static MvcHtmlString HtmlFancybox(this System.Web.Mvc.HtmlHelper helper)
        {
            var rep = new FancyBoxRepository();
            var box = rep.GetAll().FirstOrDefault();
            var script = new StringBuilder();
            // An empty string is returned when there is no record or when IsShow is anything but
            // true.
            if (box == null || box.IsShow != true)
                return MvcHtmlString.Create(script.ToString());

            // Once the cookie is present on a request, nothing is emitted and the popup stays
            // hidden.
            if (!CookieUtil.CookieExists("xuathienpopup"))
            {
                // The name is HTML-encoded and then JavaScript-encoded because fancybox shows the
                // title as HTML from inside a quoted JS string; beforeShow wraps the displayed
                // image in an anchor to this item's link, which makes the popup image clickable.
                script.Append(" <script type='text/javascript'> " +
                              "       $(document).ready(function () {" +
                              "           $.fancybox.open([{" +
                              "      href: '" + HttpUtility.JavaScriptStringEncode(box.ImageUrl) + "'," +
                              "     title: '" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(box.Name)) + "'," +
                              "    link: '" + HttpUtility.JavaScriptStringEncode(box.LinkUrl) + "'" +
                              "  }], {" +
                              "      beforeShow: function () {" +
                              " $('.fancybox-image').wrap($('<a/>').attr('href', this.link))" +
                              "   }," +
                              "   padding: 38," +
                              "   nextEffect: 'fade'," +
                              "   prevEffect: 'fade'" +
                              "  });" +
                              "  return false;" +
                              " }); " +
                              "  </script>");
                // Set in the same request that produces the script, so the browser's next request
                // skips the popup.
                CookieUtil.CreateCookie("xuathienpopup", "true", null);
            }
            return MvcHtmlString.Create(script.ToString());
        }

        /// <summary>
        /// Emits a script that creates a Google Map at zoom 15 in the element whose id is given,
        /// centred on toado, with an info window showing tencty.
        /// </summary>
        public static MvcHtmlString HtmlGoogleMaps(this System.Web.Mvc.HtmlHelper helper, string id, string toado, string tencty)
        {
            // toado is placed directly inside a google.maps.LatLng(...) call, so it must be two
            // numbers separated by a comma, such as "1.5, 2.5". The Google Maps API must already
            // be loaded, because LatLng runs as soon as this script is parsed. The map itself is
            // built on window load. The zoom_changed listener sets the info window content again
            // and reopens the window after each zoom.
            string script =
                "    <script>" +
                " var map;" +
                " var TILE_SIZE = 256;" +
                " var companyPosition = new google.maps.LatLng(" + toado + ");" +
                " function bound(value, opt_min, opt_max) {" +
                " if (opt_min != null) value = Math.max(value, opt_min);" +
                " if (opt_max != null) value = Math.min(value, opt_max);" +
                " return value;" +
                " }" +
                " function degreesToRadians(deg) { " +
                "    return deg * (Math.PI / 180); " +
                "    }" +
                "    function radiansToDegrees(rad) { " +
                " return rad / (Math.PI / 180);" +
                " }" +
                " function MercatorProjection() { " +
                " this.pixelOrigin_ = new google.maps.Point(TILE_SIZE / 2, " +
                " TILE_SIZE / 2);" +
                " this.pixelsPerLonDegree_ = TILE_SIZE / 360;" +
                " this.pixelsPerLonRadian_ = TILE_SIZE / (2 * Math.PI);" +
                " }" +
                "    MercatorProjection.prototype.fromLatLngToPoint = function(latLng," +
                " opt_point) { " +
                " var me = this; " +
                " var point = opt_point || new google.maps.Point(0, 0); " +
                " var origin = me.pixelOrigin_; " +
                " point.x = origin.x + latLng.lng() * me.pixelsPerLonDegree_;" +
                " var siny = bound(Math.sin(degreesToRadians(latLng.lat())), -0.9999," +
                " 0.9999);" +
                "  point.y = origin.y + 0.5 * Math.log((1 + siny) / (1 - siny)) * " +
                " -me.pixelsPerLonRadian_; " +
                " return point;" +
                " };" +
                " MercatorProjection.prototype.fromPointToLatLng = function(point) {" +
                " var me = this; " +
                " var origin = me.pixelOrigin_; " +
                " var lng = (point.x - origin.x) / me.pixelsPerLonDegree_; " +
                " var latRadians = (point.y - origin.y) / -me.pixelsPerLonRadian_; " +
                " var lat = radiansToDegrees(2 * Math.atan(Math.exp(latRadians)) -" +
                " Math.PI / 2);" +
                " return new google.maps.LatLng(lat, lng);" +
                " };" +
                " function createInfoWindowContent() {" +
                " var numTiles = 1 << map.getZoom();" +
                " var projection = new MercatorProjection();" +
                " var worldCoordinate = projection.fromLatLngToPoint(companyPosition);" +
                " var pixelCoordinate = new google.maps.Point(" +
                " worldCoordinate.x * numTiles," +
                " worldCoordinate.y * numTiles);" +
                " var tileCoordinate = new google.maps.Point(" +
                " Math.floor(pixelCoordinate.x / TILE_SIZE)," +
                " Math.floor(pixelCoordinate.y / TILE_SIZE));" +
                " return [" +
                "   '" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(tencty)) + ",'," +
                " ].join('<br>');" +
                " }" +
                " function initialize() {" +
                "  var mapOptions = {" +
                " zoom: 15," +
                " center: companyPosition" +
                " };" +
                " map = new google.maps.Map(document.getElementById('" + HttpUtility.JavaScriptStringEncode(id) + "')," +
                "   mapOptions);" +
                " var coordInfoWindow = new google.maps.InfoWindow();" +
                " coordInfoWindow.setContent(createInfoWindowContent());" +
                " coordInfoWindow.setPosition(companyPosition);" +
                " coordInfoWindow.open(map);" +
                "  google.maps.event.addListener(map, 'zoom_changed', function() {" +
                "   coordInfoWindow.setContent(createInfoWindowContent());" +
                "  coordInfoWindow.open(map);" +
                " });" +
                "}" +
                " google.maps.event.addDomListener(window, 'load', initialize);" +
                "  </script>";
            return MvcHtmlString.Create(script);
        }

        /// <summary>
        /// Builds Bootstrap carousel markup for sliders whose IsShow is true, in the order the
        /// repository returns them.
        /// </summary>
        public static MvcHtmlString HtmlCarousel(this System.Web.Mvc.HtmlHelper helper)
        {
            var html = new StringBuilder();
            var rep = new SliderRepository();
            // Materialised once so that both loops below walk the same list, which keeps
            // indicators and slides aligned.
            var listSliders = rep.GetAll().Where(p => p.IsShow == true).ToList();

            html.Append(" <text> ");
            html.Append(" <div id='myCarousel' class='carousel slide' data-ride='carousel'>");
            html.Append(" <ol class='carousel-indicators'>");
            html.Append(" </text> ");
            int index = 0;
            foreach (var slider in listSliders)
            {
                // Only position 0 is active; Bootstrap needs one active indicator and one active
                // item to show a first slide.
                string cssClass = index == 0 ? "active" : "";
                // data-slide-to equals the slide's position, e.g. the third indicator holds 2 and
                // jumps to the third item written by the second loop.
                html.Append("  <li data-target='#myCarousel' data-slide-to='" + index + "' class='" + cssClass + "'></li>");
                index++;
            }
            html.Append("</ol>");
            html.Append("<div class='carousel-inner'>");
            bool first = true;
            // With no visible sliders both containers stay empty, and the indicator list and the
            // carousel-inner div are still written.
            foreach (var slider in listSliders)
            {
                string itemClass = first ? "item active" : "item";
                first = false;
                html.Append(" <div class='" + itemClass + "'>");
                // ImageURL is HTML-encoded because it sits inside a single-quoted src attribute.
                html.Append("         <img alt='' src='" + HttpUtility.HtmlEncode(slider.ImageURL) + "' width='100%'/>");
                html.Append(" </div>");
            }
            html.Append("</div>");
            html.Append(" </div><!-- /.carousel -->");
            // A fixed 960 by 43 shadow image follows the carousel whether or not any slides were
            // written.
            html.Append("<div><img width='960' height='43' src='/../Content/frontend/images/shadow.png'></div>");
            return MvcHtmlString.Create(html.ToString());
        }
    }
}
