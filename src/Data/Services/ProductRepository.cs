/*
 * Looks up products by ProductID through the inherited ObjectContext; the int overload matches the
 * number's decimal text against the string ID.
 */
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Services
{
    public class ProductRepository : VDCDBContext<Product>, IProductRepository
    {
        public Product GetById(string id)
        {
            return ObjectContext.Products.SingleOrDefault(o => o.ProductID == id);
        }

        public Product GetById(int Id)
        {
            return GetById(Id.ToString());
        }
    }
}
