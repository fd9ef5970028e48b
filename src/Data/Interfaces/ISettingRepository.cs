/*
 * Declares Sys_Setting lookups by name; AppGlobalModel's SaveSettings edits what GetByNameToUpdate
 * returns, or adds a row when it returns null.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface ISettingRepository : IRepository<Sys_Setting>, IDisposable
    {
        Sys_Setting GetByName(string name);
        Sys_Setting GetByNameToUpdate(string name);
    }
}
