/*
 * Groups evaluation results into buckets keyed by dealer code and schema ID, so the payout step
 * can walk them dealer by dealer. The constructor does all the work and fills Items.
 */
using EVBERO.CommissionEngine.Core.Domain;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Dtos
{
    public class EvaluationResultView
    {
        private readonly bool _GroupPayoutByDealer = true;


        /// <summary>
        /// GroupPayoutByDealer = true ---> Payment for agent grouped under one payout and provided to dealer only;
        /// = false --> for each Transaction, Payment provieded to agent;
        /// </summary>
        /// <param name="evaluationResults"></param>
        public EvaluationResultView(List<EvaluationResult> evaluationResults)
        {
            _GroupPayoutByDealer = true;
            this.Items = new List<EvaluationResultViewItem>();

            // The flag is set true both at declaration and in the constructor, so this branch is
            // the one taken. Results with zero or negative amounts are left out of every group.
            if (_GroupPayoutByDealer)
            {
                evaluationResults.ForEach(item =>
                {
                    if (item.Amount > 0)
                    {
                        // A linear search keeps groups in first-seen order. For example, results
                        // (D1, schema 5, 10), (D2, 5, 4) and (D1, 5, 3) give two groups: D1
                        // holding 10 and 3, then D2 holding 4.
                        var group = Items.FirstOrDefault(x => x.dealerCode == item.Dealer && x.schemaID == item.SchemaID);

                        if (group == null)
                            Items.Add(new EvaluationResultViewItem
                            {
                                dealerCode = item.Dealer,
                                schemaID = item.SchemaID,
                                EvaluationResults = new List<EvaluationResult> { item }
                            });
                        else
                            group.EvaluationResults.Add(item);
                    }
                });
            }
            else
            {
                evaluationResults.ForEach(item =>
                Items.Add(new EvaluationResultViewItem
                {
                    dealerCode = item.Dealer,
                    schemaID = item.SchemaID,
                    EvaluationResults = new List<EvaluationResult> { item }
                }));
            }

        }

        public List<EvaluationResultViewItem> Items { get; set; }

    }
}
