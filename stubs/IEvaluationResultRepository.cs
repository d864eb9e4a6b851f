// Stand-in for the commission engine's core library, which can't be had here.
using System.Linq.Expressions;
using EVBERO.CommissionEngine.Core.Domain;

namespace EVBERO.CommissionEngine.Core.Persistence.Interfaces
{
    /// <summary>
    /// Queries, finds and tracks evaluation results.
    /// </summary>
    public interface IEvaluationResultRepository
    {
        Task<IReadOnlyList<EvaluationResult>> ListAllAsync(Expression<Func<EvaluationResult, bool>> predicate);
        Task<EvaluationResult> GetByIdAsync(long id);
        Task UpdateAsync(EvaluationResult entity);
    }
}
