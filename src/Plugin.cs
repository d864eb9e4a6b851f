/*
 * Runs as a pipeline step that turns approved and suspended commission results into payout
 * transactions. RunAsync reads cycle-run and schema pairs from the previous step's JSON and
 * processes them one at a time. For each pair, eligible results are fetched and locked, then
 * grouped by dealer, and each approved or suspended result is marked transferred and given its own
 * payout. Outcomes are reported through status entries in the result bag, not thrown; on success
 * the input pair list is passed on.
 */
using AutoMapper;
using EVBERO.CommissionEngine.Core.Persistence.Interfaces;
using EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout.Dtos;
using EVBERO.PluginHost.Common.DataContract;
using EVBERO.PluginHost.Common.DataContract.Adapter;
using EVBERO.PluginHost.Common.DataContract.Plugin;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace EVBERO.CommissionEngine.Plugins.PayoutManager.InsertPayout
{
    public class Plugin : IBasePluginAsync
    {
        private int _pluginID;
        private readonly IUnitOfWork unitOfWork;

        public int PluginID
        {
            get { return _pluginID; }
            set { _pluginID = value; }
        }

        public ILogger Logger { get; }

        public Plugin(IUnitOfWork unitOfWork, ILogger<Plugin> logger, IMapper mapper)
        {
            this.unitOfWork = unitOfWork;
            Logger= logger;
        }
        /// <summary>
        /// Status is Success only when at least one pair was processed with no exception. Null or
        /// empty input gives MarkAsComplete with a reason, and any exception gives Faild with its
        /// message.
        /// </summary>
        public async Task<AdapterResult> RunAsync(DataBag<object> adapterDataBag)
        {
            AdapterResult result = new AdapterResult();

            try
            {
                // A JSON payload of null deserializes to null and falls into the MarkAsComplete
                // branch below.
                PayoutDataFetchDto payoutDataFetch = JsonConvert.DeserializeObject<PayoutDataFetchDto>(adapterDataBag[Constant.Previous_Plugin_Input][Constant.Plugin_Process_Key_PayoutDataFetch]);

                if (payoutDataFetch!=null)
                {
                    if (payoutDataFetch.DitinctCycleTrasactions != null && payoutDataFetch.DitinctCycleTrasactions.Count > 0)
                    {
                        foreach (var item in payoutDataFetch.DitinctCycleTrasactions)
                        {
                            // Pairs run one after another and each result is committed on its own.
                            // If a later pair throws, the payouts already written for earlier
                            // pairs stay in place while the step reports failure.
                            await InsertPayoutTransactionsPerCycle(item.CycleRunId, item.SchemaId);
                        }

                        // The next step receives the same pairs that were just processed.
                        string jsonString= JsonConvert.SerializeObject(payoutDataFetch.DitinctCycleTrasactions);

                        result.ResultBag.ContextData.Add(Constant.Plugin_Process_Key_InsertPayout, jsonString);
                        result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_Success);

                    }
                    else
                    {
                        result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_MarkAsComplete);
                        result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status_Faild_Reason, "Empty Payout Data Fetch");
                    }
                }
                else
                {
                    result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_MarkAsComplete);
                    result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status_Faild_Reason, "Empty Payout Data Fetch");
                }
                    
            }
            catch (Exception ex)
            {
                result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status, Constant.Plugin_Process_Status_Faild);
                result.ResultBag.ContextData.Add(Constant.Plugin_Process_Status_Faild_Reason, ex.Message);

            }

            return result;

        }


        /// <summary>
        /// Fetches and locks eligible results for one cycle and schema, then writes one payout for
        /// each approved or suspended result. Results with any other status are locked for five
        /// minutes but otherwise left alone, so they become eligible again once the lock expires.
        /// </summary>
        private async Task InsertPayoutTransactionsPerCycle(long cycleTransactionId, long schemaId)
        {
            List<Core.Domain.EvaluationResult> evaluationResults = new List<Core.Domain.EvaluationResult>();

            // One UpdateDate is shared by every result in this call, while each payout's
            // CreatedDate reads the clock again.
            DateTime currentDate = DateTime.Now;
            int approvedStatus = 4;     //Approved
            int suspendedStatus = 7;    //Suspended

            evaluationResults = await GetCalculatedItemsReadyForPayout(cycleTransactionId: cycleTransactionId, schemaId: schemaId, instantCommissionRequest: null);

            EvaluationResultView groupedByDealer = new EvaluationResultView(evaluationResults);

            foreach (var dealer in groupedByDealer.Items)
            {
                var SuspendedPayments = dealer.EvaluationResults.Where(p => p.StatusID == suspendedStatus).ToList();
                var pendingPayments = dealer.EvaluationResults.Where(p => p.StatusID == approvedStatus).ToList();

                var schema = await unitOfWork.Schemas.GetSchemaIncludeSchemaHandlerType(schemaId);

                if (pendingPayments.Count > 0)
                {
                    List<Core.Domain.EvaluationResult> EvaluationResultsDealer = dealer.EvaluationResults.Where(x => (x.StatusID == approvedStatus)).ToList();

                    foreach (var item in EvaluationResultsDealer)
                    {
                        // Loads the result by ID through the unit of work and changes the loaded
                        // instance.
                        var evaluationResultItem = await unitOfWork.EvaluationResults.GetByIdAsync(item.ID);

                        evaluationResultItem.IsPaymentTransfered = true;
                        evaluationResultItem.UpdateDate = currentDate;

                        // Each result gets its own payout, with gross and net both equal to its
                        // amount, not a dealer total. For example, a dealer with approved amounts
                        // 10, 20 and 5 gets three pending payouts, not one of 35.
                        var payoutTransaction = new Core.Domain.PayoutTransaction()
                        {
                            DealerCode = dealer.dealerCode,
                            GrossAmount = item.Amount,
                            Amount = item.Amount,
                            CycleTransactionID = cycleTransactionId,
                            CreatedDate = DateTime.Now,
                            PaymentStatusId = (byte)PayoutStatus.Pending,
                            SchemaID = schemaId,
                        };

                        evaluationResultItem.PayoutTransaction = payoutTransaction;
                        payoutTransaction.SalesPersonCode = "";

                        await unitOfWork.EvaluationResults.UpdateAsync(evaluationResultItem);
                        // Committing inside the loop saves each result and its payout before the
                        // next is loaded, so a failure midway leaves the earlier ones written.
                        await unitOfWork.CompleteAsync();
                    }
                }

                // Suspended results are handled the same way but get SuspendedPayout status. They
                // are still marked IsPaymentTransfered, so later runs skip them.
                if (SuspendedPayments.Count > 0)
                {
                    List<Core.Domain.EvaluationResult> EvaluationResultsDealer = dealer.EvaluationResults.Where(x => (x.StatusID == suspendedStatus)).ToList();

                    foreach (var item in EvaluationResultsDealer)
                    {
                        var evaluationResultItem = await unitOfWork.EvaluationResults.GetByIdAsync(item.ID);

                        evaluationResultItem.IsPaymentTransfered = true;
                        evaluationResultItem.UpdateDate = currentDate;

                        Core.Domain.PayoutTransaction payoutTransaction = new Core.Domain.PayoutTransaction()
                        {
                            DealerCode = dealer.dealerCode,
                            GrossAmount = item.Amount,
                            Amount = item.Amount,
                            CycleTransactionID = cycleTransactionId,
                            CreatedDate = DateTime.Now,
                            PaymentStatusId = (byte)PayoutStatus.SuspendedPayout,
                            SchemaID = schemaId,
                        };

                        evaluationResultItem.PayoutTransaction = payoutTransaction;
                        payoutTransaction.SalesPersonCode = "";

                        await unitOfWork.EvaluationResults.UpdateAsync(evaluationResultItem);
                        await unitOfWork.CompleteAsync();
                    }
                }
            }
        }


        /// <summary>
        /// Returns positive-amount results for the cycle and scheme that are not yet transferred and
        /// are unlocked or whose lock has expired, and locks them for five minutes. Any error is
        /// thrown on, so the step reports it as a failure.
        /// </summary>
        private async Task<List<Core.Domain.EvaluationResult>> GetCalculatedItemsReadyForPayout(long? cycleTransactionId, long? schemaId, int? instantCommissionRequest)
        {
            // A result qualifies if it has a positive amount, the matching cycle and schema, and
            // is not yet transferred. It must also be unlocked, or locked with an expiration
            // already past; a locked row with a null expiration never qualifies.
            var evaluationResults = await unitOfWork.EvaluationResults.
            ListAllAsync(p => p.Amount > 0 && p.CycleTransactionID == cycleTransactionId && p.SchemaID == schemaId && !p.IsPaymentTransfered
                          && (!p.IsLocked || (p.LockExpiration != null && p.LockExpiration < DateTime.Now)));
            // update LockDate And Expiration Date
            {
                foreach (var result in evaluationResults)
                {
                    result.IsLocked = true;
                    // Each lock ends five minutes after it is set. For example, a result locked at
                    // 10:00 that is still not transferred qualifies again after 10:05.
                    DateTime expirationDate= DateTime.Now.AddMinutes(5);
                    result.LockExpiration = expirationDate;
                    await unitOfWork.EvaluationResults.UpdateAsync(result);
                }
                // A single commit stores all the locks before any payout work, so the locks
                // persist even if payout creation later fails.
                await unitOfWork.CompleteAsync();
            }
            return new List<Core.Domain.EvaluationResult>(evaluationResults);
        }



    }
}
