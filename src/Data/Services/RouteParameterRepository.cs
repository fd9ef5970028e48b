/*
 * Returns the Sys_RouteParameter whose Id matches, or null if none; SingleOrDefault throws if more
 * than one row shares that Id.
 */
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Services
{
    public class RouteParameterRepository : VDCDBContext<Sys_RouteParameter>, IRouteParameterRepository
    {
        public Data.Models.Sys_RouteParameter GetById(int Id)
        {
            return ObjectContext.Sys_RouteParameter.SingleOrDefault(o => o.Id == Id);
        }
    }
}
