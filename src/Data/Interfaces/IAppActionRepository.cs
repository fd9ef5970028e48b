/*
 * Stores AppAction records and finds one by its controller and action name pair.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IAppActionRepository : IRepository<AppAction>, IDisposable
    {
        AppAction GetAction(string controller, string action);
    }
}
