/*
 * Id-based store for rule collections, plus a lookup of collections by dealer code.
 */
using Hephaestus.Core.Interfaces;
using System.Collections.Generic;

namespace Hephaestus.Core.Rules.Interfaces
{
    public interface IRuleCollectionRepository<T> : IBaseRepository<IRuleCollection<T>>
    {
        IEnumerable<IRuleCollection<T>> GetByCodConc(string codconc);
    }
}
