// Stand-in for the burning engine: simulates drives and discs from an XML file.

namespace RCEngineLib
{
    /// <summary>
    /// What a DiscTaskPx does to the disc. Made by EnginePx.CreateToolTask.
    /// </summary>
    public class DiscToolTaskPx
    {
        internal DiscToolTaskPx(DiscToolType toolType)
        {
            ToolType = toolType;
        }

        public DiscToolType ToolType { get; }
    }
}
