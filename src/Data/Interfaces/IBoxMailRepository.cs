/*
 * Stores BoxMail records and fetches one by its integer id.
 */
using System;
using NORLENIA.Data.Models;

namespace NORLENIA.Data.Interfaces
{
    public interface IBoxMailRepository : IRepository<BoxMail>,IDisposable
    {
        BoxMail GetById(int id);
    }
}
