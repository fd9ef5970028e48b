/*
 * Stores Sys_Route records and fetches one by its integer id.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IRouteRepository : IRepository<Sys_Route>, IDisposable
    {
        Sys_Route GetById(int id);
    }
}
