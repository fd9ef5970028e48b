/*
 * Stores AppRoleAction links. It fetches one by role id and integer action, or all links for one
 * role or for several roles.
 */
using System;
using System.Collections.Generic;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IAppRoleActionRepository : IRepository<AppRoleAction>, IDisposable
    {
        AppRoleAction GetRoleAction(Guid roleId, int action);
        IEnumerable<AppRoleAction> GetRoleActions(Guid roleId);
        IEnumerable<AppRoleAction> GetRoleActions(IList<Guid> rolesId);
    }
}
