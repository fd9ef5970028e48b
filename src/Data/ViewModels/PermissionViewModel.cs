/*
 * Describes one action of one controller with descriptions for display. Selected records whether
 * the permission is ticked. Only the two description fields are [Required].
 */
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;


namespace NORLENIA.Data.ViewModels
{ 
    public class PermissionViewModel
    {
        public int ID { get; set; }
        [LocalizedDisplayName("app.system", "Action Name")]
        public string Action { get; set; }

        [LocalizedDisplayName("app.system", "Controller")]
        public string Controller { get; set; }

        [Required]
        [LocalizedDisplayName("app.system", "Controller Description")]
        public string ControllerDescription { get; set; }

        [Required]
        [LocalizedDisplayName("app.system", "Action Description")]
        public string ActionDescription { get; set; }

        /// <summary>
        /// When Selected is left unposted, it binds as false.
        /// </summary>
        [LocalizedDisplayName("app.system", "Selected")]
        public bool Selected { get; set; }
    }
}
