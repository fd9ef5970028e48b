/*
 * Groups the data for one page: a single News_Articles in gioithieu, one VideoMaketing in video,
 * and a list of News_Articles in duan.
 */
using NORLENIA.Data.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using MvcPaging;
using System.Runtime.Serialization;
using System.Web.Mvc;

namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(IndexViewModel))]
    public class IndexViewModel
    {
        public News_Articles gioithieu { set; get; }
        public VideoMaketing video { set; get; }
        public List<News_Articles> duan { set; get; }
    }
}
