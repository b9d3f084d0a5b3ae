/*
 * Stores TEntity documents but exposes them through TInterface, converting in each direction with
 * as-casts. All documents live in one collection named after the entity type. Ids travel as
 * strings and are parsed into ObjectId for _id filters. Create and Get(id) fetch the collection
 * handle again first, while the other methods reuse the handle set in the constructor.
 */
using Hephaestus.Core.Interfaces;
using Hephaestus.Data.MongoDB.Interfaces;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Collections.Generic;
using System.Linq;

namespace Hephaestus.Data.MongoDB.Repository
{
    public abstract class BaseRepository<TInterface, TEntity> : IBaseRepository<TInterface>
         where TInterface : class
         where TEntity : class     // The mongo implementation of the entity
    {
        protected readonly IMongoDBContext _mongoContext;
        protected IMongoCollection<TEntity> _dbCollection;

        protected BaseRepository(IMongoDBContext context)
        {
            _mongoContext = context;
            // A generic entity's name carries the arity suffix, so RuleCampaign<IVehicle> gives
            // "RuleCampaign`1" and every T shares that collection.
            _dbCollection = _mongoContext.GetCollection<TEntity>(typeof(TEntity).Name);
        }

        public void Create(TInterface obj)
        {
            _dbCollection = _mongoContext.GetCollection<TEntity>(typeof(TEntity).Name);
            _dbCollection.InsertOne(obj as TEntity);
        }

        public void Delete(string id)
        {
            _dbCollection.DeleteOne(Builders<TEntity>.Filter.Eq("_id", new ObjectId(id)));
        }

        public virtual void Update(TInterface obj, string id)
        {
            _dbCollection.ReplaceOne(Builders<TEntity>.Filter.Eq("_id", new ObjectId(id)), obj as TEntity);
        }

        public TInterface Get(string id)
        {
            _dbCollection = _mongoContext.GetCollection<TEntity>(typeof(TEntity).Name);

            // Returns null when no document has that _id.
            return _dbCollection.Find(Builders<TEntity>.Filter.Eq("_id", new ObjectId(id))).FirstOrDefault()
                   as TInterface;
        }

        public IEnumerable<TInterface> Get()
        {
            return _dbCollection.Find(Builders<TEntity>.Filter.Empty)
              .ToList().Select(x => x as TInterface);

        }
    }
}
