/*
 * Declares a disposable repository of Product rows fetched by their string key.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IProductRepository : IRepository<Product>, IDisposable
    {
        Product GetById(string id);
    }
}
