using NORLENIA.Data.Models;
using NORLENIA.MVC.NET.Models;
using System.ComponentModel.DataAnnotations;
using MvcPaging;
using System.Runtime.Serialization;
using System.Web.Mvc;

namespace NORLENIA.MVC.NET.Models
{
    /// <summary>
    /// Image entry. Name and LinkUrl must be filled in, and an image given (ImageUrl or an upload);
    /// IsShow and Content are optional.
    /// </summary>
    [KnownType(typeof(FancyBoxViewModel))]
    public class FancyBoxViewModel
    {
        /// <summary>
        /// Labels use the app.account category, as the category form does.
        /// </summary>
        [LocalizedDisplayName("app.account", "ID")]
        public int id { get; set; }
        [Required]
        [LocalizedDisplayName("app.account", "Name")]
        public string Name { get; set; }
        // Not [Required]: an uploaded file fills it after validation; Index refuses a popup with neither.
        [LocalizedDisplayName("app.account", "Image")]
        public string ImageUrl { get; set; }
        [Required]
        [LocalizedDisplayName("app.account", "Link Image")]
        public string LinkUrl { get; set; }
        [LocalizedDisplayName("app.account", "Is show")]
        public bool IsShow { get; set; }
        [LocalizedDisplayName("app.account", "Content")]
        public string Content { get; set; }

    }
}
