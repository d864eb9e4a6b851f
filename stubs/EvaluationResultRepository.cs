// Stand-in for the engine's evaluation result repository.
using System.Linq.Expressions;
using EVBERO.CommissionEngine.Core.Domain;
using EVBERO.CommissionEngine.Core.Persistence.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace EVBERO.CommissionEngine.Core.Persistence
{
    /// <summary>
    /// Evaluation results through the context: queries apply the predicate in the database and
    /// the rows they return stay tracked.
    /// </summary>
    public class EvaluationResultRepository : IEvaluationResultRepository
    {
        private readonly CommissionEngineDbContext context;

        public EvaluationResultRepository(CommissionEngineDbContext context)
        {
            this.context = context;
        }

        public async Task<IReadOnlyList<EvaluationResult>> ListAllAsync(Expression<Func<EvaluationResult, bool>> predicate)
        {
            return await context.EvaluationResults.Where(predicate).ToListAsync();
        }

        public async Task<EvaluationResult> GetByIdAsync(long id)
        {
            return await context.EvaluationResults.FindAsync(id);
        }

        public Task UpdateAsync(EvaluationResult entity)
        {
            context.Update(entity);
            return Task.CompletedTask;
        }
    }
}
