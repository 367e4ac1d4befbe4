// Replaces the burn-support library, which is not available; written from its callers.

namespace Valletra.RCPlugin.RcBurnSupport
{
    /// <summary>
    /// One drive as the drive combo boxes show it.
    /// </summary>
    public class DriveItem
    {
        public DriveItem(string description, string path, int engineIndex)
        {
            Description = description;
            Path = path;
            EngineIndex = engineIndex;
        }

        public string Description { get; private set; }
        public string Path { get; private set; }
        public int EngineIndex { get; private set; }

        // What the combo box shows.
        public override string ToString()
        {
            return Description;
        }
    }
}
