using System.Data.Objects;

namespace NORLENIA.Data.Models
{
    /// <summary>
    /// The context the repositories work in: the model's container with the product set, which the
    /// generated container does not list.
    /// </summary>
    public class ExtendedVDCCMS4Entities : VDCCMS4Entities
    {
        public ExtendedVDCCMS4Entities()
            : base()
        {
        }

        private ObjectSet<Product> _Products;
        public ObjectSet<Product> Products
        {
            get { return _Products ?? (_Products = CreateObjectSet<Product>("Products")); }
        }
    }
}
