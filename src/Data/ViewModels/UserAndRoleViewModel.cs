using NORLENIA.MVC.NET.Models;

namespace NORLENIA.Data.ViewModels
{
    /// <summary>
    /// One row of the users of a role, or of the roles of a user.
    /// </summary>
    public class UserAndRoleViewModel
    {
        [LocalizedDisplayName("app.account", "User name")]
        public string UserName { get; set; }

        [LocalizedDisplayName("app.account", "Role name")]
        public string RoleName { get; set; }
    }
}
