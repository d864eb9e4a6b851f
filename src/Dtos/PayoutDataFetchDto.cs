/*
 * Payload the plugin deserializes from the previous step; only the cycle-transaction list drives
 * payout creation.
 */
namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Dtos
{
    public class PayoutDataFetchDto
    {
        public List<RequesterDto> Requesters { get; set; }
        public List<DitinctCycleTrasactionsDto> DitinctCycleTrasactions { get; set; }
    }
}
