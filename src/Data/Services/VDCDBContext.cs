/*
 * Generic repository base over the extended entity context. Each instance builds, on first use, an
 * ObjectContextManager whose concrete type is named in the NORLENIA.Data.ObjectContext
 * configuration section, and every read and write goes through the context it yields. The entity
 * set name for T is found from the model metadata and also serves as the default cache key. GetAll
 * and GetAll(include) keep loaded lists in CacheManager, and SaveChanges clears those keys before
 * saving. Add, Delete and Update only change tracked state; nothing reaches the database until
 * SaveChanges is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using NORLENIA.Data.Models;
using NORLENIA.Data.ObjectContextManagement;
using NORLENIA.Web.Cache;

namespace NORLENIA.Data.Services
{
    /// <summary>
    /// The Unit Of Work abstract classs.
    /// Provides functionality to commit all changes in
    /// the object context to the underlying database.
    /// </summary>
    public abstract class VDCDBContext<T> where T : EntityObject
    {
        #region m_ Fields

        /// <summary>
        /// Null until the first ObjectContext access; each repository instance holds its own
        /// manager.
        /// </summary>
        private ObjectContextManager<ExtendedVDCCMS4Entities> _objectContextManager;

        private ObjectContextManager<ExtendedVDCCMS4Entities> ObjectContextManager
        {
            get { return this._objectContextManager; }
            set { this._objectContextManager = value; }
        }

        protected internal ExtendedVDCCMS4Entities ObjectContext
        {
            get
            {
                // The configuration is read only on first access; later calls reuse the same
                // manager.
                if (ObjectContextManager == null)
                    InstantiateObjectContextManager();

                return ObjectContextManager.ObjectContext;
            }
        }

        #endregion

        #region Constructors

        public VDCDBContext()
        {
        }
        #endregion

        #region Instantiation

        /// <summary>
        /// Reads managerType from the configuration section, which must be a Hashtable, and creates
        /// the generic manager type it names, closed over ExtendedVDCCMS4Entities; a missing
        /// section, missing key or empty value throws ConfigurationErrorsException.
        /// </summary>
        private void InstantiateObjectContextManager()
        {
            var section = ConfigurationManager.GetSection("NORLENIA.Data.ObjectContext") as Hashtable;

            if (section != null && section.ContainsKey("managerType"))
            {
                var managerType = section["managerType"] as string;
                if (String.IsNullOrEmpty(managerType))
                    throw new ConfigurationErrorsException("The managerType attribute is empty.");

                // Lowercasing has no effect on the lookup below, which ignores case.
                managerType = managerType.Trim().ToLower();

                try
                {
                    // The type is searched only in the assembly that defines
                    // ObjectContextManager<>, and "`1" is appended because that is how a
                    // one-parameter generic type is named, so "a.b.manager" becomes
                    // "a.b.manager`1".
                    var assembly = Assembly.GetAssembly(typeof(ObjectContextManager<>));
                    var type = assembly.GetType(managerType + "`1", true, true);
                    type = type.MakeGenericType(typeof(ExtendedVDCCMS4Entities));
                    ObjectContextManager = Activator.CreateInstance(type) as ObjectContextManager<ExtendedVDCCMS4Entities>;
                }
                catch (Exception ex)
                {
                    // Any failure to find or create the type is rethrown as a configuration error
                    // with the original as inner exception.
                    throw new ConfigurationErrorsException("The managerType specified in the configuration is not valid.", ex);
                }
            }
            else
                throw new ConfigurationErrorsException("A NORLENIA.Data.ObjectContext tag or its managerType attribute is missing in the configuration.");
        }
        #endregion

        #region IVDCDBContext Members

        public virtual int SaveChanges()
        {
            // The cache is cleared before saving, so even a failed save drops the cached lists.
            ClearCache();
            return ObjectContext.SaveChanges();
        }

        #endregion

        #region IRepository<T> Members

        public virtual void Add(T newObject)
        {
            // Only marks the object Added in the entity set for T; SaveChanges inserts it.
            ObjectContext.AddObject(EntitySetName, newObject);
        }

        public virtual void Delete(T obsoleteObject)
        {
            ObjectContext.DeleteObject(obsoleteObject);
        }

        public virtual void Update(T updatedItem)
        {
            // Attaching leaves the entity Unchanged, so it is then forced to Modified and
            // SaveChanges writes all its properties; attaching throws if an entity with the same
            // key is already tracked.
            ObjectContext.AttachTo(EntitySetName, updatedItem);
            ObjectContext.ObjectStateManager.ChangeObjectState(updatedItem, EntityState.Modified);
            ObjectContext.ApplyCurrentValues<T>(EntitySetName, updatedItem);
        }

        #endregion

        #region Read Operations

        public virtual IEnumerable<T> GetAll()
        {
            // The list cached under CacheKey is returned when present, and every caller gets that
            // same list instance until ClearCache removes it.
            var result = CacheManager.GetCache(CacheKey) as IEnumerable<T>;

            if (result == null)
            {
                var allObjects = ObjectContext.CreateObjectSet<T>();
                // ToList runs the query now, so the cache holds loaded entities rather than a
                // deferred query.
                result = allObjects.ToList();

                CacheManager.SetCache(CacheKey, result);
            }

            return result;
        }

        /// <summary>
        /// Not cached: each call queries the database, which does the sorting by keySelector.
        /// </summary>
        public virtual IEnumerable<T> GetAllOrderBy<TKey>(Expression<Func<T, TKey>> keySelector)
        {
            var objectSet = ObjectContext.CreateObjectSet<T>();
            return objectSet.OrderBy(keySelector).ToList();
        }

        public virtual IEnumerable<T> GetAllOrderBy<TKey>(string include, Expression<Func<T, TKey>> keySelector)
        {
            var objectSet = ObjectContext.CreateObjectSet<T>();
            return objectSet.Include(include).OrderBy(keySelector).ToList();
        }

        public virtual IEnumerable<T> GetAll(string include)
        {
            string sCacheKey = CacheKey + "_include";

            // The cached list is kept with its include path, and only given back for the same one.
            var cached = CacheManager.GetCache(sCacheKey) as Tuple<string, IEnumerable<T>>;
            // A request with another path misses, reloads and overwrites the entry, so alternating
            // paths reload every time.
            var result = cached != null && cached.Item1 == include ? cached.Item2 : null;

            if (result == null)
            {
                var allObjects = ObjectContext.CreateObjectSet<T>();
                result = allObjects.Include(include).ToList();

                CacheManager.SetCache(sCacheKey, Tuple.Create(include, result));
            }

            return result;
        }

        public virtual IEnumerable<T> GetMany(Expression<Func<T, bool>> where)
        {
            var objectSet = ObjectContext.CreateObjectSet<T>();
            return objectSet.Where(where).ToList();
        }

        #endregion

        #region Static functions
        /// <summary>
        /// Return total row
        /// </summary>
        public virtual int Count()
        {
            return ObjectContext.CreateObjectSet<T>().Count();
        }

        /// <summary>
        /// return max value row
        /// </summary>
        /// <param name="keySelector"></param>
        public virtual int? Max(Expression<Func<T, int?>> keySelector)
        {
            var all = ObjectContext.CreateObjectSet<T>();

            // An empty set gives 0 rather than null; otherwise a second query computes the
            // maximum, which is still null if every selected value is null.
            if (all.Count() == 0)
                return 0;
            else
                return all.Max<T, int?>(keySelector);
        }

        /// <summary>
        /// return min vlue row
        /// </summary>
        /// <param name="keySelector"></param>
        public virtual int? Min(Expression<Func<T, int?>> keySelector)
        {
            var all = ObjectContext.CreateObjectSet<T>();

            // Same rule as Max: 0 for an empty set, else the minimum from a second query.
            if (all.Count() == 0)
                return 0;
            else
                return all.Min<T, int?>(keySelector);
        }
        #endregion

        #region Properties

        private string cacheKey = "";
        /// <summary>
        /// With no key set, the entity set name is used, so repositories for different T keep
        /// separate cache entries.
        /// </summary>
        private string CacheKey
        {
            get
            {
                if (String.IsNullOrEmpty(cacheKey))
                    return EntitySetName;
                return cacheKey;
            }
            set
            {
                cacheKey = value;
            }
        }
        private string entitySetName = "";
        /// <summary>
        /// Found by matching typeof(T).Name against the element types of the default container's
        /// conceptual entity sets; for BoxMail this gives "BoxMails". A found name is kept, but
        /// when nothing matches the lookup repeats on each access.
        /// </summary>
        protected string EntitySetName
        {
            get
            {
                if (String.IsNullOrEmpty(entitySetName))
                {
                    var container = ObjectContext.MetadataWorkspace.GetEntityContainer(ObjectContext.DefaultContainerName, DataSpace.CSpace);
                    entitySetName = container.BaseEntitySets.Where(meta => meta.ElementType.Name == typeof(T).Name)
                        .Select(meta => meta.Name).FirstOrDefault();

                    return entitySetName;
                }
                return entitySetName;
            }
            set
            {
                this.entitySetName = value;
            }
        }

        #endregion

        /// <summary>
        /// Drops the base key and four suffixed keys together, including the "_include" entry
        /// written by GetAll(include).
        /// </summary>
        public virtual void ClearCache()
        {
            CacheManager.RemoveCache(CacheKey);
            CacheManager.RemoveCache(CacheKey + "_many");
            CacheManager.RemoveCache(CacheKey + "_include");
            CacheManager.RemoveCache(CacheKey + "_orderby");
            CacheManager.RemoveCache(CacheKey + "_include_orderby");
        }

        #region IDisposable Members

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
