// Stand-in for the MvcPaging library (not to be had here), written from the site's calls:
// IPagedList<T> and ToPagedList(pageIndex, pageSize) with a 0-based page index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvcPaging
{
    public interface IPagedList<T> : IList<T>
    {
        /// <summary>0-based index of this page.</summary>
        int PageIndex { get; }
        /// <summary>1-based number of this page.</summary>
        int PageNumber { get; }
        int PageSize { get; }
        int TotalItemCount { get; }
        int PageCount { get; }
        bool HasPreviousPage { get; }
        bool HasNextPage { get; }
    }

    public class PagedList<T> : List<T>, IPagedList<T>
    {
        public PagedList(IEnumerable<T> source, int pageIndex, int pageSize)
        {
            if (pageIndex < 0) throw new ArgumentOutOfRangeException("pageIndex", "The page index can't be below 0.");
            if (pageSize < 1) throw new ArgumentOutOfRangeException("pageSize", "The page size can't be below 1.");
            var queryable = source as IQueryable<T> ?? source.ToList().AsQueryable();
            TotalItemCount = queryable.Count();
            PageIndex = pageIndex;
            PageSize = pageSize;
            AddRange(queryable.Skip(pageIndex * pageSize).Take(pageSize).ToList());
        }

        public int PageIndex { get; private set; }
        public int PageNumber { get { return PageIndex + 1; } }
        public int PageSize { get; private set; }
        public int TotalItemCount { get; private set; }
        public int PageCount { get { return (TotalItemCount + PageSize - 1) / PageSize; } }
        public bool HasPreviousPage { get { return PageIndex > 0; } }
        public bool HasNextPage { get { return PageIndex + 1 < PageCount; } }
    }

    public static class PagingExtensions
    {
        public static IPagedList<T> ToPagedList<T>(this IEnumerable<T> source, int pageIndex, int pageSize)
        {
            return new PagedList<T>(source, pageIndex, pageSize);
        }
    }
}
