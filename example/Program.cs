/*
 * Saves one rule campaign and one rule collection for each dealer code given on the command line,
 * then reads them back by code and prints their ids. Every write finishes before the first read.
 * Both repositories come from one scope, configured from the "RuleConnectionString" section of
 * appsettings.json.
 */
using Hephaestus.Core.Rules.Interfaces;
using Hephaestus.Core.Vehicles.Entity;
using Hephaestus.Data.MongoDB.Entity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;

namespace Hephaestus.Data.MongoDB.Example
{
    /// <summary>
    /// Saves a rule campaign and a rule collection for each dealer code given, then prints what
    /// GetByCodConc returns for each code.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // AddJsonFile without the optional flag makes Build throw when appsettings.json is
            // missing from the output directory.
            IConfiguration configuration = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json")
                .Build();

            var services = new ServiceCollection();
            services.AddLogging(builder => builder.AddConsole());
            services.ConfigureServiceForHephaestusMongoDB(configuration.GetSection("RuleConnectionString"));

            using ServiceProvider provider = services.BuildServiceProvider();
            using IServiceScope scope = provider.CreateScope();
            var campaigns = scope.ServiceProvider.GetRequiredService<IRuleCampaignRepository<IVehicle>>();
            var collections = scope.ServiceProvider.GetRequiredService<IRuleCollectionRepository<IVehicle>>();

            // A code given twice is saved twice and read twice, so each read lists both records:
            // four campaign lines in all. With no arguments nothing is saved or printed.
            foreach (string codConc in args)
            {
                campaigns.Create(new RuleCampaign<IVehicle> { CodConc = codConc });
                collections.Create(new RuleCollection<IVehicle> { CodConc = codConc });
            }

            foreach (string codConc in args)
            {
                foreach (IRuleCampaign<IVehicle> campaign in campaigns.GetByCodConc(codConc))
                {
                    // GetId comes from the record as read back, so it shows the id that Create
                    // gave it.
                    Console.WriteLine($"{codConc}: campaign {campaign.GetId()}");
                }
                foreach (IRuleCollection<IVehicle> collection in collections.GetByCodConc(codConc))
                {
                    Console.WriteLine($"{codConc}: collection {collection.GetId()}");
                }
            }
        }
    }
}
