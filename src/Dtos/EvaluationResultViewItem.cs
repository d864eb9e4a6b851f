/*
 * One group from EvaluationResultView: the dealer code and schema ID shared by every result in its
 * list.
 */
using EVBERO.CommissionEngine.Core.Domain;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Dtos
{
    public class EvaluationResultViewItem
    {
        public string dealerCode { get; set; }
        public long? schemaID { get; set; }
        public List<EvaluationResult> EvaluationResults { set; get; }
    }
}
