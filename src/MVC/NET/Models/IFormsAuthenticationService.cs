/*
 * Signs a user name in, with a flag for a persistent cookie, and signs the user out.
 */
namespace NORLENIA.MVC.NET.Models
{
    public interface IFormsAuthenticationService
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }

}
