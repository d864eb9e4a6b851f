// Stand-in for the plugin host's contract, which can't be had here.
namespace EVBERO.PluginHost.Common.DataContract
{
    /// <summary>
    /// The data the host hands a step, by key; values come out as dynamic, and a missing key
    /// throws.
    /// </summary>
    public class DataBag<T> : Dictionary<string, T>
    {
        public new dynamic this[string key] => base[key];
    }
}
