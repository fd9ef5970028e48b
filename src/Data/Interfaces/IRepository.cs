/*
 * Generic data-access contract that every repository interface here inherits, limited to Entity
 * Framework EntityObject types. Writes go through Add, Update and Delete, and SaveChanges is a
 * separate member that returns an int. Filters and sort keys are taken as expression trees rather
 * than plain delegates.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.Linq.Expressions;

namespace NORLENIA.Data.Interfaces
{
    public interface IRepository<T> : IDisposable where T : EntityObject
    {
        void Add(T entity);
        void Update(T entity);
        void Delete(T entity);
        int SaveChanges();
        int Count();
        /// <summary>
        /// Max and Min select a nullable int key and return int?, so callers must handle a null
        /// result.
        /// </summary>
        Nullable<int> Max(Expression<Func<T, Nullable<int>>> keySelector);
        Nullable<int> Min(Expression<Func<T, Nullable<int>>> keySelector);
        T GetById(int Id);
        IEnumerable<T> GetAll();
        IEnumerable<T> GetAllOrderBy<TKey>(Expression<Func<T, TKey>> keySelector);
        IEnumerable<T> GetAll(string include);
        IEnumerable<T> GetAllOrderBy<TKey>(string include, Expression<Func<T, TKey>> keySelector);
        IEnumerable<T> GetMany(Expression<Func<T, bool>> where);
        void ClearCache();
    }
}
