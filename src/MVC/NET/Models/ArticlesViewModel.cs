/*
 * Carries one article between an MVC edit form and its controller. It holds the editable text with
 * validation and localized display names, the publishing and audit fields, the dropdown option
 * lists, and an uploaded thumbnail file. MVC model binding checks the validation attributes when
 * the form posts back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Mvc;
using NORLENIA.Utils;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Services;
namespace NORLENIA.MVC.NET.Models
{
    /// <summary>
    /// KnownType names the class itself, so DataContractSerializer can accept it where this type is
    /// expected.
    /// </summary>
    [KnownType(typeof(ArticlesViewModel))]
    public class ArticlesViewModel
    {
        [LocalizedDisplayName("app.account", "ID")]
        [Required]
        public int ArticleID { set; get; }
        public string CultureID { set; get; }
        /// <summary>
        /// Title, Description, MenuID and CateID carry their own required-field messages, while
        /// ArticleID and Content use the default one.
        /// </summary>
        [Required(ErrorMessage = "Vui lòng nhập tiêu đề")]
        [LocalizedDisplayName("app.account", "Title")]
        public string Title { set; get; }
        [Required(ErrorMessage = "Vui lòng nhập mô tả")]
        [LocalizedDisplayName("app.account", "Description")]
        public string Description { set; get; }
        [LocalizedDisplayName("app.account", "Content")]
        [Required]
        public string Content { set; get; }
        [Required(ErrorMessage = "Vui lòng chọn menu")]
        public int MenuID { set; get; }
        [Required(ErrorMessage = "Vui lòng chọn danh mục")]
        public int CateID { set; get; }
        public string MessageOfAuthor { set; get; }
        public string ImageUrl { set; get; }
        public string ImageDescription { set; get; }
      
        public DateTime ReleaseDate { set; get; }
        public DateTime ExpireDate { set; get; }
        public int StatusID { set; get; }
        public int ViewCount { set; get; }
        public int OrderId { set; get; }
        /// <summary>
        /// AddedDate and UpdateDate may be null, unlike ReleaseDate and ExpireDate, which read
        /// DateTime.MinValue until they are set.
        /// </summary>
        public Nullable<DateTime> AddedDate { set; get; }
        /// <summary>
        /// AddedBy, ModifiedBy and PublishedBy are non-nullable Guids, so each reads Guid.Empty
        /// until it is set.
        /// </summary>
        public Guid AddedBy { set; get; }    
        public string NameAddedBy { set; get; }
        public Guid ModifiedBy { set; get; }
        public string NameModifiedBy { set; get; }
        public Guid PublishedBy { set; get; }
        public Nullable<DateTime> UpdateDate { set; get; }
        public bool IsApproved { set; get; }
        public string MetaDescription { set; get; }
        public string MetaKeyWord { set; get; }
        public string Target { set; get; }
        //select list bind
        public IEnumerable<SelectListItem> Cates { set; get; }
        /// <summary>
        /// Cates and Menus hold the SelectListItem options for the dropdowns; nothing in this class
        /// fills them, so the code building the model must.
        /// </summary>
        public IEnumerable<SelectListItem> Menus { set; get; }
        //file
        public HttpPostedFileBase ThumbnailFile { set; get; }
    }
}
