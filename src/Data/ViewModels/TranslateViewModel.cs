/*
 * Shows a source message next to one translation of it. SourceMessageID and TranslateID link the
 * two rows. Only Translation is [Required], so it is the one field a post must fill.
 */
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET.Models;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Web.Mvc;

namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(TranslateViewModel))]
    public class TranslateViewModel
    {
        public int SourceMessageID { get; set; }
        public int TranslateID { get; set; }
        [LocalizedDisplayName("app.message","Category")]
        public string Category { get; set; }
        [LocalizedDisplayName("app.message","Message")]
        public string Message { get; set; }
        [LocalizedDisplayName("app.message", "Language")]
        public string Language { get; set; }
        [Required]
        [LocalizedDisplayName("app.message", "Translation")]
        public string Translation { get; set; }
    }
}
