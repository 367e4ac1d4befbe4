// Stands in for the host application's framework, which is not available.

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// The parameter of the Help and Tutorial commands; the task sets Handled when it showed help.
    /// </summary>
    public class HelpArgs
    {
        public bool Handled { get; set; }
    }
}
