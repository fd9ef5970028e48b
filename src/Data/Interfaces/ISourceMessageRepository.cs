/*
 * Declares Sys_SourceMessage queries by language and category, alongside the generic repository
 * members and disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface ISourceMessageRepository : IRepository<Sys_SourceMessage>, IDisposable
    {
        List<Sys_SourceMessage> MissingByCategory(string language, string category);
        List<Sys_SourceMessage> Missing(string language);
        IQueryable<Sys_SourceMessage> MessageList(string language);
        /// <summary>
        /// Returns the non-generic IQueryable, so callers get untyped elements, unlike
        /// MessageList's IQueryable of Sys_SourceMessage.
        /// </summary>
        IQueryable MessageListByCategory(string language, string category);
        Sys_SourceMessage GetByMessage(string category, string message);
        List<string> ListCategory();
    }
}
