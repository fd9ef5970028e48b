/*
 * Form model for a slide: title, image paths, description, link, target, visibility and order
 * position, plus an uploaded file. Title and Description carry fixed Vietnamese error messages as
 * literal strings, while the display labels come from LocalizedDisplayName.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Web;
using NORLENIA.MVC.NET.Models;

namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(SliderViewModel))]
    public class SliderViewModel
    {
        [Required]
        public int SliderID
        {
            get;
            set;
        }

        [Required(ErrorMessage = "Vui lòng nhập tên title")]
        [LocalizedDisplayName("app.account", "Slider title")]
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Not [Required]: an uploaded file fills it after validation; the actions refuse a slide
        /// with neither.
        /// </summary>
        [LocalizedDisplayName("app.account", "Path url image")]
        public string ImageURL
        {
            get;
            set;
        }

        /// <summary>
        /// ImageThumbURL and HttpName carry no annotations, so they are neither validated nor given
        /// a localized label.
        /// </summary>
        public string ImageThumbURL
        {
            get;
            set;
        }

        [Required(ErrorMessage = "Vui lòng nhập miêu tả")]
        [LocalizedDisplayName("app.account", "Description")]
        public string Description
        {
            get;
            set;
        }

        public string HttpName
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "Navigator url")]
        public string NavigatorURL
        {
            get;
            set;
        }

        /// <summary>
        /// Target is a required string, so an empty or whitespace-only value fails validation.
        /// </summary>
        [LocalizedDisplayName("app.account", "Target")]
        [Required]
        public string Target
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "Is show")]
        [Required]
        public bool IsShow
        {
            get;
            set;
        }

        [Required]
        public int OrderID
        {
            get;
            set;
        }

        /// <summary>
        /// MVC model binding fills this from a multipart form field of the same name, and it is
        /// null when no file is posted.
        /// </summary>
        public HttpPostedFileBase ThumbnailFile
        {
            get;
            set;
        }
    }
}
