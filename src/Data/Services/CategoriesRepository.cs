/*
 * Reads news categories for the current culture through the inherited ObjectContext and works out
 * the next display order value.
 */
using System.Collections.Generic;
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET;
using NORLENIA.Utils;

namespace NORLENIA.Data.Services
{
    public class CategoriesRepository : VDCDBContext<News_Categories>, ICategoriesRepository
    {
        public List<News_Categories> getAlls()
        {
            return ObjectContext.News_Categories.Where(o => o.CultureId == Globals.CurrentCulture).ToList();
        }

        public News_Categories GetById(int Id)
        {
            // SingleOrDefault gives null when no category has this ID and throws if more than one
            // does.
            return ObjectContext.News_Categories.SingleOrDefault(o => o.CategoryID == Id);
        }

        public int GetOrder()
        {
            // Counts first, so an empty culture skips Max; orders 2 and 5 give 6.
            return ConvertType.ToInt(ObjectContext.News_Categories.Where(p => p.CultureId == Globals.CurrentCulture).Count()==0? 0:ObjectContext.News_Categories.Where(l => l.CultureId == Globals.CurrentCulture).Max(l => l.OrderID)) + 1;
        }
    }
}
