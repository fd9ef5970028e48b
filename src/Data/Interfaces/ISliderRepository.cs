/*
 * Stores News_Slider records, with id lookup, an integer GetOrder, and Gethttp, which maps a
 * navigator URL string to another string.
 */
using System;
using NORLENIA.Data.Models;
namespace NORLENIA.Data.Interfaces
{
    public interface ISliderRepository : IRepository<News_Slider>, IDisposable
    {
        News_Slider GetById(int id);
        int GetOrder();
        string Gethttp(string NavigatorURL);
    }
}
