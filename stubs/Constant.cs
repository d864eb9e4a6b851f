// Stand-in for the plugin host's contract, which can't be had here.
namespace EVBERO.PluginHost.Common.DataContract
{
    /// <summary>
    /// Keys and status values shared by the host and its plugin steps.
    /// </summary>
    public static class Constant
    {
        public const string Previous_Plugin_Input = "PreviousPluginInput";
        public const string Plugin_Process_Key_PayoutDataFetch = "PayoutDataFetch";
        public const string Plugin_Process_Key_InsertPayout = "InsertPayout";
        public const string Plugin_Process_Status = "ProcessStatus";
        public const string Plugin_Process_Status_Success = "Success";
        public const string Plugin_Process_Status_MarkAsComplete = "MarkAsComplete";
        public const string Plugin_Process_Status_Faild = "Failed";
        public const string Plugin_Process_Status_Faild_Reason = "FailedReason";
    }
}
