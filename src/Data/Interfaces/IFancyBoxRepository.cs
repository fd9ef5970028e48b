/*
 * Stores Sys_fancyBox records and fetches one by its integer id.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IFancyBoxRepository : IRepository<Sys_fancyBox>, IDisposable
    {
        Sys_fancyBox GetById(int id);
    }
}
