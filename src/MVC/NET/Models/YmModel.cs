/*
 * View model for one online support account: the account name, two descriptions, a sort order, a
 * status flag and a nick type, with display names from LocalizedDisplayName and Required checks
 * for validation.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
namespace NORLENIA.MVC.NET.Models
{
    public class YmModel
    {
        /// <summary>
        /// Id carries no validation attributes.
        /// </summary>
        private int _Id;
        public int Id
        {
            get { return this._Id; }
            set { this._Id = value; }
        }

        private string _YM;
        /// <summary>
        /// Each display name comes from LocalizedDisplayName with "app.account" and the given text
        /// as its arguments.
        /// </summary>
        [LocalizedDisplayName("app.account", "Yahoo messager")]
        [Required]
        public string YM
        {
            get { return this._YM; }
            set { this._YM = value; }
        }

        private string _Description;
        [Required]
        [LocalizedDisplayName("app.account", "Description")]
        public string Description
        {
            get { return this._Description; }
            set { this._Description = value; }
        }

        private string _DescriptionEN;
        [LocalizedDisplayName("app.account", "DescriptionEN")]
        [Required]
        public string DescriptionEN
        {
            get { return this._DescriptionEN; }
            set { this._DescriptionEN = value; }
        }

        /// <summary>
        /// Required on an int or a bool never fails, because those values cannot be null.
        /// </summary>
        private int _OrderId;
        [LocalizedDisplayName("app.account", "OrderId")]
        [Required]
        public int OrderId
        {
            get { return this._OrderId; }
            set { this._OrderId = value; }
        }

        private bool _Status;
        [Required]
        [LocalizedDisplayName("app.account", "Status")]
        public bool Status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }

        private string _NickType;
        [Required]
        [LocalizedDisplayName("app.account", "NickType")]
        public string NickType
        {
            get { return this._NickType; }
            set { this._NickType = value; }
        }
    }
}
