/*
 * Reads menu rows through the shared base context. The full list and the next order number cover
 * only the current culture, while lookup by id matches any culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORLENIA.Data.Interfaces;
using System.Data.Objects;
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET;
using NORLENIA.Utils;
namespace NORLENIA.Data.Services
{
    public class MenusRepository : VDCDBContext<News_Menus>, IMenusRepository
    {
        public List<News_Menus> getAlls() { return ObjectContext.News_Menus.Where(p => p.CultureId == Globals.CurrentCulture).ToList(); }
        public News_Menus GetById(int Id) {
            return ObjectContext.News_Menus.SingleOrDefault(o => o.MenuID==Id);
        }
        public int GetOrder()
        {
            // If the current culture's menus have orders 0, 4 and 2, this returns 5. A culture
            // with no menus starts at 0, and Max is only reached once the count shows rows exist.
            if (ObjectContext.News_Menus.Where(p=>p.CultureId==Globals.CurrentCulture).Count() > 0) return ConvertType.ToInt(ObjectContext.News_Menus.Where(p=>p.CultureId==Globals.CurrentCulture).Max(l => l.OrderID)) + 1;
            else return 0;
        }
        
    }
}
