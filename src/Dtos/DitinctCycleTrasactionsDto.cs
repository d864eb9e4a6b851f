/*
 * Pairs a cycle run with a schema; the plugin creates payouts once per pair.
 */
namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Dtos
{
    public class DitinctCycleTrasactionsDto
    {
        public long CycleRunId { get; set; }
        public long SchemaId { get; set; }
    }
}
