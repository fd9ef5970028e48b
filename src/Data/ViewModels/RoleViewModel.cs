/*
 * Carries one role name, labelled through the app.account translation category.
 */
using NORLENIA.MVC.NET.Models;

namespace NORLENIA.Data.ViewModels
{
    public class RoleViewModel
    {
        [LocalizedDisplayName("app.account", "Role name")]
        public string RoleName { get; set; }
    }
}
