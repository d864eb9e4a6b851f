// Stand-in for the commission engine's database; whoever builds it picks the provider.
using EVBERO.CommissionEngine.Core.Domain;
using Microsoft.EntityFrameworkCore;

namespace EVBERO.CommissionEngine.Core.Persistence
{
    /// <summary>
    /// The engine's tables that this step reads and writes.
    /// </summary>
    public class CommissionEngineDbContext : DbContext
    {
        public CommissionEngineDbContext(DbContextOptions<CommissionEngineDbContext> options) : base(options)
        {
        }

        public DbSet<EvaluationResult> EvaluationResults { get; set; }
        public DbSet<PayoutTransaction> PayoutTransactions { get; set; }
        public DbSet<Schema> Schemas { get; set; }
    }
}
