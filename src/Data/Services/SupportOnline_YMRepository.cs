/*
 * Reads SuportOnline_YM entries by Id and picks the next OrderId for a new entry, using the
 * ObjectContext provided by the VDCDBContext base.
 */
using System;
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.Utils;

namespace NORLENIA.Data.Services
{
    public class SupportOnline_YMRepository : VDCDBContext<SuportOnline_YM>, ISupportOnline_YMRepository
    {
        public Data.Models.SuportOnline_YM GetById(int Id)
        {
            return ObjectContext.SuportOnline_YM.SingleOrDefault(o => o.Id == Id);
        }
        public int GetOrder()
        {
            // Count and Max run as two separate queries; with no rows the result is 0, otherwise
            // max plus one, so OrderIds 1, 3 and 4 give 5.
            if (ObjectContext.SuportOnline_YM.Count() == 0)
                return 0;
            else
                return ConvertType.ToInt(ObjectContext.SuportOnline_YM.Max(l => l.OrderId)) + 1;
        }
    }
}
