/*
 * Form model for creating or editing a menu entry, carrying its title, links, flags and order
 * position. Data annotations drive validation, and LocalizedDisplayName labels most fields from
 * the same "app.account" group; MenuID and OrderID have no label.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using NORLENIA.MVC.NET.Models;

namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(MenuViewModel))]
    public class MenuViewModel
    {
        /// <summary>
        /// An int is never null, so [Required] here does not reject a value of 0; any range rule
        /// must be checked elsewhere.
        /// </summary>
        [Required]
        public int MenuID
        {
            get;
            set;
        }

        /// <summary>
        /// [Required] on a string rejects null, empty and whitespace-only input, so a title of "  "
        /// fails validation.
        /// </summary>
        [Required]
        [LocalizedDisplayName("app.account", "Menu title")]
        public string Title
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "CultureId")]
        public string CultureId
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "MenuUrl")]
        public string MenuUrl
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "ImageUrl")]
        public string ImageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// AddedDate and AddedBy are value types, so when left unset they hold DateTime.MinValue
        /// and Guid.Empty rather than null.
        /// </summary>
        [LocalizedDisplayName("app.account", "AddedDate")]

        public DateTime AddedDate
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "AddedBy")]
        public Guid AddedBy
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "Target")]
        public string Target
        {
            get;
            set;
        }

        /// <summary>
        /// On these bool flags [Required] never fails on the value itself, because false is a valid
        /// non-null value.
        /// </summary>
        [Required]
        [LocalizedDisplayName("app.account", "Is active")]

        public bool IsActive
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "Is choosen")]
        [Required]
        public bool IsChoosen
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "Is main menu")]
        [Required]
        public bool IsMainMenu
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "Allow Guest")]
        [Required]
        public bool AllowGuest
        {
            get;
            set;
        }

        [LocalizedDisplayName("app.account", "Show menu Chidren")]
        [Required]
        public bool ShowMenuChildren
        {
            get;
            set;
        }

        [Required]
        public int OrderID
        {
            get;
            set;
        }
    }
}
