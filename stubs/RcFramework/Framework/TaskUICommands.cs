// Stands in for the host application's framework, which is not available.
using System.Windows.Input;

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// Commands the host sends to a task screen.
    /// </summary>
    public static class TaskUICommands
    {
        public static readonly RoutedUICommand CompleteDone = new RoutedUICommand("Done", "CompleteDone", typeof(TaskUICommands));
        public static readonly RoutedUICommand ErrorExplain = new RoutedUICommand("Explain", "ErrorExplain", typeof(TaskUICommands));
        public static readonly RoutedUICommand ErrorCancel = new RoutedUICommand("Cancel", "ErrorCancel", typeof(TaskUICommands));
        // Help and Tutorial are executed with a HelpArgs parameter.
        public static readonly RoutedUICommand Help = new RoutedUICommand("Help", "Help", typeof(TaskUICommands));
        public static readonly RoutedUICommand Tutorial = new RoutedUICommand("Tutorial", "Tutorial", typeof(TaskUICommands));
        public static readonly RoutedUICommand Activate = new RoutedUICommand("Activate", "Activate", typeof(TaskUICommands));
    }
}
