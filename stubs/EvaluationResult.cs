// Stand-in for the commission engine's core library, which can't be had here.
namespace EVBERO.CommissionEngine.Core.Domain
{
    /// <summary>
    /// One evaluated commission of a dealer in a cycle and scheme, and the payout it led to.
    /// </summary>
    public class EvaluationResult
    {
        public long ID { get; set; }
        public double Amount { get; set; }
        public string Dealer { get; set; }
        public long? SchemaID { get; set; }
        public long StatusID { get; set; }
        public long CycleTransactionID { get; set; }
        public bool IsPaymentTransfered { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsLocked { get; set; }
        public DateTime? LockExpiration { get; set; }
        public PayoutTransaction PayoutTransaction { get; set; }
    }
}
