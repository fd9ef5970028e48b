/*
 * Manages source message texts and their translations. It finds sources without a message in a
 * language, joins sources to messages that share their ID, lists categories, and finds or creates
 * a source by category and text. The missing lists check each source ID against what
 * MessageRepository.GetByLanguage returns for that language.
 */
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using NORLENIA.Utils;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Services
{
    public class SourceMessageRepository : VDCDBContext<Sys_SourceMessage>, ISourceMessageRepository
    {
        public List<Sys_SourceMessage> MissingByCategory(string language, string category)
        {
            var messageList = new MessageRepository().GetByLanguage(language);
            // Returns every source in the category whose ID is absent from that language's message
            // collection.
            return GetAll().Where(o => o.Category == category && !messageList.Contains(o.ID)).ToList();
        }
        public List<Sys_SourceMessage> Missing(string language)
        {
            var messageList = new MessageRepository().GetByLanguage(language);
            return GetAll().Where(o => !messageList.Contains(o.ID)).ToList();
        }
        public IQueryable<Sys_SourceMessage> MessageList(string language)
        {
            // Sources and messages are matched on equal ID, so only sources with a message in the
            // language are kept. A source repeats once per matching message row.
            return (from s in ObjectContext.Sys_SourceMessage.Include("Messages")
                    join m in ObjectContext.Sys_Message on s.ID equals m.ID
                    where m.Language == language
                    select s);
        }
        public IQueryable MessageListByCategory(string language, string category)
        {
            // Yields an anonymous projection, so callers get untyped rows holding both the source
            // text and its translation.
            return (from s in ObjectContext.Sys_SourceMessage
                    join m in ObjectContext.Sys_Message on s.ID equals m.ID
                    where m.Language == language && s.Category == category
                    select new { s.Message, s.ID, s.Category, m.Language, m.Translation });
        }
        public Sys_SourceMessage GetByMessage(string category, string message)
        {
            // Category and text are compared ignoring case, and more than one match makes
            // SingleOrDefault throw.
            Sys_SourceMessage sourceDesc = GetAll().SingleOrDefault(o => o.Category.ToLower() == category.ToLower() && o.Message.ToLower() == message.ToLower());
            if (sourceDesc == null)
            {
                sourceDesc = new Sys_SourceMessage();
                sourceDesc.Message = message;
                sourceDesc.Category = category;
                Add(sourceDesc);
                // Any save failure is swallowed, so the caller still receives the new entity even
                // if it was never stored.
                try
                {
                    SaveChanges();
                }
                catch { }

            }
            return sourceDesc;
        }

        public List<string> ListCategory()
        {
            // Each category name appears once, however many sources share it.
            return GetAll().Select(o => o.Category).Distinct().ToList();
        }

        public Sys_SourceMessage GetById(int Id)
        {
            return ObjectContext.Sys_SourceMessage.SingleOrDefault(o => o.ID == Id);
        }
    }
}
