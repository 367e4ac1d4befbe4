// Stands in for the host application's framework, which is not available.

namespace Valletra.PluginFramework
{
    public enum StartupKind
    {
        ServicesReady
    }
}
