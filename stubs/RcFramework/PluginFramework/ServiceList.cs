// Stands in for the host application's framework, which is not available.
using System.Collections.Generic;

namespace Valletra.PluginFramework
{
    /// <summary>
    /// The host's services by name; a missing name gives null.
    /// </summary>
    public class ServiceList : Dictionary<string, object>
    {
        public new object this[string name]
        {
            get
            {
                object service;
                TryGetValue(name, out service);
                return service;
            }
            set { base[name] = value; }
        }
    }
}
