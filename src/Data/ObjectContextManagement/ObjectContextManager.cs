using System.Data.Objects;

namespace NORLENIA.Data.ObjectContextManagement
{
    /// <summary>
    /// Hands the repositories the object context they work in. The concrete manager is named by
    /// the managerType of the NORLENIA.Data.ObjectContext configuration section.
    /// </summary>
    public abstract class ObjectContextManager<T> where T : ObjectContext, new()
    {
        public abstract T ObjectContext { get; }
    }
}
