/*
 * Finds one BoxMail by id through the shared context; SingleOrDefault gives null when none matches
 * and throws when several do.
 */
using System;
using System.Data.Metadata.Edm;
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Services
{
    public class BoxMailRepository : VDCDBContext<BoxMail>, IBoxMailRepository
    {

        public BoxMail GetById(int Id)
        {
            return this.ObjectContext.BoxMails.SingleOrDefault(o=>o.id.Equals(Id));
        }
    }
}
