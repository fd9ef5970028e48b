/*
 * Lists one account's name, email, role and its approved, online and locked-out flags for display.
 * Profile gives access to the stored profile for that name.
 */
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET.Models;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
namespace NORLENIA.Data.ViewModels
{
    [KnownType(typeof(UserViewModel))]
    public class UserViewModel
    {
        [ReadOnly(true)]
        [LocalizedDisplayName("app.account", "User name")]
        public string UserName { get; set; }
        public string Email { get; set; }
 

        [LocalizedDisplayName("app.account", "Is Approved")]
        public bool IsApproved { get; set; }

        [LocalizedDisplayName("app.account", "Is Online")]
        public bool IsOnline { get; set; }

        [LocalizedDisplayName("app.account", "Is Locked Out")]
        public bool IsLocked { get; set; }
        public string Role { get; set; }

        /// <summary>
        /// Each read builds a new ProfileModel. With a non-empty UserName it uses the name-taking
        /// constructor. With a null or empty UserName it uses the parameterless one.
        /// </summary>
        public ProfileModel Profile
        {
            get
            {
                if (!string.IsNullOrEmpty(UserName))
                    return new ProfileModel(UserName);
                else
                    return new ProfileModel();
            }
        }
    }
}
