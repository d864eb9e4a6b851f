// Stand-in for the plugin host's contract, which can't be had here.
namespace EVBERO.PluginHost.Common.DataContract.Adapter
{
    /// <summary>
    /// What a step returns to the host.
    /// </summary>
    public class AdapterResult
    {
        public ResultBag ResultBag { get; } = new ResultBag();
    }
}
