/*
 * Stores News_Articles records. It adds a List-returning getAlls, integer counters (GetOrder,
 * GetSoluongxuatban, GetSoluongxoa), getPathArticles overloads that take zero, one or two ints,
 * and a bool-returning UpdateViewCount.
 */
using System;
using System.Collections.Generic;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IArticlesRepository : IRepository<News_Articles>, IDisposable
    {

        List<News_Articles> getAlls();
        News_Articles GetById(int id);
        int GetOrder();
        int GetSoluongxuatban();
        int GetSoluongxoa();
        List<string> getPathArticles();
        List<string> getPathArticles(int m);
        List<string> getPathArticles(int m, int c);
        bool UpdateViewCount(int t);
    }
}
