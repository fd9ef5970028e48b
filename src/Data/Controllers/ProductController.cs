/*
 * Lists products for admins ten to a page, with an optional title search, and soft-deletes the
 * products ticked in that list. Index reads through ProductList, which hides flagged products, so
 * a product marked deleted drops out of later listings; every lookup and save goes through the
 * injected repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using NORLENIA.Data.Models;
using NORLENIA.Data.Interfaces;
using System.Web.Security;
using Telerik.Web.Mvc;
using NORLENIA.Data.ViewModels;
using NORLENIA.Web.FrameWork.Controllers;
using MvcPaging;


namespace NORLENIA.Data.Controllers
{
    public class ProductController : Controller
    {
        const int defaultPageSize = 10;
       
        private IProductRepository productRepository;

        public ProductController(IProductRepository productRepository)
        {
            this.productRepository = productRepository;
        }

        private IEnumerable<Product> ProductList()
        {
            // Deletion only sets the IsDeleted flag and never removes the record, so this filter
            // is what hides deleted products.
            return productRepository.GetAll().Where(p => p.IsDeleted == false);
        }

        [AdminAuthorize]
        public ActionResult Index(string product_title,string[] btrap_checkitem, string submit, int? page)
        {
            ViewData["product_title"] = product_title;
            // Pages are numbered from 1 and ToPagedList takes a 0-based index, so a missing page
            // number shows the first page.
            int currentPageIndex = page.HasValue ? page.Value - 1 : 0;
            IEnumerable<Product> product = ProductList();
            switch (submit)
            {
                // Only the submit value "xoa" marks the ticked products as deleted, and only from
                // a post of the list's own form (its anti-forgery token). Any other value just
                // lists them.
                case "xoa":
                    // Throws when the post's token is missing or doesn't match, so nothing is
                    // marked before the check passes.
                    new ValidateAntiForgeryTokenAttribute().OnAuthorization(new AuthorizationContext { HttpContext = HttpContext });
                    if (btrap_checkitem != null)
                    {
                        foreach (string id in btrap_checkitem)
                        {
                            // An id the repository doesn't find is skipped.
                            Product p = productRepository.GetById(id);
                            if (p != null)
                            {
                                p.IsDeleted = true;
                                // Saving inside the loop keeps products already handled deleted
                                // even if a later id fails.
                                productRepository.SaveChanges();
                            }
                        }
                    }
                    break;
                    
                default:
                    break;
            }
            // A blank title shows everything; otherwise the match is exact but ignores case, so
            // "Pen" finds "pen" but not "Pens".
            if (string.IsNullOrWhiteSpace(product_title))
            {
                // Page 3 gives index 2 and shows items 21 to 30.
                product = product.ToPagedList(currentPageIndex, defaultPageSize);
            }
            else
            {
                product = product.Where(p => p.Title.ToLower() == product_title.ToLower()).ToPagedList(currentPageIndex, defaultPageSize);
            }
            return View(product);
        }

        [AdminAuthorize]
        public ActionResult _add()
        {
            // Only builds an empty Product for the add form; nothing is saved here.
            Product p = new Product();
            return View(p);
        }
    }

}
