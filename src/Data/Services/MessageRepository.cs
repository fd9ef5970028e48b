/*
 * Reads stored Sys_Message rows by ID and language. GetByID and GetById use FirstOrDefault on
 * ObjectContext.Sys_Message. GetByMessage and GetByLanguage filter GetAll() instead.
 */
using NORLENIA.Data.Models;
using NORLENIA.Data.Interfaces;
using System;
using System.Web;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace NORLENIA.Data.Services
{ 
	public  class MessageRepository: VDCDBContext<Sys_Message>, IMessageRepository
	{ 
	    public Sys_Message GetByID(int id, string language)
        {
            return ObjectContext.Sys_Message.FirstOrDefault(o => o.ID == id && o.Language == language);
        }

        /// <summary>
        /// Language is compared ignoring case. SingleOrDefault returns null when no row matches and
        /// throws when two or more rows match.
        /// </summary>
        public Sys_Message GetByMessage(string language, int messageId)
        {
            return (from o in GetAll() where o.Language.ToLower() == language.ToLower() && o.ID == messageId select o).SingleOrDefault();
        }

        /// <summary>
        /// Language is compared exactly here. The result holds only the IDs of the matching rows,
        /// not the rows themselves.
        /// </summary>
        public List<int> GetByLanguage(string language)
        {
            return (from o in GetAll() where o.Language == language select o.ID).ToList();
        }

        public Models.Sys_Message GetById(int Id)
        {
            return ObjectContext.Sys_Message.FirstOrDefault(o=> o.ID == Id);
        }
    }
}
