/*
 * Finds one Sys_Route by Id through the inherited ObjectContext, returning null when no row
 * matches.
 */
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Services
{
    public class RouteRepository : VDCDBContext<Sys_Route>, IRouteRepository
    {
        public Data.Models.Sys_Route GetById(int Id)
        {
            return ObjectContext.Sys_Route.SingleOrDefault(o => o.Id == Id);
        }
    }
}
