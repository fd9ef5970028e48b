/*
 * Maps the site settings onto typed properties by reflection, pairing each public property with
 * the Sys_Setting row of the same name. Instance reads every row and converts each Value with the
 * property type's TypeConverter under the invariant culture; it is rebuilt on every access, not
 * cached. Each Save method passes a group of property names to SaveSettings, which turns each
 * value back into text, edits or adds its row and commits once.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using NORLENIA.Data.Interfaces;

namespace NORLENIA.Data.Models
{
    /// <summary>
    /// The site settings: each property is one Sys_Setting row of the same name. Instance reads
    /// them through ISettingRepository; each Save method writes its own group of settings.
    /// </summary>
    public class AppGlobalModel
    {
        // Menu ids of the public site's sections, per language.
        [DisplayName("Menu giới thiệu (vi)")] public int IDGioiThieu_vn { get; set; }
        [DisplayName("Menu giới thiệu (en)")] public int IDGioiThieu_en { get; set; }
        [DisplayName("Menu tin tức (vi)")] public int IDTinTuc_vn { get; set; }
        [DisplayName("Menu tin tức (en)")] public int IDTinTuc_en { get; set; }
        [DisplayName("Menu dự án (vi)")] public int IDDuAn_vn { get; set; }
        [DisplayName("Menu dự án (en)")] public int IDDuAn_en { get; set; }
        [DisplayName("Menu tư vấn (vi)")] public int IDTuVan_vn { get; set; }
        [DisplayName("Menu tư vấn (en)")] public int IDTuVan_en { get; set; }
        [DisplayName("Menu sản phẩm (vi)")] public int IDSanPham_vn { get; set; }
        [DisplayName("Menu sản phẩm (en)")] public int IDSanPham_en { get; set; }
        [DisplayName("Menu liên hệ (vi)")] public int IDLienHe_vn { get; set; }

        // The site and its upload folders (application-relative, such as ~/Content/upload/news).
        [DisplayName("Host")] public string MyHost { get; set; }
        [DisplayName("Logo")] public string SiteLogo { get; set; }
        [DisplayName("Thư mục ảnh bài viết")] public string PathImageNews { get; set; }
        [DisplayName("Thư mục ảnh slider")] public string PathImageSlider { get; set; }
        [DisplayName("Thư mục ảnh popup")] public string PathImagePopup { get; set; }
        [DisplayName("Thư mục ảnh video")] public string PathImageVideoImage { get; set; }

        // Company information shown on the contact page.
        [DisplayName("Tên công ty")] public string SiteContactNameCty { get; set; }
        [DisplayName("Địa chỉ")] public string SiteContactNameAdd { get; set; }
        [DisplayName("Điện thoại")] public string SiteContactPhone { get; set; }
        [DisplayName("Tọa độ bản đồ")] public string SiteContactMap { get; set; }

        // Where the contact form's messages are sent.
        [DisplayName("Email nhận")] public string SiteEmailReceive { get; set; }

        // The mail server that Mailing sends through.
        [DisplayName("Máy chủ SMTP")] public string MailServer { get; set; }
        /// <summary>
        /// A missing or unparsable MailPort row leaves 0 here, since Instance skips such values.
        /// </summary>
        [DisplayName("Cổng SMTP")] public int MailPort { get; set; }
        [DisplayName("Tài khoản email")] public string MailUser { get; set; }
        [DisplayName("Mật khẩu email")] public string MailPassword { get; set; }
        [DisplayName("Email gửi")] public string MailFrom { get; set; }
        /// <summary>
        /// Read with BooleanConverter, so the stored text must parse as a bool, such as "True" or
        /// "false"; any other text keeps false.
        /// </summary>
        [DisplayName("SSL")] public bool MailEnableSsl { get; set; }

        // The analytics snippet placed in the public pages' head.
        [DisplayName("Google Analytics")] public string GoogleAnalytics { get; set; }

        /// <summary>
        /// Resolved from the MVC DependencyResolver on every read; SaveSettings copies it into a
        /// local so its lookups, adds and SaveChanges all go through one instance.
        /// </summary>
        private static ISettingRepository Repository
        {
            get { return DependencyResolver.Current.GetService<ISettingRepository>(); }
        }

        /// <summary>
        /// The settings as stored now; a missing or unreadable value keeps its type's default.
        /// </summary>
        public static AppGlobalModel Instance
        {
            get
            {
                var model = new AppGlobalModel();
                var settings = Repository.GetAll().ToList();
                foreach (var property in typeof(AppGlobalModel).GetProperties())
                {
                    // Names match ignoring case, so a row named mailport fills MailPort; if two
                    // rows differ only by case, the first in the list wins.
                    var setting = settings.FirstOrDefault(s => string.Equals(s.Name, property.Name, StringComparison.OrdinalIgnoreCase));
                    if (setting == null) continue;
                    // The converter follows the property type: Int32Converter for the menu ids and
                    // port, BooleanConverter for MailEnableSsl, StringConverter for text.
                    var converter = TypeDescriptor.GetConverter(property.PropertyType);
                    try
                    {
                        // Invariant parsing turns "587" into 587 whatever the server culture; text
                        // such as "abc" for an int property throws, the catch swallows it and the
                        // property stays 0.
                        property.SetValue(model, converter.ConvertFromInvariantString(setting.Value), null);
                    }
                    catch (Exception)
                    {
                        // An unreadable value keeps the default.
                    }
                }
                return model;
            }
        }

        public static void Save(AppGlobalModel model)
        {
            // Public | Instance keeps out the static Instance property, so exactly the settings
            // properties are written, each adding its row if none exists yet.
            SaveSettings(model, typeof(AppGlobalModel).GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => p.Name).ToArray());
        }

        /// <summary>
        /// Only the six mail properties are written; the rest of model is ignored, so a form that
        /// fills just these cannot blank other settings.
        /// </summary>
        public static void SaveConfigemail(AppGlobalModel model)
        {
            SaveSettings(model, "MailServer", "MailPort", "MailUser", "MailPassword", "MailFrom", "MailEnableSsl");
        }

        public static void SaveGoogleAnalytics(AppGlobalModel model)
        {
            SaveSettings(model, "GoogleAnalytics");
        }

        public static void SaveEmailnhan(AppGlobalModel model)
        {
            SaveSettings(model, "SiteEmailReceive");
        }

        public static void SaveEmailThongTinCongTy(AppGlobalModel model)
        {
            SaveSettings(model, "SiteContactNameCty", "SiteContactNameAdd", "SiteContactPhone", "SiteContactMap");
        }

        public static void SaveThongTinMenu(AppGlobalModel model)
        {
            SaveSettings(model, "IDGioiThieu_vn", "IDGioiThieu_en", "IDTinTuc_vn", "IDTinTuc_en", "IDDuAn_vn", "IDDuAn_en",
                "IDTuVan_vn", "IDTuVan_en", "IDSanPham_vn", "IDSanPham_en", "IDLienHe_vn");
        }

        /// <summary>
        /// GetProperty is case-sensitive, so names must equal property names exactly; an unknown
        /// name makes GetValue throw before SaveChanges, and nothing from this call is committed.
        /// </summary>
        private static void SaveSettings(AppGlobalModel model, params string[] names)
        {
            var repository = Repository;
            foreach (string name in names)
            {
                PropertyInfo property = typeof(AppGlobalModel).GetProperty(name);
                object value = property.GetValue(model, null);
                // Null becomes an empty string; other values are written in the invariant culture,
                // so MailEnableSsl true is stored as "True", which Instance parses back.
                string text = value == null ? "" : TypeDescriptor.GetConverter(property.PropertyType).ConvertToInvariantString(value);
                // Fetched by name for editing: an existing row is changed in place, and the first
                // save of a name adds its row instead.
                var setting = repository.GetByNameToUpdate(name);
                if (setting == null)
                    repository.Add(new Sys_Setting { Name = name, Value = text });
                else
                    setting.Value = text;
            }
            repository.SaveChanges();
        }
    }
}
