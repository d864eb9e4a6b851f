/*
 * Each test seeds evaluation results into its own in-memory database, runs the plugin with a
 * DataBag laid out as the host lays it out, then reads back the returned context data and the
 * stored rows. Together the tests cover writing payouts, choosing and locking rows, marking the
 * step complete when there is nothing to fetch, and turning exceptions into a Failed status.
 */
using AutoMapper;
using EVBERO.CommissionEngine.Core.Domain;
using EVBERO.CommissionEngine.Core.Persistence;
using EVBERO.PluginHost.Common.DataContract;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using Xunit;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Tests
{
    /// <summary>
    /// Runs the plugin as the host joins it: the stubs' unit of work over a fresh InMemory
    /// database and a DataBag holding the previous step's context data.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// Names cycle 5 and scheme 9, the same values as Row's defaults, so rows built without
        /// overrides belong to the fetched pair.
        /// </summary>
        private const string CycleFiveSchemeNine = "{\"DitinctCycleTrasactions\":[{\"CycleRunId\":5,\"SchemaId\":9}]}";

        /// <summary>
        /// xUnit builds a new instance of the class for each test, and the Guid name gives each
        /// instance a separate store, so rows never carry over between tests.
        /// </summary>
        private readonly CommissionEngineDbContext context = new CommissionEngineDbContext(
            new DbContextOptionsBuilder<CommissionEngineDbContext>().UseInMemoryDatabase(Guid.NewGuid().ToString()).Options);

        /// <summary>
        /// Status 4 leads to a Pending payout and status 7 to SuspendedPayout in the first test;
        /// the default amount of 10 is positive, so a row is only excluded when a test overrides a
        /// value.
        /// </summary>
        private static EvaluationResult Row(long id, string dealer, long status, double amount = 10, long cycle = 5, long schema = 9)
        {
            return new EvaluationResult { ID = id, Dealer = dealer, StatusID = status, Amount = amount, CycleTransactionID = cycle, SchemaID = schema };
        }

        /// <summary>
        /// Rows are saved before the plugin runs so that its queries, made through the same
        /// context, find them.
        /// </summary>
        private async Task<Dictionary<string, string>> Run(Dictionary<string, string> previousContextData, params EvaluationResult[] rows)
        {
            context.EvaluationResults.AddRange(rows);
            context.SaveChanges();
            return await RunPlugin(previousContextData);
        }

        /// <summary>
        /// Kept apart from Run so the failure test can call it after disposing the context, when
        /// seeding is no longer possible.
        /// </summary>
        private async Task<Dictionary<string, string>> RunPlugin(Dictionary<string, string> previousContextData)
        {
            var plugin = new Plugin(new UnitOfWork(context), NullLogger<Plugin>.Instance, new MapperConfiguration(cfg => { }).CreateMapper());
            var bag = new DataBag<object> { { Constant.Previous_Plugin_Input, previousContextData } };
            return (await plugin.RunAsync(bag)).ResultBag.ContextData;
        }

        private Task<Dictionary<string, string>> Run(string payoutDataFetch, params EvaluationResult[] rows)
        {
            return Run(new Dictionary<string, string> { { Constant.Plugin_Process_Key_PayoutDataFetch, payoutDataFetch } }, rows);
        }

        /// <summary>
        /// AsNoTracking builds fresh objects from the store, so the assertions see what was saved
        /// rather than the instances the plugin changed in memory.
        /// </summary>
        private EvaluationResult Stored(long id)
        {
            return context.EvaluationResults.AsNoTracking().Include(e => e.PayoutTransaction).Single(e => e.ID == id);
        }

        [Fact]
        public async Task WritesOnePayoutForEachApprovedOrSuspendedResult()
        {
            // Four payouts for four rows: the plugin writes one per result, not one per dealer,
            // even though D1 and D2 each have two rows.
            var data = await Run(CycleFiveSchemeNine,
                Row(1, "D1", 4, 100), Row(2, "D1", 7, 20), Row(3, "D2", 4, 30), Row(4, "D2", 4, 40));

            Assert.Equal(Constant.Plugin_Process_Status_Success, data[Constant.Plugin_Process_Status]);
            Assert.Equal("[{\"CycleRunId\":5,\"SchemaId\":9}]", data[Constant.Plugin_Process_Key_InsertPayout]);
            Assert.Equal(4, context.PayoutTransactions.Count());
            foreach (var (id, dealer, amount, status) in new[] {
                (1L, "D1", 100d, PayoutStatus.Pending), (2L, "D1", 20d, PayoutStatus.SuspendedPayout),
                (3L, "D2", 30d, PayoutStatus.Pending), (4L, "D2", 40d, PayoutStatus.Pending) })
            {
                var result = Stored(id);
                var payout = result.PayoutTransaction;
                Assert.True(result.IsPaymentTransfered);
                // Amount and GrossAmount both equal the row's amount, and the status is stored as
                // the enum cast to byte.
                Assert.Equal((dealer, amount, amount, 5L, 9L, (byte)status), (payout.DealerCode, payout.Amount, payout.GrossAmount, payout.CycleTransactionID, payout.SchemaID, payout.PaymentStatusId));
            }
        }

        [Fact]
        public async Task TakesOnlyPositiveUnlockedRowsOfThePairAndLocksThem()
        {
            // later leaves the lock still live after the run; earlier makes the lock already
            // expired.
            var later = DateTime.Now.AddMinutes(3);
            var earlier = DateTime.Now.AddMinutes(-1);
            var lockedRow = Row(5, "D1", 4);
            lockedRow.IsLocked = true;
            lockedRow.LockExpiration = later;
            var expiredRow = Row(6, "D1", 4);
            expiredRow.IsLocked = true;
            expiredRow.LockExpiration = earlier;
            var transferredRow = Row(8, "D1", 4);
            transferredRow.IsPaymentTransfered = transferredRow.IsLocked = true;
            transferredRow.LockExpiration = earlier;

            // Excluded rows: 1 is in another cycle, 2 in another scheme, 3 and 4 have non-positive
            // amounts, 5 holds a live lock and 8 is already transferred. Row 6's lock has expired,
            // so it is taken; row 7 has status 5, so it is locked but gets no payout.
            await Run(CycleFiveSchemeNine, Row(1, "D1", 4, cycle: 6), Row(2, "D1", 4, schema: 8), Row(3, "D1", 4, amount: 0),
                Row(4, "D1", 4, amount: -5), lockedRow, expiredRow, Row(7, "D1", 5), transferredRow);

            foreach (var id in new long[] { 1, 2, 3, 4, 5, 8 })
            {
                var untouched = Stored(id);
                Assert.Null(untouched.PayoutTransaction);
                Assert.Equal(id == 8, untouched.IsPaymentTransfered);
                Assert.Equal(id == 5 ? later : id == 8 ? earlier : null, untouched.LockExpiration);
            }
            Assert.NotNull(Stored(6).PayoutTransaction);
            var otherStatus = Stored(7);
            Assert.Null(otherStatus.PayoutTransaction);
            foreach (var taken in new[] { Stored(6), otherStatus })
            {
                Assert.True(taken.IsLocked);
                // Measured after the run, the new expiration falls four to five minutes ahead.
                Assert.InRange(taken.LockExpiration.Value, DateTime.Now.AddMinutes(4), DateTime.Now.AddMinutes(5));
            }
        }

        /// <summary>
        /// The JSON "null" and an empty pair list both count as nothing to fetch.
        /// </summary>
        [Theory]
        [InlineData("null")]
        [InlineData("{\"DitinctCycleTrasactions\":[]}")]
        public async Task MarksAsCompleteWhenThereIsNothingToFetch(string payoutDataFetch)
        {
            var data = await Run(payoutDataFetch, Row(1, "D1", 4));

            Assert.Equal(Constant.Plugin_Process_Status_MarkAsComplete, data[Constant.Plugin_Process_Status]);
            Assert.Equal("Empty Payout Data Fetch", data[Constant.Plugin_Process_Status_Faild_Reason]);
            Assert.Empty(context.PayoutTransactions);
        }

        [Fact]
        public async Task ReportsFailureWithTheExceptionMessage()
        {
            // With the key missing, the exception is caught and reported as Failed with a reason
            // naming the key, instead of escaping RunAsync.
            var missingKey = await Run(new Dictionary<string, string>());
            Assert.Equal(Constant.Plugin_Process_Status_Faild, missingKey[Constant.Plugin_Process_Status]);
            Assert.Contains(Constant.Plugin_Process_Key_PayoutDataFetch, missingKey[Constant.Plugin_Process_Status_Faild_Reason]);

            var malformed = await Run("{\"DitinctCycleTrasactions\":[");
            // The expected text comes from Newtonsoft itself, so the test does not hard-code the
            // parser's wording.
            var expected = Assert.ThrowsAny<JsonException>(() => JsonConvert.DeserializeObject<Dtos.PayoutDataFetchDto>("{\"DitinctCycleTrasactions\":["));
            Assert.Equal(Constant.Plugin_Process_Status_Faild, malformed[Constant.Plugin_Process_Status]);
            Assert.Equal(expected.Message, malformed[Constant.Plugin_Process_Status_Faild_Reason]);

            // Disposing the context makes the plugin's first database call throw, and the reason
            // carries the disposed-context message.
            context.Dispose();
            var loadError = await RunPlugin(new Dictionary<string, string> { { Constant.Plugin_Process_Key_PayoutDataFetch, CycleFiveSchemeNine } });
            Assert.Equal(Constant.Plugin_Process_Status_Faild, loadError[Constant.Plugin_Process_Status]);
            Assert.Contains("disposed", loadError[Constant.Plugin_Process_Status_Faild_Reason]);
        }
    }
}
