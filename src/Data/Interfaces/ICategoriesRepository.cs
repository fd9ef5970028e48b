/*
 * Stores News_Categories records, adding a List-returning getAlls, lookup by integer id and an
 * integer GetOrder.
 */
using System;
using System.Collections.Generic;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface ICategoriesRepository : IRepository<News_Categories>, IDisposable
    {
        List<News_Categories> getAlls();
        News_Categories GetById(int id);
        int GetOrder();
    }
}
