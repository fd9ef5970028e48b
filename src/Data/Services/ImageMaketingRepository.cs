/*
 * Fetches ImageMaketing rows by Id and works out the next OrderID to hand out, both through the
 * ObjectContext inherited from the base context.
 */
using System;
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.Utils;

namespace NORLENIA.Data.Services
{
    public class ImageMaketingRepository : VDCDBContext<ImageMaketing>, IImageMaketingRepository
    {
        public Data.Models.ImageMaketing GetById(int Id)
        {
            return ObjectContext.ImageMaketings.SingleOrDefault(o => o.Id == Id);
        }
        public int GetOrder()
        {
            // An empty table starts ordering at 0; otherwise the highest OrderID plus one is
            // returned, so 2, 5 and 9 give 10.
            if (ObjectContext.ImageMaketings.Count() == 0)
                return 0;
            else
                return ConvertType.ToInt(ObjectContext.ImageMaketings.Max(l => l.OrderID)) + 1;
        }
    }
}
