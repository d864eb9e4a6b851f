/*
 * Holds one calculated commission item as flat fields: the amount, the dealer, its schema and
 * cycle transaction, a status ID and whether payment was transferred. It also carries optional
 * links to an instant commission request, a reference GUID and a payout transaction.
 */
namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Dtos
{
    public class CalculatedItemsReadyForPayout
    {
        public long ID { get; set; }
        public long MasterDatumID { get; set; }
        public double Amount { get; set; }
        public long? ElementID { get; set; }
        public long? SchemaID { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string Dealer { get; set; }
        public long StatusID { get; set; }
        public long CycleTransactionID { get; set; }
        public bool IsPaymentTransfered { get; set; }
        public string UpdatedBy { get; set; }
        public long? InstantCommissionRequestID { get; set; }
        public Guid? ReferenceId { get; set; }
        public long? PayoutTransactionID { get; set; }
    }
}
