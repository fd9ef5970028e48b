using System.Linq;
using NORLENIA.Data.Models;
using NORLENIA.Data.Interfaces;

namespace NORLENIA.Data.Services
{
    public class AppRoleRepository : VDCDBContext<AppRole>, IAppRoleRepository
    {
        public AppRole GetByRoleName(string roleName)
        {
            // Exact name match: null if none, throws if the name repeats.
            return GetAll().SingleOrDefault(o => o.RoleName == roleName);
        }

        /// <summary>
        /// Roles are keyed by their Guid RoleId, so there is no role to find by an int id.
        /// </summary>
        public AppRole GetById(int Id)
        {
            throw new System.NotSupportedException("AppRole is keyed by its Guid RoleId.");
        }

    }
}
