/*
 * Declares Sys_Message lookups by language and an int id, plus disposal.
 */
using System;
using System.Collections.Generic;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IMessageRepository : IRepository<Sys_Message>, IDisposable
    {
        Sys_Message GetByID(int id, string language);
        /// <summary>
        /// Takes the language before the id, the reverse of GetByID.
        /// </summary>
        Sys_Message GetByMessage(string language, int messageId);
        List<int> GetByLanguage(string language);
    }
}
