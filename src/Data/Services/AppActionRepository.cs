/*
 * Looks up application actions by numeric ID, or by a controller and action name pair, through the
 * shared data context.
 */
using System;
using System.Linq;
using NORLENIA.Data.Models;
using NORLENIA.Data.Interfaces;

namespace NORLENIA.Data.Services
{
    /// <summary>
    /// Actions Repository
    /// </summary>
    public class AppActionRepository : VDCDBContext<AppAction>, IAppActionRepository
    {
        public AppAction GetById(int Id)
        {
            return ObjectContext.AppActions.SingleOrDefault(o => o.ID == Id);
        }


        public AppAction GetAction(string controller, string action)
        {
            // Matches names without regard to case by lowercasing both sides; returns null when
            // nothing matches and throws if more than one row matches.
            return this.GetAll().SingleOrDefault(o => o.Controller.ToLower() == controller.ToLower() && o.Action.ToLower() == action.ToLower());
        }
       
    }
}
