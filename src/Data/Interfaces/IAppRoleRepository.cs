/*
 * Stores AppRole records and finds a single role by its name.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IAppRoleRepository : IRepository<AppRole>, IDisposable
    {
        AppRole GetByRoleName(string roleName);
    }
}
