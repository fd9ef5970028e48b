/*
 * Looks up one Sys_fancyBox row by its id through the inherited ObjectContext, returning null when
 * no row matches.
 */
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Services
{
    public class FancyBoxRepository : VDCDBContext<Sys_fancyBox>, IFancyBoxRepository
    {
        public Data.Models.Sys_fancyBox GetById(int Id)
        {
            return ObjectContext.Sys_fancyBox.SingleOrDefault(o => o.id == Id);
        }
    }
}
