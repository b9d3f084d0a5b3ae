using Hephaestus.Core.Interfaces;
using Hephaestus.Core.Rules.Entity;
using Hephaestus.Core.Rules.Interfaces;
using Hephaestus.Core.Vehicles.Entity;
using Hephaestus.Data.MongoDB.ContextDataBase;
using Hephaestus.Data.MongoDB.Entity;
using Hephaestus.Data.MongoDB.Interfaces;
using Hephaestus.Data.MongoDB.Model;
using Hephaestus.Data.MongoDB.Repository;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;
using MongoDB.Driver.Core.Events;

namespace Microsoft.Extensions.DependencyInjection
{
   public static class IServiceCollectionExtension
    {

       /// <summary>
       /// Binds MongoSettings from the given section and registers the context and both vehicle
       /// rule repositories. The repositories are scoped; the MongoDBContext is a singleton, so all
       /// scopes share one MongoClient and its connection pool.
       /// </summary>
       public static void ConfigureServiceForHephaestusMongoDB(this IServiceCollection services, IConfigurationSection ruleConnectionString)
       {

            // The section must hold Connection and DatabaseName keys, since MongoDBContext reads
            // both from the bound options.
            services.Configure<MongoSettings>(ruleConnectionString);

            services.AddSingleton<IMongoDBContext, MongoDBContext>();
            services.AddScoped<IRuleCampaignRepository<IVehicle>, RuleCampaignRepository<IVehicle>>();
            services.AddScoped<IRuleCollectionRepository<IVehicle>, RuleCollectionRepository<IVehicle>>();
       }

    }
}
