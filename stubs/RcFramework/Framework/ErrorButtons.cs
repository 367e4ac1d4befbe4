// Stands in for the host application's framework, which is not available.
using System;

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// The buttons the host's error screen offers.
    /// </summary>
    [Flags]
    public enum ErrorButtons
    {
        None = 0,
        MessageBox = 1,
        ExplainCancel = 2,
        TryCancel = 4,
        Cancel = 8
    }
}
