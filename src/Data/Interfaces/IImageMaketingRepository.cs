/*
 * Stores ImageMaketing records, fetching one by id and returning an integer from GetOrder.
 */
using System;
using NORLENIA.Data.Models;
namespace NORLENIA.Data.Interfaces
{
    public interface IImageMaketingRepository : IRepository<ImageMaketing>, IDisposable
    {
        ImageMaketing GetById(int id);
        int GetOrder();
    }
}
