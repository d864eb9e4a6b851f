// Stand-in for the unit of work the plugin host hands in over the engine's database.
using EVBERO.CommissionEngine.Core.Persistence.Interfaces;

namespace EVBERO.CommissionEngine.Core.Persistence
{
    /// <summary>
    /// The repositories over one CommissionEngineDbContext; CompleteAsync saves it.
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        private readonly CommissionEngineDbContext context;

        public UnitOfWork(CommissionEngineDbContext context)
        {
            this.context = context;
            EvaluationResults = new EvaluationResultRepository(context);
            Schemas = new SchemaRepository(context);
        }

        public IEvaluationResultRepository EvaluationResults { get; }
        public ISchemaRepository Schemas { get; }

        public Task<int> CompleteAsync()
        {
            return context.SaveChangesAsync();
        }
    }
}
