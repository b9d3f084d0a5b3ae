/*
 * Adds a lookup by CodConc to the generic MongoDB repository for rule campaigns. It reads from the
 * base class's RuleCampaign`1 collection.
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
    public class RuleCampaignRepository<T> : BaseRepository<IRuleCampaign<T>, RuleCampaign<T>>, IRuleCampaignRepository<T>
    {
        public RuleCampaignRepository(IMongoDBContext context)
            : base(context)
        {
        }


        public IEnumerable<IRuleCampaign<T>> GetByCodConc(string codconc)
        {
            // Exact match on the stored field "CodConc", giving an empty list when nothing
            // matches. The List<RuleCampaign<T>> converts to IEnumerable<IRuleCampaign<T>> through
            // covariance.
            return _dbCollection.Find(Builders<RuleCampaign<T>>.Filter.Eq("CodConc", codconc))
                   .ToList();
        }
    }
}
