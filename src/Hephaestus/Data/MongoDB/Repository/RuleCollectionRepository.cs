/*
 * Adds a lookup by CodConc to the generic MongoDB repository for rule collections. It reads from
 * the base class's RuleCollection`1 collection.
 */
using Hephaestus.Core.Interfaces;
using Hephaestus.Core.Rules.Entity;
using Hephaestus.Core.Rules.Interfaces;
using Hephaestus.Data.MongoDB.Entity;
using Hephaestus.Data.MongoDB.Interfaces;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Collections.Generic;
using System.Linq;

namespace Hephaestus.Data.MongoDB.Repository
{
    public class RuleCollectionRepository<T> : BaseRepository<IRuleCollection<T>, RuleCollection<T>>, IRuleCollectionRepository<T>
    {
        public RuleCollectionRepository(IMongoDBContext context) 
            : base(context)
        {
        }

        public IEnumerable<IRuleCollection<T>> GetByCodConc(string codconc)
        {
            // Exact match on the stored field "CodConc", giving an empty list when nothing
            // matches. The List<RuleCollection<T>> converts to IEnumerable<IRuleCollection<T>>
            // through covariance.
            return _dbCollection.Find(Builders<RuleCollection<T>>.Filter.Eq("CodConc", codconc))
                   .ToList();
        }
    }
}
