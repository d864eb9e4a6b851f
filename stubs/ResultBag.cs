// Stand-in for the plugin host's contract, which can't be had here.
namespace EVBERO.PluginHost.Common.DataContract.Adapter
{
    /// <summary>
    /// The context data a step reports, which the host hands on to the next step.
    /// </summary>
    public class ResultBag
    {
        public Dictionary<string, string> ContextData { get; } = new Dictionary<string, string>();
    }
}
