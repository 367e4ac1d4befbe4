// Stands in for the host application's framework, which is not available.
using System.Collections.Generic;
using ValletraCentralFx.Framework;

namespace Valletra.PluginFramework
{
    /// <summary>
    /// The host's registered tasks, keyed by task Key.
    /// </summary>
    public class TaskList : Dictionary<string, IRcTask>
    {
    }
}
