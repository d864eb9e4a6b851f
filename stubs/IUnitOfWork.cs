// Stand-in for the commission engine's core library, which can't be had here.
namespace EVBERO.CommissionEngine.Core.Persistence.Interfaces
{
    /// <summary>
    /// The engine's repositories over one database session; CompleteAsync saves what they changed.
    /// </summary>
    public interface IUnitOfWork
    {
        IEvaluationResultRepository EvaluationResults { get; }
        ISchemaRepository Schemas { get; }
        Task<int> CompleteAsync();
    }
}
