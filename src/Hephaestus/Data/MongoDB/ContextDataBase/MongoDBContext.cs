/*
 * Builds one MongoClient from the connection string and database name in MongoSettings, and hands
 * out typed collection handles from that database. While the client is built, a cluster
 * configurator subscribes to command-started events, so each command the driver sends is logged
 * with its name and full body as JSON.
 */
using Hephaestus.Data.MongoDB.Interfaces;
using Hephaestus.Data.MongoDB.Model;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Core.Configuration;
using MongoDB.Driver.Core.Events;
using System;

namespace Hephaestus.Data.MongoDB.ContextDataBase
{
    public class MongoDBContext : IMongoDBContext
    {
        private ILogger<MongoDBContext> _Logger = null;
        private IMongoDatabase _db { get; set; }
        private MongoClient _mongoClient { get; set; }
        public IClientSessionHandle Session { get; set; }

        public MongoDBContext(IOptions<MongoSettings> configuration, ILogger<MongoDBContext> Logger)
        {
            _Logger = Logger;
            MongoUrl uri = new MongoUrl(configuration.Value.Connection);

            MongoClientSettings settings = MongoClientSettings.FromUrl(uri);


            // The driver runs this while it builds the cluster. The subscribed handler runs later,
            // once per command, and reads _Logger at that time.
            settings.ClusterConfigurator = cb =>ConfigureCluster(cb);
            _mongoClient = new MongoClient(settings);

            _db = _mongoClient.GetDatabase(configuration.Value.DatabaseName);
        }


        private ClusterBuilder ConfigureCluster(ClusterBuilder builder)
        {
            builder.Subscribe<CommandStartedEvent>(e =>
            {
                _Logger.LogInformation($"{e.CommandName} - {e.Command.ToJson()}");
            });


            return builder;
        }

        /// <summary>
        /// Getting a handle does not create the collection. MongoDB creates it on the first write.
        /// </summary>
        public IMongoCollection<T> GetCollection<T>(string name)
        {
            return _db.GetCollection<T>(name);
        }
    }
}
