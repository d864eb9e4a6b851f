// Stand-in for the commission engine's core library, which can't be had here.
using EVBERO.CommissionEngine.Core.Domain;

namespace EVBERO.CommissionEngine.Core.Persistence.Interfaces
{
    /// <summary>
    /// Reads commission schemes.
    /// </summary>
    public interface ISchemaRepository
    {
        Task<Schema> GetSchemaIncludeSchemaHandlerType(long id);
    }
}
