/*
 * Reads the links between roles and actions: a single link by its ID or by a role and action pair,
 * or every link held by one role or by any role in a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Services
{
    public class AppRoleActionRepository : VDCDBContext<AppRoleAction>, IAppRoleActionRepository
    {
        public AppRoleAction GetById(int Id)
        {
            return ObjectContext.AppRoleActions.SingleOrDefault(o => o.ID == Id);
        }


        public AppRoleAction GetRoleAction(Guid roleId, int action)
        {
            // SingleOrDefault returns null when the role has no link to that action, and throws if
            // duplicate links exist for the pair.
            return ObjectContext.AppRoleActions.SingleOrDefault(o => o.RoleId == roleId && o.ActionId == action);
        }

        public IEnumerable<AppRoleAction> GetRoleActions(Guid roleId)
        {
            return GetAll().Where(o => o.RoleId == roleId);
        }

        public IEnumerable<AppRoleAction> GetRoleActions(IList<Guid> rolesId)
        {
            // A link is kept when its role appears anywhere in the list, so an empty list yields
            // no links.
            return GetAll().Where(o => rolesId.Contains(o.RoleId.Value));
        }
    }
}
