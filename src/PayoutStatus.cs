namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout
{
    /// <summary>
    /// Payment status written on a payout transaction: Pending for approved results and
    /// SuspendedPayout for suspended ones.
    /// </summary>
    public enum PayoutStatus
    {
        Pending,
        SuspendedPayout
    }
}
