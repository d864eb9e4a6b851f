// Stand-in for the plugin host's contract, which can't be had here.
using EVBERO.PluginHost.Common.DataContract.Adapter;

namespace EVBERO.PluginHost.Common.DataContract.Plugin
{
    /// <summary>
    /// What a plugin step implements and the host calls with the bag of earlier steps' data.
    /// </summary>
    public interface IBasePluginAsync
    {
        Task<AdapterResult> RunAsync(DataBag<object> adapterDataBag);
    }
}
