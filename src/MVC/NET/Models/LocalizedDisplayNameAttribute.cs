using System.ComponentModel;
using System.Web;

namespace NORLENIA.MVC.NET.Models
{
    /// <summary>
    /// A display name translated through Translate.T in the visitor's language.
    /// </summary>
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string category;
        private readonly string message;

        public LocalizedDisplayNameAttribute(string category, string message)
        {
            this.category = category;
            this.message = message;
        }

        public override string DisplayName
        {
            get { return Translate.T(category, message); }
        }
    }
}
