/*
 * Pairs a page of News_Articles results with the text that was searched for.
 */
using NORLENIA.Data.Models;
using System.ComponentModel.DataAnnotations;
using MvcPaging;
using System.Runtime.Serialization;
using System.Web.Mvc;
namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(SearchViewModel))]
    public class SearchViewModel
    {
        public IPagedList<News_Articles> listSearch { get; set; }
        public string noidungtim { set; get; }
    }
}
