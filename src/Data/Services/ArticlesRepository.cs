/*
 * Reads and updates news articles, with most queries limited to the culture in
 * Globals.CurrentCulture. It computes the next display order, counts articles with status 3 or 4,
 * builds .html paths for status-3 articles, and raises an article's view count, saving through the
 * shared context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NORLENIA.Data.Interfaces;
using NORLENIA.Data.Models;
using NORLENIA.MVC.NET;
using NORLENIA.Utils;

namespace NORLENIA.Data.Services
{
    public class ArticlesRepository : VDCDBContext<News_Articles>, IArticlesRepository
    {
        public News_Articles GetById(int Id)
        {
            return ObjectContext.News_Articles
                                .SingleOrDefault(o => o.ArticleID == Id);
        }

        public List<News_Articles> getAlls()
        {
            return ObjectContext.News_Articles.Where(o => o.CultureId == Globals.CurrentCulture).ToList();
        }

        public int GetOrder()
        {
            int count = ObjectContext.News_Articles.Where(p => p.CultureId == Globals.CurrentCulture).Count();
            // With no articles in the culture the next order is 0; otherwise it is the highest
            // OrderId plus one, so a maximum of 7 gives 8, with the maximum passed through
            // ConvertType.ToInt first.
            if (count != 0)
            {
                return ConvertType.ToInt(ObjectContext.News_Articles.Where(p => p.CultureId == Globals.CurrentCulture).Max(l => l.OrderId)) + 1;
            }
            else return 0;
        }

        public int GetSoluongxuatban()
        {
            int count = ObjectContext.News_Articles.Where(p => p.CultureId == Globals.CurrentCulture).Count();
            if (count != 0)
            {
                // Counts current-culture articles whose StatusID is 3; the earlier total only
                // decides whether to return 0 early.
                return ObjectContext.News_Articles.Where(p => p.CultureId == Globals.CurrentCulture && p.StatusID == 3).Count();
            }
            else return 0;
        }

        public int GetSoluongxoa()
        {
            int count = ObjectContext.News_Articles.Where(p => p.CultureId == Globals.CurrentCulture).Count();
            if (count != 0)
            {
                return ObjectContext.News_Articles.Where(p => p.CultureId == Globals.CurrentCulture && p.StatusID == 4).Count();
            }
            else return 0;
        }
        public List<string> getPathArticles()
        {
            // Unlike the overloads below, this one takes status-3 articles from every culture.
            var articles = ObjectContext.News_Articles.Where(p => p.StatusID == 3);
            List<string> paths = new List<string>();
            foreach (News_Articles a in articles)
            {
                // Each path joins the menu, category and article IDs with the title after
                // StripDiacritics, so MenuID 2, CateID 5 and ArticleID 40 give /m2/c5/t40/
                // followed by the title and .html.
                paths.Add(string.Format("/m{0}/c{1}/t{2}/{3}.html", a.MenuID, a.CateID, a.ArticleID, a.Title.StripDiacritics()));
            }
            return paths;
        }
        public List<string> getPathArticles(int m)
        {
            var articles = ObjectContext.News_Articles.Where(p => p.MenuID == m && p.StatusID == 3 && p.CultureId == Globals.CurrentCulture);
            List<string> paths = new List<string>();
            foreach (News_Articles a in articles)
            {
                paths.Add(string.Format("/m{0}/c{1}/t{2}/{3}.html", a.MenuID, a.CateID, a.ArticleID, a.Title.StripDiacritics()));
            }
            return paths;
        }
        public List<string> getPathArticles(int m, int c)
        {
            // Narrows the menu filter to one category, still keeping only status-3 articles in the
            // current culture.
            var articles = ObjectContext.News_Articles.Where(p => p.MenuID == m && p.CateID == c && p.StatusID == 3 && p.CultureId == Globals.CurrentCulture);
            List<string> paths = new List<string>();
            foreach (News_Articles a in articles)
            {
                paths.Add(string.Format("/m{0}/c{1}/t{2}/{3}.html", a.MenuID, a.CateID, a.ArticleID, a.Title.StripDiacritics()));
            }
            return paths;
        }

        public Boolean UpdateViewCount(int t)
        {
            // Returns false when no article has ID t; otherwise it adds one to ViewCount through
            // ConvertType.ToInt and saves at once.
            News_Articles n = GetById(t);
            if (n != null)
            {
                n.ViewCount = ConvertType.ToInt(n.ViewCount) + 1;
                this.SaveChanges();
                return true;
            }
            else return false;
        }
    }
}
