/*
 * Fields for composing one email.
 */
using System.Web.Mvc;

namespace NORLENIA.Data.ViewModels
{
    public class SendMailViewModel
    {
        public string MailTo { get; set; }
        public string Title { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// [AllowHtml] lets HTML markup through request validation for this field.
        /// </summary>
        [AllowHtml]
        public string Message { get; set; }
    }
}
