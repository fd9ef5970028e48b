/*
 * Holds the fields of the marketing-image form. ImageUrl and ThumbnailFile share the label Image,
 * so both show the same translated name.
 */
using System.Web;

namespace NORLENIA.MVC.NET.Models
{
    /// <summary>
    /// The form of a marketing image; ThumbnailFile is the uploaded image.
    /// </summary>
    public class ImageMaketingModels
    {
        public int Id { get; set; }

        [LocalizedDisplayName("app.account", "Title")]
        public string Title { get; set; }

        [LocalizedDisplayName("app.account", "Image")]
        public string ImageUrl { get; set; }

        [LocalizedDisplayName("app.account", "Description")]
        public string Description { get; set; }

        [LocalizedDisplayName("app.account", "OrderId")]
        public int OrderId { get; set; }

        [LocalizedDisplayName("app.account", "Status")]
        public bool Status { get; set; }

        /// <summary>
        /// Bound from the posted multipart file; MVC binds an empty upload to null.
        /// </summary>
        [LocalizedDisplayName("app.account", "Image")]
        public HttpPostedFileBase ThumbnailFile { get; set; }
    }
}
