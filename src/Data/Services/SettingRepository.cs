/*
 * Looks up settings by id, or by name ignoring letter case.
 */
using System;
using System.Linq;
using NORLENIA.Data.Interfaces;
using System.Data.Objects;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Services
{
    public class SettingRepository : VDCDBContext<Sys_Setting>, ISettingRepository
    {
        public Sys_Setting GetByName(string name)
        {
            // If two setting names differ only in case, SingleOrDefault throws instead of picking
            // one.
            return GetAll().SingleOrDefault(o => o.Name.ToLower() == name.ToLower());
        }

        public Sys_Setting GetById(int Id)
        {
            return ObjectContext.Sys_Setting.SingleOrDefault(o => o.Id == Id);
        }

        public Sys_Setting GetByNameToUpdate(string name)
        {
            // Same case-insensitive match as GetByName, but queried directly from ObjectContext
            // instead of through GetAll.
            return ObjectContext.Sys_Setting.SingleOrDefault(o => o.Name.ToLower() == name.ToLower());
        }
    }
}
