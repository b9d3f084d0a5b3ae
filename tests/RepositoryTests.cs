/*
 * Integration tests for the MongoDB rule campaign and rule collection repositories. Each test
 * builds its own service provider and a database with a random name, so no test sees another
 * test's records. The helpers save a record and hand back the same object, whose id Create has
 * filled in. The tests check reads, updates and deletes through the repository interfaces, the
 * command log captured by the fake logger, id parsing, and that scopes share one driver cluster.
 */
using Hephaestus.Core.Rules.Interfaces;
using Hephaestus.Core.Vehicles.Entity;
using Hephaestus.Data.MongoDB.Entity;
using Hephaestus.Data.MongoDB.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoDB.Driver.Core.Clusters;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Hephaestus.Data.MongoDB.Tests
{
    /// <summary>
    /// Runs against the server that with-mongo.sh starts, each test on a database of its own.
    /// </summary>
    public class RepositoryTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so this initializer runs once per test
        /// and each test gets a fresh database.
        /// </summary>
        private readonly IServiceProvider _provider = Build("mongodb://127.0.0.1:27017");

        private static IServiceProvider Build(string connection)
        {
            IConfigurationSection section = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["Mongo:Connection"] = connection,
                    ["Mongo:DatabaseName"] = "test" + Guid.NewGuid().ToString("N")
                })
                .Build().GetSection("Mongo");
            var services = new ServiceCollection();
            services.AddFakeLogging();
            services.ConfigureServiceForHephaestusMongoDB(section);
            // Tests resolve from a scope, and a further CreateScope on it gives a sibling scope of
            // the same root, which ScopesShareOneClusterOfConnections relies on.
            return services.BuildServiceProvider().CreateScope().ServiceProvider;
        }

        private IRuleCampaignRepository<IVehicle> Campaigns => _provider.GetRequiredService<IRuleCampaignRepository<IVehicle>>();
        private IRuleCollectionRepository<IVehicle> Collections => _provider.GetRequiredService<IRuleCollectionRepository<IVehicle>>();

        private RuleCampaign<IVehicle> SaveCampaign(string codConc)
        {
            // Create fills in the id on the object passed to it, so returning that object lets
            // callers use GetId without a read.
            var campaign = new RuleCampaign<IVehicle> { CodConc = codConc };
            Campaigns.Create(campaign);
            return campaign;
        }

        private RuleCollection<IVehicle> SaveCollection(string codConc)
        {
            var collection = new RuleCollection<IVehicle> { CodConc = codConc };
            Collections.Create(collection);
            return collection;
        }

        [Fact]
        public void GetByIdReadsTheSavedRuleBackOrNull()
        {
            string campaignId = SaveCampaign("1001").GetId();
            string collectionId = SaveCollection("2002").GetId();

            IRuleCampaign<IVehicle> campaign = Campaigns.Get(campaignId);
            IRuleCollection<IVehicle> collection = Collections.Get(collectionId);

            Assert.Equal(("1001", campaignId), (campaign.CodConc, campaign.GetId()));
            Assert.Equal(("2002", collectionId), (collection.CodConc, collection.GetId()));
            // A freshly generated ObjectId is well-formed but matches nothing, so Get returns null
            // instead of throwing as it does for a malformed id.
            Assert.Null(Campaigns.Get(ObjectId.GenerateNewId().ToString()));
        }

        [Fact]
        public void GetListsAllRulesOfItsOwnKindOnly()
        {
            SaveCampaign("1001");
            SaveCampaign("2002");
            string collectionId = SaveCollection("1001").GetId();

            // Sorted because the order Get returns is not relied on. The collection saved with
            // code 1001 must not show up among the campaigns.
            Assert.Equal(new[] { "1001", "2002" }, Campaigns.Get().Select(c => c.CodConc).OrderBy(c => c));
            Assert.Equal(collectionId, Assert.Single(Collections.Get()).GetId());
        }

        [Fact]
        public void GetByCodConcFindsOnlyThatDealersRules()
        {
            string campaignId = SaveCampaign("1001").GetId();
            SaveCampaign("2002");
            string collectionId = SaveCollection("1001").GetId();
            SaveCollection("2002");

            Assert.Equal(campaignId, Assert.Single(Campaigns.GetByCodConc("1001")).GetId());
            Assert.Equal(collectionId, Assert.Single(Collections.GetByCodConc("1001")).GetId());
            // An unknown code gives an empty sequence, not null.
            Assert.Empty(Campaigns.GetByCodConc("9999"));
        }

        [Fact]
        public void UpdateReplacesTheRuleWithThatId()
        {
            RuleCampaign<IVehicle> campaign = SaveCampaign("1001");
            // A second campaign with the same code shows that Update touches only the one with the
            // given id: afterwards exactly one 1001 campaign is left.
            SaveCampaign("1001");

            campaign.CodConc = "2002";
            Campaigns.Update(campaign, campaign.GetId());

            Assert.Equal("2002", Campaigns.Get(campaign.GetId()).CodConc);
            Assert.Single(Campaigns.GetByCodConc("1001"));
        }

        [Fact]
        public void DeleteRemovesOnlyTheRuleWithThatId()
        {
            string deletedId = SaveCollection("1001").GetId();
            string keptId = SaveCollection("1001").GetId();

            // Both records share code 1001, so only the id decides which one is removed.
            Collections.Delete(deletedId);

            Assert.Null(Collections.Get(deletedId));
            Assert.Equal(keptId, Assert.Single(Collections.Get()).GetId());
        }

        [Fact]
        public void EveryCommandIsLoggedAsJsonAtInformationLevel()
        {
            RuleCampaign<IVehicle> campaign = SaveCampaign("1001");
            Campaigns.Get(campaign.GetId());

            var records = _provider.GetFakeLogCollector().GetSnapshot();
            FakeLogRecord insert = Assert.Single(records, r => r.Message.StartsWith("insert - "));
            Assert.Equal(LogLevel.Information, insert.Level);
            // The message carries the inserted document as JSON, CodConc first and the id as an
            // $oid. Doubled braces are literal braces in the interpolated string.
            Assert.Contains($"{{ \"CodConc\" : \"1001\", \"_id\" : {{ \"$oid\" : \"{campaign.GetId()}\" }} }}", insert.Message);
            // Single also proves that the Create and the Get each logged exactly one command of
            // their kind.
            Assert.Single(records, r => r.Message.StartsWith("find - "));
        }

        [Fact]
        public void MalformedIdThrowsBeforeAnyCommandIsSent()
        {
            RuleCampaign<IVehicle> campaign = SaveCampaign("1001");
            FakeLogCollector log = _provider.GetFakeLogCollector();
            // Clearing drops the insert logged by SaveCampaign, so a count of zero shows that none
            // of the three calls reached the server.
            log.Clear();

            Assert.Throws<FormatException>(() => Campaigns.Get("not-an-id"));
            Assert.Throws<FormatException>(() => Campaigns.Update(campaign, "not-an-id"));
            Assert.Throws<FormatException>(() => Campaigns.Delete("not-an-id"));
            Assert.Equal(0, log.Count);
        }

        [Fact]
        public void ScopesShareOneClusterOfConnections()
        {
            IServiceProvider other = _provider.CreateScope().ServiceProvider;

            Assert.Same(Cluster(_provider), Cluster(other));
        }

        private static ICluster Cluster(IServiceProvider provider) =>
            provider.GetRequiredService<IMongoDBContext>().GetCollection<BsonDocument>("x").Database.Client.Cluster;

        [Fact]
        public void MalformedConnectionStringFailsWhenTheContextIsBuilt()
        {
            // Build still succeeds, which shows the connection string is not parsed at
            // registration but when IMongoDBContext is resolved.
            IServiceProvider provider = Build("not-a-connection-string");

            Assert.Throws<MongoConfigurationException>(() => provider.GetRequiredService<IMongoDBContext>());
        }
    }
}
