// Stands in for the host application's framework, which is not available.

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// A task the host registers in its TaskList, keyed by Key.
    /// </summary>
    public interface IRcTask
    {
        string Key { get; set; }
        string DisplayName { get; set; }
    }
}
