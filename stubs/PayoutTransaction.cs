// Stand-in for the commission engine's core library, which can't be had here.
namespace EVBERO.CommissionEngine.Core.Domain
{
    /// <summary>
    /// A payment owed to a dealer for an evaluation result.
    /// </summary>
    public class PayoutTransaction
    {
        public long ID { get; set; }
        public string DealerCode { get; set; }
        public string SalesPersonCode { get; set; }
        public double GrossAmount { get; set; }
        public double Amount { get; set; }
        public long CycleTransactionID { get; set; }
        public long SchemaID { get; set; }
        public DateTime CreatedDate { get; set; }
        public byte PaymentStatusId { get; set; }
    }
}
