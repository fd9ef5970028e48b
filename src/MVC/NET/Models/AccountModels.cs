/*
 * Holds the form models of the account pages, each with translated labels and data-annotation
 * rules, and adds thin services over forms authentication and the configured membership provider.
 * ProfileModel can be filled from a user's stored UserProfile, and RegisterModel carries one for
 * editing. When AccountMembershipService.CreateUser reports a status, AccountValidation turns it
 * into a translated message. ChangePassword folds two of the provider's exception types into a
 * false result.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Security;

namespace NORLENIA.MVC.NET.Models
{
    /// <summary>
    /// Both fields must be non-empty for the model to validate.
    /// </summary>
    public class LogOnModel
    {
        [Required]
        [LocalizedDisplayName("app.account", "User name")]
        public string UserName { get; set; }

        [Required]
        [DataType(DataType.Password)]
        [LocalizedDisplayName("app.account", "Password")]
        public string Password { get; set; }

        /// <summary>
        /// It is not required, so a missing value binds as false.
        /// </summary>
        [LocalizedDisplayName("app.account", "Remember me?")]
        public bool RememberMe { get; set; }
    }

    /// <summary>
    /// A user made or edited by an administrator; the password is the default one of the settings.
    /// </summary>
    public class RegisterModel
    {
        [Required]
        [LocalizedDisplayName("app.account", "User name")]
        public string UserName { get; set; }

        [Required]
        [DataType(DataType.EmailAddress)]
        [LocalizedDisplayName("app.account", "Email")]
        public string Email { get; set; }

        [Required]
        [LocalizedDisplayName("app.account", "Role")]
        public string Role { get; set; }

        [LocalizedDisplayName("app.account", "Is Approved")]
        public bool IsApproved { get; set; }

        [LocalizedDisplayName("app.account", "Is Locked Out")]
        public bool IsLockedOut { get; set; }

        public bool IsNewRecord { get; set; }

        public ProfileModel Profile { get; set; }
    }

    /// <summary>
    /// The profile values of a user, as UserProfile stores them.
    /// </summary>
    public class ProfileModel
    {
        /// <summary>
        /// MVC's default model binder creates models through a parameterless constructor.
        /// </summary>
        public ProfileModel()
        {
        }

        /// <summary>
        /// Copies each stored profile value of the named user into this model.
        /// </summary>
        public ProfileModel(string userName)
        {
            var profile = UserProfile.GetUserProfile(userName);
            Email = profile.Email;
            FullName = profile.FullName;
            EmployeeID = profile.EmployeeID;
            IDNumber = profile.IDNumber;
            ManagerId = profile.ManagerId;
            Phone = profile.Phone;
            ProvinceId = profile.ProvinceId;
            ZoneID = profile.ZoneID;
        }

        [LocalizedDisplayName("app.account", "Email")]
        public string Email { get; set; }

        [LocalizedDisplayName("app.account", "Full name")]
        public string FullName { get; set; }

        [LocalizedDisplayName("app.account", "Employee ID")]
        public string EmployeeID { get; set; }

        [LocalizedDisplayName("app.account", "ID number")]
        public string IDNumber { get; set; }

        [LocalizedDisplayName("app.account", "Manager")]
        public string ManagerId { get; set; }

        [LocalizedDisplayName("app.account", "Phone")]
        public string Phone { get; set; }

        /// <summary>
        /// The value is a non-nullable int, so MVC treats it as implicitly required when the form
        /// is posted.
        /// </summary>
        [LocalizedDisplayName("app.account", "Province")]
        public int ProvinceId { get; set; }

        [LocalizedDisplayName("app.account", "Zone")]
        public int ZoneID { get; set; }
    }

    public class ChangePasswordModel
    {
        [Required]
        [DataType(DataType.Password)]
        [LocalizedDisplayName("app.account", "Current password")]
        public string OldPassword { get; set; }

        [Required]
        [DataType(DataType.Password)]
        [LocalizedDisplayName("app.account", "New password")]
        public string NewPassword { get; set; }

        /// <summary>
        /// It is not marked Required, but Compare fails unless it equals NewPassword, so an empty
        /// confirmation is refused whenever a new password is given.
        /// </summary>
        [DataType(DataType.Password)]
        [LocalizedDisplayName("app.account", "Confirm new password")]
        [Compare("NewPassword")]
        public string ConfirmPassword { get; set; }
    }

    public class ForgotPasswordModel
    {
        [Required]
        [DataType(DataType.EmailAddress)]
        [LocalizedDisplayName("app.account", "Email")]
        public string Email { get; set; }
    }

    public static class AccountValidation
    {
        /// <summary>
        /// Every status without its own case, including Success and the password question or answer
        /// statuses, gives the generic unknown-error message.
        /// </summary>
        public static string ErrorCodeToString(MembershipCreateStatus createStatus)
        {
            switch (createStatus)
            {
                case MembershipCreateStatus.DuplicateUserName:
                    return System.Web.Translate.T("app.account", "User name already exists. Please enter a different user name.");
                case MembershipCreateStatus.DuplicateEmail:
                    return System.Web.Translate.T("app.account", "A user name for that e-mail address already exists. Please enter a different e-mail address.");
                case MembershipCreateStatus.InvalidPassword:
                    return System.Web.Translate.T("app.account", "The password provided is invalid. Please enter a valid password value.");
                case MembershipCreateStatus.InvalidEmail:
                    return System.Web.Translate.T("app.account", "The e-mail address provided is invalid. Please check the value and try again.");
                case MembershipCreateStatus.InvalidUserName:
                    return System.Web.Translate.T("app.account", "The user name provided is invalid. Please check the value and try again.");
                default:
                    return System.Web.Translate.T("app.account", "An unknown error occurred. Please verify your entry and try again.");
            }
        }
    }

    /// <summary>
    /// Sets and clears the forms-authentication cookie through the static FormsAuthentication
    /// class, behind IFormsAuthenticationService.
    /// </summary>
    public class FormsAuthenticationService : IFormsAuthenticationService
    {
        public void SignIn(string userName, bool createPersistentCookie)
        {
            // A persistent cookie outlives the browser session; otherwise the ticket lasts for the
            // session only.
            FormsAuthentication.SetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut()
        {
            FormsAuthentication.SignOut();
        }
    }

    /// <summary>
    /// Hands on to the configured membership provider.
    /// </summary>
    public class AccountMembershipService : IMembershipService
    {
        /// <summary>
        /// Reads Membership.Provider once, when the service is created.
        /// </summary>
        private readonly MembershipProvider provider = Membership.Provider;

        public int MinPasswordLength
        {
            get { return provider.MinRequiredPasswordLength; }
        }

        public bool ValidateUser(string userName, string password)
        {
            return provider.ValidateUser(userName, password);
        }

        public MembershipCreateStatus CreateUser(string userName, string password, string email, bool isApproved)
        {
            MembershipCreateStatus status;
            // The nulls are the password question, the answer and the provider user key, so a
            // provider that requires a question and answer reports a failing status, which
            // ErrorCodeToString turns into the generic message. The created user is dropped, and
            // only the status is returned.
            provider.CreateUser(userName, password, email, null, null, isApproved, null, out status);
            return status;
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            // The provider throws for some invalid input; any failure counts as a refused change.
            try
            {
                // The result is true only when the provider accepted the old password and stored
                // the new one.
                return provider.ChangePassword(userName, oldPassword, newPassword);
            }
            catch (System.ArgumentException)
            {
                // ArgumentNullException derives from ArgumentException, so null arguments also
                // give false here.
                return false;
            }
            catch (MembershipPasswordException)
            {
                return false;
            }
        }
    }
}
