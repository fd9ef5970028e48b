/*
 * Stores Sys_RouteParameter records and fetches one by its integer id.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IRouteParameterRepository : IRepository<Sys_RouteParameter>, IDisposable
    {
        Sys_RouteParameter GetById(int id);
    }
}
