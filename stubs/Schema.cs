// Stand-in for the commission engine's core library, which can't be had here.
namespace EVBERO.CommissionEngine.Core.Domain
{
    /// <summary>
    /// A commission scheme.
    /// </summary>
    public class Schema
    {
        public long ID { get; set; }
    }
}
