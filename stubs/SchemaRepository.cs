// Stand-in for the engine's scheme repository.
using EVBERO.CommissionEngine.Core.Domain;
using EVBERO.CommissionEngine.Core.Persistence.Interfaces;

namespace EVBERO.CommissionEngine.Core.Persistence
{
    /// <summary>
    /// Commission schemes through the context.
    /// </summary>
    public class SchemaRepository : ISchemaRepository
    {
        private readonly CommissionEngineDbContext context;

        public SchemaRepository(CommissionEngineDbContext context)
        {
            this.context = context;
        }

        public async Task<Schema> GetSchemaIncludeSchemaHandlerType(long id)
        {
            return await context.Schemas.FindAsync(id);
        }
    }
}
