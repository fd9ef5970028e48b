/*
 * Stores VideoMaketing records, fetching one by id and returning an integer from GetOrder.
 */
using System;
using NORLENIA.Data.Models;
namespace NORLENIA.Data.Interfaces
{
    public interface IVideoMaketingRepository : IRepository<VideoMaketing>, IDisposable
    {
        VideoMaketing GetById(int id);
        int GetOrder();
    }
}
