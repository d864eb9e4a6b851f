/*
 * Checks that EvaluationResultView splits results into dealer-and-scheme groups, keeping groups in
 * the order their first row appears and rows within a group in input order, and leaving out rows
 * whose amount is zero or negative.
 */
using EVBERO.CommissionEngine.Core.Domain;
using EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Dtos;
using Xunit;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Tests
{
    /// <summary>
    /// The grouping of results into payout groups.
    /// </summary>
    public class EvaluationResultViewTests
    {
        [Fact]
        public void GroupsByDealerAndSchemeInFirstSeenOrderDroppingNonPositiveAmounts()
        {
            // Traced: rows 1 and 5 both fall in D2/9, which is the first group because row 1 comes
            // first. Row 2 (amount 0) and row 6 (amount -1) are dropped, so D3 has no group at
            // all. D1/9 comes before D2/8 because row 3 is seen before row 4.
            var results = new List<EvaluationResult>
            {
                new EvaluationResult { ID = 1, Dealer = "D2", SchemaID = 9, Amount = 5 },
                new EvaluationResult { ID = 2, Dealer = "D1", SchemaID = 9, Amount = 0 },
                new EvaluationResult { ID = 3, Dealer = "D1", SchemaID = 9, Amount = 3 },
                new EvaluationResult { ID = 4, Dealer = "D2", SchemaID = 8, Amount = 2 },
                new EvaluationResult { ID = 5, Dealer = "D2", SchemaID = 9, Amount = 1 },
                new EvaluationResult { ID = 6, Dealer = "D3", SchemaID = 9, Amount = -1 },
            };

            var groups = new EvaluationResultView(results).Items
                .Select(g => $"{g.dealerCode}/{g.schemaID}:{string.Join(",", g.EvaluationResults.Select(r => r.ID))}");

            Assert.Equal(new[] { "D2/9:1,5", "D1/9:3", "D2/8:4" }, groups);
        }
    }
}
