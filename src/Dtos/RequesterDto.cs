/*
 * Describes one requester: its ID, name and code, its region, class, distributor and segment IDs,
 * and its process and payout IDs. It also holds prepaid and postpaid targets with a prepaid date
 * window, MSISDN and EReload account fields, and a monthly-commission flag. It arrives inside
 * PayoutDataFetchDto.
 */
namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Dtos
{

    public class RequesterDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public int RegionID { get; set; }
        public int RequesterClassId { get; set; }
        public int DistributerId { get; set; }
        public int SegmentId { get; set; }
        public int ProcessRequesterID { get; set; }
        public int RequesterPayoutId { get; set; }
        public int PostpaidTarget { get; set; }
        public int PrepaidTarget { get; set; }
        public DateTime PrepaidTargetStartDate { get; set; }
        public DateTime PrepaidTargetEndDate { get; set; }
        public string CommissionPrepaidMSISDN { get; set; }
        public string EReloadAccountNumber { get; set; }
        public string RefillMSISDN { get; set; }
        public bool IsMonthlyCommission { get; set; }

    }
}
