/*
 * Holds one News_Articles in baiviet, a list of News_Articles in bailienquan, and a Title string
 * for one page.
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
    public class news_detailModel
    {
        public News_Articles baiviet { set; get; }
        public List<News_Articles> bailienquan { set; get; }
        public string Title { set; get; }
    }
}
