// Does the plugin host's part, which can't be had here: builds the engine's database, the
// unit of work, a logger and a mapper, hands the plugin a DataBag and prints what it did.
using AutoMapper;
using EVBERO.CommissionEngine.Core.Domain;
using EVBERO.CommissionEngine.Core.Persistence;
using EVBERO.PluginHost.Common.DataContract;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Example
{
    /// <summary>
    /// Runs the plugin once: the first argument is a JSON array of evaluation results, the second
    /// the previous step's PayoutDataFetchDto in JSON.
    /// </summary>
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var options = new DbContextOptionsBuilder<CommissionEngineDbContext>()
                .UseInMemoryDatabase("CommissionEngine").Options;
            using var context = new CommissionEngineDbContext(options);
            context.EvaluationResults.AddRange(JsonConvert.DeserializeObject<List<EvaluationResult>>(File.ReadAllText(args[0])));
            await context.SaveChangesAsync();

            var mapper = new MapperConfiguration(cfg => { }).CreateMapper();
            var plugin = new Plugin(new UnitOfWork(context), NullLogger<Plugin>.Instance, mapper);

            var previousContextData = new Dictionary<string, string>
            {
                [Constant.Plugin_Process_Key_PayoutDataFetch] = File.ReadAllText(args[1])
            };
            var bag = new DataBag<object> { { Constant.Previous_Plugin_Input, previousContextData } };

            var result = await plugin.RunAsync(bag);

            Console.WriteLine(JsonConvert.SerializeObject(new
            {
                result.ResultBag.ContextData,
                EvaluationResults = context.EvaluationResults.Include(e => e.PayoutTransaction).ToList()
            }, Formatting.Indented));
        }
    }
}
