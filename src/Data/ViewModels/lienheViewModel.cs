/*
 * Holds a contact form's input along with the site's contact details. ten, email, sdt and noidung
 * are [Required] and carry their own error messages. The three SiteContact fields are optional.
 */
using NORLENIA.Data.Models;
using System.ComponentModel.DataAnnotations;
using MvcPaging;
using System.Runtime.Serialization;
using System.Web.Mvc;
namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(lienheViewModel))]
    public class lienheViewModel
    {
        [Required(ErrorMessage = "Imput name")]
        public string ten { get; set; }
        /// <summary>
        /// DataType.EmailAddress hints how the field is shown; this attribute by itself does not
        /// check address format.
        /// </summary>
        [Required(ErrorMessage = "Imput email")]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }
        [Required(ErrorMessage = "Imput phone")]
        public string sdt { get; set; }
        [Required(ErrorMessage = "Input Content")]
        public string noidung { get; set; }
        public string SiteContactNameCty { get; set; }
        public string SiteContactNameAdd { get; set; }
        public string SiteContactPhone { get; set; }
    }
}
