/*
 * Stores SuportOnline_YM records, fetching one by id and returning an integer from GetOrder.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface ISupportOnline_YMRepository : IRepository<SuportOnline_YM>, IDisposable
    {
        SuportOnline_YM GetById(int id);
        int GetOrder();
    }
}
