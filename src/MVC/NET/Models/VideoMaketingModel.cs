/*
 * Holds the fields of the marketing-video form. Its labels come from the app.account category
 * through LocalizedDisplayName, as in the image form.
 */
using System.Web;

namespace NORLENIA.MVC.NET.Models
{
    /// <summary>
    /// The form of a marketing video: its YouTube link, a thumbnail image and the home-page flag.
    /// </summary>
    public class VideoMaketingModel
    {
        public int Id { get; set; }

        [LocalizedDisplayName("app.account", "Youtube link")]
        public string YoutubeUrl { get; set; }

        [LocalizedDisplayName("app.account", "Image")]
        public string ImageUrl { get; set; }

        [LocalizedDisplayName("app.account", "Description")]
        public string Description { get; set; }

        [LocalizedDisplayName("app.account", "OrderId")]
        public int OrderId { get; set; }

        [LocalizedDisplayName("app.account", "Status")]
        public bool Status { get; set; }

        /// <summary>
        /// Bound from a checkbox, so an unchecked box binds as false.
        /// </summary>
        [LocalizedDisplayName("app.account", "Show on home page")]
        public bool ShowPathHome { get; set; }

        /// <summary>
        /// Bound from the posted file; MVC binds an empty upload to null.
        /// </summary>
        [LocalizedDisplayName("app.account", "Image")]
        public HttpPostedFileBase ThumbnailFile { get; set; }
    }
}
