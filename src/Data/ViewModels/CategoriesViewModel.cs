/*
 * Form model for one category and its menu link. Each label comes from LocalizedDisplayName under
 * the "app.account" category. Most fields carry [Required], so model validation rejects a post
 * that leaves them empty.
 */
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Web.Mvc;

namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(CategoriesViewModel))]
    public class CategoriesViewModel
    {
        [Required]
        public int CategoryID { get; set; }
        public string CultureId { get; set; }
        [LocalizedDisplayName("app.account", "Title")]
        [Required]
        public string Title { get; set; }
        [Required]
        [LocalizedDisplayName("app.account", "Description")]
        public string Description { get; set; }
        [Required]
        public int OrderID { get; set; }
        /// <summary>
        /// MenuID is nullable, but [Required] still makes model validation reject a post that
        /// leaves it null.
        /// </summary>
        [Required]
        public Nullable<int> MenuID { get; set; }
        [LocalizedDisplayName("app.account", "Menu title")]
        public string MenuTitle { get; set; }
        [LocalizedDisplayName("app.account", "Target")]
        [Required]
        public string Target { get; set; }
        [LocalizedDisplayName("app.account", "Category Url")]
        public string CategoryURL { get; set; }
        /// <summary>
        /// On a non-nullable bool, [Required] never fails once the value binds. A missing value
        /// surfaces as a binding error instead.
        /// </summary>
        [LocalizedDisplayName("app.account", "Is active")]
        [Required]
        public bool IsActive { get; set; }
        [LocalizedDisplayName("app.account", "Is choosen")]
        [Required]
        public bool IsChoosen { get; set; }
        [LocalizedDisplayName("app.account", "Allow guest")]
        [Required]
        public bool AllowGuest { get; set; }
        [Required]
        [LocalizedDisplayName("app.account", "Show Menu Children")]
        public bool ShowMenuChildren { get; set; }
    }
}
