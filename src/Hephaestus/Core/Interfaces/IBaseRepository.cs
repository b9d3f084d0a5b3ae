using System.Collections.Generic;

namespace Hephaestus.Core.Interfaces
{
    /// <summary>
    /// Stores and reads entities of type T by their string id.
    /// </summary>
    public interface IBaseRepository<T>
    {
        void Create(T obj);
        void Delete(string id);
        void Update(T obj, string id);
        T Get(string id);
        IEnumerable<T> Get();
    }
}
