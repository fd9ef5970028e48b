/*
 * Stores News_Menus records, adding a List-returning getAlls, lookup by integer id and an integer
 * GetOrder.
 */
using System;
using System.Collections.Generic;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IMenusRepository : IRepository<News_Menus>, IDisposable
    {
        List<News_Menus> getAlls();
        News_Menus GetById(int id);
        int GetOrder();
    }
}
