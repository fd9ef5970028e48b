/*
 * Carries two separately paged lists for one page: VideoMaketing items and ImageMaketing items.
 */
using NORLENIA.Data.Models;
using System.ComponentModel.DataAnnotations;
using MvcPaging;
using System.Runtime.Serialization;
using System.Web.Mvc;
namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(MediaViewModel))]
    public class MediaViewModel
    {
        public IPagedList<VideoMaketing> listVideo { get; set; }
        public IPagedList<ImageMaketing> listImage { get; set; }
    }
}
