/*
 * Membership operations: validate credentials, create a user, change a password and report the
 * minimum password length.
 */
using System.Web.Security;

namespace NORLENIA.MVC.NET.Models
{
    public interface IMembershipService
    {
        int MinPasswordLength
        {
            get;
        }
        bool ValidateUser(string userName, string password);
        /// <summary>
        /// CreateUser reports its outcome as a MembershipCreateStatus value rather than a bool.
        /// </summary>
        MembershipCreateStatus CreateUser(string userName, string password, string email, bool isApproved);
        bool ChangePassword(string userName, string oldPassword, string newPassword);
    }
}
