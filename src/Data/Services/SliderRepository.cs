/*
 * Fetches sliders by id, computes the next display order across every slider, and picks a URL
 * scheme prefix.
 */
using System;
using System.Linq;
using NORLENIA.Data.Interfaces;
using System.Data.Objects;
using NORLENIA.Data.Models;
using NORLENIA.Utils;
namespace NORLENIA.Data.Services
{
    public class SliderRepository : VDCDBContext<News_Slider>, ISliderRepository
    {
        
        public News_Slider GetById(int Id) 
        {
            return ObjectContext.News_Slider.SingleOrDefault(o => o.SliderID == Id);
        }
        public int GetOrder()
        {
            // No culture filter here: orders 1 and 3 give 4, and an empty table gives 0.
            if (ObjectContext.News_Slider.Count() == 0) return 0;
            else return ConvertType.ToInt(ObjectContext.News_Slider.Max(l => l.OrderID)) + 1;
        }
        public string Gethttp(string NavigatorURL) {
            return NavigatorURL.StartsWith("https://") ? "https://" : "http://";
        }
    }
}
